/*
 * Provides a panel for editing an ActionData item as no action, a hyperlink or a drillthrough to a
 * report. The constructor copies the action's type, link and parameter state into the checkboxes
 * and text boxes, and btOk_Click writes the user's choice back into the same ActionData object. A
 * drillthrough target is chosen by dropping a report tree item on tbReportPath or by calling
 * DragDrop. Either way the reporting service is asked asynchronously for the report's parameters,
 * and the completion handler replaces actionInfo.Parameters with the prompted ones. Button_Click
 * shows those parameters in an editable grid and writes the edited values back when the dialog's
 * OK is pressed.
 */
using SilverlightBI.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightSSRS.ReportService;
using SilverlightBI.Library;
using Telerik.Windows.DragDrop;


namespace SilverlightBI
{
    public partial class ActionInfo : UserControl
    {
        public const string SSRSPage = "ReportService2005.asmx";
        public const string SSRSExPage = "ReportExecution2005.asmx";

        private string SSRSUri = "";
        internal ReportingService2005SoapClient RsClient = null;

        /// <summary>
        /// Shared with the caller: the constructor stores the passed object, and the OK click, the
        /// parameter dialog and the parameter fetch all change this same object in place.
        /// </summary>
        internal ActionData actionInfo;

        /// <summary>
        /// Styling shared by every cell of the parameter grid built in Button_Click; only the
        /// header cells also get the gradient background.
        /// </summary>
        private Thickness margin = new Thickness(3);
        private Brush borderBackground = TalteVo.GetLinearBrush(Colors.White, Colors.LightGray);
        private Brush borderBrush = new SolidColorBrush(Colors.DarkGray);
        private Thickness borderThicknes = new Thickness(0.5);
        /// <summary>
        /// Stays false until the constructor finishes, so CheckBox_Checked ignores the events
        /// raised while the constructor sets the initial checkbox state.
        /// </summary>
        private bool IsLoaded = false;

        public ActionInfo( string ssrsUri, ActionData actionInfo, ReportingService2005SoapClient client)
        {
            RsClient = client;
            SSRSUri = ssrsUri;
            InitializeComponent();
            this.Loaded += ActionInfo_Loaded;
            this.Unloaded += ActionInfo_Unloaded;

            // Each label is replaced by its translation, and the label's design-time text is
            // passed as the second argument.
            lbActionType.Text = TalteVo.Translate("rsType", lbActionType.Text);
            lbActionInfo.Text = TalteVo.Translate("rsParameters", lbActionInfo.Text);
            lbNone.Text = TalteVo.Translate("rsNoneType", lbNone.Text);
            lbHyperlink.Text = TalteVo.Translate("rsHyperlink", lbHyperlink.Text);
            lbDrillthrough.Text = TalteVo.Translate("rsDrillthrough", lbDrillthrough.Text);
            tbReportPath.Text = TalteVo.Translate("rsDragDropReport", tbReportPath.Text);
            // Both controls start disabled; the switch below enables only the one that matches the
            // stored action type.
            btDrillthroughParameters.IsEnabled = false;
            tbHyperlink.IsEnabled = false;
            this.actionInfo = actionInfo;
            switch (actionInfo.Type)
            {
                case ActionTypes.Hyperlink:
                    chkHyperlink.IsChecked = true;
                    tbHyperlink.Text = this.actionInfo.Link;
                    tbHyperlink.IsEnabled = true;
                    break;
                case ActionTypes.Drillthough:
                    chkDrillthrough.IsChecked = true;
                    tbReportPath.Text = this.actionInfo.Link;
                    // The parameters button is enabled only when the drillthrough already has
                    // parameters. Otherwise it stays off until a report is dropped and its
                    // parameters are fetched.
                    if(this.actionInfo.Parameters.Count>0)
                        btDrillthroughParameters.IsEnabled = true;
                    break;
                default:
                    chkNone.IsChecked = true;
                    break;
            }
            btOk.Click += new RoutedEventHandler(btOk_Click);
            IsLoaded = true;
        }

        /// <summary>
        /// Drag-and-drop handlers are attached to tbReportPath on Loaded and detached on Unloaded,
        /// so each load's registration is undone when the control unloads.
        /// </summary>
        void ActionInfo_Loaded(object sender, RoutedEventArgs e)
        {
            DragDropManager.AddDragOverHandler(tbReportPath, tbReportPath_OnDragOver);
            DragDropManager.AddDropHandler(tbReportPath, tbReportPath_OnDrop);
        }

        void ActionInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            DragDropManager.RemoveDragOverHandler(tbReportPath, tbReportPath_OnDragOver);
            DragDropManager.RemoveDropHandler(tbReportPath, tbReportPath_OnDrop);
        }

        /// <summary>
        /// Builds a three-column grid with columns for parameter name, value text box and null
        /// checkbox. It has one header row plus one row per entry in actionInfo.Parameters and is
        /// shown in a DialogWindow. Children are added in a fixed order of three per row, and the
        /// OK handler relies on that order to find each row's controls by index.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Grid grid = new Grid() { Margin = margin };
            TextBlock tb = new TextBlock()
                {
                    Text = TalteVo.Translate("rsParameter", "Parameter"),
                    FontWeight = FontWeights.Bold,
                    Margin = margin,
                    VerticalAlignment = VerticalAlignment.Center
                };

            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            // The value column has a fixed width, so the text boxes keep one size whatever their
            // content.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(120) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            Border border = new Border()
            {
                BorderThickness = borderThicknes,
                BorderBrush = borderBrush,
                Background = borderBackground
            };
            border.Child = tb;
            grid.Children.Add(border);
            Grid.SetRow(border, 0);
            Grid.SetColumn(border, 0);
            tb = new TextBlock()
            {
                Text = TalteVo.Translate("rsValue", "Value"),
                FontWeight = FontWeights.Bold,
                Margin = margin,
                VerticalAlignment = VerticalAlignment.Center
            };
            border = new Border()
            {
                BorderThickness = borderThicknes,
                BorderBrush = borderBrush,
                Background = borderBackground
            };
            border.Child = tb;
            grid.Children.Add(border);
            Grid.SetRow(border, 0);
            Grid.SetColumn(border, 1);
            tb = new TextBlock()
            {
                Text = TalteVo.Translate("rsNull", "Null"),
                FontWeight = FontWeights.Bold,
                Margin = margin,
                VerticalAlignment = VerticalAlignment.Center
            };
            border = new Border()
            {
                BorderThickness = borderThicknes,
                BorderBrush = borderBrush,
                Background = borderBackground
            };
            border.Child = tb;
            grid.Children.Add(border);
            Grid.SetRow(border, 0);
            Grid.SetColumn(border, 2);

            int index = 1;
            foreach (string key in actionInfo.Parameters.Keys)
            {
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                tb = new TextBlock()
                {
                    Text = key,
                    Margin = margin,
                    VerticalAlignment = VerticalAlignment.Center
                };
                border = new Border()
                {
                    BorderThickness = borderThicknes,
                    BorderBrush = borderBrush
                };
                border.Child = tb;
                grid.Children.Add(border);
                Grid.SetRow(border, index);
                Grid.SetColumn(border, 0);

                // A null parameter value is shown as an empty text box with Null checked, which
                // keeps null distinct from an empty string.
                var isNull = actionInfo.Parameters[key] == null;

                TextBox txt = new TextBox()
                {
                    Text = isNull ? "" : actionInfo.Parameters[key],
                    Margin = margin,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                border = new Border()
                {
                    BorderThickness = borderThicknes,
                    BorderBrush = borderBrush
                };
                border.Child = txt;
                grid.Children.Add(border);
                Grid.SetRow(border, index);
                Grid.SetColumn(border, 1);

                var check = new CheckBox {IsChecked = isNull, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                border = new Border()
                {
                    BorderThickness = borderThicknes,
                    BorderBrush = borderBrush
                };
                border.Child = check;
                grid.Children.Add(border);
                Grid.SetRow(border, index);
                Grid.SetColumn(border, 2);

                index++;
            }
            var dW = new DialogWindow();
            dW.OkClick += (p, m) =>
            {
                try
                {
                    // Children 0 to 2 are the header cells, so row data starts at index 3 and
                    // moves in steps of three: name, value, null flag. With two parameters there
                    // are 9 children, so i takes 3 and 6, both below 7. A checked Null box stores
                    // null; otherwise the trimmed text is stored under the name in the first
                    // column.
                    for (int i = 3; i < grid.Children.Count - 2; i += 3)
                        actionInfo.Parameters[((TextBlock)((Border)grid.Children[i]).Child).Text]
                            = ((CheckBox)((Border)grid.Children[i + 2]).Child).IsChecked.Value
                                          ? null
                                          : ((TextBox)((Border)grid.Children[i + 1]).Child).Text.Trim();
                }
                catch (Exception e1)
                {
                    // A failed cast or dictionary write is shown in a message window instead of
                    // being thrown out of the dialog.
                    MessageWindow.ShowError(e1, null);
                }
            };

            dW.Show(TalteVo.Translate("rsDrillthroughParameters", "Drillthrough Parameters"), grid);
        }

        /// <summary>
        /// Takes a dragged TreeViewItem, sets the report path from its Tag and requests that
        /// report's parameters. It returns early when the drillthrough box is explicitly unchecked
        /// or the item is not a report or data source; an IsChecked of null does not stop it.
        /// </summary>
        public void DragDrop(TreeViewItem draggedControl)
        {
            try
            {
                TreeItem draggedObject = draggedControl.Header as TreeItem;

                if (chkDrillthrough.IsChecked.HasValue)
                    if (!chkDrillthrough.IsChecked.Value) return;
                if (draggedObject.TypeID != ReportTreeItemType.Report && draggedObject.TypeID != ReportTreeItemType.DataSource) return;
                if (RsClient != null)
                {
                    SetProgress(true);
                    // The tree item's Tag holds fields joined by TalteVo.SplitterNodeTag; the
                    // third field is used as the report path. A Tag with fewer than three fields
                    // throws and is reported below.
                    string[] reportparams = ((FrameworkElement)draggedControl).Tag.ToString().Split(TalteVo.SplitterNodeTag, StringSplitOptions.None);
                    tbReportPath.Text = reportparams[2];
                    // Subscribed before each request; the completion handler removes itself from
                    // the client that raised the event.
                    RsClient.GetReportParametersCompleted += new EventHandler<GetReportParametersCompletedEventArgs>(SSRSClient_GetReportParametersCompleted);
                    // Apart from the path and the boolean flag, every argument is null, so no
                    // history snapshot, parameter values or credentials are sent.
                    RsClient.GetReportParametersAsync(reportparams[2], null, true, null, null);
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex, null);
            }
        }

        void SetProgress(bool bShow)
        {
        }

        /// <summary>
        /// Completion of GetReportParametersAsync for both drop paths. It replaces the action's
        /// parameters with one entry per named parameter that prompts the user, each set to null so
        /// the parameter dialog shows it with Null checked. It then enables the parameters button.
        /// Parameters that do not prompt are left out.
        /// </summary>
        void SSRSClient_GetReportParametersCompleted(object sender, GetReportParametersCompletedEventArgs e)
        {
            SetProgress(false);
            try
            {
                ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
                if (client == null) return;
                // Detaching here means a later request fires this handler only if that request
                // subscribes again.
                client.GetReportParametersCompleted -= SSRSClient_GetReportParametersCompleted;
                if (e.Error != null)
                {
                    MessageWindow.ShowError(e.Error,"GetReportParameters");
                    return;
                }
                ReportParameter[] paramList = e.Result;
                // Clearing first drops the parameters of any previously chosen report. A report
                // with no prompted parameters leaves the dictionary empty but still enables the
                // button.
                actionInfo.Parameters.Clear();
                for (int i = 0; i < paramList.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(paramList[i].Name) && paramList[i].PromptUser)
                        actionInfo.Parameters.AddSafe(paramList[i].Name, null);
                }
                btDrillthroughParameters.IsEnabled = true;
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex, "Item Saving Completed");
            }
        }
        /// <summary>
        /// Lets a caller test a dragged TreeViewItem before calling DragDrop. Only items whose
        /// header is a TreeItem of type Report or DataSource pass; any other header returns false.
        /// </summary>
        public bool IsAllowed(TreeViewItem draggedControl)
        {
            
            TreeItem draggedObject = draggedControl.Header as TreeItem;
            if (draggedObject == null) return false; 
            if (draggedObject.TypeID != ReportTreeItemType.Report && draggedObject.TypeID != ReportTreeItemType.DataSource) return false;
            return true;
        }

        /// <summary>
        /// Writes the chosen action back, tested in this order. Drillthrough wins when it is
        /// checked and its path starts with '/'; hyperlink wins next when it is checked and its
        /// text starts with 'http' in any letter case. Anything else, including a checked option
        /// with invalid text, resets the action to None with an empty link and no parameters.
        /// Drillthrough keeps its parameters, while hyperlink clears them.
        /// </summary>
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (chkDrillthrough.IsChecked.HasValue)
                if (chkDrillthrough.IsChecked.Value)
                {
                    if (tbReportPath.Text.StartsWith("/"))
                    {
                        actionInfo.Type = ActionTypes.Drillthough;
                        actionInfo.Link = tbReportPath.Text;
                        return;
                    }
                }
            if (chkHyperlink.IsChecked.HasValue)
                if (chkHyperlink.IsChecked.Value)
                {
                    if (tbHyperlink.Text.ToLower().StartsWith("http"))
                    {
                        actionInfo.Type = ActionTypes.Hyperlink;
                        actionInfo.Link = tbHyperlink.Text;
                        actionInfo.Parameters.Clear();
                        return;
                    }
                }
            actionInfo.Type = ActionTypes.None;
            actionInfo.Link = "";
            actionInfo.Parameters.Clear();
        }

        /// <summary>
        /// Keeps control enablement in line with the three checkboxes, with null checks in case the
        /// controls are not yet assigned. If drillthrough is unchecked, the parameters button is
        /// disabled and the drag prompt replaces the path text. Hyperlink takes precedence and
        /// enables only its text box. Drillthrough enables only the path box, and with neither
        /// checked both boxes are disabled.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded) return;
            if (chkDrillthrough != null)
            {
                if (chkDrillthrough.IsChecked.HasValue)
                {
                    if (!chkDrillthrough.IsChecked.Value)
                    {
                        btDrillthroughParameters.IsEnabled = false;
                        tbReportPath.Text = TalteVo.Translate("rsDragDropReport", tbReportPath.Text);
                    }
                }
            }
            if (chkHyperlink != null)
            {
                if (chkHyperlink.IsChecked.HasValue)
                    if (chkHyperlink.IsChecked.Value)
                    {
                        tbHyperlink.IsEnabled = true;
                        tbReportPath.IsEnabled = false;
                        btDrillthroughParameters.IsEnabled = false;
                        return;
                    }
            }
            if (chkDrillthrough != null)
            {
                if (chkDrillthrough.IsChecked.HasValue)
                    if (chkDrillthrough.IsChecked.Value)
                    {
                        tbHyperlink.IsEnabled = false;
                        tbReportPath.IsEnabled = true;
                        return;
                    }
            }
            tbHyperlink.IsEnabled = false;
            tbReportPath.IsEnabled = false;
        }

        public void tbReportPath_OnDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {

        }


        /// <summary>
        /// Handles a drop on tbReportPath by reading the payload as a collection and using only its
        /// first element. That element must be a ReportTreeItem of type Report or DataSource. Its
        /// path fills the text box and starts the same parameter request as DragDrop.
        /// </summary>
        public void tbReportPath_OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            try
            {
                if (chkDrillthrough.IsChecked.HasValue)
                    if (!chkDrillthrough.IsChecked.Value) return;
                if (e.Data == null || ((ICollection<object>)e.Data).Count() == 0)
                {
                    return;
                }
                ReportTreeItem droppedReport = ((ICollection<object>)e.Data).ElementAt(0) as ReportTreeItem;
                if (droppedReport == null) return;
                if (droppedReport.Type != ReportTreeItemType.Report && droppedReport.Type != ReportTreeItemType.DataSource) return;
                // Without a service client nothing changes, not even the displayed path.
                if (RsClient != null)
                {
                    SetProgress(true);
                    tbReportPath.Text = droppedReport.Path;
                    RsClient.GetReportParametersCompleted += new EventHandler<GetReportParametersCompletedEventArgs>(SSRSClient_GetReportParametersCompleted);
                    RsClient.GetReportParametersAsync(droppedReport.Path, null, true, null, null);
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex, null);
            }
        }


    }
}
