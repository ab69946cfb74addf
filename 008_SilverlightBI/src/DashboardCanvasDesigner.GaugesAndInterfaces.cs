/*
 * Builds preset gauge controls, sizes them and records their settings, then serves the designer's
 * busy state, saving, query refresh, filter removal and XML escaping. CreateGauge picks a linear
 * or circular factory by template ID and reads the new gauge's first scale, indicators and first
 * two ranges into a GaugeDefinition stored in the gauge's Tag. BuildAndExecuteMdx later reads that
 * Tag back, together with the options carried by charts, grids and maps, to decide which canvas
 * elements get a new XMLA request. AdjustAutoFilter removes a filter from its panel and then calls
 * BuildAndExecuteMdx, so removing a filter re-runs the requests. EncodeXml and DecodeXml swap the
 * five predefined XML characters with their entities.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.ServiceModel;
using System.Xml.Serialization;
using System.ComponentModel;

using Telerik.Windows.Controls;

using SilverlightOlap;
using SilverlightSSRS;
using SilverlightMaps;
using SilverlightCharts;
using SilverlightGauges;
using SilverlightBI.Library;
using SilverlightBI.Utils;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        #region Gauges

        // Red-to-Green Gauge
        private Gauge CreateCircleGauge3()
        {
            SolidColorBrush scaleBackground = DashboardCanvasDesigner.scaleBackgroundTemplate;
            // Circular270 gauge with the Chrome template. The outer radial brush stays black up to
            // offset 0.95 and turns white only between 0.95 and 1, so white shows only as a thin
            // outer ring.
            Gauge gauge3 = new Gauge()
            {
                Type = GaugeTypes.Circular270,
                DefaultTemplate = DefaultTemplates.Chrome,
                OuterBackground = new RadialGradientBrush(
                      new GradientStopCollection()
                    {
                        new GradientStop() { Color = Colors.Black, Offset = 0.95 },
                        new GradientStop() { Color = Colors.White, Offset = 1 },
                    })
                {
                    Center = new Point(0.5, 0.5),
                    GradientOrigin = new Point(0.5, 0.5)
                },
                Background = new RadialGradientBrush(
                      new GradientStopCollection()
                    {
                        new GradientStop() { Color = Colors.White, Offset = 0 },
                        new GradientStop() { Color = Color.FromArgb(255, 235, 235, 235), Offset = 0.5 },
                        new GradientStop() { Color = Color.FromArgb(255, 249, 249, 249), Offset = 1 },
                    })
                {
                    Center = new Point(0.5, 0.5),
                    GradientOrigin = new Point(0.5, 0.5)
                },
                BackFrameThickness = 4,
                BorderThickness = new Thickness(0.5),
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 48, 45, 35)),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch,
            };


            // The scale arc begins at 130 degrees and spans 280 degrees. ScaleThickness is kept at
            // 0.01, so the scale draws as little more than a line and the ticks and labels placed
            // outside it carry the reading.
            CircularScale scale = new CircularScale()
            {
                Radius = 0.75,
                StartAngle = 130,
                SweepAngle = 280,
                ScaleThickness = 0.01,
                Background = scaleBackground,
                BorderThickness = DashboardCanvasDesigner.thicknessZero,
                BorderBrush = DashboardCanvasDesigner.solidBlack,
                ShadowEnabled = false,
        };
            
            scale.MajorTicks = new MajorTicks() { Background = DashboardCanvasDesigner.solidBlack, Placement = PlacementTypes.Outside };
            scale.MinorTicks = new MinorTicks() { Background = DashboardCanvasDesigner.solidBlack };
            scale.ScaleLabels = new ScaleLabels() { Placement = PlacementTypes.Outside, FontSize = 10 };
            gauge3.CircularScales.Add(scale);

            // The needle's starting value of 72 is what CreateGauge later copies into
            // GaugeDefinition.Value for this template.
            NeedleIndicator needle = new NeedleIndicator()
            {
                Value = 72,
                Background = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop() { Color = Color.FromArgb(255, 233, 192, 54), Offset = 0 },
                        new GradientStop() { Color = Color.FromArgb(255, 233, 187, 31), Offset = 0.5 },
                        new GradientStop() { Color = Color.FromArgb(255, 231, 184, 24), Offset = 1 }
                    }, 0)
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1)
                },
                CapBackground = new LinearGradientBrush(
                     new GradientStopCollection()
                     {
                        new GradientStop() { Color =Color.FromArgb(255, 118, 118, 137), Offset = 0 },
                        new GradientStop() { Color =Color.FromArgb(255, 86, 86, 101), Offset = 0.5 },
                        new GradientStop() { Color =Color.FromArgb(255, 50, 50, 58), Offset = 1 }
                     }, 0)
                {
                    StartPoint = new Point(0, 1),
                    EndPoint =new Point(1, 1)
                },
                BorderThickness = DashboardCanvasDesigner.thicknessZero,
            };

            gauge3.Indicators.Add(needle);

            // First range, 0 to 50, shading yellow to green. CreateGauge reads the offset of this
            // brush's first gradient stop (0.15) as RangeStart, so reordering these stops changes
            // the stored value.
            Range range0 = new Range()
            {
                StartValue = 0,
                EndValue = 50,
                StartWidth = 0.1,
                EndWidth = 0.1,
                Placement = PlacementTypes.Outside,
                Background = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop() { Color =Colors.Yellow, Offset = 0.15 },
                        new GradientStop() {Color =Colors.Green , Offset = 1 }
                    }, 0)
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1)
                },
                BorderThickness = DashboardCanvasDesigner.thicknessOne,
                Opacity = 1,
            };

            gauge3.Ranges.Add(range0);

            // Second range, 50 to 100, shading yellow to red. Its first stop is also at 0.15, so
            // in CreateGauge the difference from RangeStart is 0, which does not exceed 0.05, and
            // RangeEnd is not taken from it.
            Range range1 = new Range()
            {
                StartValue = 50,
                EndValue = 100,
                StartWidth = 0.1,
                EndWidth = 0.1,
                Placement = PlacementTypes.Outside,
                Background = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop() { Color =Colors.Yellow, Offset = 0.15 },
                        new GradientStop() {Color =Colors.Red , Offset = 1 }
                    }, 0)
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1)
                },
                BorderThickness = DashboardCanvasDesigner.thicknessOne,
                Opacity = 1,
            };
            gauge3.Ranges.Add(range1);

            // Triangle marker at 60. CreateGauge stores this as MarkerValue, apart from the needle
            // value.
            MarkerIndicator marker = new MarkerIndicator()
            {
                Value = 60,
                MarkerShape = SilverlightGauges.Shapes.Triangle,
                Background = new SolidColorBrush(Colors.Blue),
                IndicatorLength = 0.2,
                IndicatorWidth = 0.2,
            };
            gauge3.Indicators.Add(marker);

            return gauge3;
        }

        /// <summary>
        /// Built with the parameterless constructor, so no gauge Type or DefaultTemplate is set
        /// here and the control's own defaults apply.
        /// </summary>
        private Gauge CreateCircleGauge4()
        {
            Gauge gauge4 = new Gauge();
            gauge4.Background = new LinearGradientBrush(
                  new GradientStopCollection()
                {
                    new GradientStop() { Color = Color.FromArgb(255, 0, 128, 255), Offset = 0.271 },
                    new GradientStop() { Color = Colors.White, Offset = 1 },
                    new GradientStop() { Color = Color.FromArgb(255, 207, 231, 255), Offset = 0.732 },
                }, 0)
            {
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1)
            };
            gauge4.OuterBackground = new RadialGradientBrush(
                  new GradientStopCollection()
                {
                    new GradientStop() { Color = Colors.Black, Offset = 0.881 },
                    new GradientStop() { Color = Color.FromArgb(255, 56, 56, 57), Offset = 1 },
                    new GradientStop() { Color = Color.FromArgb(255, 220, 221, 222), Offset = 0.925 },
                    new GradientStop() { Color = Color.FromArgb(255, 67, 135, 202), Offset = 0.873 },
            });

            // Explicit 0 to 100 bounds, which CreateGauge copies into Min and Max. ScaleLabels is
            // assigned after the scale is added, and CreateGauge reads its default FontSize.
            CircularScale scale1 = new CircularScale()
            {
                Minimum = 0,
                Maximum = 100,
            };
            gauge4.CircularScales.Add(scale1);

            scale1.ScaleLabels = new ScaleLabels();

            NeedleIndicator indicator1 = new NeedleIndicator()
            {
                Value = 50,
            };
            gauge4.Indicators.Add(indicator1);

            // Although named range1, this is Ranges[0]. CreateGauge therefore records its
            // StartWidth 0.1 and EndWidth 0.095 as the range widths. The negative
            // DistanceFromScale moves the band by 0.105 from the scale.
            Range range1 = new Range()
            {
                StartValue = 0,
                EndValue = 50,
                StartWidth = 0.1,
                EndWidth = 0.095,
                DistanceFromScale = -0.105,
                ShadowEnabled = false
            };
            range1.Background = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop() {Color = Colors.Yellow, Offset = 0.15 },
                        new GradientStop() {Color = Colors.Green, Offset = 1 }
                    }, 0)
            {
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1)
            };
            gauge4.Ranges.Add(range1);

            Range range2 = new Range()
            {
                StartValue = 50,
                EndValue = 100,
                StartWidth = 0.1,
                EndWidth = 0.095,
                DistanceFromScale = -0.105,
                ShadowEnabled = false
            };
            range2.Background = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop() {Color = Colors.Yellow, Offset = 0.15 },
                        new GradientStop() {Color = Colors.Red, Offset = 1 }
                    }, 0)
            {
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1)
            };
            gauge4.Ranges.Add(range2);

            // Marker at 90, placed outside the scale; it becomes MarkerValue in CreateGauge.
            MarkerIndicator indicator2 = new MarkerIndicator()
            {
                Value = 90,
                Placement = PlacementTypes.Outside,
            };
            gauge4.Indicators.Add(indicator2);

            return gauge4;
        }
        #endregion

        #region for gauge
        /// <summary>
        /// Creates a gauge from a template ID and records its settings in a GaugeDefinition stored
        /// in Tag. The factory result is used without a null check, so the chosen template must
        /// produce a gauge.
        /// </summary>
        private Gauge CreateGauge(int typeID, double width, double height, bool isLinear)
        {
            Gauge gauge = isLinear ? CreateNewLinearGauge(typeID, width, height) : CreateNewCircularGauge(typeID, width, height);

            GaugeDefinition gDef = new GaugeDefinition();
            Scale scale = null;
            // A linear scale wins over a circular one, and only the first scale of either kind is
            // read.
            if (gauge.LinearScales.Count > 0)
            {
                scale = gauge.LinearScales[0];
            }
            else if (gauge.CircularScales.Count > 0)
            {
                scale = gauge.CircularScales[0];
            }

            if (scale != null)
            {
                // Minimum and Maximum are nullable. When either is null, the matching
                // GaugeDefinition field keeps its default.
                if (scale.Minimum != null)
                {
                    gDef.Min = scale.Minimum.Value;
                }

                if (scale.Maximum != null)
                {
                    gDef.Max = scale.Maximum.Value;
                }

                if (scale.ScaleLabels != null)
                {
                    gDef.FontSize = scale.ScaleLabels.FontSize;
                }
            }


            // Every indicator is visited and a later one overwrites an earlier one of the same
            // kind. With two needles, the second needle's value ends up in Value; any non-marker
            // indicator counts as the value indicator.
            foreach (Indicator ind in gauge.Indicators)
            {
                if (ind is MarkerIndicator)
                {
                    gDef.MarkerValue = ind.Value;
                }
                else
                {
                    gDef.Value = ind.Value;
                }
            }


            // Range settings are recorded only when there are at least two ranges. For template 4
            // this gives RangeStart 0.15, RangeStartWidth 0.1 and RangeEndWidth 0.095.
            if (gauge.Ranges.Count > 1)
            {
                if (gauge.Ranges.Count > 0 && gauge.Ranges[0].Background is LinearGradientBrush)
                {
                    gDef.RangeStart = ((LinearGradientBrush)gauge.Ranges[0].Background).GradientStops[0].Offset;
                }
                
                // RangeEnd is set only when the second range's first stop lies more than 0.05 past
                // RangeStart. For example, 0.5 against 0.15 sets it, while 0.15 against 0.15
                // leaves it unset.
                if (gauge.Ranges.Count > 1 && gauge.Ranges[1].Background is LinearGradientBrush && ((((LinearGradientBrush)gauge.Ranges[1].Background).GradientStops[0].Offset - gDef.RangeStart) > 0.05))
                {
                    gDef.RangeEnd = ((LinearGradientBrush)gauge.Ranges[1].Background).GradientStops[0].Offset;
                }
                
                // The widths come from the first range only, even when the second range is shaped
                // differently.
                gDef.RangeStartWidth = gauge.Ranges[0].StartWidth;
                gDef.RangeEndWidth = gauge.Ranges[0].EndWidth;
            }

            gDef.IsLinear = isLinear;
            gDef.TemplateID = typeID;

            // BuildAndExecuteMdx recognises gauges by this Tag being a GaugeDefinition. Replacing
            // the Tag with another type excludes the gauge from query refreshes.
            gauge.Tag = gDef;

            return gauge;

        }

        internal Gauge CreateNewCircularGauge(int templateID, double width, double height)
        {
            Gauge circularGauge = null;
            // IDs 1–4, 30, 31, 40 and 41 pick a specific template. Any other ID, including 0 or a
            // linear ID such as 11, falls to CreateCircleGauge0.
            switch (templateID)
            {
                case 1:
                    circularGauge = CreateCircleGauge1();
                    break;
                case 2:
                    circularGauge = CreateCircleGauge2();
                    break;
                case 3:
                    circularGauge = CreateCircleGauge3();
                    break;
                case 4:
                    circularGauge = CreateCircleGauge4();
                    break;
                case 30:
                    circularGauge = CreateHalfCircleGauge30();
                    break;
                case 31:
                    circularGauge = CreateHalfCircleGauge31();
                    break;
                case 40:
                    circularGauge = CreateQuarterCircleGauge40();
                    break;
                case 41:
                    circularGauge = CreateQuarterCircleGauge41();
                    break;
                default:
                    circularGauge = CreateCircleGauge0();
                    break;
            }

            // The null check returns before sizing, so a factory that yields null passes null to
            // the caller.
            if (circularGauge == null)
            {
                return null;
            }

            circularGauge.Width = width;
            circularGauge.Height = height;
            // The requested size is applied after the template is built, overriding any size the
            // template set. Hit testing is switched on so the gauge receives mouse input on the
            // canvas.
            circularGauge.IsHitTestVisible = true;

            return circularGauge;
        }

        internal Gauge CreateNewLinearGauge(int templateID, double width, double height)
        {
            Gauge linearGauge = null;
            // IDs 11–14 give vertical templates and 20–23 horizontal ones. Any other ID, including
            // 10 or a circular ID such as 3, falls to CreateVerticalLinearGauge10.
            switch (templateID)
            {
                case 11:
                    linearGauge = CreateVerticalLinearGauge11();
                    break;
                case 12:
                    linearGauge = CreateVerticalLinearGauge12();
                    break;
                case 13:
                    linearGauge = CreateVerticalLinearGauge13();
                    break;
                case 14:
                    linearGauge = CreateVerticalLinearGauge14();
                    break;
                case 20:
                    linearGauge = CreateHorizontalLinearGauge20();
                    break;
                case 21:
                    linearGauge = CreateHorizontalLinearGauge21();
                    break;
                case 22:
                    linearGauge = CreateHorizontalLinearGauge22();
                    break;
                case 23:
                    linearGauge = CreateHorizontalLinearGauge23();
                    break;
                default:
                    linearGauge = CreateVerticalLinearGauge10();
                    break;
            }

            if (linearGauge == null)
            {
                return null;
            }

            linearGauge.Width = width;
            linearGauge.Height = height;
            linearGauge.IsHitTestVisible = true;

            return linearGauge;
        }
        #endregion

        public void SetProgress(bool bShow)
        {
            // Called off the UI thread, the method re-posts itself to the dispatcher and returns
            // at once. The busy or idle event is therefore always raised on the UI thread, and
            // such callers do not wait for it.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(() => { this.SetProgress(bShow); });
                return;
            }

            // The same source name is passed for both busy and idle, so a listener can pair the
            // two events.
            if (bShow)
            {
                RaiseBusyEvent("Dashboard Canvas Designer");
            }
            else
            {
                RaiseIdleEvent("Dashboard Canvas Designer");
            }

        }

        #region IOpenSave Members - Code common to OLAP WebPart and BIStudio

        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
        }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            // Only isCompressed is passed on; the state argument is not used.
            return Utils.Dashboard.SaveDashboardToBytes(this, isCompressed);
        }

        public bool CompressReportBeforeSaving
        {
            get
            {
                // The getter returns the application-wide setting, not a value held by this
                // designer.
                return App.TheApp.CompressReportBeforeSaving;
            }

            set
            {
                _CompressReportBeforeSaving = value;
            }
        }
        #endregion

        #region IViewer members

        public event EventHandler FilterChanged;
        public event EventHandler FilterDeleted;
        
        public void RefreshChart()
        {
        }

        public void ResetChart()
        {
        }

        #endregion

        #region IMainPage interface
        public bool OptionsInited { get; set; }

        public AppOptions appOptions { get; set; }
        public bool CannotPlay { get; set; }

        public bool Sessionless { get; set; }
        public bool LastRequestCompleted { get; set; }


        public void ErrorOccurred(string error, int index)
        {
        }

        /// <summary>
        /// Walks the canvas children and sends an XMLA request for each chart, grid, map or gauge
        /// that carries query options. Gauges are requested only when they have been neither edited
        /// nor requested yet.
        /// </summary>
        public void BuildAndExecuteMdx()
        {
            foreach (FrameworkElement child in DashboardCanvas.Children)
            {
                // Reset for each child. Charts, grids and maps with options are always requested;
                // only the gauge branch can change this.
                bool forceRequest = true;
                AppOptions options = null;

                FrameworkElement uiElement = child;
                // A DropTarget wraps the real element. If its Content is not a FrameworkElement,
                // uiElement becomes null and the Border check below skips it.
                if (uiElement is DropTarget)
                {
                    uiElement = ((DropTarget)uiElement).Content as FrameworkElement;
                }

                // When a child, after unwrapping, is not a Border holding a FrameworkElement, it
                // is skipped. Children after it on the canvas are still processed in that call.
                if (!(uiElement is Border) || !(((Border)uiElement).Child is FrameworkElement))
                {
                    continue;
                }

                uiElement = (FrameworkElement)((Border)uiElement).Child;

                // if just a regular or map report or a linear or circular gauge
                if (uiElement is ChartControl || uiElement.Tag != null)
                {
                    // A ChartControl whose ChartOptions is null leaves options null, so no request
                    // is made for it.
                    if (uiElement is ChartControl && ((ChartControl)uiElement).ChartOptions != null)
                    {
                        options = ((ChartControl)uiElement).ChartOptions;
                    }
                    else if (uiElement is GridEx && uiElement.Tag is AppOptions)
                    {
                        options = (AppOptions)uiElement.Tag;
                    }
                    else if (uiElement is SilverlightMaps.Map && uiElement.Tag is AppOptions)
                    {
                        options = (AppOptions)uiElement.Tag;
                    }
                    else if (uiElement is Gauge && uiElement.Tag is GaugeDefinition)
                    {
                        GaugeDefinition gDef = (GaugeDefinition)uiElement.Tag;
                        options = gDef.Options;
                        // For example, a gauge with IsEdited false and IsRequested false is
                        // requested, while one with IsRequested true is skipped in this pass.
                        forceRequest = !gDef.IsEdited && !gDef.IsRequested;
                    }

                    if (options != null)
                    {
                        if (forceRequest)
                        {
                            MakeXmlaRequest(uiElement);
                        }
                    }
                }
            }
        }

        #endregion // IMainPage interface

        #region Log

        public void Log(string message)
        {
        }
        #endregion // Log

        #region Xmla Request

        public void LocalCubeDiscover
        (
            object xmlaRequest, string strRequestType,
            string strRestrictions, string strProperties, string strHeader,
            object sender, Delegate callBack
        )
        {
        }

        public void LocalCubeExecute(object request, string strCommand, object sender, Delegate callBack)
        {
           
        }
        #endregion // Xmla Request

        #region Adjust AutoFilter

        public void SetAllFilterTooltip()
        {
        }

        public void AdjustAutoFilter(object sender)
        {
            // Any sender that is not an AutoFilter, or a missing filter panel, makes the call a
            // no-op.
            AutoFilter autoFilter = sender as AutoFilter;
            if (autoFilter == null || spAutoFilter == null)
            {
                return;
            }

            if (this != null && spAutoFilter != null)
            {
                spAutoFilter.Children.Remove(autoFilter);
                // Unsubscribing stops the removed filter from still receiving auto-play interval
                // changes after it has left the panel.
                nudAutoPlayInterval.ValueChanged -= autoFilter.AutoPlayIntervalChanged;

                // The play-interval controls are shown only while at least one filter remains in
                // the panel.
                if (spAutoFilter.Children.Count == 0)
                {
                    spPlayInterval.Visibility = Visibility.Collapsed;
                }
                else
                {
                    spPlayInterval.Visibility = Visibility.Visible;
                }

                // After removal, the canvas minimum size is recomputed, filter tooltips are
                // refreshed, and the requests for the canvas elements are run again.
                AdjustDashboardCanvasMinSize();
                SetAllFilterTooltip();
                BuildAndExecuteMdx();
            }
        }
        #endregion

        #region Encode and Decode Xml
        /// <summary>
        /// Null or empty input is returned unchanged, so null passes through without an exception.
        /// </summary>
        public string EncodeXml(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return s;
            }

            // "&" is replaced first so that the ampersands of entities added by the later
            // replacements are not escaped a second time. For example, "<" becomes "&lt;" and not
            // "&amp;lt;".
            return s.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;");
        }

        /// <summary>
        /// Null or empty input is returned unchanged.
        /// </summary>
        public string DecodeXml(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return s;
            }

            // Each of the five predefined entities is turned back into its character, one pass per
            // entity, in the order shown.
            return s.Replace("&amp;", "&")
                .Replace("&lt;", "<")
                .Replace("&gt;", ">")
                .Replace("&apos;", "'")
                .Replace("&quot;", "\"");
        }
        #endregion        
    }
}
