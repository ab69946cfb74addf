namespace SilverlightBI.Views
{
  using SilverlightBI.Library;
  using SilverlightSSRS.ReportService;
  using System.Runtime.Serialization;

  /// <summary>
  /// Only fields marked DataMember are serialized, so a new setting needs the attribute to survive
  /// a save and load.
  /// </summary>
  [DataContract()]
  public class RSReportDefinition
  {
    [DataMember()] public string SSRSEndpoint;

    [DataMember()] public string ReportURL;

    [DataMember()] public double ZoomFactor; // Allow the user to zoom in on the report within the report area.

    [DataMember()] public int CurrentPage;

    [DataMember()] public ParameterValue[] Parameters; // these values create a prompt the user has to respond to ex: date selection.

    public static RSReportDefinition CreateObjectFromBytes(byte[] bytes, bool isCompressed)
    {
      // The isCompressed flag must match how the bytes were written, since the same helper pair
      // handles both forms.
      return TalteVo.CreateObjectFromBytes<RSReportDefinition>(bytes, isCompressed);
    }

    /// <summary>
    /// The state argument is accepted but never used, so callers can pass anything without changing
    /// the bytes written.
    /// </summary>
    public byte[] SaveReportToBytes(bool isCompressed, object state = null)
    {
      return TalteVo.WriteObjectToBytes<RSReportDefinition>(this, isCompressed);
    }

    #region Constructors

    #region Multiple Constructors

    /// <summary>
    /// Initializes a new instance of the RSReportDefinition class.
    /// </summary>
    public RSReportDefinition()
    {
    }

    #endregion Multiple Constructors
    #endregion Constructors
  }
}
