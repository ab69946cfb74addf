using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Library;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// Asks how a report's snapshots are made: without a schedule, or on one of the report server's shared
    /// schedules (the first one chosen until the user picks another). The choice made with OK is kept in Model and
    /// SelectedExistingSchedule, which the OkClick listeners read.
    /// </summary>
    public class ScheduledReportsDialog
    {
        public enum RunningModel
        {
            Unscheduled,
            UseExisting
        }

        /// <summary>The way chosen when OK was last clicked.</summary>
        public static RunningModel Model { get; private set; }

        /// <summary>The shared schedule chosen when OK was last clicked with UseExisting.</summary>
        public static ScheduleItem SelectedExistingSchedule { get; private set; }

        readonly ObservableCollection<ScheduleItem> _schedules;

        public event EventHandler OkClick;

        public ScheduledReportsDialog(ObservableCollection<ScheduleItem> schedules)
        {
            _schedules = schedules ?? new ObservableCollection<ScheduleItem>();
        }

        public void Show()
        {
            var panel = new StackPanel() { Margin = TalteVo.DefaultMargin };
            var rbUnscheduled = new RadioButton() { Content = TalteVo.Translate("rsSnapshotUnscheduled", "Create snapshots without a schedule"), IsChecked = true, GroupName = "RunningModel", Margin = TalteVo.DefaultMargin };
            var rbExisting = new RadioButton() { Content = TalteVo.Translate("rsSnapshotSharedSchedule", "Create snapshots on a shared schedule"), GroupName = "RunningModel", Margin = TalteVo.DefaultMargin, IsEnabled = _schedules.Count > 0 };
            var cbSchedules = new ComboBox() { DisplayMemberPath = "Name", ItemsSource = _schedules, Width = 400, Margin = TalteVo.DefaultMargin, HorizontalAlignment = HorizontalAlignment.Left, IsEnabled = false };
            if (_schedules.Count > 0)
                cbSchedules.SelectedIndex = 0;
            rbExisting.Checked += (s, e) => cbSchedules.IsEnabled = true;
            rbExisting.Unchecked += (s, e) => cbSchedules.IsEnabled = false;
            panel.Children.Add(rbUnscheduled);
            panel.Children.Add(rbExisting);
            panel.Children.Add(cbSchedules);

            var dw = new DialogWindow();
            dw.OkClick += (s, e) =>
            {
                bool existing = rbExisting.IsChecked == true && cbSchedules.SelectedItem != null;
                Model = existing ? RunningModel.UseExisting : RunningModel.Unscheduled;
                SelectedExistingSchedule = existing ? (ScheduleItem)cbSchedules.SelectedItem : null;
                if (OkClick != null)
                    OkClick(this, EventArgs.Empty);
            };
            dw.Show(TalteVo.Translate("rsExecutionToSnapshot", "Execution To Snapshot"), panel);
        }
    }
}
