/*
 * Shows system properties as an editable two-column grid and reads the edited values back.
 * LoadItems appends one row per property, with the name in column 0 and an editor in column 1. The
 * editor type depends on whether the value parses as a bool, an int or neither. SaveItems later
 * walks the column-1 borders and rebuilds properties from them, taking each name from the border's
 * Tag.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightBI.Library;


namespace SilverlightBI {
	public partial class SystemSettings : UserControl {
		// ****************************************
		// MEMBERS
		// ****************************************

		internal bool CanUpdate;


		// ****************************************
		// CONSTRUCTORS
		// ****************************************

		public SystemSettings() {
			InitializeComponent();

			this.lbParameterName.Text = TalteVo.Translate("rsParameterNameNoSemi", this.lbParameterName.Text);
			this.lbCurrentValue.Text = TalteVo.Translate("rsCurrentValue", this.lbCurrentValue.Text);
		}


		// ****************************************
		// METHODS
		// ****************************************

		internal void LoadItems(bool canUpdate, SilverlightSSRS.ReportService.Property[] properties, int version) {
			// A null array leaves both the grid and CanUpdate unchanged.
			if (properties == null)
				return;

			this.CanUpdate = canUpdate;

			// Rows are appended to whatever the grid already holds, so each call adds further rows
			// rather than replacing them.
			foreach (SilverlightSSRS.ReportService.Property property in properties) {
				gridResults.RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});


				// Parity counts every row definition in the grid, including any that existed
				// before loading; the row is shaded when the count becomes 1, 3, 5 and so on.
				bool oddRow = gridResults.RowDefinitions.Count % 2 == 1;

				Border border = new Border {
					BorderBrush = TalteVo.DefaultBorderBrush
				};
				if (oddRow)
					border.Background = TalteVo.DefaultOddRowBrush;

				gridResults.Children.Add(border);
				Grid.SetRow(border, gridResults.RowDefinitions.Count - 1);
				Grid.SetColumn(border, 0);

				TextBlock block0 = new TextBlock {
					Text = property.Name,
					Tag = property,
					Margin = TalteVo.DefaultMargin,
					VerticalAlignment = VerticalAlignment.Center
				};
				border.Child = block0;

				border = new Border {
					BorderBrush = TalteVo.DefaultBorderBrush
				};
				if (oddRow)
					border.Background = TalteVo.DefaultOddRowBrush;

				gridResults.Children.Add(border);
				Grid.SetRow(border, gridResults.RowDefinitions.Count - 1);
				Grid.SetColumn(border, 1);
				// SaveItems reads the property name from this Tag, not from the text block in
				// column 0.
				border.Tag = property.Name;

				// Editing is off for SharePointIntegrated, and off for every property when
				// canUpdate is false; a disabled editor is also left out by SaveItems.
				bool isEnableColumn = property.Name != "SharePointIntegrated" && CanUpdate;

				// For version 11 and above, five more properties are made read-only.
				if (version > 10) {
					if (property.Name == "EnableExecutionLogging" || property.Name == "EnableIntegratedSecurity" || property.Name == "EnableRemoteErrors" || property.Name == "ExecutionLogDaysKept" || property.Name == "SnapshotCompression") {
						isEnableColumn = false;
					}
				}

				bool bol;
				int iValue;
				// bool is tried first, so "True" gets a check box, "5" or "-1" gets a
				// NumericUpDown, and "abc" gets a text box.
				if (bool.TryParse(property.Value, out bol)) {
					border.Child = new CheckBox {
						IsEnabled = isEnableColumn,
						IsChecked = bol,
						Margin = TalteVo.DefaultMargin,
						VerticalAlignment = VerticalAlignment.Center,
						HorizontalAlignment = HorizontalAlignment.Center
					};
				}
				else if (int.TryParse(property.Value, out iValue)) {
					border.Child = new NumericUpDown {
						IsEnabled = isEnableColumn,
						BorderThickness = new Thickness(0),
						Background = new SolidColorBrush(Colors.White),
						Value = iValue,
						DecimalPlaces = 0,
						Minimum = -1,
						Maximum = 10000000,
						Increment = 1,
						Margin = TalteVo.DefaultMargin,
						VerticalAlignment = VerticalAlignment.Center,
						HorizontalAlignment = HorizontalAlignment.Stretch
					};
				}
				else {
					border.Child = new TextBox {
						IsEnabled = isEnableColumn,
						Text = property.Value,
						Margin = TalteVo.DefaultMargin,
						VerticalAlignment = VerticalAlignment.Center,
						HorizontalAlignment = HorizontalAlignment.Stretch
					};
				}
			}
		}

		internal SilverlightSSRS.ReportService.Property[] SaveItems() {
			var cols = new System.Collections.Generic.List<SilverlightSSRS.ReportService.Property>();

			foreach (FrameworkElement ctrl in this.gridResults.Children) {
				// Only column-1 borders in rows above 0 are read; the column-0 borders that hold
				// names are skipped.
				if (Grid.GetRow(ctrl) <= 0 || Grid.GetColumn(ctrl) != 1 || !(ctrl is Border))
					continue;

				Border border = (Border)ctrl;

				if (border.Child is CheckBox) {
					// The bool is written back lower-cased, so a checked box yields "true".
					if (((CheckBox)border.Child).IsEnabled)
						cols.Add(new SilverlightSSRS.ReportService.Property {
							Name = (string)ctrl.Tag,
							Value = ((bool)((CheckBox)border.Child).IsChecked).ToString().ToLower()
						});
				}
				else if (border.Child is NumericUpDown) {
					// The numeric value is cast to int before it is formatted.
					if (((NumericUpDown)border.Child).IsEnabled)
						cols.Add(new SilverlightSSRS.ReportService.Property {
							Name = (string)ctrl.Tag,
							Value = ((int)((NumericUpDown)border.Child).Value).ToString()
						});
				}
				else if (border.Child is TextBox) {
					if (((TextBox)border.Child).IsEnabled)
						cols.Add(new SilverlightSSRS.ReportService.Property {
							Name = (string)ctrl.Tag,
							Value = ((TextBox)border.Child).Text.Trim()
						});
				}
			}

			// Only enabled editors contribute, so the array may hold fewer properties than were
			// loaded.
			return cols.ToArray();
		}
	}
}
