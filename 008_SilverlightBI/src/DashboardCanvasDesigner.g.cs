#pragma warning disable 1591                           // Disable missing XML comment warnings

namespace SilverlightBI {
	
	
	/// <summary>
	/// DashboardCanvasDesigner
	/// </summary>
	public partial class DashboardCanvasDesigner : System.Windows.Controls.UserControl, SilverlightBI.Library.IOpenSave, SilverlightOlap.IMainPage, System.ComponentModel.INotifyPropertyChanged, SilverlightBI.Library.IViewer {
		
		internal SilverlightGauges.Gauge CreateVerticalLinearGauge10() {
			SilverlightGauges.Gauge _current = new SilverlightGauges.Gauge();
			SilverlightGauges.LinearScale _LinearScales;
			SilverlightGauges.BarIndicator _Indicators;
			SilverlightGauges.Range _Ranges;
			SilverlightGauges.MarkerIndicator _Indicators1;
			SilverlightGauges.Range _Ranges1;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Type = SilverlightGauges.GaugeTypes.Vertical;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.BackFrameThickness = 8;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.CornerRadius = new System.Windows.CornerRadius(5);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.AnimationEnabled = true;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales = new SilverlightGauges.LinearScale();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.ScaleLabels = new SilverlightGauges.ScaleLabels();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.LinearScales.Add(_LinearScales);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators = new SilverlightGauges.BarIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Value = 20;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartValue = 0;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.DistanceFromScale = -0.6;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_19_53;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_19_53 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_19_53.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_19_53.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Green, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_19_53, 0){StartPoint = new System.Windows.Point(0.5, 0), EndPoint = new System.Windows.Point(0.5, 1)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1 = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndValue = 100;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.DistanceFromScale = -0.6;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_23_65;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_23_65 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_23_65.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_23_65.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Red, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_23_65, 0){StartPoint = new System.Windows.Point(0.5, 1), EndPoint = new System.Windows.Point(0.5, 0)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges1);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1 = new SilverlightGauges.MarkerIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Value = 65;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Placement = SilverlightGauges.PlacementTypes.Inside;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.MarkerShape = SilverlightGauges.Shapes.Arrow;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorLength = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators1);
			
			#line default
			#line hidden
			return _current;
		}
		
		internal SilverlightGauges.Gauge CreateVerticalLinearGauge11() {
			SilverlightGauges.Gauge _current = new SilverlightGauges.Gauge();
			SilverlightGauges.LinearScale _LinearScales;
			SilverlightGauges.BarIndicator _Indicators;
			SilverlightGauges.Range _Ranges, _Ranges1;
			SilverlightGauges.MarkerIndicator _Indicators1;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Type = SilverlightGauges.GaugeTypes.Vertical;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBackground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 228, 228, 228));
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 224, 224, 224));
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBorderThickness = thicknessTwo;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_5_30;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_5_30 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_5_30.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 218, 218, 218), Offset = 0.04});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_5_30.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.White});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_5_30.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 138, 138, 138), Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBorderBrush = new System.Windows.Media.LinearGradientBrush(_GradientStops_5_30, 0){StartPoint = new System.Windows.Point(0.5, 0), EndPoint = new System.Windows.Point(0.5, 1)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterCornerRadius = new System.Windows.CornerRadius(4);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.BorderThickness = thicknessTwo;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.CornerRadius = new System.Windows.CornerRadius(2);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.BorderBrush = solidWhite;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales = new SilverlightGauges.LinearScale();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Minimum = 0;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Maximum = 100;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.StartMargin = 0.05;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.EndMargin = 0.05;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.ScaleThickness = 0.6;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Position = new System.Windows.Point(0.72, 0);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.BorderThickness = new System.Windows.Thickness(0.24);
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_36_56;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_36_56 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_36_56.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.DarkGray, Offset = 0.647});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_36_56.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 241, 238, 238)});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_36_56.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Black, Offset = 1});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_36_56.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 46, 46, 46), Offset = 0.935});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_36_56, 0){StartPoint = new System.Windows.Point(0.64, 0.5), EndPoint = new System.Windows.Point(1.07, 0.5)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.MajorTicks = new SilverlightGauges.MajorTicks(){Background = solidBlack, Placement = SilverlightGauges.PlacementTypes.Outside, TickLength = 0.35, TickWidth = 0.03};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.MinorTicks = new SilverlightGauges.MinorTicks(){Background = solidBlack, Placement = SilverlightGauges.PlacementTypes.Outside, TickLength = 0.15, TickWidth = 0.02};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.ScaleLabels = new SilverlightGauges.ScaleLabels(){Placement = SilverlightGauges.PlacementTypes.Outside, FontSize = 10, FontColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.LinearScales.Add(_LinearScales);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators = new SilverlightGauges.BarIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Value = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Placement = SilverlightGauges.PlacementTypes.Linked;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.DistanceFromScale = 0.06;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.BorderThickness = thicknessZero;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.LabelStyle = SilverlightGauges.LabelStyles.Browser;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.StartWidth = 0.15;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.EndWidth = 0.15;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 146, 0));
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_61_54;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_54 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_54.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 69, 69, 69)});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_54.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.White, Offset = 0.476});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_54.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 201, 200, 200), Offset = 0.447});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_54.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 183, 182, 182), Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_61_54, 0){StartPoint = new System.Windows.Point(0, 0.5), EndPoint = new System.Windows.Point(1, 0.5)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartValue = 0;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartWidth = 0.06;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndWidth = 0.06;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.DistanceFromScale = -0.45;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_71_40;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_71_40 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_71_40.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_71_40.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Green, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_71_40, 0){StartPoint = new System.Windows.Point(0.5, 0), EndPoint = new System.Windows.Point(0.5, 1)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1 = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndValue = 100;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartWidth = 0.06;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndWidth = 0.06;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.DistanceFromScale = -0.45;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_75_39;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_75_39 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_75_39.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_75_39.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Red, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_75_39, 0){StartPoint = new System.Windows.Point(0.5, 1), EndPoint = new System.Windows.Point(0.5, 0)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges1);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1 = new SilverlightGauges.MarkerIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Value = 55;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Placement = SilverlightGauges.PlacementTypes.Inside;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.BorderThickness = thicknessZero;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.DistanceFromScale = -0.31;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorLength = 0.07;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorWidth = 0.09;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators1);
			
			#line default
			#line hidden
			return _current;
		}
		
		internal SilverlightGauges.Gauge CreateVerticalLinearGauge12() {
			SilverlightGauges.Gauge _current = new SilverlightGauges.Gauge();
			SilverlightGauges.LinearScale _LinearScales;
			SilverlightGauges.BarIndicator _Indicators;
			SilverlightGauges.Range _Ranges, _Ranges1;
			SilverlightGauges.MarkerIndicator _Indicators1;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Type = SilverlightGauges.GaugeTypes.Vertical;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.DefaultTemplate = SilverlightGauges.DefaultTemplates.Ball;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.CornerRadius = new System.Windows.CornerRadius(5);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.BorderThickness = new System.Windows.Thickness(1.5);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 9, 47, 74));
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBorderThickness = thicknessOne;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 26, 103, 140));
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.OuterBackground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 196, 196, 193));
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.AnimationEnabled = true;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_10_33;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_10_33 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_10_33.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 31, 87, 128), Offset = 0.179});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_10_33.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 18, 102, 165), Offset = 0.5});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_10_33.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 26, 134, 215), Offset = 0.9});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_10_33.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 3, 11, 18), Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_10_33, 0){StartPoint = new System.Windows.Point(0, 0.5), EndPoint = new System.Windows.Point(1, 0.5)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales = new SilverlightGauges.LinearScale();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Minimum = 0;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.Maximum = 100;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.BorderThickness = new System.Windows.Thickness(0.3);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.StartMargin = 0.05;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.EndMargin = 0.05;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.MajorTicks = new SilverlightGauges.MajorTicks(){Background = solidWhite, TickWidth = 0.04};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.MinorTicks = new SilverlightGauges.MinorTicks(){Background = solidWhite, TickWidth = 0.04};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_LinearScales.ScaleLabels = new SilverlightGauges.ScaleLabels(){FontColor = solidWhite};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.LinearScales.Add(_LinearScales);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators = new SilverlightGauges.BarIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Value = 65;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.BorderThickness = thicknessZero;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.BorderBrush = solidWhite;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_21_42;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 249, 249, 249), Offset = 0.376});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 97, 159, 206), Offset = 0.53});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 135, 184, 233), Offset = 0.258});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 237, 237, 237)});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_21_42.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 13, 76, 143), Offset = 0.71});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_21_42, 0){StartPoint = new System.Windows.Point(0, 0.5), EndPoint = new System.Windows.Point(1, 0.5)};
			
			#line default
			#line hidden
			System.Windows.Media.GradientStopCollection _GradientStops_22_67;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_22_67 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_22_67.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 210, 233, 255), Offset = 0});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_22_67.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 97, 159, 206), Offset = 0.409});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_22_67.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 24, 62, 100), Offset = 1});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_22_67.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Color.FromArgb(255, 233, 240, 245), Offset = 0.115});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators.ThermometerBulbBackground = new System.Windows.Media.LinearGradientBrush(_GradientStops_22_67, 0){StartPoint = new System.Windows.Point(0, 0.5), EndPoint = new System.Windows.Point(1, 0.5)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartValue = 0;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.StartWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.EndWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.DistanceFromScale = -0.6;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_61_43;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_43 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_43.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_61_43.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Green, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_61_43, 0){StartPoint = new System.Windows.Point(0.5, 0), EndPoint = new System.Windows.Point(0.5, 1)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1 = new SilverlightGauges.Range();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartValue = 50;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndValue = 100;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.StartWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.EndWidth = 0.1;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.DistanceFromScale = -0.6;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			System.Windows.Media.GradientStopCollection _GradientStops_65_47;
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_65_47 = new System.Windows.Media.GradientStopCollection();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_65_47.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Yellow, Offset = 0.33});
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_GradientStops_65_47.Add(new System.Windows.Media.GradientStop(){Color = System.Windows.Media.Colors.Red, Offset = 1});
			
			#line default
			#line hidden
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Ranges1.Background = new System.Windows.Media.LinearGradientBrush(_GradientStops_65_47, 0){StartPoint = new System.Windows.Point(0.5, 1), EndPoint = new System.Windows.Point(0.5, 0)};
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Ranges.Add(_Ranges1);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1 = new SilverlightGauges.MarkerIndicator();
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Value = 55;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Placement = SilverlightGauges.PlacementTypes.Inside;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.BorderThickness = thicknessZero;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.DistanceFromScale = -0.31;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorLength = 0.07;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.IndicatorWidth = 0.09;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_Indicators1.ShadowEnabled = false;
			
			#line default
			#line hidden
			
			#line 1 "DashboardCanvasDesigner.g.cs"
			_current.Indicators.Add(_Indicators1);
			
			#line default
			#line hidden
			return _current;
		}
	}
}

#pragma warning restore 1591
