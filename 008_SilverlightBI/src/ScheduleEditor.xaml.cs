/*
 * Shows and edits a recurring schedule in a tabbed form, with one tab per recurrence kind (hour,
 * day, week, month, once) and shared start and end date fields. LoadSchedule keeps the schedule,
 * fills the name and description boxes and hands its definition to LoadScheduleDefinition, which
 * picks a tab from the runtime type of Definition.Item and copies that item's fields into the
 * controls. GetScheduleDefinition goes the other way and builds a new ScheduleDefinition from the
 * selected tab and the date pickers. The IsLoaded flag is set only at the end of the constructor,
 * and the checkbox handlers do nothing until it is true.
 */
namespace SilverlightBI {
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Ink;
  using System.Windows.Media.Animation;
  using System.ServiceModel;

  using SilverlightBI.Library;

  using SilverlightSSRS.ReportService;

  public partial class ScheduleEditor : UserControl {

    #region Data Members 

    /// <summary>
    /// Stays false until the constructor has finished, so the click handlers ignore any events
    /// raised while the controls are still being set up.
    /// </summary>
    private Boolean IsLoaded = false;
    /// <summary>
    /// Decides in LoadSchedule whether the name box is editable and whether the description fields
    /// are shown.
    /// </summary>
    internal Boolean IsNew = true;

    /// <summary>
    /// Holds the schedule passed to the last LoadSchedule call, or an empty Schedule if null was
    /// passed; it is never null after that call.
    /// </summary>
    private Schedule schedule;

    #endregion

    #region Constructors

    /// <summary>
    /// Each caption is passed through TalteVo.Translate with a resource key and the caption's
    /// current XAML text as the second argument, so the XAML text is what gets translated.
    /// </summary>
    public ScheduleEditor() {
      this.InitializeComponent();

      this.tabHour.Header = TalteVo.Translate("rsHour", (string)this.tabHour.Header);
      this.tabDay.Header = TalteVo.Translate("rsDay", (string)this.tabDay.Header);
      this.tabWeek.Header = TalteVo.Translate("rsWeek", (string)this.tabWeek.Header);
      this.tabMonth.Header = TalteVo.Translate("rsMonth", (string)this.tabMonth.Header);
      this.tabOnce.Header = TalteVo.Translate("rsOnce", (string)this.tabOnce.Header);
      this.lbScheduleName.Text = TalteVo.Translate("rsScheduleName", this.lbScheduleName.Text);
      this.lbScheduleDesc.Text = TalteVo.Translate("rsDescription2", this.lbScheduleDesc.Text);
      this.lbScheduleInfo.Text = TalteVo.Translate("rsScheduleInfo", this.lbScheduleInfo.Text);
      this.lbScheduleInfo2.Text = TalteVo.Translate("rsScheduleInfo2", this.lbScheduleInfo2.Text);
      this.lbScheduleInfo3.Text = TalteVo.Translate("rsScheduleInfo3", this.lbScheduleInfo3.Text);
      this.lbStartEndDates.Text = TalteVo.Translate("rsStartEndDates", this.lbStartEndDates.Text);
      this.lbStartTime.Text = TalteVo.Translate("rsStartTime", this.lbStartTime.Text);
      this.chkEndDateSpecified.Content = TalteVo.Translate("rsEndScheduleDate", (string)this.chkEndDateSpecified.Content);
      this.lbRunEvery.Text = TalteVo.Translate("rsRunEvery", this.lbRunEvery.Text);
      this.lbHours.Text = TalteVo.Translate("rsHours", this.lbHours.Text);
      this.lbMinutes.Text = TalteVo.Translate("rsMinutes", this.lbMinutes.Text);
      this.lbRepeatDays.Text = TalteVo.Translate("rsRepeatDays", this.lbRepeatDays.Text);
      this.lbRepeatWeeks.Text = TalteVo.Translate("rsRepeatWeeks", this.lbRepeatWeeks.Text);
      this.lbOnDays.Text = TalteVo.Translate("rsOnDays", this.lbOnDays.Text);
      this.chkWeeklyDay1.Content = TalteVo.Translate("rsSun", (string)this.chkWeeklyDay1.Content);
      this.chkWeeklyDay2.Content = TalteVo.Translate("rsMon", (string)this.chkWeeklyDay2.Content);
      this.chkWeeklyDay3.Content = TalteVo.Translate("rsTue", (string)this.chkWeeklyDay3.Content);
      this.chkWeeklyDay4.Content = TalteVo.Translate("rsWed", (string)this.chkWeeklyDay4.Content);
      this.chkWeeklyDay5.Content = TalteVo.Translate("rsThu", (string)this.chkWeeklyDay5.Content);
      this.chkWeeklyDay6.Content = TalteVo.Translate("rsFri", (string)this.chkWeeklyDay6.Content);
      this.chkWeeklyDay7.Content = TalteVo.Translate("rsSat", (string)this.chkWeeklyDay7.Content);
      this.lbMonths.Text = TalteVo.Translate("rsMonths", this.lbMonths.Text);
      this.chkMonth1.Content = TalteVo.Translate("rsJan", (string)this.chkMonth1.Content);
      this.chkMonth2.Content = TalteVo.Translate("rsFeb", (string)this.chkMonth2.Content);
      this.chkMonth3.Content = TalteVo.Translate("rsMar", (string)this.chkMonth3.Content);
      this.chkMonth4.Content = TalteVo.Translate("rsApr", (string)this.chkMonth4.Content);
      this.chkMonth5.Content = TalteVo.Translate("rsMay", (string)this.chkMonth5.Content);
      this.chkMonth6.Content = TalteVo.Translate("rsJun", (string)this.chkMonth6.Content);
      this.chkMonth7.Content = TalteVo.Translate("rsJul", (string)this.chkMonth7.Content);
      this.chkMonth8.Content = TalteVo.Translate("rsAug", (string)this.chkMonth8.Content);
      this.chkMonth9.Content = TalteVo.Translate("rsSep", (string)this.chkMonth9.Content);
      this.chkMonth10.Content = TalteVo.Translate("rsOct", (string)this.chkMonth10.Content);
      this.chkMonth11.Content = TalteVo.Translate("rsNov", (string)this.chkMonth11.Content);
      this.chkMonth12.Content = TalteVo.Translate("rsDec", (string)this.chkMonth12.Content);
      this.chkMonthlyDay1.Content = TalteVo.Translate("rsSun", (string)this.chkMonthlyDay1.Content);
      this.chkMonthlyDay2.Content = TalteVo.Translate("rsMon", (string)this.chkMonthlyDay2.Content);
      this.chkMonthlyDay3.Content = TalteVo.Translate("rsTue", (string)this.chkMonthlyDay3.Content);
      this.chkMonthlyDay4.Content = TalteVo.Translate("rsWed", (string)this.chkMonthlyDay4.Content);
      this.chkMonthlyDay5.Content = TalteVo.Translate("rsThu", (string)this.chkMonthlyDay5.Content);
      this.chkMonthlyDay6.Content = TalteVo.Translate("rsFri", (string)this.chkMonthlyDay6.Content);
      this.chkMonthlyDay7.Content = TalteVo.Translate("rsSat", (string)this.chkMonthlyDay7.Content);
      this.chkOnWeekMontly.Content = TalteVo.Translate("rsWeekMontly", (string)this.chkOnWeekMontly.Content);
      this.lbOnDayOfWeek.Text = TalteVo.Translate("rsOnDayOfWeek", this.lbOnDayOfWeek.Text);
      this.chkOnCalendarDays.Content = TalteVo.Translate("rsOnCalendarDays", (string)this.chkOnCalendarDays.Content);
      this.lbRunOnce.Text = TalteVo.Translate("rsRunOnce", this.lbRunOnce.Text);

      // The five entries are added in this order on purpose: indexes 0 to 4 are mapped to
      // FirstWeek through LastWeek in both LoadScheduleDefinition and GetScheduleDefinition, so
      // changing the order or count breaks both mappings.
      this.cbMonthWeek.Items.Add(TalteVo.Translate("rs1st", "1st"));
      this.cbMonthWeek.Items.Add(TalteVo.Translate("rs2nd", "2nd"));
      this.cbMonthWeek.Items.Add(TalteVo.Translate("rs3rd", "3rd"));
      this.cbMonthWeek.Items.Add(TalteVo.Translate("rs4th", "4th"));
      this.cbMonthWeek.Items.Add(TalteVo.Translate("rsLast", "Last"));
      // The week selector defaults to the first entry so that GetScheduleDefinition always finds
      // an index from 0 to 4 on a new schedule.
      this.cbMonthWeek.SelectedIndex = 0;
      // A new form starts today at the current time, and these are the values read back when no
      // definition is loaded.
      this.dpBeginDate.DisplayDate = DateTime.Now;
      this.dpBeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
      this.tpStartTime.Value = DateTime.Now;

      // The description stays hidden until LoadSchedule is called for an existing schedule.
      this.lbScheduleDesc.Visibility = Visibility.Collapsed;
      this.tbScheduleDesc.Visibility = Visibility.Collapsed;

      this.IsLoaded = true;
    }

    #endregion

    #region Operations 

    /// <summary>
    /// Replaces a null schedule with an empty one so that Name and Description can be read without
    /// a null check. The definition, when present, is then loaded from the stored schedule, not from the argument.
    /// </summary>
    internal void LoadSchedule(bool isNew, Schedule schedule) {
      // IsNew must be set before the branch below, which uses it to switch the form between create
      // mode and edit mode.
      this.IsNew = isNew;

      // The null argument is replaced before use, so the reads of Name and Description below
      // cannot fail on a null schedule.
      if (schedule == null) {
        schedule = new Schedule();
      }

      this.schedule = schedule;

      // A new schedule gets an editable name and no description. An existing one gets a read-only
      // name and a visible description.
      if (this.IsNew) {
        this.tbScheduleName.IsReadOnly = false;
        this.lbScheduleDesc.Visibility = Visibility.Collapsed;
        this.tbScheduleDesc.Visibility = Visibility.Collapsed;
      } else {
        this.tbScheduleName.IsReadOnly = true;
        this.lbScheduleDesc.Visibility = Visibility.Visible;
        this.tbScheduleDesc.Visibility = Visibility.Visible;
      }

      this.tbScheduleName.Text = schedule.Name;
      // A description that is null, empty or only whitespace is shown as an empty box.
      this.tbScheduleDesc.Text = string.IsNullOrWhiteSpace(schedule.Description) ? "" : schedule.Description;

      // Without a definition the recurrence and date controls keep the constructor's defaults.
      if (this.schedule.Definition != null) {
        LoadScheduleDefinition(this.schedule.Definition);
      }
    }

    /// <summary>
    /// Selects the tab that matches the runtime type of Item and fills that tab's controls. A null
    /// Item stands for a one-time run. After that, the start and end fields are always filled from
    /// the definition. Controls on tabs that are not selected keep their earlier values.
    /// </summary>
    internal void LoadScheduleDefinition(ScheduleDefinition scheduleDefinition) {

      // The MonthlyDOWRecurrence test comes before MonthlyRecurrence, and each branch casts to the
      // type it tested.
      if (scheduleDefinition.Item == null) {
        this.tabOnce.IsSelected = true;
      } else if (scheduleDefinition.Item is MinuteRecurrence) {
        this.tabHour.IsSelected = true;

        MinuteRecurrence mr = (MinuteRecurrence)scheduleDefinition.Item;

        // Splits the minute interval into whole hours and leftover minutes: for example, 135
        // minutes gives hours = 2 and minutes = 135 - 120 = 15.
        int hours = (int)Math.Floor((double)(mr.MinutesInterval / 60));

        this.nudEveryHour.Value = hours;
        this.nudEveryMinute.Value = mr.MinutesInterval - (hours * 60);
      } else if (scheduleDefinition.Item is DailyRecurrence) {
        this.tabDay.IsSelected = true;

        DailyRecurrence dr = (DailyRecurrence)scheduleDefinition.Item;

        this.nudEveryDay.Value = dr.DaysInterval;
      } else if (scheduleDefinition.Item is WeeklyRecurrence) {
        this.tabWeek.IsSelected = true;

        WeeklyRecurrence wr = (WeeklyRecurrence)scheduleDefinition.Item;
        // Checkboxes 1 to 7 run Sunday to Saturday, the same order used when GetScheduleDefinition
        // reads them back.
        this.chkWeeklyDay1.IsChecked = wr.DaysOfWeek.Sunday;
        this.chkWeeklyDay2.IsChecked = wr.DaysOfWeek.Monday;
        this.chkWeeklyDay3.IsChecked = wr.DaysOfWeek.Tuesday;
        this.chkWeeklyDay4.IsChecked = wr.DaysOfWeek.Wednesday;
        this.chkWeeklyDay5.IsChecked = wr.DaysOfWeek.Thursday;
        this.chkWeeklyDay6.IsChecked = wr.DaysOfWeek.Friday;
        this.chkWeeklyDay7.IsChecked = wr.DaysOfWeek.Saturday;

        // When no interval is specified the box shows 0. GetScheduleDefinition treats any value
        // below 1 as unspecified, so a load followed by a save keeps it unspecified.
        if (wr.WeeksIntervalSpecified) {
          this.nudEveryWeek.Value = wr.WeeksInterval;
        } else {
          this.nudEveryWeek.Value = 0;
        }

      } else if (scheduleDefinition.Item is MonthlyDOWRecurrence) {
        this.tabMonth.IsSelected = true;

        MonthlyDOWRecurrence mdr = (MonthlyDOWRecurrence)scheduleDefinition.Item;

        // Setting IsChecked from code does not raise Click, so chk_Click is called directly to
        // show the week selector and disable the calendar-days box. It needs IsLoaded to be true,
        // which holds once the constructor has run.
        this.chkOnCalendarDays.IsChecked = false;
        this.chkOnWeekMontly.IsChecked = true;
        chk_Click(this.chkOnWeekMontly, null);

        this.chkMonthlyDay1.IsChecked = mdr.DaysOfWeek.Sunday;
        this.chkMonthlyDay2.IsChecked = mdr.DaysOfWeek.Monday;
        this.chkMonthlyDay3.IsChecked = mdr.DaysOfWeek.Tuesday;
        this.chkMonthlyDay4.IsChecked = mdr.DaysOfWeek.Wednesday;
        this.chkMonthlyDay5.IsChecked = mdr.DaysOfWeek.Thursday;
        this.chkMonthlyDay6.IsChecked = mdr.DaysOfWeek.Friday;
        this.chkMonthlyDay7.IsChecked = mdr.DaysOfWeek.Saturday;

        // Maps the week enum to the combo index in the order the constructor added the entries. An
        // unspecified or unknown week falls back to index 0.
        if (mdr.WhichWeekSpecified) {
          switch (mdr.WhichWeek) {
            case WeekNumberEnum.FirstWeek:
              this.cbMonthWeek.SelectedIndex = 0;
              break;
            case WeekNumberEnum.SecondWeek:
              this.cbMonthWeek.SelectedIndex = 1;
              break;
            case WeekNumberEnum.ThirdWeek:
              this.cbMonthWeek.SelectedIndex = 2;
              break;
            case WeekNumberEnum.FourthWeek:
              this.cbMonthWeek.SelectedIndex = 3;
              break;
            case WeekNumberEnum.LastWeek:
              this.cbMonthWeek.SelectedIndex = 4;
              break;
            default:
              this.cbMonthWeek.SelectedIndex = 0;
              break;
          }
        } else {
          this.cbMonthWeek.SelectedIndex = 0;
        }

        // Checkboxes 1 to 12 are January to December and are shared by both monthly variants.
        this.chkMonth1.IsChecked = mdr.MonthsOfYear.January;
        this.chkMonth2.IsChecked = mdr.MonthsOfYear.February;
        this.chkMonth3.IsChecked = mdr.MonthsOfYear.March;
        this.chkMonth4.IsChecked = mdr.MonthsOfYear.April;
        this.chkMonth5.IsChecked = mdr.MonthsOfYear.May;
        this.chkMonth6.IsChecked = mdr.MonthsOfYear.June;
        this.chkMonth7.IsChecked = mdr.MonthsOfYear.July;
        this.chkMonth8.IsChecked = mdr.MonthsOfYear.August;
        this.chkMonth9.IsChecked = mdr.MonthsOfYear.September;
        this.chkMonth10.IsChecked = mdr.MonthsOfYear.October;
        this.chkMonth11.IsChecked = mdr.MonthsOfYear.November;
        this.chkMonth12.IsChecked = mdr.MonthsOfYear.December;

      } else if (scheduleDefinition.Item is MonthlyRecurrence) {
        this.tabMonth.IsSelected = true;

        MonthlyRecurrence mr = (MonthlyRecurrence)scheduleDefinition.Item;

        // This is the calendar-days form of the monthly tab. chk_Click is called for the same
        // reason as above and here hides the week selector and enables the days box.
        this.chkOnWeekMontly.IsChecked = false;
        this.chkOnCalendarDays.IsChecked = true;
        chk_Click(this.chkOnCalendarDays, null);

        // The days text is shown exactly as stored, with no parsing or checking.
        this.tbOnCalendarDays.Text = mr.Days;

        this.chkMonth1.IsChecked = mr.MonthsOfYear.January;
        this.chkMonth2.IsChecked = mr.MonthsOfYear.February;
        this.chkMonth3.IsChecked = mr.MonthsOfYear.March;
        this.chkMonth4.IsChecked = mr.MonthsOfYear.April;
        this.chkMonth5.IsChecked = mr.MonthsOfYear.May;
        this.chkMonth6.IsChecked = mr.MonthsOfYear.June;
        this.chkMonth7.IsChecked = mr.MonthsOfYear.July;
        this.chkMonth8.IsChecked = mr.MonthsOfYear.August;
        this.chkMonth9.IsChecked = mr.MonthsOfYear.September;
        this.chkMonth10.IsChecked = mr.MonthsOfYear.October;
        this.chkMonth11.IsChecked = mr.MonthsOfYear.November;
        this.chkMonth12.IsChecked = mr.MonthsOfYear.December;

      }

      // SCOPE
      this.dpBeginDate.DisplayDate = scheduleDefinition.StartDateTime;
      // The start date is written here with ToShortDateString, while the constructor uses a
      // yyyy-MM-dd format. The time picker gets the full DateTime.
      this.dpBeginDate.Text = scheduleDefinition.StartDateTime.ToShortDateString();
      this.tpStartTime.Value = scheduleDefinition.StartDateTime;
      // The end date picker is filled only when an end date is specified. Otherwise it keeps
      // whatever it held before.
      this.chkEndDateSpecified.IsChecked = scheduleDefinition.EndDateSpecified;
      if (scheduleDefinition.EndDateSpecified) {
        this.dpEndDate.DisplayDate = scheduleDefinition.EndDate;
        this.dpEndDate.Text = scheduleDefinition.EndDate.ToShortDateString();
      }
    }

    /// <summary>
    /// Builds a new definition from the form and never reuses the stored schedule's definition. The
    /// start time is put together as the begin picker's date (SelectedDate, or DisplayDate when
    /// nothing is selected) in short-date form, a space, and the time picker's short time, and then
    /// parsed. If no time is set, only the date is parsed and the start is midnight.
    /// </summary>
    internal ScheduleDefinition GetScheduleDefinition() {
      ScheduleDefinition definition = new ScheduleDefinition();

      // This test stands apart from the else-if chain below. When the hour tab is selected, no
      // later test matches, so Item stays the minute recurrence.
      if (this.tabHour.IsSelected) {
        MinuteRecurrence r = new MinuteRecurrence();

        // Hours and minutes are combined into minutes: for example, 1 hour and 30 minutes gives 1
        // * 60 + 30 = 90.
        r.MinutesInterval = (int)(this.nudEveryHour.Value * 60 + this.nudEveryMinute.Value);
        // A zero interval (0 hours, 0 minutes) is saved as 60 minutes.
        if (r.MinutesInterval == 0) {
          r.MinutesInterval = 60;
        }

        definition.Item = r;
      }

      if (this.tabDay.IsSelected) {
        DailyRecurrence r = new DailyRecurrence();

        r.DaysInterval = (int)this.nudEveryDay.Value;

        definition.Item = r;
      } else if (this.tabWeek.IsSelected) {
        WeeklyRecurrence r = new WeeklyRecurrence();

        DaysOfWeekSelector selector = new DaysOfWeekSelector();
        // A checkbox whose IsChecked is null counts as unchecked. The same rule applies to every
        // selector built below.
        selector.Sunday = this.chkWeeklyDay1.IsChecked.HasValue ? this.chkWeeklyDay1.IsChecked.Value : false;
        selector.Monday = this.chkWeeklyDay2.IsChecked.HasValue ? this.chkWeeklyDay2.IsChecked.Value : false;
        selector.Tuesday = this.chkWeeklyDay3.IsChecked.HasValue ? this.chkWeeklyDay3.IsChecked.Value : false;
        selector.Wednesday = this.chkWeeklyDay4.IsChecked.HasValue ? this.chkWeeklyDay4.IsChecked.Value : false;
        selector.Thursday = this.chkWeeklyDay5.IsChecked.HasValue ? this.chkWeeklyDay5.IsChecked.Value : false;
        selector.Friday = this.chkWeeklyDay6.IsChecked.HasValue ? this.chkWeeklyDay6.IsChecked.Value : false;
        selector.Saturday = this.chkWeeklyDay7.IsChecked.HasValue ? this.chkWeeklyDay7.IsChecked.Value : false;

        r.DaysOfWeek = selector;

        // An interval below 1 leaves WeeksInterval unset and marks it unspecified. A value of 3,
        // for example, is saved as WeeksIntervalSpecified = true with WeeksInterval = 3.
        if (this.nudEveryWeek.Value < 1) {
          r.WeeksIntervalSpecified = false;
        } else {
          r.WeeksIntervalSpecified = true;
          r.WeeksInterval = (int)this.nudEveryWeek.Value;
        }

        definition.Item = r;
      } else if (this.tabMonth.IsSelected) {
        // The day-of-week form is used only when chkOnWeekMontly is definitely checked. Unchecked
        // or null falls through to the calendar-days form.
        if (this.chkOnWeekMontly.IsChecked.HasValue && this.chkOnWeekMontly.IsChecked.Value) {
          MonthlyDOWRecurrence r = new MonthlyDOWRecurrence();

          DaysOfWeekSelector selector = new DaysOfWeekSelector();
          selector.Sunday = this.chkMonthlyDay1.IsChecked.HasValue ? this.chkMonthlyDay1.IsChecked.Value : false;
          selector.Monday = this.chkMonthlyDay2.IsChecked.HasValue ? this.chkMonthlyDay2.IsChecked.Value : false;
          selector.Tuesday = this.chkMonthlyDay3.IsChecked.HasValue ? this.chkMonthlyDay3.IsChecked.Value : false;
          selector.Wednesday = this.chkMonthlyDay4.IsChecked.HasValue ? this.chkMonthlyDay4.IsChecked.Value : false;
          selector.Thursday = this.chkMonthlyDay5.IsChecked.HasValue ? this.chkMonthlyDay5.IsChecked.Value : false;
          selector.Friday = this.chkMonthlyDay6.IsChecked.HasValue ? this.chkMonthlyDay6.IsChecked.Value : false;
          selector.Saturday = this.chkMonthlyDay7.IsChecked.HasValue ? this.chkMonthlyDay7.IsChecked.Value : false;

          r.DaysOfWeek = selector;

          // WhichWeek is always marked as specified. The switch assigns it only for combo indexes
          // 0 to 4, the only indexes the constructor creates.
          r.WhichWeekSpecified = true;
          switch (this.cbMonthWeek.SelectedIndex) {
            case 0:
              r.WhichWeek = WeekNumberEnum.FirstWeek;
              break;
            case 1:
              r.WhichWeek = WeekNumberEnum.SecondWeek;
              break;
            case 2:
              r.WhichWeek = WeekNumberEnum.ThirdWeek;
              break;
            case 3:
              r.WhichWeek = WeekNumberEnum.FourthWeek;
              break;
            case 4:
              r.WhichWeek = WeekNumberEnum.LastWeek;
              break;
          }

          // The month selector is built the same way in both monthly branches, from checkboxes 1
          // to 12 for January to December.
          MonthsOfYearSelector monthsOfYear = new MonthsOfYearSelector();
          monthsOfYear.January = this.chkMonth1.IsChecked.HasValue ? this.chkMonth1.IsChecked.Value : false;
          monthsOfYear.February = this.chkMonth2.IsChecked.HasValue ? this.chkMonth2.IsChecked.Value : false;
          monthsOfYear.March = this.chkMonth3.IsChecked.HasValue ? this.chkMonth3.IsChecked.Value : false;
          monthsOfYear.April = this.chkMonth4.IsChecked.HasValue ? this.chkMonth4.IsChecked.Value : false;
          monthsOfYear.May = this.chkMonth5.IsChecked.HasValue ? this.chkMonth5.IsChecked.Value : false;
          monthsOfYear.June = this.chkMonth6.IsChecked.HasValue ? this.chkMonth6.IsChecked.Value : false;
          monthsOfYear.July = this.chkMonth7.IsChecked.HasValue ? this.chkMonth7.IsChecked.Value : false;
          monthsOfYear.August = this.chkMonth8.IsChecked.HasValue ? this.chkMonth8.IsChecked.Value : false;
          monthsOfYear.September = this.chkMonth9.IsChecked.HasValue ? this.chkMonth9.IsChecked.Value : false;
          monthsOfYear.October = this.chkMonth10.IsChecked.HasValue ? this.chkMonth10.IsChecked.Value : false;
          monthsOfYear.November = this.chkMonth11.IsChecked.HasValue ? this.chkMonth11.IsChecked.Value : false;
          monthsOfYear.December = this.chkMonth12.IsChecked.HasValue ? this.chkMonth12.IsChecked.Value : false;

          r.MonthsOfYear = monthsOfYear;

          definition.Item = r;
        } else {
          MonthlyRecurrence r = new MonthlyRecurrence();

          // A blank or whitespace-only days box is saved as the range "1-28". Any other text is
          // passed through unchecked.
          r.Days = string.IsNullOrWhiteSpace(this.tbOnCalendarDays.Text) ? "1-28" : this.tbOnCalendarDays.Text;

          MonthsOfYearSelector monthsOfYear = new MonthsOfYearSelector();
          monthsOfYear.January = this.chkMonth1.IsChecked.HasValue ? this.chkMonth1.IsChecked.Value : false;
          monthsOfYear.February = this.chkMonth2.IsChecked.HasValue ? this.chkMonth2.IsChecked.Value : false;
          monthsOfYear.March = this.chkMonth3.IsChecked.HasValue ? this.chkMonth3.IsChecked.Value : false;
          monthsOfYear.April = this.chkMonth4.IsChecked.HasValue ? this.chkMonth4.IsChecked.Value : false;
          monthsOfYear.May = this.chkMonth5.IsChecked.HasValue ? this.chkMonth5.IsChecked.Value : false;
          monthsOfYear.June = this.chkMonth6.IsChecked.HasValue ? this.chkMonth6.IsChecked.Value : false;
          monthsOfYear.July = this.chkMonth7.IsChecked.HasValue ? this.chkMonth7.IsChecked.Value : false;
          monthsOfYear.August = this.chkMonth8.IsChecked.HasValue ? this.chkMonth8.IsChecked.Value : false;
          monthsOfYear.September = this.chkMonth9.IsChecked.HasValue ? this.chkMonth9.IsChecked.Value : false;
          monthsOfYear.October = this.chkMonth10.IsChecked.HasValue ? this.chkMonth10.IsChecked.Value : false;
          monthsOfYear.November = this.chkMonth11.IsChecked.HasValue ? this.chkMonth11.IsChecked.Value : false;
          monthsOfYear.December = this.chkMonth12.IsChecked.HasValue ? this.chkMonth12.IsChecked.Value : false;

          r.MonthsOfYear = monthsOfYear;

          definition.Item = r;
        }
      } else if (this.tabOnce.IsSelected) {
        // A null Item is what LoadScheduleDefinition reads back as the once tab.
        definition.Item = null;
      }

      // SCOPE
      definition.StartDateTime = DateTime.Parse(((this.dpBeginDate.SelectedDate.HasValue ? this.dpBeginDate.SelectedDate.Value : this.dpBeginDate.DisplayDate).ToShortDateString() + " " + (this.tpStartTime.Value.HasValue ? tpStartTime.Value.Value.ToShortTimeString() : "")));

      // The end date is used only when its checkbox is definitely checked. A null state counts as
      // no end date.
      definition.EndDateSpecified = this.chkEndDateSpecified.IsChecked.HasValue ? this.chkEndDateSpecified.IsChecked.Value : false;
      if (this.chkEndDateSpecified.IsChecked.HasValue && this.chkEndDateSpecified.IsChecked.Value) {
        // Like the start date, the end date comes from SelectedDate, or from DisplayDate when no
        // date has been picked.
        DateTime scopeEndDate = this.dpEndDate.SelectedDate.HasValue ? this.dpEndDate.SelectedDate.Value : this.dpEndDate.DisplayDate;
        definition.EndDate = scopeEndDate;
        // An end date on or before the computed start is replaced by a date 1000 years from now.
        // For example, start 2 PM on a given day and end that same day at midnight gives end <=
        // start, so it is replaced.
        if (definition.EndDate <= definition.StartDateTime) {
          definition.EndDate = DateTime.Now.AddYears(1000);
        }
      }

      return definition;
    }



    #endregion

    #region Helper methods 

    /// <summary>
    /// When the box is checked, the end picker is enabled and preset to 1000 years from now, the
    /// same value GetScheduleDefinition uses for an end date that is not after the start. When
    /// unchecked, the picker is only disabled and keeps its date.
    /// </summary>
    private void chkEndDateSpecified_Click(object sender, RoutedEventArgs e) {
      if (!this.IsLoaded) {
        return;
      }

      if (this.chkEndDateSpecified.IsChecked.HasValue && this.chkEndDateSpecified.IsChecked.Value) {
        this.dpEndDate.IsEnabled = true;
        this.dpEndDate.DisplayDate = DateTime.Now.AddYears(1000);
        this.dpEndDate.Text = DateTime.Now.AddYears(1000).ToShortDateString();
      } else {
        this.dpEndDate.IsEnabled = false;
      }
    }

    /// <summary>
    /// Both monthly-mode checkboxes share this handler. The mode is decided from chkOnWeekMontly
    /// alone, whichever box sent the event. It shows the week selector and disables the days box
    /// when that box is checked, and does the reverse otherwise.
    /// </summary>
    private void chk_Click(object sender, RoutedEventArgs e) {
      if (!this.IsLoaded) {
        return;
      }
      if (this.chkOnWeekMontly.IsChecked.HasValue && this.chkOnWeekMontly.IsChecked.Value) {
        this.cbMonthWeek.IsEnabled = true;
        this.spMonthWeeks.Visibility = Visibility.Visible;
        this.tbOnCalendarDays.IsEnabled = false;
      } else {
        this.cbMonthWeek.IsEnabled = false;
        this.spMonthWeeks.Visibility = Visibility.Collapsed;
        this.tbOnCalendarDays.IsEnabled = true;
      }
    }

    /// <summary>
    /// This can fire while InitializeComponent is still building the tabs, before the tabOnce field
    /// is assigned, so a null field means there is nothing to update yet.
    /// </summary>
    private void tabFrequency_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      if (this.tabOnce == null) {
        return;
      }

      // A one-time run has no end date, so its controls are hidden on the once tab. Hiding them
      // does not change chkEndDateSpecified.IsChecked, which GetScheduleDefinition still reads.
      if (this.tabOnce.IsSelected) {
        this.chkEndDateSpecified.Visibility = Visibility.Collapsed;
        this.dpEndDate.Visibility = Visibility.Collapsed;
      } else {
        this.chkEndDateSpecified.Visibility = Visibility.Visible;
        this.dpEndDate.Visibility = Visibility.Visible;
      }
    }

    #endregion



  }
}
