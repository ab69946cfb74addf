/*
 * Handles the XMLA reply that carries values for a map's geographic members, and lets the user
 * edit a dashboard label. ProcessGetFullCaptionXmlaResults receives a state array holding the
 * parsed reply and the target Map. It copies each member's cell value into collections kept inside
 * the map's UserState array, then hands the map to MainControl for geocoded loading. EditTextBlock
 * builds a form of label/editor pairs for a TextBlock, shows it in a DialogWindow, and writes the
 * edits back only when OK is clicked.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Xml.Linq;
using System.ComponentModel;
using System.Linq;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightOlap;
using Telerik.Windows.Controls;
using SilverlightMaps;

namespace SilverlightBI
{
	public partial class DashboardCanvasDesigner : UserControl, SilverlightBI.Library.IOpenSave, SilverlightOlap.IMainPage, INotifyPropertyChanged, SilverlightBI.Library.IViewer
	{
        #region Responses

        /// <summary>
        /// Expects state[1] to be the XDocument of the reply and state[2] the Map whose UserState
        /// is an object array of at least 11 slots, where slots 6 and 7 are string dictionaries and
        /// slot 8 is a string list. These collections are filled in place, so the map itself
        /// carries the results into LoadBingMapWithGeocoding. Any exception while parsing, such as
        /// a missing attribute or a non-numeric CellOrdinal, ends in the catch, which clears the
        /// busy flag and progress and raises an error event.
        /// </summary>
        private void ProcessGetFullCaptionXmlaResults(object[] state)
        {
            try
            {
                // Progress is turned off as soon as the reply arrives; the failure paths below
                // turn it off again alongside clearing IsExecutingRequest.
                SetProgress(false);

                XDocument doc = (XDocument)state[1];
                Map map = state[2] as Map;
                // The reply is rejected when the map or its state is missing or too short, when
                // appOptions.GeoMemberPos is -1, or when the document has no root. Every rejection
                // path resets IsExecutingRequest and progress before reporting, so the designer is
                // not left marked as busy.
                if (map == null || map.UserState == null || ((object[])map.UserState).Length < 11 ||
                    appOptions.GeoMemberPos == -1 || doc == null || doc.Root == null)
                {
                    IsExecutingRequest = false;
                    SetProgress(false);
                    RaiseMessageEvent(TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));
                    return;
                }

                // The as casts yield null when a slot holds another type, and the check below
                // turns that into a message instead of a later exception.
                Dictionary<string, string> mapData = ((object[])map.UserState)[6] as Dictionary<string, string>;
                Dictionary<string, string> mapCaptions = ((object[])map.UserState)[7] as Dictionary<string, string>;
                List<string> mapDataOrdinals = ((object[])map.UserState)[8] as List<string>;

                if (mapData == null || mapCaptions == null || mapDataOrdinals == null)
                {
                    IsExecutingRequest = false;
                    SetProgress(false);
                    RaiseMessageEvent(TalteVo.Translate("rsInvalidResponse", "The server did not return valid STATE. Please, check your security."));
                    return;
                }

                // This is the XML for Analysis multidimensional dataset namespace; without it
                // Descendants would match no Cell or Axis elements.
                var ns = (XNamespace)"urn:schemas-microsoft-com:xml-analysis:mddataset";
                var elements = from element in doc.Root.Descendants(ns + "Cell") select element;

                //Get members from axis(1)
                var axis = doc.Root.Descendants(ns + "Axis").Where(elem => elem.Attribute("name").Value == "Axis1").FirstOrDefault();
                // Without an Axis1 element this list stays empty, so no member names are found and
                // every cell is skipped.
                List<XElement> elementsAxis = new List<XElement>();
                if (axis != null)
                {
                    elementsAxis = axis.Element(ns + "Tuples").Elements().ToList();
                }

                //Order for member names
                int i = 0;
                // Maps each tuple's position on Axis1 to the UName of its first member only,
                // because of the break. For example, tuples [A, X] and [B, X] give 0 → A's UName
                // and 1 → B's UName. A tuple with no members adds no entry but still advances i,
                // so later positions stay aligned with their tuples.
                Dictionary<int, string> memberNames = new Dictionary<int, string>();
                foreach (var xElement in elementsAxis)
                {
                    foreach (var xElement2 in xElement.Elements())
                    {
                        string memberName = xElement2.Element(ns + "UName").Value;
                        memberNames.Add(i, memberName);
                        break;
                    }
                    i++;
                }

                //0. Process the return results
                foreach (var xElement in elements)
                {
                    int cellOrdinal = int.Parse(xElement.Attribute("CellOrdinal").Value);
                    // The cell ordinal decides whether the cell is used and which member the
                    // value belongs to. For example, with ordinals 0, 1 and 5 and three tuples,
                    // cells 0 and 1 pair with members 0 and 1, and cell 5 is skipped.
                    if (memberNames.ContainsKey(cellOrdinal) && !string.IsNullOrEmpty(memberNames[cellOrdinal]))
                    {
                        string value = GetXmlNodeValue(xElement.Element(ns + "Value"));
                        if (!string.IsNullOrEmpty(value))
                        {
                            // mapData is keyed by member UName; an existing entry is overwritten,
                            // so a member that appears more than once keeps the last non-empty
                            // value.
                            if (mapData.ContainsKey(memberNames[cellOrdinal]))
                            {
                                mapData[memberNames[cellOrdinal]] = value;
                            }
                            else
                            {
                                mapData.Add(memberNames[cellOrdinal], value);
                            }
                            // mapDataOrdinals gets one entry per used cell in cell order, so a
                            // member that appears twice is listed twice.
                            mapDataOrdinals.Add(memberNames[cellOrdinal]);

                            // A caption for a member that already has one is replaced.
                            mapCaptions[memberNames[cellOrdinal]] = value;
                        }
                    }
                }

                //Load map
                if (!MainControl.LoadBingMapWithGeocoding(map))
                {
                    // When the geocoded load reports failure, the map is cleared and the busy
                    // state reset; no message is raised on this path.
                    map.ClearMap();
                    IsExecutingRequest = false;
                    SetProgress(false);
                    return;
                }
            }
            catch (Exception ex)
            {
                IsExecutingRequest = false;
                SetProgress(false);
                RaiseErrorEvent(ex.ToFormattedString());
            }
        }

        #endregion

        #region "Load Controls and Setup"

        #region Maps

        internal void LoadBingMap(SilverlightMaps.Map map)
        {
        }

        #endregion		

        #endregion

        #region Label settings

        /// <summary>
        /// Nothing on tb changes while the dialog is open. The editors are initialised from tb and
        /// are read back only in the OkClick handler, so cancelling leaves the label untouched.
        /// </summary>
        internal void EditTextBlock(TextBlock tb)
		{
			// Seven auto-sized rows, one per setting, with labels in column 0 and editors in
			// column 1.
			Grid grd = new Grid() { Margin = margin };
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			grd.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			grd.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			TextBlock lbl = new TextBlock() { Text = TalteVo.Translate("rsValue", "Value") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 0);
			Grid.SetColumn(lbl, 0);
			TextBox tbx = new TextBox() { Text = tb.Text, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(tbx);
			Grid.SetRow(tbx, 0);
			Grid.SetColumn(tbx, 1);

			lbl = new TextBlock() { Text = TalteVo.Translate("rsFontSize", "Font Size") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 1);
			Grid.SetColumn(lbl, 0);
			// The minimum of 0.25 keeps the font size positive; the value is copied to tb.FontSize
			// on OK.
			NumericUpDown nudFontSize = new NumericUpDown() { MinWidth = 80, DecimalPlaces = 2, Minimum = 0.25, Margin = margin, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = (double)tb.FontSize };
			grd.Children.Add(nudFontSize);
			Grid.SetRow(nudFontSize, 1);
			Grid.SetColumn(nudFontSize, 1);

			lbl = new TextBlock() { Text = TalteVo.Translate("rsBold", "Bold") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 2);
			Grid.SetColumn(lbl, 0);
			// Any non-Normal weight shows as checked, but OK writes ExtraBold. A label at Bold or
			// SemiBold therefore becomes ExtraBold once confirmed with the box left checked.
			CheckBox chkBold = new CheckBox() { IsChecked = tb.FontWeight != FontWeights.Normal, Margin = margin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
			grd.Children.Add(chkBold);
			Grid.SetRow(chkBold, 2);
			Grid.SetColumn(chkBold, 1);

			lbl = new TextBlock() { Text = TalteVo.Translate("rsItalic", "Italic") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 3);
			Grid.SetColumn(lbl, 0);
			CheckBox chkItalic = new CheckBox() { IsChecked = tb.FontStyle != FontStyles.Normal, Margin = margin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
			grd.Children.Add(chkItalic);
			Grid.SetRow(chkItalic, 3);
			Grid.SetColumn(chkItalic, 1);

			lbl = new TextBlock() { Text = TalteVo.Translate("rsCentered", "Centered") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 4);
			Grid.SetColumn(lbl, 0);
			// OK writes Left when this box is unchecked, so a label that was right-aligned or
			// justified comes back left-aligned.
			CheckBox chkCentered = new CheckBox() { IsChecked = tb.TextAlignment == TextAlignment.Center, Margin = margin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
			grd.Children.Add(chkCentered);
			Grid.SetRow(chkCentered, 4);
			Grid.SetColumn(chkCentered, 1);

			lbl = new TextBlock() { Text = TalteVo.Translate("rsColor", "Color") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 5);
			Grid.SetColumn(lbl, 0);
			// The rectangle previews the colour. Clicking it opens a ColorPicker whose selection
			// updates only the rectangle, and OK then copies rect.Fill to tb.Foreground.
			Rectangle rect = new Rectangle() { Width = 16, Height = 16, Fill = tb.Foreground };
			grd.Children.Add(rect);
			Grid.SetRow(rect, 5);
			Grid.SetColumn(rect, 1);
			rect.MouseLeftButtonUp += new MouseButtonEventHandler(
				delegate(object s2, MouseButtonEventArgs e2)
				{
					// Both casts need the fill to be a SolidColorBrush, since the picker works
					// with a single Color.
					ColorPicker picker = new ColorPicker() { SelectedColor = ((SolidColorBrush)rect.Fill).Color };
					picker.ColorSelected += new ColorPicker.ColorSelectedHandler((cl) =>
					{
						rect.Fill = new SolidColorBrush(cl);
					});
					picker.Show(((SolidColorBrush)rect.Fill).Color);
				});

			lbl = new TextBlock() { Text = TalteVo.Translate("rsFont", "Font") + ":", FontWeight = FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			grd.Children.Add(lbl);
			Grid.SetRow(lbl, 6);
			Grid.SetColumn(lbl, 0);
			ComboBox cbBaseFontFamily = new ComboBox() { Width = 160, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
			cbBaseFontFamily.Items.Add("Arial");
			cbBaseFontFamily.Items.Add("Arial Black");
			cbBaseFontFamily.Items.Add("Comic Sans MS");
			cbBaseFontFamily.Items.Add("Courier New");
			cbBaseFontFamily.Items.Add("Georgia");
			cbBaseFontFamily.Items.Add("Lucida Sans Unicode");
			cbBaseFontFamily.Items.Add("Portable User Interface");
			cbBaseFontFamily.Items.Add("Times New Roman");
			cbBaseFontFamily.Items.Add("Trebuchet MS");
			cbBaseFontFamily.Items.Add("Verdana");
			cbBaseFontFamily.Items.Add("Webdings");
			// Selecting by the font's string form matches only when it equals one of the listed
			// names. Otherwise nothing is selected, and OK leaves the font unchanged.
			cbBaseFontFamily.SelectedItem = tb.FontFamily.ToString();
			grd.Children.Add(cbBaseFontFamily);
			Grid.SetRow(cbBaseFontFamily, 6);
			Grid.SetColumn(cbBaseFontFamily, 1);

			DialogWindow dw = new DialogWindow();
			// Applies every edit at once; FontFamily is replaced only when a list entry is
			// selected.
			dw.OkClick += new EventHandler(delegate(object p, EventArgs m) { tb.Text = tbx.Text; tb.FontSize = nudFontSize.Value;
				tb.FontWeight = chkBold.IsChecked.Value ? FontWeights.ExtraBold : FontWeights.Normal; tb.FontStyle = chkItalic.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal; tb.Foreground = rect.Fill;
				tb.TextAlignment = chkCentered.IsChecked.Value ? TextAlignment.Center : TextAlignment.Left; if (cbBaseFontFamily.SelectedIndex > -1) { tb.FontFamily = new FontFamily(cbBaseFontFamily.SelectedValue.ToString()); }
			});
			// Blank or whitespace-only text keeps the dialog open with a warning.
			dw.ValidateClose += new ClosingEventHandler(delegate(object p, ClosingEventArgs m)
			{
				if (string.IsNullOrWhiteSpace(tbx.Text))
				{
					MessageWindow.ShowWarning(TalteVo.Translate("rsEnterValue", "Please, enter a valid value."), null);
					m.AllowClose = false;
					return;
				}
				m.AllowClose = true;
			});
			dw.Show(TalteVo.Translate("rsEditLabel", "Edit Label"), grd);
		}

		#endregion

	}
}
