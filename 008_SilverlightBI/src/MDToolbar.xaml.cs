/*
 * Code-behind for the designer toolbar, holding the CubeDesigner passed to the constructor and
 * changing that designer's layout and tabs from click handlers. The two layout toggles flip a grid
 * row and a grid column between collapsed and visible, and the tree toggle shares TreeLastWidth
 * and HideTree with the designer so a later show can restore the width. The hover handlers change
 * only the alpha of each icon border's background brush, making it opaque on enter and transparent
 * on leave.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightBI.Library;
using SilverlightSSRS;

namespace SilverlightBI
{
	public partial class MDToolbar
	{
        /// <summary>
        /// The designer whose rows, columns, tabs and tree state every handler changes; it is set
        /// only in the constructor.
        /// </summary>
        private CubeDesigner mainPage = null;

        public MDToolbar(CubeDesigner parent)
		{
            mainPage = parent;
			this.InitializeComponent();
            ToolTipService.SetToolTip(ManageTabs, TalteVo.Translate("rsManageOpenedTabs", "Manage Opened Tabs"));
		}

        private void Icon_MouseEnter(object sender, MouseEventArgs e)
        {
            // Color is a struct, so it is copied, given a new alpha and assigned back; the brush
            // object itself is changed in place, keeping its RGB.
            Border item = (Border)sender;
            SolidColorBrush brush = item.Background as SolidColorBrush;
            Color borderColor = brush.Color;
            borderColor.A = 255;
            brush.Color = borderColor;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            Border item = (Border)sender;
            SolidColorBrush brush = item.Background as SolidColorBrush;
            Color borderColor = brush.Color;
            borderColor.A = 0;
            brush.Color = borderColor;
        }

        private void appMainTBar_ShowDataSource_OnClick(object sender, MouseButtonEventArgs e)
        {
            // A height of 0 means collapsed and switches to Auto (size to content); any other
            // height, Auto included, collapses the row to 0.
            if (mainPage.rowDataSources.Height.Value == 0)
            {
                mainPage.rowDataSources.Height = GridLength.Auto;
            }
            else
            {
                mainPage.rowDataSources.Height = new GridLength(0);
            }
        }

        private void appMainTBar_SchemaTree_OnClick(object sender, MouseButtonEventArgs e)
        {
            // Non-Auto widths under 100 count as hidden; the saved width is restored only if it is at least
            // 100, otherwise the column sizes to content.
            if (!mainPage.LeftColumn.Width.IsAuto && mainPage.LeftColumn.Width.Value < 100) //  hidden
            {
                mainPage.LeftColumn.Width = (mainPage.TreeLastWidth < 100) ? new GridLength(1, GridUnitType.Auto) : new GridLength(mainPage.TreeLastWidth);
                mainPage.HideTree = false;
            }
            else if (sender != this)
            {
                // Stores the rendered width truncated to int, e.g. 250.7 becomes 250, so the show
                // branch can restore it; a call whose sender is the toolbar itself skips this
                // branch and can only show the tree.
                mainPage.TreeLastWidth = (int) mainPage.LeftColumn.ActualWidth;
                mainPage.LeftColumn.Width = new GridLength(0);
                mainPage.HideTree = true;
            }
        }

        private void menuCloseAllTabs(object sender, MouseButtonEventArgs e)
        {
            var warning = new DialogWindow();
            // Tabs are cleared only when OK is clicked; closing the dialog any other way leaves
            // them open.
            warning.btOk.Click += (s2, e2) => { mainPage.ClearResults(); };
            warning.ShowWarning(new TextBlock { Text = TalteVo.Translate("rsContinue", "Any unsaved data will be lost.\nAre you sure you want to continue?"), Foreground = new SolidColorBrush(Colors.Red), FontWeight = FontWeights.Bold });
        }

        private void menuManageTabs(object sender, MouseButtonEventArgs e)
        {
            mainPage.ManageTabs();
        }

        private void menuFullScreen(object sender, MouseButtonEventArgs e)
        {
            // The option is set before the toggle so full screen is kept when focus moves away.
            Application.Current.Host.Content.FullScreenOptions = System.Windows.Interop.FullScreenOptions.StaysFullScreenWhenUnfocused;
            Application.Current.Host.Content.IsFullScreen = !Application.Current.Host.Content.IsFullScreen;

            // The notice appears only when entering full screen inside the browser, not when
            // leaving it or when running out of browser.
            if(Application.Current.Host.Content.IsFullScreen && !Application.Current.IsRunningOutOfBrowser)
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsKeyboardDisabled", "For security reasons, the keyboard input is disabled in Full-Screen mode."));
            }
        }
    }
}
