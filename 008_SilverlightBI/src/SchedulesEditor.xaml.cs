/*
 * Dialog control for listing, creating, editing, running and deleting report schedules, and for
 * building a single custom schedule in a separate mode. Schedules arrive asynchronously from
 * IReportsHelper into lstSchedules. Selecting one copies it into the detail controls through
 * FillControlsFromSchedule. Save runs ValidateControlValues and FillScheduleFromControls, sends a
 * create or update, then reloads the list. Two schedule shapes are handled side by side: the
 * report service Schedule, which uses typed recurrence objects, and ScheduleEntity, which uses
 * integer recurrence codes plus day and month bitmasks. The Mode property, its four linked flags
 * and the SystemPermissions list read on Loaded decide which buttons CheckControlsAllowance
 * enables, and a second tab runs or deletes subscriptions of the reports attached to the selected
 * schedule.
 */
namespace SilverlightBI
{
  #region Using directives

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using TeltaTia;
  using SilverlightBI.Controls;
  using SilverlightBI.EMailService;
  using SilverlightBI.Helpers;
  using SilverlightBI.Library;
  using SilverlightSSRS.ReportService;
  using Telerik.Windows.Controls;
  using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

  #endregion

  public partial class SchedulesEditor : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Set once in the constructor from the "BIPortalUseEmailService" config value, with false
    /// passed as the default.
    /// </summary>
    bool UseBIPortalEMailService;
    /// <summary>
    /// Holds the collection from the most recent successful ListSchedules call; LoadSchedules wraps
    /// it in a sorted view rather than binding it directly.
    /// </summary>
    ICollection Schedules;

    #region Public Properties

    /// <summary>
    /// Exposes the dialog buttons so a hosting window can attach its own handlers; CreateWindow
    /// relies on CloseButton in this way.
    /// </summary>
    public Button OKButton { get { return btnOK; } }
    public Button CloseButton { get { return btnClose; } }
    /// <summary>
    /// Filled only by btnOK_Click in CreateCustomSchedule mode, and left null when the controls
    /// fail validation, so a caller can read it after OK to get the built schedule.
    /// </summary>
    public ScheduleItem CustomSchedule { get; private set; }

    SchedulesEditorModeEnum _Mode;
    /// <summary>
    /// Mode and the four Is...Mode flags are kept in step: setting Mode recomputes every flag, and
    /// setting a flag to true sets Mode. The re-entrant calls stop because each setter ignores a
    /// value equal to the current one. Trace: IsEditMode = true stores true and sets Mode to Edit,
    /// which sets IsNoneMode false and reassigns IsEditMode true, a no-op. Setting a flag to false
    /// never changes Mode.
    /// </summary>
    public SchedulesEditorModeEnum Mode
    {
      get { return _Mode; }
      set
      {
        if (!Equals(_Mode, value))
        {
          _Mode = value;
          RaisePropertyChanged("Mode");
          // Each flag is raised through its own setter, so bindings on every flag get
          // PropertyChanged when Mode moves from one value to another.
          IsNoneMode = (_Mode == SchedulesEditorModeEnum.None);
          IsEditMode = (_Mode == SchedulesEditorModeEnum.Edit);
          IsCreateSharedScheduleMode = (_Mode == SchedulesEditorModeEnum.CreateSharedSchedule);
          IsCreateCustomScheduleMode = (_Mode == SchedulesEditorModeEnum.CreateCustomSchedule);
        }
      }
    }

    /// <summary>
    /// Starts true so the none-mode flag reads true on a new editor before any Mode is assigned;
    /// the constructors and CheckControlsAllowance depend on this to enable the list buttons at
    /// first.
    /// </summary>
    bool _IsNoneMode = true;
    public bool IsNoneMode
    {
      get { return _IsNoneMode; }
      set
      {
        if (!Equals(_IsNoneMode, value))
        {
          _IsNoneMode = value;
          RaisePropertyChanged("IsNoneMode");
          // Only a true value pushes Mode; clearing this flag alone leaves Mode and the other
          // flags unchanged.
          if (value) Mode = SchedulesEditorModeEnum.None;
        }
      }
    }

    bool _IsEditMode;
    public bool IsEditMode
    {
      get { return _IsEditMode; }
      set
      {
        if (!Equals(_IsEditMode, value))
        {
          _IsEditMode = value;
          RaisePropertyChanged("IsEditMode");
          if (value) Mode = SchedulesEditorModeEnum.Edit;
        }
      }
    }

    bool _IsCreateSharedScheduleMode;
    public bool IsCreateSharedScheduleMode
    {
      get { return _IsCreateSharedScheduleMode; }
      set
      {
        if (!Equals(_IsCreateSharedScheduleMode, value))
        {
          _IsCreateSharedScheduleMode = value;
          RaisePropertyChanged("IsCreateSharedScheduleMode");
          if (value) Mode = SchedulesEditorModeEnum.CreateSharedSchedule;
        }
      }
    }

    bool _IsCreateCustomScheduleMode;
    public bool IsCreateCustomScheduleMode
    {
      get { return _IsCreateCustomScheduleMode; }
      set
      {
        if (!Equals(_IsCreateCustomScheduleMode, value))
        {
          _IsCreateCustomScheduleMode = value;
          RaisePropertyChanged("IsCreateCustomScheduleMode");
          if (value) Mode = SchedulesEditorModeEnum.CreateCustomSchedule;
        }
      }
    }

    /// <summary>
    /// Starts as an empty list so CheckControlsAllowance and ContainsX have something to query
    /// before Loaded replaces it with the report tree's permissions.
    /// </summary>
    List<string> SystemPermissions = new List<string>();

    #endregion

    #region Constructors

    public SchedulesEditor()
    {
      // Named controls only exist after InitializeComponent, so every translation below must
      // follow it.
      InitializeComponent();

      this.MouseRightButtonDown += new MouseButtonEventHandler(this.SchedulesEditor_MouseRightButtonDown);

      // The control is its own binding source so XAML bindings on Mode and the Is...Mode flags
      // resolve against these properties; grdScheduleDetails gets its own DataContext later.
      this.DataContext = this;

      UseBIPortalEMailService = App.TheApp.GetAppConfigValue<bool>("BIPortalUseEmailService", false);

      this.Loaded += new RoutedEventHandler(this.SchedulesEditor_Loaded);
      this.KeyDown += new KeyEventHandler(this.SchedulesEditor_KeyDown);

      // Each label passes its current XAML text as the second argument to Translate, so that text
      // serves as the fallback for the resource key.
      lbHourlyHeader.Text = TalteVo.Translate("rsHour", lbHourlyHeader.Text);
      lbDailyHeader.Text = TalteVo.Translate("rsDay", lbDailyHeader.Text);
      lbWeeklyHeader.Text = TalteVo.Translate("rsWeek", lbWeeklyHeader.Text);
      lbMonthlyHeader.Text = TalteVo.Translate("rsMonth", lbMonthlyHeader.Text);
      lbOnceHeader.Text = TalteVo.Translate("rsOnce", lbOnceHeader.Text);

      lbScheduleName.Text = TalteVo.Translate("rsScheduleName", lbScheduleName.Text);
      lbScheduleDesc.Text = TalteVo.Translate("rsDescription2", lbScheduleDesc.Text);
      lbScheduleStatus.Text = TalteVo.Translate("rsStatus", lbScheduleStatus.Text);
      lbScheduleDetails.Text = TalteVo.Translate("rsScheduleDetails", lbScheduleDetails.Text);
      lbScheduleInfo.Text = TalteVo.Translate("rsScheduleInfo", lbScheduleInfo.Text);
      lbScheduleInfo2.Text = TalteVo.Translate("rsScheduleInfo2", lbScheduleInfo2.Text);
      lbScheduleInfo3.Text = TalteVo.Translate("rsScheduleInfo3", lbScheduleInfo3.Text);
      lbStartEndDates.Text = TalteVo.Translate("rsStartEndDates", lbStartEndDates.Text);
      lbStartTime.Text = TalteVo.Translate("rsStartTime", lbStartTime.Text);
      chkEndDateSpecified.Content = TalteVo.Translate("rsEndScheduleDate", (string)chkEndDateSpecified.Content);

      rdoHourly.Content = TalteVo.Translate("rsHourly", (string)rdoHourly.Content);
      rdoDaily.Content = TalteVo.Translate("rsDaily", (string)rdoDaily.Content);
      rdoWeekly.Content = TalteVo.Translate("rsWeekly", (string)rdoWeekly.Content);
      rdoMonthly.Content = TalteVo.Translate("rsMonthly", (string)rdoMonthly.Content);
      rdoOnce.Content = TalteVo.Translate("rsOnce2", (string)rdoOnce.Content);

      lbRunEvery.Text = TalteVo.Translate("rsRunEvery", lbRunEvery.Text);
      lbHours.Text = TalteVo.Translate("rsHours", lbHours.Text);
      lbMinutes.Text = TalteVo.Translate("rsMinutes", lbMinutes.Text);

      lbRepeatDays.Text = TalteVo.Translate("rsRepeatDays", lbRepeatDays.Text);
      lbRepeatWeeks.Text = TalteVo.Translate("rsRepeatWeeks", lbRepeatWeeks.Text);
      lbOnDays.Text = TalteVo.Translate("rsOnDays", lbOnDays.Text);

      // The weekly day boxes run Sunday to Saturday as day 1 to 7; the bitmask and Sunday/Saturday
      // logic further down depend on this order.
      chkWeeklyDay1.Content = TalteVo.Translate("rsSun", (string)chkWeeklyDay1.Content);
      chkWeeklyDay2.Content = TalteVo.Translate("rsMon", (string)chkWeeklyDay2.Content);
      chkWeeklyDay3.Content = TalteVo.Translate("rsTue", (string)chkWeeklyDay3.Content);
      chkWeeklyDay4.Content = TalteVo.Translate("rsWed", (string)chkWeeklyDay4.Content);
      chkWeeklyDay5.Content = TalteVo.Translate("rsThu", (string)chkWeeklyDay5.Content);
      chkWeeklyDay6.Content = TalteVo.Translate("rsFri", (string)chkWeeklyDay6.Content);
      chkWeeklyDay7.Content = TalteVo.Translate("rsSat", (string)chkWeeklyDay7.Content);

      lbMonths.Text = TalteVo.Translate("rsMonths", lbMonths.Text);
      chkMonth1.Content = TalteVo.Translate("rsJan", (string)chkMonth1.Content);
      chkMonth2.Content = TalteVo.Translate("rsFeb", (string)chkMonth2.Content);
      chkMonth3.Content = TalteVo.Translate("rsMar", (string)chkMonth3.Content);
      chkMonth4.Content = TalteVo.Translate("rsApr", (string)chkMonth4.Content);
      chkMonth5.Content = TalteVo.Translate("rsMay", (string)chkMonth5.Content);
      chkMonth6.Content = TalteVo.Translate("rsJun", (string)chkMonth6.Content);
      chkMonth7.Content = TalteVo.Translate("rsJul", (string)chkMonth7.Content);
      chkMonth8.Content = TalteVo.Translate("rsAug", (string)chkMonth8.Content);
      chkMonth9.Content = TalteVo.Translate("rsSep", (string)chkMonth9.Content);
      chkMonth10.Content = TalteVo.Translate("rsOct", (string)chkMonth10.Content);
      chkMonth11.Content = TalteVo.Translate("rsNov", (string)chkMonth11.Content);
      chkMonth12.Content = TalteVo.Translate("rsDec", (string)chkMonth12.Content);

      // The monthly day boxes use the same Sunday-first order as the weekly ones.
      chkMonthlyDay1.Content = TalteVo.Translate("rsSun", (string)chkMonthlyDay1.Content);
      chkMonthlyDay2.Content = TalteVo.Translate("rsMon", (string)chkMonthlyDay2.Content);
      chkMonthlyDay3.Content = TalteVo.Translate("rsTue", (string)chkMonthlyDay3.Content);
      chkMonthlyDay4.Content = TalteVo.Translate("rsWed", (string)chkMonthlyDay4.Content);
      chkMonthlyDay5.Content = TalteVo.Translate("rsThu", (string)chkMonthlyDay5.Content);
      chkMonthlyDay6.Content = TalteVo.Translate("rsFri", (string)chkMonthlyDay6.Content);
      chkMonthlyDay7.Content = TalteVo.Translate("rsSat", (string)chkMonthlyDay7.Content);

      chkOnWeekMontly.Content = TalteVo.Translate("rsWeekMontly", (string)chkOnWeekMontly.Content);
      lbOnDayOfWeek.Text = TalteVo.Translate("rsOnDayOfWeek", lbOnDayOfWeek.Text);
      chkOnCalendarDays.Content = TalteVo.Translate("rsOnCalendarDays", (string)chkOnCalendarDays.Content);

      lbRunOnce.Text = TalteVo.Translate("rsRunOnce", lbRunOnce.Text);
      lbBeginDate.Text = TalteVo.Translate("rsBeginRunningThisScheduleOn", lbBeginDate.Text);

      btnValidate.Content = TalteVo.Translate("rsValidate", (string)btnValidate.Content);

      btnEdit.Content = TalteVo.Translate("rsEdit", (string)btnEdit.Content);
      btnCreateNew.Content = TalteVo.Translate("rsCreateNew", (string)btnCreateNew.Content);
      btnCancel.Content = TalteVo.Translate("rsCancel", (string)btnCancel.Content);
      btnSave.Content = TalteVo.Translate("rsSave", (string)btnSave.Content);

      btnRefresh.Content = TalteVo.Translate("rsRefresh", (string)btnRefresh.Content);
      btnRun.Content = TalteVo.Translate("rsRun", (string)btnRun.Content);
      btnDelete.Content = TalteVo.Translate("rsDelete", (string)btnDelete.Content);

      btnClose.Content = TalteVo.Translate("rsClose", (string)btnClose.Content);
      btnOK.Content = TalteVo.Translate("rsOK", (string)btnOK.Content);

      tabItemProperties.Header = TalteVo.Translate("rsProperties", (string)tabItemProperties.Header);
      tabItemReports.Header = TalteVo.Translate("rsReports", (string)tabItemReports.Header);

      // The five entries give indexes 0 to 4. ScheduleEntity stores index plus one (1 to 5), while
      // the Schedule branch maps the index straight to WeekNumberEnum, so the list order must not
      // change.
      cbMonthWeek.Items.Add(TalteVo.Translate("rs1st", "1st"));
      cbMonthWeek.Items.Add(TalteVo.Translate("rs2nd", "2nd"));
      cbMonthWeek.Items.Add(TalteVo.Translate("rs3rd", "3rd"));
      cbMonthWeek.Items.Add(TalteVo.Translate("rs4th", "4th"));
      cbMonthWeek.Items.Add(TalteVo.Translate("rsLast", "Last"));
      cbMonthWeek.SelectedIndex = 0;

    }

    /// <summary>
    /// Builds the editor in a given mode; with no schedule a blank ScheduleItem is created so the
    /// controls are still filled from a real instance.
    /// </summary>
    public SchedulesEditor(SchedulesEditorModeEnum mode, ScheduleItem scheduleItem = null)
    : this()
    {
      Mode = mode;
      // In custom-schedule mode the first grid column is collapsed to zero width, so only the
      // detail area is shown.
      if (mode == SchedulesEditorModeEnum.CreateCustomSchedule) grdData.ColumnDefinitions[0].Width = new GridLength(0);
      if (scheduleItem == null) scheduleItem = ScheduleItem.CreateInstance();
      if (scheduleItem.Instance is ScheduleEntity)
      {
        ScheduleEntity entity = scheduleItem.Instance as ScheduleEntity;
        // An entity without a name gets a new GUID string as its name, which keeps the name field
        // non-empty even though custom mode skips the name check in ValidateControlValues.
        if (entity.Name.IsNullOrEmpty()) entity.Name = Guid.NewGuid().ToString();
      }
      FillControlsFromSchedule(scheduleItem);
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// Permissions are read here rather than in the constructor, so the report tree is queried only
    /// when the control enters the visual tree. A null list is swapped for an empty one so later
    /// ContainsX calls have a list to search.
    /// </summary>
    void SchedulesEditor_Loaded(object sender, RoutedEventArgs e)
    {
      SystemPermissions = App.TheApp.ReportTreeRootItem.SystemPermissions;
      if (SystemPermissions == null) SystemPermissions = new List<string>();
      CheckControlsAllowance();
      LoadSchedules();
    }

    /// <summary>
    /// Escape acts as Cancel only while editing or creating a shared schedule; in other modes the
    /// key is left unhandled so it can reach parent elements.
    /// </summary>
    void SchedulesEditor_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Escape) return;
      if (IsEditMode || IsCreateSharedScheduleMode)
      {
        e.Handled = true;
        // Calls the Cancel handler directly, so Escape and the button share the same
        // restore-and-reset path.
        btnCancel_Click(btnCancel, new RoutedEventArgs());
      }
    }

    /// <summary>
    /// Marks right clicks as handled so they do not bubble past this control.
    /// </summary>
    void SchedulesEditor_MouseRightButtonDown(object sender, MouseButtonEventArgs e) { e.Handled = true; }

    /// <summary>
    /// Reloads the schedule list asynchronously and then picks the selection: the requested ID
    /// first, else the item that was selected before the reload, else the first item. Selection is
    /// only restored in none mode; in edit or create modes the list is left unselected.
    /// </summary>
    void LoadSchedules(string scheduleIdToSelect = null)
    {
      // Captured before the request because the ItemsSource swap below clears the selection.
      var selScheduleItem = lstSchedules.SelectedItem as ScheduleItem;
      IReportsHelper helper = ReportsHelper.CreateInstance();
      helper.ListSchedulesCompleted += delegate(object s1, CompletedEventArgs<ObservableCollection<ScheduleItem>> e1)
      {
        try
        {
          if (e1.Error != null)
          {
            MessageWindow.ShowWarning(e1.Error, TalteVo.Translate("rsListSchedules", "List Schedules"));
            return;
          }
          // On error the previous ItemsSource stays bound and only a warning appears; the finally
          // block still refreshes buttons and hides progress.
          Schedules = e1.Result;
          var cvs = new CollectionViewSource() { Source = Schedules };
          // Sorting is applied to a CollectionViewSource view, so the items arrive in Name order
          // without changing the collection from the service.
          cvs.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
          // The handler is detached while the source is swapped and the selection cleared, so
          // FillControlsFromSchedule is not run for those intermediate states.
          lstSchedules.SelectionChanged -= lstSchedules_SelectionChanged;
          lstSchedules.ItemsSource = cvs.View;
          lstSchedules.SelectedItem = null;
          lstSchedules.SelectionChanged += lstSchedules_SelectionChanged;
          if (IsNoneMode)
          {
            lstSchedules.SelectedItem = null;
            // Items are matched by ScheduleID rather than by reference, because the reload returns
            // new ScheduleItem objects.
            if (!string.IsNullOrWhiteSpace(scheduleIdToSelect)) lstSchedules.SelectedItem = lstSchedules.Items.FirstOrDefault(x => ((ScheduleItem)x).ScheduleID == scheduleIdToSelect);
            else if (selScheduleItem != null) lstSchedules.SelectedItem = lstSchedules.Items.FirstOrDefault(x => ((ScheduleItem)x).ScheduleID == selScheduleItem.ScheduleID);
            // Falls back to the first schedule when neither ID is found, for example after the
            // selected schedule was deleted.
            if (lstSchedules.SelectedItem == null && lstSchedules.Items.Count > 0) lstSchedules.SelectedIndex = 0;
          } //if(IsNoneMode)
          // With nothing selected no SelectionChanged event fires, so the handler is called by
          // hand to fill the detail controls with a blank schedule and reset the buttons.
          if (lstSchedules.SelectedItem == null) lstSchedules_SelectionChanged(lstSchedules, null);
        } //try
        finally
        {
          // Runs on success and on error, so the buttons and progress overlay never stay in their
          // loading state.
          CheckControlsAllowance();
          SetProgress(false);
        } //finally
      };
      helper.ListSchedules();
    }

    /// <summary>
    /// Wraps this control in a RadWindowEx with the given size and system buttons; the icon and
    /// header are set only when their strings are non-empty.
    /// </summary>
    public RadWindowEx CreateWindow(string headerText = null,
      string headerImageUri = null,
      double width = 900,
      double height = 650,
      RadWindowEx.SystemButtons systemButtonsMask = RadWindowEx.SystemButtons.Minimize | RadWindowEx.SystemButtons.Maximize | RadWindowEx.SystemButtons.Close)
    {
      var dlg = new RadWindowEx(systemButtonsMask)
      {
        Content = this,
        Width = width,
        Height = height
      };
      if (headerImageUri.IsNotNullNorEmpty()) dlg.Icon = new Image()
      {
        Source = new BitmapImage()
        {
          UriSource = new Uri(headerImageUri, UriKind.RelativeOrAbsolute),
          CreateOptions = BitmapCreateOptions.None
        },
        Stretch = Stretch.None,
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Center
      };
      if (headerText.IsNotNullNorEmpty()) dlg.Header = headerText;
      // Each call adds another Click handler to CloseButton, and each one closes the window it was
      // created with.
      CloseButton.Click += delegate(object s1, RoutedEventArgs e1) { dlg.Close(); };
      return dlg;
    } //CreateWindow

    /// <summary>
    /// Shows the selected schedule, or a new blank one when the selection is empty. Reports are
    /// reloaded only if the reports tab is showing; otherwise tabControl_SelectionChanged loads
    /// them when the tab is opened.
    /// </summary>
    private void lstSchedules_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var sch = lstSchedules.SelectedItem as ScheduleItem;
      if (sch == null) sch = ScheduleItem.CreateInstance();
      FillControlsFromSchedule(sch);

      if (tabControl.SelectedItem != null &&
        tabControl.SelectedItem == tabItemReports) LoadScheduledReports(sch.ScheduleID);

      // Errors left from a previous schedule are cleared so they do not appear against the newly
      // shown one.
      HideValidationPanel();
      CheckControlsAllowance();
    }

    /// <summary>
    /// Shared by the weekly "every day" and "every weekday" links: every box is checked first, then
    /// the weekday link unchecks boxes 1 and 7, Sunday and Saturday.
    /// </summary>
    private void btnWeeklyEveryDay_Click(object sender, RoutedEventArgs e)
    {
      var btn = sender as HyperlinkButton;
      spnlWeeklyDays.GetVisualChildren<CheckBox>(true).
      ForEach(x => x.IsChecked = true);
      if (btn == btnWeeklyEveryWeekday)
      {
        chkWeeklyDay1.IsChecked = false;
        chkWeeklyDay7.IsChecked = false;
      } //if(btn == btnWeeklyEveryWeekday)
    } //btnWeeklyEveryDay_Click

    /// <summary>
    /// Same pattern as the weekly handler, applied to the monthly day-of-week boxes.
    /// </summary>
    private void btnMonthlyEveryDay_Click(object sender, RoutedEventArgs e)
    {
      var btn = sender as HyperlinkButton;
      spnlMonthlyWeekDays.GetVisualChildren<CheckBox>(true).
      ForEach(x => x.IsChecked = true);
      if (btn == btnMonthlyEveryWeekday)
      {
        chkMonthlyDay1.IsChecked = false;
        chkMonthlyDay7.IsChecked = false;
      } //if(btn == btnMonthlyEveryWeekday)
    } //btnMonthlyEveryDay_Click

    #endregion

    #region Private Methods

    /// <summary>
    /// Copies a schedule into the detail controls. Only the controls of the matching recurrence
    /// type are written, so the others keep their earlier values. Schedule uses typed recurrence
    /// objects, while ScheduleEntity uses a RecurrenceTypeEnum code and bitmasks.
    /// </summary>
    private void FillControlsFromSchedule(ScheduleItem scheduleItem)
    {
      if (scheduleItem == null || scheduleItem.Instance == null) return;
      // Calls from other threads are re-queued onto the UI thread, because the controls can only
      // be touched there.
      if (!this.Dispatcher.CheckAccess())
      {
        this.Dispatcher.BeginInvoke(new Action<ScheduleItem>(FillControlsFromSchedule), scheduleItem);
        return;
      }

      // Sets the binding source that btnSave_Click later reads back as the ScheduleItem to save.
      grdScheduleDetails.DataContext = scheduleItem;

      if (scheduleItem.Instance is Schedule)
      {
        var schedule = scheduleItem.Instance as Schedule;
        if (schedule == null) return;

        tbScheduleName.Text = schedule.Name ?? string.Empty;
        tbScheduleDesc.Text = schedule.Description ?? string.Empty;

        // A null recurrence pattern is shown as a run-once schedule.
        RecurrencePattern rp = schedule.Definition.Item != null ? schedule.Definition.Item : null;
        rdoOnce.IsChecked = rp == null;
        rdoHourly.IsChecked = rp is MinuteRecurrence;
        rdoDaily.IsChecked = rp is DailyRecurrence;
        rdoWeekly.IsChecked = rp is WeeklyRecurrence;
        rdoMonthly.IsChecked = (rp is MonthlyDOWRecurrence) || (rp is MonthlyRecurrence);
        if (rp is MinuteRecurrence)
        {
          var mr = (MinuteRecurrence)schedule.Definition.Item;
          // Splits the interval into hours and remaining minutes. Trace for 150: integer division
          // gives 2, Floor keeps 2, so hours = 2 and minutes = 150 - 120 = 30.
          int hours = (int)Math.Floor((double)(mr.MinutesInterval / 60));
          nudEveryHour.Value = hours;
          nudEveryMinute.Value = mr.MinutesInterval - (hours * 60);
        } //if(rp is MinuteRecurrence)
        else if (rp is DailyRecurrence)
        {
          var dr = (DailyRecurrence)schedule.Definition.Item;
          nudEveryDay.Value = dr.DaysInterval;
        } //else if(rp is DailyRecurrence)
        else if (rp is WeeklyRecurrence)
        {
          var wr = (WeeklyRecurrence)schedule.Definition.Item;
          chkWeeklyDay1.IsChecked = wr.DaysOfWeek.Sunday;
          chkWeeklyDay2.IsChecked = wr.DaysOfWeek.Monday;
          chkWeeklyDay3.IsChecked = wr.DaysOfWeek.Tuesday;
          chkWeeklyDay4.IsChecked = wr.DaysOfWeek.Wednesday;
          chkWeeklyDay5.IsChecked = wr.DaysOfWeek.Thursday;
          chkWeeklyDay6.IsChecked = wr.DaysOfWeek.Friday;
          chkWeeklyDay7.IsChecked = wr.DaysOfWeek.Saturday;
          // A week interval flagged as not specified is shown as 0, which FillScheduleFromControls
          // turns back into not specified.
          nudEveryWeek.Value = wr.WeeksIntervalSpecified ? wr.WeeksInterval : 0;
        } //else if(rp is WeeklyRecurrence)
        else if (rp is MonthlyDOWRecurrence)
        {
          var mr = (MonthlyDOWRecurrence)schedule.Definition.Item;
          chkOnWeekMontly.IsChecked = true;
          chkMonthlyDay1.IsChecked = mr.DaysOfWeek.Sunday;
          chkMonthlyDay2.IsChecked = mr.DaysOfWeek.Monday;
          chkMonthlyDay3.IsChecked = mr.DaysOfWeek.Tuesday;
          chkMonthlyDay4.IsChecked = mr.DaysOfWeek.Wednesday;
          chkMonthlyDay5.IsChecked = mr.DaysOfWeek.Thursday;
          chkMonthlyDay6.IsChecked = mr.DaysOfWeek.Friday;
          chkMonthlyDay7.IsChecked = mr.DaysOfWeek.Saturday;
          // The WhichWeek value is used directly as the combo index, unlike the entity branch,
          // which subtracts one.
          cbMonthWeek.SelectedIndex = mr.WhichWeekSpecified ? (int)mr.WhichWeek : 0;
          chkMonth1.IsChecked = mr.MonthsOfYear.January;
          chkMonth2.IsChecked = mr.MonthsOfYear.February;
          chkMonth3.IsChecked = mr.MonthsOfYear.March;
          chkMonth4.IsChecked = mr.MonthsOfYear.April;
          chkMonth5.IsChecked = mr.MonthsOfYear.May;
          chkMonth6.IsChecked = mr.MonthsOfYear.June;
          chkMonth7.IsChecked = mr.MonthsOfYear.July;
          chkMonth8.IsChecked = mr.MonthsOfYear.August;
          chkMonth9.IsChecked = mr.MonthsOfYear.September;
          chkMonth10.IsChecked = mr.MonthsOfYear.October;
          chkMonth11.IsChecked = mr.MonthsOfYear.November;
          chkMonth12.IsChecked = mr.MonthsOfYear.December;
        } //else if(rp is MonthlyDOWRecurrence)
        else if (rp is MonthlyRecurrence)
        {
          var mr = (MonthlyRecurrence)schedule.Definition.Item;
          chkOnCalendarDays.IsChecked = true;
          tbOnCalendarDays.Text = mr.Days;
          chkMonth1.IsChecked = mr.MonthsOfYear.January;
          chkMonth2.IsChecked = mr.MonthsOfYear.February;
          chkMonth3.IsChecked = mr.MonthsOfYear.March;
          chkMonth4.IsChecked = mr.MonthsOfYear.April;
          chkMonth5.IsChecked = mr.MonthsOfYear.May;
          chkMonth6.IsChecked = mr.MonthsOfYear.June;
          chkMonth7.IsChecked = mr.MonthsOfYear.July;
          chkMonth8.IsChecked = mr.MonthsOfYear.August;
          chkMonth9.IsChecked = mr.MonthsOfYear.September;
          chkMonth10.IsChecked = mr.MonthsOfYear.October;
          chkMonth11.IsChecked = mr.MonthsOfYear.November;
          chkMonth12.IsChecked = mr.MonthsOfYear.December;
        } //else if (rp is MonthlyRecurrence)

        dpBeginDate.SelectedDate = schedule.Definition.StartDateTime.Date;
        // Only the time part is kept: the TimeOfDay ticks are wrapped in a DateTime on the minimum
        // date for the time picker.
        tpStartTime.Value = new DateTime(schedule.Definition.StartDateTime.TimeOfDay.Ticks);
        chkEndDateSpecified.IsChecked = schedule.Definition.EndDateSpecified;
        dpEndDate.SelectedDate = !schedule.Definition.EndDateSpecified ? (DateTime?)null : schedule.Definition.EndDate;
        tbScheduleStatus.Text = schedule.State.ToString();
        tbScheduleLastRun.Text = schedule.LastRunTimeSpecified ? schedule.LastRunTime.ToString() : string.Empty;
        tbScheduleNextRun.Text = schedule.NextRunTimeSpecified ? schedule.NextRunTime.ToString() : string.Empty;
      } //if(scheduleItem.Instance is Schedule)
      else if (scheduleItem.Instance is ScheduleEntity)
      {
        ScheduleEntity schedule = scheduleItem.Instance as ScheduleEntity;
        if (schedule == null) return;

        tbScheduleName.Text = schedule.Name ?? string.Empty;
        tbScheduleDesc.Text = scheduleItem.Description;

        // A missing recurrence type is written back into the entity as Pattern; none of the radio
        // or detail cases below match Pattern, so every frequency radio ends up unchecked.
        if (schedule.RecurrenceType == null) schedule.RecurrenceType = (int)RecurrenceTypeEnum.Pattern;
        RecurrenceTypeEnum rp = (RecurrenceTypeEnum)schedule.RecurrenceType.Value;
        rdoOnce.IsChecked = rp == RecurrenceTypeEnum.Once;
        rdoHourly.IsChecked = rp == RecurrenceTypeEnum.Hourly;
        rdoDaily.IsChecked = rp == RecurrenceTypeEnum.Daily;
        rdoWeekly.IsChecked = rp == RecurrenceTypeEnum.Weekly;
        rdoMonthly.IsChecked = (rp == RecurrenceTypeEnum.MonthlyOnDays) || (rp == RecurrenceTypeEnum.MonthlyOnWeek);
        if (rp == RecurrenceTypeEnum.Hourly)
        {
          if (schedule.MinutesInterval == null) return;
          // Same hour and minute split as the Schedule branch; for example 90 gives 1 hour and 30
          // minutes.
          int hours = (int)Math.Floor((double)(schedule.MinutesInterval.Value / 60));
          nudEveryHour.Value = hours;
          nudEveryMinute.Value = schedule.MinutesInterval.Value - hours * 60;
        } //if(rp is Hourly)
        else if (rp == RecurrenceTypeEnum.Daily)
        {
          if (schedule.DaysInterval == null) return;
          nudEveryDay.Value = schedule.DaysInterval.Value;
        } //else if(rp is Daily)
        else if (rp == RecurrenceTypeEnum.Weekly)
        {
          if (schedule.DaysOfWeek == null) return;
          // Days are bit flags with Sunday = 1 up to Saturday = 64. Trace for 42 = 2 | 8 | 32:
          // Monday, Wednesday and Friday are checked.
          int dow = schedule.DaysOfWeek.Value;
          chkWeeklyDay1.IsChecked = (dow & 1) != 0;
          chkWeeklyDay2.IsChecked = (dow & 2) != 0;
          chkWeeklyDay3.IsChecked = (dow & 4) != 0;
          chkWeeklyDay4.IsChecked = (dow & 8) != 0;
          chkWeeklyDay5.IsChecked = (dow & 16) != 0;
          chkWeeklyDay6.IsChecked = (dow & 32) != 0;
          chkWeeklyDay7.IsChecked = (dow & 64) != 0;
          nudEveryWeek.Value = schedule.WeeksInterval != null ? schedule.WeeksInterval.Value : 0;
        } //else if(rp is Weekly)
        else if (rp == RecurrenceTypeEnum.MonthlyOnWeek)
        {
          chkOnWeekMontly.IsChecked = true;
          if (schedule.DaysOfWeek != null)
          {
            int dwm = schedule.DaysOfWeek.Value;
            chkMonthlyDay1.IsChecked = (dwm & 1) != 0;
            chkMonthlyDay2.IsChecked = (dwm & 2) != 0;
            chkMonthlyDay3.IsChecked = (dwm & 4) != 0;
            chkMonthlyDay4.IsChecked = (dwm & 8) != 0;
            chkMonthlyDay5.IsChecked = (dwm & 16) != 0;
            chkMonthlyDay6.IsChecked = (dwm & 32) != 0;
            chkMonthlyDay7.IsChecked = (dwm & 64) != 0;
          } //if(schedule.DaysOfWeek != null)
          // MonthlyWeek is stored 1-based, so 5 becomes index 4, the "Last" entry, and a missing
          // value shows the first entry.
          cbMonthWeek.SelectedIndex = schedule.MonthlyWeek != null ? schedule.MonthlyWeek.Value - 1 : 0;
          if (schedule.Month != null)
          {
            // Months are bit flags from January = 1 to December = 2048; for example 2049 = 1 |
            // 2048 checks January and December.
            int m = schedule.Month.Value;
            chkMonth1.IsChecked = (m & 1) != 0;
            chkMonth2.IsChecked = (m & 2) != 0;
            chkMonth3.IsChecked = (m & 4) != 0;
            chkMonth4.IsChecked = (m & 8) != 0;
            chkMonth5.IsChecked = (m & 16) != 0;
            chkMonth6.IsChecked = (m & 32) != 0;
            chkMonth7.IsChecked = (m & 64) != 0;
            chkMonth8.IsChecked = (m & 128) != 0;
            chkMonth9.IsChecked = (m & 256) != 0;
            chkMonth10.IsChecked = (m & 512) != 0;
            chkMonth11.IsChecked = (m & 1024) != 0;
            chkMonth12.IsChecked = (m & 2048) != 0;
          } //if(schedule.Month != null)
        } //else if(rp is MonthlyOnWeek)
        else if (rp == RecurrenceTypeEnum.MonthlyOnDays)
        {
          chkOnCalendarDays.IsChecked = true;
          // The stored days-of-month value goes through ScheduleItem.ParseCalendarDays, the same
          // helper the save path uses on the text box, to produce the text shown here.
          tbOnCalendarDays.Text = ScheduleItem.ParseCalendarDays(schedule.DaysOfMonth);
          if (schedule.Month != null)
          {
            int m = schedule.Month.Value;
            chkMonth1.IsChecked = (m & 1) != 0;
            chkMonth2.IsChecked = (m & 2) != 0;
            chkMonth3.IsChecked = (m & 4) != 0;
            chkMonth4.IsChecked = (m & 8) != 0;
            chkMonth5.IsChecked = (m & 16) != 0;
            chkMonth6.IsChecked = (m & 32) != 0;
            chkMonth7.IsChecked = (m & 64) != 0;
            chkMonth8.IsChecked = (m & 128) != 0;
            chkMonth9.IsChecked = (m & 256) != 0;
            chkMonth10.IsChecked = (m & 512) != 0;
            chkMonth11.IsChecked = (m & 1024) != 0;
            chkMonth12.IsChecked = (m & 2048) != 0;
          } //if(schedule.Month != null)
        } //else if (rp == RecurrenceTypeEnum.MonthlyOnDays)
        dpBeginDate.SelectedDate = schedule.StartDate.Date;
        tpStartTime.Value = new DateTime(schedule.StartDate.TimeOfDay.Ticks);
        chkEndDateSpecified.IsChecked = schedule.EndDate != null;
        dpEndDate.SelectedDate = schedule.EndDate;
        // The integer state is cast to ScheduleStateEnum so its name is displayed rather than the
        // number.
        tbScheduleStatus.Text = schedule.State != null ? ((ScheduleStateEnum)schedule.State.Value).ToString() : string.Empty;
        tbScheduleLastRun.Text = schedule.LastRunTime != null ? schedule.LastRunTime.ToString() : string.Empty;
        tbScheduleNextRun.Text = schedule.NextRunTime != null ? schedule.NextRunTime.ToString() : string.Empty;
      } //else if(scheduleItem.Instance is ScheduleEntity)
    } //FillControlsFromSchedule

    /// <summary>
    /// Writes the detail controls back into the schedule and returns whether it did. Validation
    /// runs before any field is assigned, so a false result from validation leaves the schedule
    /// unchanged. Callers treat true as ready to save.
    /// </summary>
    private bool FillScheduleFromControls(ScheduleItem scheduleItem)
    {
      if (scheduleItem == null || scheduleItem.Instance == null) return false;
      if (!this.Dispatcher.CheckAccess())
      {
        this.Dispatcher.BeginInvoke(new Func<ScheduleItem, bool>(FillScheduleFromControls), scheduleItem);
        return true;
      }
      if (scheduleItem.Instance is Schedule)
      {
        var schedule = scheduleItem.Instance as Schedule;
        if (schedule == null) return false;
        if (!ValidateControlValues()) return false;

        schedule.Name = tbScheduleName.Text;
        // A schedule without a definition gets a new one, so the recurrence and dates below always
        // have a target.
        if (schedule.Definition == null) schedule.Definition = new ScheduleDefinition();

        RecurrencePattern rp = null;
        // The checked radio picks the recurrence class; when none of hourly, daily or weekly is
        // checked, the monthly check box chooses between the day-of-week and calendar-day forms.
        if ((bool)rdoHourly.IsChecked) rp = new MinuteRecurrence();
        else if ((bool)rdoDaily.IsChecked) rp = new DailyRecurrence();
        else if ((bool)rdoWeekly.IsChecked) rp = new WeeklyRecurrence();
        else if ((bool)chkOnWeekMontly.IsChecked) rp = new MonthlyDOWRecurrence();
        else rp = new MonthlyRecurrence();
        schedule.Definition.Item = rp;
        if (rp is MinuteRecurrence)
        {
          MinuteRecurrence mr = rp as MinuteRecurrence;
          // Converts hours and minutes to one interval, for example 1 hour 30 minutes gives 90.
          mr.MinutesInterval = (int)(nudEveryHour.Value * 60 + nudEveryMinute.Value);
          if (mr.MinutesInterval == 0) mr.MinutesInterval = 60; //To avoid exception in case one/both of the num controls are empty
        } //if(rp is MinuteRecurrence)
        else if (rp is DailyRecurrence)
        {
          DailyRecurrence dr = rp as DailyRecurrence;
          dr.DaysInterval = (int)nudEveryDay.Value;
        } //else if(rp is DailyRecurrence)
        else if (rp is WeeklyRecurrence)
        {
          WeeklyRecurrence wr = rp as WeeklyRecurrence;
          // A fresh selector is created so only the days checked now are set; any unchecked day
          // keeps the selector's default.
          wr.DaysOfWeek = new DaysOfWeekSelector();
          if ((bool)chkWeeklyDay1.IsChecked) wr.DaysOfWeek.Sunday = true;
          if ((bool)chkWeeklyDay2.IsChecked) wr.DaysOfWeek.Monday = true;
          if ((bool)chkWeeklyDay3.IsChecked) wr.DaysOfWeek.Tuesday = true;
          if ((bool)chkWeeklyDay4.IsChecked) wr.DaysOfWeek.Wednesday = true;
          if ((bool)chkWeeklyDay5.IsChecked) wr.DaysOfWeek.Thursday = true;
          if ((bool)chkWeeklyDay6.IsChecked) wr.DaysOfWeek.Friday = true;
          if ((bool)chkWeeklyDay7.IsChecked) wr.DaysOfWeek.Saturday = true;
          // The assignment inside the condition sets WeeksIntervalSpecified to whether the value
          // is positive, and the interval is written only in that case.
          if (wr.WeeksIntervalSpecified = ((int)nudEveryWeek.Value > 0)) wr.WeeksInterval = (int)nudEveryWeek.Value;
        } //else if(rp is WeeklyRecurrence)
        else if (rp is MonthlyDOWRecurrence)
        {
          MonthlyDOWRecurrence mr = rp as MonthlyDOWRecurrence;
          mr.DaysOfWeek = new DaysOfWeekSelector();
          if ((bool)chkMonthlyDay1.IsChecked) mr.DaysOfWeek.Sunday = true;
          if ((bool)chkMonthlyDay2.IsChecked) mr.DaysOfWeek.Monday = true;
          if ((bool)chkMonthlyDay3.IsChecked) mr.DaysOfWeek.Tuesday = true;
          if ((bool)chkMonthlyDay4.IsChecked) mr.DaysOfWeek.Wednesday = true;
          if ((bool)chkMonthlyDay5.IsChecked) mr.DaysOfWeek.Thursday = true;
          if ((bool)chkMonthlyDay6.IsChecked) mr.DaysOfWeek.Friday = true;
          if ((bool)chkMonthlyDay7.IsChecked) mr.DaysOfWeek.Saturday = true;
          mr.WhichWeekSpecified = true;
          // Combo index 0 to 4 is cast straight to WeekNumberEnum, matching the reverse mapping in
          // FillControlsFromSchedule.
          mr.WhichWeek = (WeekNumberEnum)cbMonthWeek.SelectedIndex;
          mr.MonthsOfYear = new MonthsOfYearSelector();
          if ((bool)chkMonth1.IsChecked) mr.MonthsOfYear.January = true;
          if ((bool)chkMonth2.IsChecked) mr.MonthsOfYear.February = true;
          if ((bool)chkMonth3.IsChecked) mr.MonthsOfYear.March = true;
          if ((bool)chkMonth4.IsChecked) mr.MonthsOfYear.April = true;
          if ((bool)chkMonth5.IsChecked) mr.MonthsOfYear.May = true;
          if ((bool)chkMonth6.IsChecked) mr.MonthsOfYear.June = true;
          if ((bool)chkMonth7.IsChecked) mr.MonthsOfYear.July = true;
          if ((bool)chkMonth8.IsChecked) mr.MonthsOfYear.August = true;
          if ((bool)chkMonth9.IsChecked) mr.MonthsOfYear.September = true;
          if ((bool)chkMonth10.IsChecked) mr.MonthsOfYear.October = true;
          if ((bool)chkMonth11.IsChecked) mr.MonthsOfYear.November = true;
          if ((bool)chkMonth12.IsChecked) mr.MonthsOfYear.December = true;
        } //else if(rp is MonthlyDOWRecurrence)
        else if (rp is MonthlyRecurrence)
        {
          MonthlyRecurrence mr = rp as MonthlyRecurrence;
          // An empty calendar-days box is saved as the range 1-28.
          mr.Days = string.IsNullOrWhiteSpace(tbOnCalendarDays.Text) ? "1-28" : tbOnCalendarDays.Text;
          mr.MonthsOfYear = new MonthsOfYearSelector();
          if ((bool)chkMonth1.IsChecked) mr.MonthsOfYear.January = true;
          if ((bool)chkMonth2.IsChecked) mr.MonthsOfYear.February = true;
          if ((bool)chkMonth3.IsChecked) mr.MonthsOfYear.March = true;
          if ((bool)chkMonth4.IsChecked) mr.MonthsOfYear.April = true;
          if ((bool)chkMonth5.IsChecked) mr.MonthsOfYear.May = true;
          if ((bool)chkMonth6.IsChecked) mr.MonthsOfYear.June = true;
          if ((bool)chkMonth7.IsChecked) mr.MonthsOfYear.July = true;
          if ((bool)chkMonth8.IsChecked) mr.MonthsOfYear.August = true;
          if ((bool)chkMonth9.IsChecked) mr.MonthsOfYear.September = true;
          if ((bool)chkMonth10.IsChecked) mr.MonthsOfYear.October = true;
          if ((bool)chkMonth11.IsChecked) mr.MonthsOfYear.November = true;
          if ((bool)chkMonth12.IsChecked) mr.MonthsOfYear.December = true;
        } //else if (rp is MonthlyRecurrence)
        // Start date and start time come from two pickers and are combined here; validation has
        // already required both to be non-null.
        schedule.Definition.StartDateTime = dpBeginDate.SelectedDate.Value.Date + tpStartTime.Value.Value.TimeOfDay;
        if (schedule.Definition.EndDateSpecified = (bool)chkEndDateSpecified.IsChecked) schedule.Definition.EndDate = dpEndDate.DisplayDate;
        return true;
      } //if(scheduleItem.Instance is Schedule)
      else if (scheduleItem.Instance is ScheduleEntity)
      {
        ScheduleEntity schedule = scheduleItem.Instance as ScheduleEntity;
        if (schedule == null) return false;
        if (!ValidateControlValues()) return false;

        schedule.Name = tbScheduleName.Text;

        // Mirrors the Schedule branch but stores a RecurrenceTypeEnum code, and Once is
        // represented explicitly instead of by a missing pattern.
        RecurrenceTypeEnum rp = RecurrenceTypeEnum.Once;
        if ((bool)rdoOnce.IsChecked) rp = RecurrenceTypeEnum.Once;
        else if ((bool)rdoHourly.IsChecked) rp = RecurrenceTypeEnum.Hourly;
        else if ((bool)rdoDaily.IsChecked) rp = RecurrenceTypeEnum.Daily;
        else if ((bool)rdoWeekly.IsChecked) rp = RecurrenceTypeEnum.Weekly;
        else rp = (bool)chkOnWeekMontly.IsChecked ? RecurrenceTypeEnum.MonthlyOnWeek : RecurrenceTypeEnum.MonthlyOnDays;
        schedule.RecurrenceType = (int)rp;
        if (rp == RecurrenceTypeEnum.Hourly)
        {
          schedule.MinutesInterval = (int)(nudEveryHour.Value * 60 + nudEveryMinute.Value);
        } //if(rp is Hourly)
        else if (rp == RecurrenceTypeEnum.Daily)
        {
          schedule.DaysInterval = (int)nudEveryDay.Value;
        } //else if(rp is Daily)
        else if (rp == RecurrenceTypeEnum.Weekly)
        {
          int dow = 0;
          // The first flag is assigned and the rest are OR-ed in; since dow starts at 0 this gives
          // the same bitmask that FillControlsFromSchedule decodes, for example Monday and Friday
          // give 2 | 32 = 34.
          if ((bool)chkWeeklyDay1.IsChecked) dow = 1;
          if ((bool)chkWeeklyDay2.IsChecked) dow |= 2;
          if ((bool)chkWeeklyDay3.IsChecked) dow |= 4;
          if ((bool)chkWeeklyDay4.IsChecked) dow |= 8;
          if ((bool)chkWeeklyDay5.IsChecked) dow |= 16;
          if ((bool)chkWeeklyDay6.IsChecked) dow |= 32;
          if ((bool)chkWeeklyDay7.IsChecked) dow |= 64;
          schedule.DaysOfWeek = dow;
          // A zero week count is stored as null, which the fill path shows as 0 again.
          if ((int)nudEveryWeek.Value > 0) schedule.WeeksInterval = (int)nudEveryWeek.Value;
          else schedule.WeeksInterval = null;
        } //else if(rp is Weekly)
        else if (rp == RecurrenceTypeEnum.MonthlyOnWeek)
        {
          int dwm = 0;
          if ((bool)chkMonthlyDay1.IsChecked) dwm = 1;
          if ((bool)chkMonthlyDay2.IsChecked) dwm |= 2;
          if ((bool)chkMonthlyDay3.IsChecked) dwm |= 4;
          if ((bool)chkMonthlyDay4.IsChecked) dwm |= 8;
          if ((bool)chkMonthlyDay5.IsChecked) dwm |= 16;
          if ((bool)chkMonthlyDay6.IsChecked) dwm |= 32;
          if ((bool)chkMonthlyDay7.IsChecked) dwm |= 64;
          schedule.DaysOfWeek = dwm;
          // Stored 1-based: the "2nd" entry at index 1 is saved as 2.
          schedule.MonthlyWeek = cbMonthWeek.SelectedIndex + 1;
          // Same month bitmask as the MonthlyOnDays branch; January and June give 1 | 32 = 33.
          int m = 0;
          if ((bool)chkMonth1.IsChecked) m = 1;
          if ((bool)chkMonth2.IsChecked) m |= 2;
          if ((bool)chkMonth3.IsChecked) m |= 4;
          if ((bool)chkMonth4.IsChecked) m |= 8;
          if ((bool)chkMonth5.IsChecked) m |= 16;
          if ((bool)chkMonth6.IsChecked) m |= 32;
          if ((bool)chkMonth7.IsChecked) m |= 64;
          if ((bool)chkMonth8.IsChecked) m |= 128;
          if ((bool)chkMonth9.IsChecked) m |= 256;
          if ((bool)chkMonth10.IsChecked) m |= 512;
          if ((bool)chkMonth11.IsChecked) m |= 1024;
          if ((bool)chkMonth12.IsChecked) m |= 2048;
          schedule.Month = m;
        } //else if(rp is MonthlyOnWeek)
        else if (rp == RecurrenceTypeEnum.MonthlyOnDays)
        {
          // The calendar-days text is passed through ScheduleItem.ParseCalendarDays before being
          // stored on the entity.
          schedule.DaysOfMonth = ScheduleItem.ParseCalendarDays(tbOnCalendarDays.Text);
          int m = 0;
          if ((bool)chkMonth1.IsChecked) m = 1;
          if ((bool)chkMonth2.IsChecked) m |= 2;
          if ((bool)chkMonth3.IsChecked) m |= 4;
          if ((bool)chkMonth4.IsChecked) m |= 8;
          if ((bool)chkMonth5.IsChecked) m |= 16;
          if ((bool)chkMonth6.IsChecked) m |= 32;
          if ((bool)chkMonth7.IsChecked) m |= 64;
          if ((bool)chkMonth8.IsChecked) m |= 128;
          if ((bool)chkMonth9.IsChecked) m |= 256;
          if ((bool)chkMonth10.IsChecked) m |= 512;
          if ((bool)chkMonth11.IsChecked) m |= 1024;
          if ((bool)chkMonth12.IsChecked) m |= 2048;
          schedule.Month = m;
        } //else if (rp == RecurrenceTypeEnum.MonthlyOnDays)
        schedule.StartDate = dpBeginDate.SelectedDate.Value.Date + tpStartTime.Value.Value.TimeOfDay;
        // An unchecked end-date box clears the end date, so the schedule has no end.
        if ((bool)chkEndDateSpecified.IsChecked) schedule.EndDate = dpEndDate.DisplayDate;
        else schedule.EndDate = null;

        return true;
      } //else if(scheduleItem.Instance is ScheduleEntity)
      return false;
    } //FillScheduleFromControls

    /// <summary>
    /// Reports are loaded lazily when the reports tab is opened. A selected schedule with a blank
    /// ID, one not yet saved, clears the grid instead of querying.
    /// </summary>
    private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var tc = sender as TabControl;
      if (tc.SelectedItem != null && tc.SelectedItem == tabItemReports)
      {
        var currentSchedule = lstSchedules.SelectedItem as ScheduleItem;
        if (currentSchedule != null)
        {
          if (currentSchedule.ScheduleID.IsNullOrWhiteSpace())
          {
            grdReports.ItemsSource = null;
            return;
          } //if(currentSchedule.ScheduleID.IsNullOrWhiteSpace())
          LoadScheduledReports(currentSchedule.ScheduleID);
        } //if(currentSchedule != null)
      } //if(tc.SelectedItem == tabItemReports)
    } //tabControl_SelectionChanged

    /// <summary>
    /// Starts an asynchronous query for reports attached to a schedule and binds the result to
    /// grdReports. Rows may be ScheduledReportEntity or CatalogItem objects, which the subscription
    /// handlers below tell apart.
    /// </summary>
    private void LoadScheduledReports(string scheduleId)
    {
      if (scheduleId.IsNullOrWhiteSpace())
      {
        grdReports.ItemsSource = null;
        return;
      }
      IReportsHelper helper = ReportsHelper.CreateInstance();
      helper.ListScheduledReportsCompleted += delegate(object s1, CompletedEventArgs<ObservableCollection<object>> e1)
      {
        if (e1.Error != null)
        {
          // On error the grid keeps its previous rows and only a warning is shown.
          MessageWindow.ShowWarning(e1.Error, "List Scheduled Reports");
          return;
        } //if(e1.Error != null)
        grdReports.ItemsSource = e1.Result;
      };
      helper.ListScheduledReports(scheduleId);
    } //LoadScheduledReports

    /// <summary>
    /// Sizes the immediate child grids of the detail area to the scroll viewer's new width minus
    /// 20, never below 0; for example 300 gives 280.
    /// </summary>
    private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      double dWidth = e.NewSize.Width - 20;
      if (dWidth < 0) dWidth = 0;
      var grids = grdScheduleDetails.GetVisualChildren<Grid>(false);
      foreach (Grid g in grids)
      {
        g.Width = dWidth;
      }
    } //ScrollViewer_SizeChanged

    /// <summary>
    /// Checking the end-date box fills an empty end date with today; unchecking leaves the picker
    /// value alone, and the save path ignores it.
    /// </summary>
    private void chkEndDateSpecified_Click(object sender, RoutedEventArgs e)
    {
      if ((bool)chkEndDateSpecified.IsChecked)
      {
        if (dpEndDate.SelectedDate == null) dpEndDate.SelectedDate = DateTime.Now.Date;
      }
    } //chkEndDateSpecified_Click

    /// ///////////// Schedule's  Buttons //////////////////////////

    private void btnRefresh_Click(object sender, RoutedEventArgs e)
    {
      LoadSchedules();
    }

    /// <summary>
    /// Triggers the selected schedule at once by firing its EventType with the schedule's ID
    /// through the reports helper.
    /// </summary>
    private void btnRun_Click(object sender, RoutedEventArgs e)
    {
      var sched = lstSchedules.SelectedItem as ScheduleItem;
      if (sched == null) return;

      IReportsHelper helper = ReportsHelper.CreateInstance();
      helper.FireEventCompleted += delegate(object s1, CompletedEventArgs e1)
      {
        if (e1.Error != null)
        {
          MessageWindow.ShowWarning(e1.Error, "Run Schedule");
          return;
        }
        MessageWindow.ShowCompletion("The schedule has been executed.", "Run Schedule", 1500);
      };
      helper.FireEvent(sched.EventType, sched.ScheduleID);
    } //btnRun_Click

    /// <summary>
    /// Asks for confirmation, then deletes the selected schedule and reloads the list. Because the
    /// deleted ID is no longer found, LoadSchedules falls back to the first schedule.
    /// </summary>
    private void btnDelete_Click(object sender, RoutedEventArgs e)
    {
      var sched = lstSchedules.SelectedItem as ScheduleItem;
      if (sched == null) return;
      MessageWindow.ShowQuestion
      (
        /*messageText:*/ TalteVo.Translate("rsConfirmDelete", "Do you want to proceed with deleting the selection?"),
        /*caption:*/ "Delete",
        /*buttons*/ MessageWindow.Buttons.YesNo,
        /*images:*/ MessageWindow.Images.Question,
        /*defaultButton:*/ MessageWindow.DefaultButton.Button1,
        /*buttonStyleKeys:*/ new string[] { "GreenButton", "RedButton" }, //2 entries - OKAffirmative and Close styles
        null,
        /*callback:*/ delegate(object s1, Telerik.Windows.Controls.CancelRoutedEventArgs e1)
        {
          // The progress overlay blocks input until the delete completes; the finally block hides
          // it whether the call succeeded or failed.
          SetProgress(true);
          IReportsHelper helper = ReportsHelper.CreateInstance();
          helper.DeleteScheduleCompleted += delegate(object s2, CompletedEventArgs e2)
          {
            try
            {
              if (e2.Error != null)
              {
                MessageWindow.ShowWarning(e2.Error, "Delete Schedule");
                return;
              }
              LoadSchedules();
            } //try
            finally { SetProgress(false); } //finally
          };
          helper.DeleteSchedule(sched.ScheduleID);
        }, //callback
        null
      );
    } //btnDelete_Click

    /// <summary>
    /// Switches to edit mode on the selected item. The item is saved in the list's Tag so Cancel
    /// can restore it, and it becomes the DataContext that Save reads.
    /// </summary>
    private void btnEdit_Click(object sender, RoutedEventArgs e)
    {
      IsEditMode = true;
      grdScheduleDetails.DataContext = lstSchedules.SelectedItem;
      // Tag holds the selection to return to on Cancel; both Edit and Create New set it.
      lstSchedules.Tag = lstSchedules.SelectedItem;
      tbScheduleName.Focus();
      CheckControlsAllowance();
    } //btnEdit_Click

    private void btnCreateNew_Click(object sender, RoutedEventArgs e)
    {
      // Setting create mode first keeps LoadSchedules and CheckControlsAllowance in sync with the
      // new state.
      IsCreateSharedScheduleMode = true;
      lstSchedules.Tag = lstSchedules.SelectedItem;
      // Clearing the selection fires SelectionChanged only if something was selected, so the
      // handler is also called directly to show a blank schedule in every case. The blank item
      // from that last call becomes the DataContext that Save creates.
      lstSchedules.SelectedItem = null;
      lstSchedules_SelectionChanged(lstSchedules, null);
      tbScheduleName.Focus();
      CheckControlsAllowance();
    } //btnCreateNew_Click

    /// <summary>
    /// Restores the selection remembered in Tag and returns to none mode.
    /// </summary>
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      lstSchedules.SelectedItem = lstSchedules.Tag;
      // In edit mode the selection usually does not change, so no SelectionChanged fires; the
      // controls are refilled from the unchanged item to undo the edits shown on screen.
      if(IsEditMode) FillControlsFromSchedule(lstSchedules.SelectedItem as ScheduleItem);
      IsNoneMode = true;
      btnValidate.Visibility = Visibility.Collapsed;
      ctrlValidationSummary.Errors.Clear();
      CheckControlsAllowance();
    } //btnCancel_Click

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
      // The item being saved is the detail grid's DataContext: the selected schedule in edit mode,
      // or the blank one from Create New.
      var scheduleItem = grdScheduleDetails.DataContext as ScheduleItem;
      if (scheduleItem == null) return;
 
      // Stops before showing progress when validation fails, leaving the errors visible.
      if (!FillScheduleFromControls(scheduleItem)) return;
      SetProgress(true);
      IReportsHelper helper = ReportsHelper.CreateInstance();
      // A blank ScheduleID marks a schedule the server has not stored yet, so it is created;
      // otherwise it is updated.
      if (String.IsNullOrWhiteSpace(scheduleItem.ScheduleID))
      {
        helper.CreateScheduleCompleted += delegate(object s1, CompletedEventArgs e1)
        {
          SetProgress(false);
          if (e1.Error != null)
          {
            MessageWindow.ShowWarning(e1.Error, "Create Schedule");
            return;
          }
          // Returning to none mode before reloading matters, because LoadSchedules only restores
          // the selection in none mode; the new schedule's ID from the create result is then
          // selected.
          IsNoneMode = true;
          LoadSchedules(e1.Result.ToString());
        };
        helper.CreateSchedule(scheduleItem);
      }
      else
      {
        helper.UpdateScheduleCompleted += delegate(object s1, CompletedEventArgs e1)
        {
          SetProgress(false);
          if (e1.Error != null)
          {
            MessageWindow.ShowWarning(e1.Error, "Update Schedule");
            return;
          }
          IsNoneMode = true;
          LoadSchedules(scheduleItem.ScheduleID);
        };
        helper.UpdateSchedule(scheduleItem);
      }
      // Runs right after the request is sent, still in edit or create mode; the buttons are
      // recomputed again by LoadSchedules once the save completes.
      CheckControlsAllowance();
    } //btnSave_Click

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
    } //btnClose_Click

    /// <summary>
    /// Only custom-schedule mode builds a result here: a fresh ScheduleItem is filled from the
    /// controls and published as CustomSchedule, which stays null if the fill fails.
    /// </summary>
    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      if (Mode == SchedulesEditorModeEnum.CreateCustomSchedule)
      {
        CustomSchedule = null;
        ScheduleItem scheduleItem = ScheduleItem.CreateInstance();
        if (FillScheduleFromControls(scheduleItem)) CustomSchedule = scheduleItem;
      }
    } //btnOK_Click

    ///////////// Schedule's Reports Buttons //////////////////////////

    private void grdReports_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Button states for the reports tab depend on the selected report and its permissions, so
      // they are recomputed on every grid selection change.
      CheckReportsTabControlsAllowance();
    }

    private void btnRefreshReports_Click(object sender, RoutedEventArgs e)
    {
      var sched = lstSchedules.SelectedItem as ScheduleItem;
      if (sched == null) return;
      LoadScheduledReports(sched.ScheduleID);
    } //btnRefreshReports_Click

    /// <summary>
    /// Runs the subscription behind the selected report row. An entity row carries its subscription
    /// ID directly, while a CatalogItem row needs an asynchronous lookup first. The fireEvent
    /// closure reads subscriptionId when it runs, after either path has set it.
    /// </summary>
    private void btnRunReportSubscription_Click(object sender, RoutedEventArgs e)
    {
      var scheduledReport = grdReports.SelectedItem;
      if (scheduledReport == null) return;
      var subscriptionId = string.Empty;
      var fireEvent = new Action(delegate()
      {
        // Does nothing when no subscription ID was found.
        if (subscriptionId.IsNullOrWhiteSpace()) return;
        IReportsHelper helper = ReportsHelper.CreateInstance();
        helper.FireEventCompleted += delegate(object s1, CompletedEventArgs e1)
        {
          if (e1.Error != null)
          {
            MessageWindow.ShowWarning(e1.Error, "Run Subscription");
            return;
          }
          MessageWindow.ShowCompletion("The subscription has been executed.", "Run Subscription", 1500);
        };
        // Subscriptions are fired with the "TimedSubscription" event type and the subscription ID.
        helper.FireEvent("TimedSubscription", subscriptionId);
      }); //fireEvent
      if (scheduledReport is ScheduledReportEntity)
      {
        var eReport = scheduledReport as ScheduledReportEntity;
        subscriptionId = eReport.SubscriptionID;
        fireEvent();
      } //if(scheduledReport is ScheduledReportEntity)
      else if (scheduledReport is CatalogItem)
      {
        var rReport = scheduledReport as CatalogItem;
        IReportsHelper helper = ReportsHelper.CreateInstance();
        helper.ListSubscriptionsCompleted += delegate(object s1, CompletedEventArgs<ObservableCollection<SubscriptionItem>> e1)
        {
          if (e1.Error != null)
          {
            MessageWindow.ShowWarning(e1.Error, TalteVo.Translate("rsListSchedules", "List Schedules"));
            return;
          }
          var list = e1.Result;
          // With no subscriptions nothing runs and no message is shown; otherwise only the first
          // subscription returned is fired.
          if (list == null || list.Count == 0) return;
          subscriptionId = list[0].SubscriptionID;
          fireEvent();
        };
        // Subscriptions are listed by the report's path and by the login user name after it passes
        // through TrimStartTo with a backslash.
        helper.ListSubscriptions(/*reportId:*/rReport.Path, App.TheApp.LoginHelper.User.UserName.TrimStartTo(@"\", StringComparison.OrdinalIgnoreCase));
      } //if(scheduledReport is CatalogItem)
    } //btnRunReportSubscription_Click

    /// <summary>
    /// Deletes the subscription behind the selected report row after confirmation, then reloads the
    /// reports of the selected schedule. The ID is resolved the same way as in
    /// btnRunReportSubscription_Click, but only once the user has confirmed.
    /// </summary>
    private void btnDeleteReportSubscription_Click(object sender, RoutedEventArgs e)
    {
      var sched = lstSchedules.SelectedItem as ScheduleItem;
      if (sched == null) return;
      var scheduledReport = grdReports.SelectedItem;
      if (scheduledReport == null) return;
      var subscriptionId = string.Empty;
      var deleteSubscription = new Action(delegate()
      {
        if (subscriptionId.IsNullOrWhiteSpace()) return;
        SetProgress(true);
        IReportsHelper helper = ReportsHelper.CreateInstance();
        helper.DeleteSubscriptionCompleted += delegate(object s2, CompletedEventArgs e2)
        {
          try
          {
            if (e2.Error != null)
            {
              MessageWindow.ShowWarning(e2.Error, "Delete Subscription");
              return;
            }
            // Uses the schedule captured when the button was clicked, so the reload targets the
            // same schedule even if the selection changes during the call.
            LoadScheduledReports(sched.ScheduleID);
          } //try
          finally { SetProgress(false); } //finally
        };
        helper.DeleteSubscription(subscriptionId);
      }); //deleteSubscription
      MessageWindow.ShowQuestion
      (
        /*messageText:*/ TalteVo.Translate("rsConfirmDelete", "Do you want to proceed with deleting the selection?"),
        /*caption:*/ "Delete",
        /*buttons*/ MessageWindow.Buttons.YesNo,
        /*images:*/ MessageWindow.Images.Question,
        /*defaultButton:*/ MessageWindow.DefaultButton.Button1,
        /*buttonStyleKeys:*/ new string[] { "GreenButton", "RedButton" }, //2 entries - OKAffirmative and Close styles
        null,
        /*callback:*/ delegate(object s2, Telerik.Windows.Controls.CancelRoutedEventArgs e2)
        {
          if (scheduledReport is ScheduledReportEntity)
          {
            var eReport = scheduledReport as ScheduledReportEntity;
            subscriptionId = eReport.SubscriptionID;
            deleteSubscription();
          }
          else if (scheduledReport is CatalogItem)
          {
            var rReport = scheduledReport as CatalogItem;
            IReportsHelper helper = ReportsHelper.CreateInstance();
            helper.ListSubscriptionsCompleted += delegate(object s1, CompletedEventArgs<ObservableCollection<SubscriptionItem>> e1)
            {
              if (e1.Error != null)
              {
                MessageWindow.ShowWarning(e1.Error, TalteVo.Translate("rsListSchedules", "List Schedules"));
                return;
              }
              var list = e1.Result;
              if (list == null || list.Count == 0) return;
              // As with running, only the first subscription returned for the report is deleted.
              subscriptionId = list[0].SubscriptionID;
              deleteSubscription();
            };
            helper.ListSubscriptions(/*reportId:*/rReport.Path, App.TheApp.LoginHelper.User.UserName.TrimStartTo(@"\", StringComparison.OrdinalIgnoreCase));
          } //else if(scheduledReport is CatalogItem)
        }, //callback
        null
      ); //ShowQuestion
    } //btnDeleteReportSubscription_Click

    private void btnViewReportSubscriptions_Click(object sender, RoutedEventArgs e)
    {
    } //btnViewReportSubscriptions_Click

    #endregion

    #region Private methods

    /// <summary>
    /// Enables the schedule-list buttons only in none mode, so Run, Delete, Edit and Create New
    /// stay disabled while a schedule is being edited or created. Each also requires a permission
    /// string in SystemPermissions.
    /// </summary>
    private void CheckControlsAllowance()
    {
      if (!this.Dispatcher.CheckAccess())
      {
        this.Dispatcher.BeginInvoke(new Action(CheckControlsAllowance));
        return;
      }
      // The first three buttons act on a schedule and also need a selected item; Create New does
      // not.
      bool isCurrentScheduleSelected = lstSchedules.SelectedItem as ScheduleItem != null;

      // Running a schedule needs both the "Generate Events" and "Update Schedules" permissions.
      btnRun.IsEnabled = IsNoneMode && isCurrentScheduleSelected && SystemPermissions.ContainsX("Generate Events") && SystemPermissions.ContainsX("Update Schedules");
      btnDelete.IsEnabled = IsNoneMode && isCurrentScheduleSelected && SystemPermissions.ContainsX("Delete Schedules");
      btnEdit.IsEnabled = IsNoneMode && isCurrentScheduleSelected && SystemPermissions.ContainsX("Update Schedules");
      btnCreateNew.IsEnabled = IsNoneMode && SystemPermissions.ContainsX("Create Schedules");
    } //CheckControlsAllowance

    /// <summary>
    /// Recomputes the reports-tab buttons. Delete depends on per-report permissions, which may
    /// first have to be fetched for the report's tree item. The checkControlsAllowance closure runs
    /// at once with whatever permissions are known and runs again after an asynchronous fetch
    /// completes.
    /// </summary>
    private void CheckReportsTabControlsAllowance()
    {
      List<string> itemPermissions = null;
      var scheduledReport = grdReports.SelectedItem;
      var checkControlsAllowance = new Action(delegate()
      {
        btnRunReportSubscription.IsEnabled = scheduledReport != null && SystemPermissions.ContainsX("Generate Events");
        btnDeleteReportSubscription.IsEnabled = scheduledReport != null && itemPermissions.ContainsX("Delete Subscription");
        // Viewing subscriptions needs exactly one selected row.
        btnViewReportSubscriptions.IsEnabled = scheduledReport != null && grdReports.SelectedItems.Count == 1;
      }); //checkControlsAllowance
      if (scheduledReport != null)
      {
        string reportId = string.Empty;
        if (scheduledReport is ScheduledReportEntity)
        {
          var eReport = scheduledReport as ScheduledReportEntity;
          // Entity rows carry a ReportID that is converted to a string so it can be compared with
          // the tree items' string IDs.
          reportId = eReport.ReportID.ToString();
        }
        else if (scheduledReport is CatalogItem)
        {
          var rReport = scheduledReport as CatalogItem;
          reportId = rReport.ID;
        }
        // Searches the report tree for the item with this ID; the permissions come from that tree
        // item, not from the grid row.
        var reportItem = App.TheApp.ReportTreeRootItem.Find(x => (string)x.ID == reportId, true);
        if (reportItem != null)
        {
          itemPermissions = reportItem.ItemPermissions;
          // Permissions not yet loaded on the tree item are requested; the completion handler
          // reads them from the same reportItem and reruns the check.
          if (itemPermissions == null)
          {
            var helper = ReportsHelper.CreateInstance();
            helper.GetItemPermissionsCompleted += delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
            {
              itemPermissions = reportItem.ItemPermissions;
              checkControlsAllowance();
            };
            helper.GetItemPermissions(reportItem);
          } //if(itemPermissions == null)
        } //if(reportItem != null)
      } //if(scheduledReport != null)
      checkControlsAllowance();
    } //CheckReportsTabControlsAllowance

    /// <summary>
    /// Shows or hides a blocking progress overlay; repeated calls asking for the current state
    /// return at once. While shown, hit testing on LayoutRoot is off so clicks are ignored.
    /// </summary>
    public void SetProgress(bool bShow)
    {
      if (LayoutRoot == null) return;
      //The criteria of Visibility
      if (brProgressBar.Visibility == Visibility.Visible && bShow) return;
      if (brProgressBar.Visibility == Visibility.Collapsed && !bShow) return;

      if (bShow)
      {
        LayoutRoot.Cursor = Cursors.Wait;
        LayoutRoot.IsHitTestVisible = false;
        brProgressBar.Visibility = Visibility.Visible;
        // Measure is called so DesiredSize holds the bar's real size before it is positioned on
        // the canvas.
        brProgressBar.Measure(new Size(this.ActualWidth, this.ActualHeight));
        // The bar is centred horizontally and placed above the vertical centre: with a 600-pixel
        // root and a 100-pixel bar, the top is (500 / 2) / 1.618, about 154.5.
        Canvas.SetTop(brProgressBar, ((LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2) / 1.618);
        Canvas.SetLeft(brProgressBar, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
      } //if(bShow)
      else
      {
        LayoutRoot.Cursor = null;
        LayoutRoot.IsHitTestVisible = true;
        brProgressBar.Visibility = Visibility.Collapsed;
      } //else of if(bShow)
    } //SetProgress

    private void btCancelRequest_Click(object sender, RoutedEventArgs e)
    {
    } //btCancelRequest_Click

    /// <summary>
    /// Runs validation only to refresh the error summary; nothing is saved.
    /// </summary>
    private void btnValidate_Click(object sender, RoutedEventArgs e)
    {
      ValidateControlValues();
    } //btnValidate_Click

    /// <summary>
    /// Collects every validation error into ctrlValidationSummary instead of stopping at the first
    /// one, and returns true only when the list is empty. The list is cleared first, so each call
    /// reflects the current control values only.
    /// </summary>
    private bool ValidateControlValues()
    {
      ctrlValidationSummary.Errors.Clear();
      // The schedule name is required everywhere except custom-schedule mode.
      if (!IsCreateCustomScheduleMode && string.IsNullOrWhiteSpace(tbScheduleName.Text))
      {
        ctrlValidationSummary.Errors.Add
        (
          new ValidationSummaryItem
          (
            "Schedule Name cannot be empty string. Please enter a name for the schedule.",
            /*Title:*/null,
            /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
            new ValidationSummaryItemSource("Name", tbScheduleName),
            this
          )
        );
      } //if (string.IsNullOrWhiteSpace(tbScheduleName.Text))
      // Derives the recurrence type from the controls with the same precedence as
      // FillScheduleFromControls: Once, Hourly, Daily, Weekly, then the monthly check box picks
      // week or calendar days.
      RecurrenceTypeEnum rp = rdoOnce.IsChecked.Value ? RecurrenceTypeEnum.Once : (rdoHourly.IsChecked.Value ? RecurrenceTypeEnum.Hourly : (rdoDaily.IsChecked.Value ? RecurrenceTypeEnum.Daily : (rdoWeekly.IsChecked.Value ? RecurrenceTypeEnum.Weekly : (chkOnWeekMontly.IsChecked.Value ? RecurrenceTypeEnum.MonthlyOnWeek : RecurrenceTypeEnum.MonthlyOnDays))));
      switch (rp)
      {
        case RecurrenceTypeEnum.Hourly: //Hourly
          {
            // Fails only when both hours and minutes are zero, so 0 hours 15 minutes is valid.
            if (nudEveryHour.Value == 0 && nudEveryMinute.Value == 0)
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "Hour and Minutes cannot be zero. Please specify a value for the hour or minute.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("MinutesInterval", nudEveryHour),
                  this
                )
              );
            }
          } //case RecurrenceTypeEnum.Hourly:
          break;
        case RecurrenceTypeEnum.Daily: //Daily
          {
            if (nudEveryDay.Value == 0)
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "Days interval must be greater than zero.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("MinutesInterval", nudEveryDay),
                  this
                )
              );
            }
          } //case RecurrenceTypeEnum.Daily:
          break;
        case RecurrenceTypeEnum.Weekly: //Weekly
          {
            if (!spnlWeeklyDays.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "At least one day a week must be specified.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("WeeklyDays", chkWeeklyDay1), //the union of the elements somehow refuses to act as a validation target
                  this
                )
              );
            } //if(!spnlWeeklyDays.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
          } //case RecurrenceTypeEnum.Weekly:
          break;
        case RecurrenceTypeEnum.MonthlyOnWeek: //Monthly week
          {
            // A monthly week schedule must have at least one month checked, across both month
            // panels.
            if (!spnlMonthlyMonths1.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value) &&
                !spnlMonthlyMonths2.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "At least one month must be specified.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("Months", chkMonth1), //the union of the elements somehow refuses to act as a validation target
                  this
                )
              );
            } //if(!spnlMonthlyMonths.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
            if (!spnlMonthlyWeeks.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "At least one day a week must be specified.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("WeeklyDays", chkMonthlyDay1), //the union of the elements somehow refuses to act as a validation target
                  this
                )
              );
            } //if(!spnlMonthlyWeeks.GetVisualChildren<CheckBox>(true).Any(x => x.IsChecked.Value))
          } //case RecurrenceTypeEnum.MonthlyOnWeek:
          break;
        case RecurrenceTypeEnum.MonthlyOnDays: //Monthly on calendar days
          {
            if (string.IsNullOrWhiteSpace(tbOnCalendarDays.Text))
            {
              ctrlValidationSummary.Errors.Add
              (
                new ValidationSummaryItem
                (
                  "Calendar days cannot be empty.",
                  /*Title:*/null,
                  /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                  new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                  this
                )
              );
            } //if(string.IsNullOrWhiteSpace(tbOnCalendarDays.Text))
            else
            {
              // Matches any character other than whitespace, digits, comma, semicolon or dash.
              Regex regex = new Regex(@"[^\s\d,;-]");
              // A comma is appended so the last single value is terminated the way the value
              // pattern expects: "1,3-5" is checked as "1,3-5,".
              string sCalendarDays = tbOnCalendarDays.Text + ",";
              if (regex.IsMatch(sCalendarDays))
              {
                ctrlValidationSummary.Errors.Add
                (
                  new ValidationSummaryItem
                  (
                    "Calendar days pattern contains invalid characters. Possible chars are: a digit (0 to 9), comma(,) and dash(-).",
                    /*Title:*/null,
                    /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                    new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                    this
                  )
                );
              } //if(regex.IsMatch(sCalendarDays))
              // Each match is either a single day ended by a separator or a start-end range. Trace
              // for "1,3-5,": the first match gives value 1, the second gives start 3 and end 5.
              regex = new Regex(@"([,;]?\s*(?<value>\d{1,2})\s*[,;])|([,;]?\s*(?<start>\d{1,2})\s*-\s*(?<end>\d{1,2})\s*[,;]?)");
              var matches = regex.Matches(sCalendarDays);
              if (matches.Count == 0)
              {
                ctrlValidationSummary.Errors.Add
                (
                  new ValidationSummaryItem
                  (
                    "Calendar days pattern is invalid. Example: 1,3-5.",
                    /*Title:*/null,
                    /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                    new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                    this
                  )
                );
              } //if(matches.Count == 0)
              else
              {
                foreach (Match match in matches)
                {
                  if (match.Groups["value"].Success)
                  {
                    int number = 0;
                    if (!int.TryParse(match.Groups["value"].Value, out number))
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains a value that cannot be parsed to integer.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    }
                    // Single days must lie between 0 and 31 inclusive.
                    if (number < 0 || number > 31)
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains a day number not between 0 and 31.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    }
                  } //if(match.Groups["value"].Success)
                  if (match.Groups["start"].Success && match.Groups["end"].Success)
                  {
                    int startNumber = 0;
                    if (!int.TryParse(match.Groups["start"].Value, out startNumber))
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains a start value that cannot be parsed to integer.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    } //if(!int.TryParse(match.Groups["start"].Value, out startNumber))
                    if (startNumber < 0 || startNumber > 31)
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains a start day number not between 0 and 31.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    }
                    int endNumber = 0;
                    if (!int.TryParse(match.Groups["end"].Value, out endNumber))
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains an end value that cannot be parsed to integer.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    } //if(!int.TryParse(match.Groups["end"].Value, out endNumber))
                    if (endNumber < 0 || endNumber > 31)
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains an end day number not between 0 and 31.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    }
                    // Ranges must not run backwards: "10-5" adds this error, while "5-5" is
                    // accepted.
                    if (startNumber > endNumber)
                    {
                      ctrlValidationSummary.Errors.Add
                      (
                        new ValidationSummaryItem
                        (
                          "Calendar days contains a start day number greater than end day number.",
                          /*Title:*/null,
                          /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
                          new ValidationSummaryItemSource("CalendarDays", tbOnCalendarDays),
                          this
                        )
                      );
                    }
                  } //if(match.Groups["start"].Success && match.Groups["end"].Success)
                } //foreach(Match match in matches)
              } //else of if(matches.Count == 0)
            } //else of if(string.IsNullOrWhiteSpace(tbOnCalendarDays.Text))
          } //case RecurrenceTypeEnum.MonthlyOnDays:
          break;
      } //switch(rp)
      if (dpBeginDate.SelectedDate == null || tpStartTime.Value == null)
      {
        ctrlValidationSummary.Errors.Add
        (
          new ValidationSummaryItem
          (
            "Start Date must be specified.",
            /*Title:*/null,
            /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
            new ValidationSummaryItemSource("StartDate", dpBeginDate),
            this
          )
        );
      }
      // An end date is required only while its check box is ticked.
      if (chkEndDateSpecified.IsChecked.Value && (dpEndDate.SelectedDate == null || dpEndDate.SelectedDate == null))
      {
        ctrlValidationSummary.Errors.Add
        (
          new ValidationSummaryItem
          (
            "End Date must be specified or the check box has to be unchecked.",
            /*Title:*/null,
            /*ValidationSummaryItemType:*/ValidationSummaryItemType.Error,
            new ValidationSummaryItemSource("EndDate", dpEndDate),
            this
          )
        );
      }
      // The validate button is shown only while errors are listed, so the user can re-check after
      // correcting the values.
      btnValidate.Visibility = ctrlValidationSummary.Errors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
      return ctrlValidationSummary.Errors.Count == 0;
    } //private bool ValidateControlValues

    /// <summary>
    /// Clears errors and hides the validate button without running validation, used when another
    /// schedule is selected.
    /// </summary>
    private void HideValidationPanel()
    {
      ctrlValidationSummary.Errors.Clear();
      btnValidate.Visibility = Visibility.Collapsed;
    }

    #endregion
    #region INotifyPropertyChanged
    
    public event PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
      // The handler is copied to a local first, so a subscriber removed between the null check and
      // the call cannot cause a null reference.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    
    #endregion INotifyPropertyChanged
  } //SchedulesEditor class end
} //namespace SilverlightBI
