/*
 * Builds a form for e-mailing a report once, and turns its fields into a timed e-mail subscription
 * on the report server. The constructor lays out labelled inputs with AddRow. Show wraps any
 * content in a DialogWindow and forwards its OK through OkClick, after which a listener may call
 * SaveChanges. SaveChanges checks that To is filled, copies the fields into the subscription's
 * delivery settings, schedules it at the current local time and sends it through
 * ReportsHelperSSRS; the outcome is reported later in a notice or an error window. Subscriptions
 * opens the subscriptions editor for a report.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>
    /// Sends a report by e-mail: an e-mail subscription of the report (recipients, subject, comment, format) that
    /// the report server runs once, now. Show puts it in a dialog; SaveChanges, on OK, checks the recipients and
    /// creates the subscription.
    /// </summary>
    public class Mailing : UserControl
    {
        readonly string _reportPath;
        readonly TextBox tbTo = new TextBox() { Margin = TalteVo.DefaultMargin, MinWidth = 350 };
        readonly TextBox tbCc = new TextBox() { Margin = TalteVo.DefaultMargin };
        readonly TextBox tbSubject = new TextBox() { Margin = TalteVo.DefaultMargin };
        readonly TextBox tbComment = new TextBox() { Margin = TalteVo.DefaultMargin, AcceptsReturn = true, Height = 80, TextWrapping = TextWrapping.Wrap };
        /// <summary>
        /// The first format, MHTML, is selected by default, and the chosen string goes into
        /// RenderFormat unchanged.
        /// </summary>
        readonly ComboBox cbFormat = new ComboBox() { Margin = TalteVo.DefaultMargin, ItemsSource = new[] { "MHTML", "PDF", "EXCEL", "WORD", "CSV", "XML" }, SelectedIndex = 0 };

        /// <summary>Occurs when the dialog that shows the mailing is closed with OK (the sender is the dialog).</summary>
        public event EventHandler OkClick;

        public Mailing(string reportPath)
        {
            _reportPath = reportPath;
            // The default subject keeps its @ tokens as literal text.
            tbSubject.Text = TalteVo.Translate("rsSubjectDefault", "@ReportName was executed at @ExecutionTime");
            tbComment.Text = TalteVo.Translate("rsYourReport", "Here is your report.");

            var grid = new Grid() { Margin = TalteVo.DefaultMargin };
            // Labels sit in an Auto-width column and inputs in the remaining star column.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            AddRow(grid, TalteVo.Translate("rsTo", "To") + ":", tbTo);
            AddRow(grid, TalteVo.Translate("rsCc", "Cc") + ":", tbCc);
            AddRow(grid, TalteVo.Translate("rsSubject", "Subject") + ":", tbSubject);
            AddRow(grid, TalteVo.Translate("rsComment", "Comment") + ":", tbComment);
            AddRow(grid, TalteVo.Translate("rsRenderFormat", "Render Format") + ":", cbFormat);
            this.Content = grid;
        }

        static void AddRow(Grid grid, string label, FrameworkElement control)
        {
            // Each call appends an Auto-height row, so rows appear in the order of the calls.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            var text = new TextBlock() { Text = label, VerticalAlignment = VerticalAlignment.Center, Margin = TalteVo.DefaultMargin };
            Grid.SetRow(text, row);
            Grid.SetRow(control, row);
            Grid.SetColumn(control, 1);
            grid.Children.Add(text);
            grid.Children.Add(control);
        }

        /// <summary>Shows the content in a dialog whose OK raises OkClick.</summary>
        public void Show(string title, UIElement content)
        {
            var dw = new DialogWindow();
            // The sender passed on to OkClick is the dialog, not this control.
            dw.OkClick += (s, e) =>
            {
                if (OkClick != null)
                    OkClick(s, e);
            };
            dw.Show(title, content);
        }

        /// <summary>The subscription created on the report server (false when no recipient is given).</summary>
        public bool SaveChanges()
        {
            // A To that is empty or only whitespace stops here: no request is sent and false is
            // returned. Cc may be empty.
            if (string.IsNullOrWhiteSpace(tbTo.Text))
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsEnterRecipient", "Please, enter at least one recipient."));
                return false;
            }

            var item = SubscriptionItem.CreateInstance<Subscription>();
            item.Path = _reportPath;
            item.Description = TalteVo.Translate("rsSendEmailTo", "Send e-mail to") + " " + tbTo.Text.Trim();
            item.EventType = "TimedSubscription";
            // Sortable local time without a zone offset, so the one-time schedule starts at the
            // client's current clock.
            item.MatchData = "<ScheduleDefinition><StartDateTime>" + DateTime.Now.ToString("s") + "</StartDateTime></ScheduleDefinition>";
            // The delivery parameters are edited as a list and then written back as an array on
            // the subscription instance. To and Cc are trimmed, while Subject and Comment are kept
            // as typed.
            var settings = ((Subscription)item.Instance).DeliverySettings.ParameterValues.ToList();
            settings.SetValue("TO", tbTo.Text.Trim());
            settings.SetValue("CC", tbCc.Text.Trim());
            settings.SetValue("Subject", tbSubject.Text);
            settings.SetValue("Comment", tbComment.Text);
            settings.SetValue("RenderFormat", (string)cbFormat.SelectedItem);
            settings.SetValue("IncludeReport", "True");
            ((Subscription)item.Instance).DeliverySettings.ParameterValues = settings.ToArray();

            // The result comes back through the completed event, so true only means the request
            // was sent, not that the server created the subscription.
            var helper = new ReportsHelperSSRS();
            helper.CreateSubscriptionCompleted += (s, e) =>
            {
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, "Create Subscription");
                else
                    TalteVo.NotifyBox(TalteVo.Translate("rsSubscriptionCreated", "The report will be sent by e-mail."));
            };
            helper.CreateSubscription(item);
            return true;
        }
    }

    /// <summary>The subscriptions of a report, in the subscriptions editor.</summary>
    public class Subscriptions
    {
        public void showSubscriptions(ReportTreeItem reportItem)
        {
            // Opens the subscriptions editor for the report in mode None.
            ReportsExplorer.showSubscriptionsEditor(reportItem, SubscriptionsEditorModeEnum.None);
        }
    }
}
