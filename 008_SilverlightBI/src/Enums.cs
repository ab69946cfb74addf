/*
 * Enumerations naming the report actions, parameter value sources, operations, schedule
 * recurrences, dialog and editor modes, and request kinds.
 */
namespace SilverlightBI
{
  public enum ActionTypes
  {
    None,
    Hyperlink,
    Drillthough
  }

  public enum AvailableValuesTypes
  {
    None,
    Specified,
    Queried
  }

  enum OperationType
  {
    Add,
    Edit,
    Delete,
    Process,
    Rename,
    Refresh,
    /// <summary>
    /// Unknown is not the zero member, so an unset OperationType reads as Add.
    /// </summary>
    Unknown
  }

  enum RecurrenceTypeEnum 
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named recurrence.
    /// </summary>
    Once =    1,
    Hourly =  2,
    Daily =   3,
    Weekly =  4,
    MonthlyOnDays = 5,
    MonthlyOnWeek = 6,
    /// <summary>A schedule of no stated type: the e-mail service's entity default, weekly.</summary>
    Pattern = Weekly,
  }

  public enum ReportsExplorerDialogTypeEnum
  {
    None,
    Open,
    Save,
    Manage,
    Folders
  }

  enum RequestType
  {
    DBName,
    ReportRender,
    GetSqlColumns
  }

  public enum RolesEditorModeEnum 
  {
    None,
    Edit,
    Create
  }

  public enum SchedulesEditorModeEnum 
  {
    None,
    Edit,
    CreateSharedSchedule,
    CreateCustomSchedule
  }
}
