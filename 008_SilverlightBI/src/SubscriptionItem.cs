/*
 * Presents one subscription through a single set of properties, whether it is backed by a
 * report-server `Subscription` (structured `DeliverySettings`) or by a `SubscriptionEntity`
 * (delivery settings and parameters held as XML strings). The factory methods decide which backing
 * object is held, and `InitializeInstance` seeds new ones with default email delivery settings.
 * Most accessors use `_subscription` when it is set and otherwise `_subscriptionEntity`, so they
 * expect one of the two to be present. Parameters are cached in `_parameters`; for entity-backed
 * items they are parsed from, and serialized back to, the entity's XML string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using TeltaTia;
using SilverlightBI.Library;
using SilverlightBI.Helpers;
using System.Xml.Linq;
using System;
using System.Text;
using SilverlightSSRS.ReportService;
using SilverlightBI.EMailService;

namespace SilverlightBI
{
  [System.Diagnostics.DebuggerDisplay("SubscriptionID={SubscriptionID}, Path={Path}, InstanceType={InstanceType}")]
  public class SubscriptionItem
  {
    private Subscription _subscription;
    private SubscriptionEntity _subscriptionEntity;
    /// <summary>
    /// Holds the report id only for Subscription-backed items; entity-backed items keep it on the
    /// entity.
    /// </summary>
    private string _ReportID = string.Empty;
    /// <summary>
    /// Like `_ReportID`, used only when `_subscription` is set.
    /// </summary>
    private string _matchData;
    private string _ScheduleDescription = string.Empty;
    public bool DeliverySettingsParametersSaved;
    public Dictionary<string, ParameterFieldReference> DeliverySettingsParameters = new Dictionary<string, ParameterFieldReference>();
    /// <summary>
    /// Cache behind `Parameters`; for entity-backed items it is filled on first read from the
    /// entity's XML.
    /// </summary>
    private ParameterValueOrFieldReference[] _parameters;
    public List<string> ItemPermissions { get; set; }

    // Data-Source
    private DataRetrievalPlan _DataRetrievalPlan;

    // Report Parameters
    private ReportParameter[] _reportParameters;

    /// <summary>
    /// Private so that instances come only from the `CreateInstance` overloads, which choose the
    /// backing object.
    /// </summary>
    private SubscriptionItem()
    {
    }
    /// <summary>
    /// Chooses the backing type from `ReportsHelper.IsBIPortalEmailService`, then applies default
    /// email settings.
    /// </summary>
    public static SubscriptionItem CreateInstance()
    {
      var item = new SubscriptionItem();

      if(ReportsHelper.IsBIPortalEmailService)
        item._subscriptionEntity = new SubscriptionEntity();
      else
        item._subscription = new Subscription();

      InitializeInstance(item);
      return item;
    }
    /// <summary>
    /// `T` selects the backing type; any other `T` leaves both fields null, and
    /// `InitializeInstance` then returns early because `Instance` is null.
    /// </summary>
    public static SubscriptionItem CreateInstance<T>()
    {
      var item = new SubscriptionItem();
      if (typeof(T) == typeof(SubscriptionEntity))
        item._subscriptionEntity = new SubscriptionEntity();
      else if (typeof(T) == typeof(Subscription))
        item._subscription = new Subscription();

      InitializeInstance(item);
      return item;
    }
    /// <summary>
    /// Wraps an existing object without applying defaults; an object of neither type still yields
    /// an item, with no backing object.
    /// </summary>
    public static SubscriptionItem CreateInstance(object subscription)
    {
      if (subscription == null)
        return null;

      var item = new SubscriptionItem();
      if (subscription is SubscriptionEntity)
        item._subscriptionEntity = subscription as SubscriptionEntity;
      else if (subscription is Subscription)
        item._subscription = subscription as Subscription;
      return item;
    }
    private static void InitializeInstance(SubscriptionItem subscriptionItem)
    {
      if (subscriptionItem == null || subscriptionItem.Instance == null)
        return;
      if (subscriptionItem.Instance is SubscriptionEntity)
      {
        var subscriptionEntity = subscriptionItem.Instance as SubscriptionEntity;

        // The entity stores the whole email setup as one XML string: empty recipients, report
        // included as MHTML, link included, NORMAL priority, and the translated subject and
        // comment placed into {0} and {1}.
        subscriptionEntity.ExtensionSettings = string.Format(
          "<ParameterValues>"+
            "<ParameterValue><Name>TO</Name><Value></Value></ParameterValue>" +
            "<ParameterValue><Name>CC</Name><Value></Value></ParameterValue>" +
            "<ParameterValue><Name>BCC</Name><Value></Value></ParameterValue>" +
            "<ParameterValue><Name>ReplyTo</Name><Value></Value></ParameterValue>" +
            "<ParameterValue><Name>IncludeReport</Name><Value>true</Value></ParameterValue>" +
            "<ParameterValue><Name>RenderFormat</Name><Value>MHTML</Value></ParameterValue>" +
            "<ParameterValue><Name>Subject</Name><Value>{0}</Value></ParameterValue>" +
            "<ParameterValue><Name>Comment</Name><Value>{1}</Value></ParameterValue>" +
            "<ParameterValue><Name>IncludeLink</Name><Value>true</Value></ParameterValue>" +
            "<ParameterValue><Name>Priority</Name><Value>NORMAL</Value></ParameterValue>" +
          "</ParameterValues>",
          TalteVo.Translate("rsSubjectDefault", "@ReportName was executed at @ExecutionTime"),
          TalteVo.Translate("rsYourReport", "Here is your report."));
      }
      else if(subscriptionItem.Instance is Subscription)
      {
        var subscription = subscriptionItem.Instance as Subscription;

        // Unlike the entity path, only `Subject` and `Comment` receive values here; the other
        // email entries keep the blank values from `CreateParameterValues`.
        subscription.DeliverySettings = new ExtensionSettings();
        subscription.DeliverySettings.Extension = "Report Server Email";
        subscription.DeliverySettings.ParameterValues = CreateParameterValues(true);
        var lstDeliverySettings = subscription.DeliverySettings.ParameterValues.ToList();
        lstDeliverySettings.SetValue("Subject", TalteVo.Translate("rsSubjectDefault", "@ReportName was executed at @ExecutionTime"));
        lstDeliverySettings.SetValue("Comment", TalteVo.Translate("rsYourReport", "Here is your report."));
        // `ParameterValues` is reassigned from the list, so the subscription holds whatever
        // `SetValue` changed in it.
        subscription.DeliverySettings.ParameterValues = lstDeliverySettings.ToArray();
      }
    }
    /// <summary>
    /// Builds a new array on each call: 15 email entries or 12 file-share entries, both ending with
    /// the five `BusinessRule` entries (type "none"). Apart from `BusinessRuleType` and the
    /// file-share `WRITEMODE`, which is "Overwrite", every value is blank.
    /// </summary>
    public static ParameterValueOrFieldReference[] CreateParameterValues(bool isEmail)
    {
      ParameterValueOrFieldReference[] paramValues = null;
      if (isEmail)
      {
        paramValues = new ParameterValueOrFieldReference[]{
          new ParameterValue() {Name="TO", Value=""},
          new ParameterValue() {Name="CC", Value=""},
          new ParameterValue() {Name="BCC", Value=""},
          new ParameterValue() {Name="ReplyTo", Value=""},
          new ParameterValue() {Name="IncludeReport", Value=""},
          new ParameterValue() {Name="RenderFormat", Value=""},
          new ParameterValue() {Name="Subject", Value=""},
          new ParameterValue() {Name="Comment", Value=""},
          new ParameterValue() {Name="IncludeLink", Value=""},
          new ParameterValue() {Name="Priority", Value=""},
          new ParameterValue() {Name="BusinessRuleType", Value="none"},
          new ParameterValue() {Name="BusinessRuleReport", Value=""},
          new ParameterValue() {Name="BusinessRuleStatement", Value=""},
          new ParameterValue() {Name="BusinessRuleDataSource", Value=""},
          new ParameterValue() {Name="BusinessRuleColumn", Value=""}
        };
      }
      else
      {
        paramValues = new ParameterValueOrFieldReference[]{
          new ParameterValue() {Name="PATH", Value=""},
          new ParameterValue() {Name="FILENAME", Value=""},
          new ParameterValue() {Name="FILEEXTN", Value=""},
          new ParameterValue() {Name="USERNAME", Value=""},
          new ParameterValue() {Name="PASSWORD", Value=""},
          new ParameterValue() {Name="RENDER_FORMAT", Value=""},
          new ParameterValue() {Name="WRITEMODE", Value="Overwrite"},
          new ParameterValue() {Name="BusinessRuleType", Value="none"},
          new ParameterValue() {Name="BusinessRuleReport", Value=""},
          new ParameterValue() {Name="BusinessRuleStatement", Value=""},
          new ParameterValue() {Name="BusinessRuleDataSource", Value=""},
          new ParameterValue() {Name="BusinessRuleColumn", Value=""}
        };
      }
      return paramValues;
    }

    #region public properties
    public object Instance
    {
      // `_subscription` wins when both are set; the result is null when neither is.
      get { return (object)_subscription ?? _subscriptionEntity; }
    }
    public Type InstanceType
    {
      get
      {
        // Falls back to `typeof(object)` so that the debugger display works for an item with no
        // backing object.
        if (Instance == null)
          return typeof(object);
        return Instance.GetType();
      }
    }
    /// <summary>
    /// This and the following pass-through properties read `_subscription` when it exists;
    /// otherwise they dereference `_subscriptionEntity`, which must then be set.
    /// </summary>
    public string SubscriptionID
    {
      get { return _subscription == null ? _subscriptionEntity.SubscriptionID : _subscription.SubscriptionID; }
      set { if (_subscription != null) _subscription.SubscriptionID = value; else _subscriptionEntity.SubscriptionID = value; }
    }
    public string Path
    {
      get { return _subscription == null ? _subscriptionEntity.Path : _subscription.Path; }
      set { if (_subscription != null) _subscription.Path = value; else _subscriptionEntity.Path = value; }
    }
    public string Description
    {
      get { return _subscription == null ? _subscriptionEntity.Description : _subscription.Description; }
      set { if (_subscription != null) _subscription.Description = value; else _subscriptionEntity.Description = value; }
    }
    /// <summary>
    /// For a Subscription without `Report`, takes the last path segment: "/Sales/Monthly" gives
    /// "Monthly", while "/Sales/" or a path with no slash gives an empty string.
    /// </summary>
    public string Report
    {
      get
      {
        if (_subscription != null)
        {
          if (_subscription.Report.IsNotNullNorEmpty())
            return _subscription.Report;
          if (_subscription.Path.IsNotNullNorEmpty())
          {
            var indexLastSlash = _subscription.Path.LastIndexOf('/');
            if (indexLastSlash >= 0 && indexLastSlash + 1 < _subscription.Path.Length)
              return _subscription.Path.Substring(indexLastSlash + 1);
          }
          return string.Empty;
        }
        else
          return _subscriptionEntity.ReportName;
      }
    }
    public string Extension
    {
      get { return _subscription == null ? _subscriptionEntity.DeliveryExtension : _subscription.DeliverySettings.Extension; }
      set
      {
        if (_subscription != null)
        {
          // Assigning the current extension again leaves the parameters alone. Any change replaces
          // every delivery parameter with fresh defaults: email ones for "Report Server Email",
          // file-share ones for any other value.
          if (!string.Equals(_subscription.DeliverySettings.Extension, value))
          {
            _subscription.DeliverySettings.Extension = value;
            var isEmail = string.Equals(value, "Report Server Email");
            _subscription.DeliverySettings.ParameterValues = CreateParameterValues(isEmail);
          }
        }
        else
          _subscriptionEntity.DeliveryExtension = value;
      }
    }
    public string EventType
    {
      get { return (_subscription == null) ? _subscriptionEntity.EventType : _subscription.EventType; }
      set { if (_subscription != null) _subscription.EventType = value; else _subscriptionEntity.EventType = value; }
    }
    public bool IsDataDriven
    {
      // Entity-backed items always report false, and their setter does nothing.
      get { return (_subscription == null) ? false : _subscription.IsDataDriven; }
      set { if (_subscription != null) _subscription.IsDataDriven = value; }
    }
    public string ReportID
    {
      get { return _subscription == null ? _subscriptionEntity.ReportID as string : _ReportID; }
      set { if (_subscription != null) _ReportID = value; else _subscriptionEntity.ReportID = value; }
    }
    public string MatchData
    {
      get { return _subscription == null ? _subscriptionEntity.MatchData : _matchData; }
      set { if (_subscription != null) _matchData = value; else _subscriptionEntity.MatchData = value; }
    }
    /// <summary>
    /// The first non-null result is cached, so later changes to the entity's `Parameters` string
    /// are not seen by this getter. A Subscription-backed item returns only what was last assigned,
    /// null at first.
    /// </summary>
    public ParameterValueOrFieldReference[] Parameters
    {
      get
      {
        if (_parameters != null)
          return _parameters;

        if (_subscriptionEntity != null)
          _parameters = ConvertStringToParameterValues(_subscriptionEntity.Parameters);

        return _parameters;
      }
      set
      {
        _parameters = value;
        if (_subscriptionEntity != null)
        {
          // Keeps the entity's XML in step with the cache; null or an empty array is stored as
          // "<ParameterValues />".
          _subscriptionEntity.Parameters = ConvertParameterValuesToString(value);
        }

      }
    }
    public DataRetrievalPlan DataRetrievalPlan
    {
      get { return _DataRetrievalPlan; }
      set { _DataRetrievalPlan = value; }
    }
    public ReportParameter[] ReportParameters
    {
      get { return _reportParameters; }
      set { _reportParameters = value; }
    }
    public string ScheduleDescription
    {
      get { return _ScheduleDescription; }
      set { _ScheduleDescription = value; }
    }
    public object Image
    {
      get
      {
        // A data-driven subscription gets its icon first, whatever its extension.
        if (IsDataDriven)
          return "/SilverlightRSC;component/Images/subscriptiondd.png";
        else if (string.Equals(Extension, "Report Server Email"))
          return "/SilverlightRSC;component/Images/subscriptionemail.png";
        else if (string.Equals(Extension, "Report Server FileShare"))
          return "/SilverlightRSC;component/Images/subscriptionfile.png";

        return null;
      }
    }
    public string Status
    {
      // Subscription-backed items read `Status`; entity-backed items read `LastStatus`.
      get { return _subscription != null ? _subscription.Status : _subscriptionEntity.LastStatus; }
    }
    public object StatusImage
    {
      get
      {
        // Matching ignores case. "Mail sent to…", "Done:…" or text containing "has been saved"
        // counts as success, a failure to send mail or write a file counts as error, and anything
        // else gives no image. `Status` must not be null here.
        if (Status.StartsWith("Mail sent to", StringComparison.OrdinalIgnoreCase) || Status.Contains("has been saved", StringComparison.OrdinalIgnoreCase)
          || (Status.StartsWith("Done:", StringComparison.OrdinalIgnoreCase)))
          return "/SilverlightBI;component/Images/success10x10.png";
        else if (Status.StartsWith("Failure sending mail", StringComparison.OrdinalIgnoreCase)
          || (Status.StartsWith("Failure writing file", StringComparison.OrdinalIgnoreCase)))
          return "/SilverlightBI;component/Images/error10x10.png";

        return null;
      }
    }
    #endregion public properties

    #region public methods
    /// <summary>
    /// Acts only when both items are Subscription-backed. It copies owner, active flag,
    /// description, event type, delivery settings and status, plus the locally held match data,
    /// parameters and data-retrieval plan. `SubscriptionID`, `Path` and `IsDataDriven` are not
    /// copied.
    /// </summary>
    public void UpdateProperties(SubscriptionItem subscriptionItem)
    {
      if (!(Instance is Subscription))
        return;
      if (subscriptionItem == null || !(subscriptionItem.Instance is Subscription))
        return;

      var target = Instance as Subscription;
      var source = subscriptionItem.Instance as Subscription;

      target.Owner = source.Owner;
      target.Active = source.Active;
      target.Description = source.Description;
      target.EventType = source.EventType;
      target.DeliverySettings = source.DeliverySettings;
      target.Status = source.Status;
      this.MatchData = subscriptionItem.MatchData;
      this.Parameters = subscriptionItem.Parameters;
      this.DataRetrievalPlan = subscriptionItem.DataRetrievalPlan;
    }
    #endregion public methods

    #region private methods
    /// <summary>
    /// Each child of the root becomes one entry. Elements named "ParameterValue" need a `Name`
    /// child and give a null `Value` when the `Value` child is absent. Any other element is read as
    /// a field reference and must have both `ParameterName` and `FieldAlias` children.
    /// </summary>
    private ParameterValueOrFieldReference[] ConvertStringToParameterValues(string s)
    {
      if (s.IsNullOrEmpty()) return null;
      var doc = XDocument.Parse(s);

      var parameters = (from item in doc.Root.Elements()
                          select (item.Name == "ParameterValue")
                            ? (ParameterValueOrFieldReference)new ParameterValue { Name = item.Element("Name").Value, Value = item.Element("Value") != null ? item.Element("Value").Value : null }
                            : (ParameterValueOrFieldReference)new ParameterFieldReference { ParameterName = item.Element("ParameterName").Value, FieldAlias = item.Element("FieldAlias").Value }
                       ).ToArray();
      return parameters;
    }
    /// <summary>
    /// Inverse of `ConvertStringToParameterValues`: a null `Value` is written with no `Value`
    /// element, so parsing gives null back. Entries of any other subtype are skipped.
    /// </summary>
    private string ConvertParameterValuesToString(ParameterValueOrFieldReference[] parameterValues)
    {
      if (parameterValues == null || parameterValues.Length == 0)
        return "<ParameterValues />";

      StringBuilder s = new StringBuilder();
      s.Append("<ParameterValues>");
      foreach (var prm in parameterValues)
      {
        if (prm is ParameterValue)
        {
          if (((ParameterValue)prm).Value != null)
            s.AppendFormat("<ParameterValue><Name>{0}</Name><Value>{1}</Value></ParameterValue>", EscapeXml(((ParameterValue)prm).Name), EscapeXml(((ParameterValue)prm).Value));
          else
            s.AppendFormat("<ParameterValue><Name>{0}</Name></ParameterValue>", EscapeXml(((ParameterValue)prm).Name));
        }
        else if (prm is ParameterFieldReference)
          s.AppendFormat("<ParameterFieldReference><ParameterName>{0}</ParameterName><FieldAlias>{1}</FieldAlias></ParameterFieldReference>", EscapeXml(((ParameterFieldReference)prm).ParameterName), EscapeXml(((ParameterFieldReference)prm).FieldAlias));
      }
      s.Append("</ParameterValues>");
      return s.ToString();
    }
    private static string EscapeXml(string text)
    {
      // `XText.ToString` returns the text with XML escaping applied, for example "a<b&c" becomes
      // "a&lt;b&amp;c". Null stays null, and `AppendFormat` then writes nothing for it.
      return text == null ? null : new XText(text).ToString();
    }
    #endregion private methods

  }
}
