/*
 * Holds one e-mail subscription's options and converts them to and from the Setting arrays used by
 * the Reporting Services interfaces. FromSettings walks an incoming array, trims each name and
 * value in place on the caller's Setting objects, and copies values into fields by exact,
 * case-sensitive name, ignoring unknown names. ToSettingArray writes the fields back out in a
 * fixed order, omitting optional fields that are null. BusinessRuleType selects how a subscription
 * is driven and is normalised to "none", "report" or "statement".
 */
using System;
using Microsoft.ReportingServices.Interfaces;
using System.Globalization;

using System.Collections;


namespace TELVILIO.ReportingServices.Security
{
	internal sealed class SubscriptionData
	{
	    /// <summary>
	    /// Setting names matched case-sensitively in FromSettings and written back by
	    /// ToSettingArray. "to" would not match "TO".
	    /// </summary>
	    internal const string _Render_Format = "RenderFormat";
        
        internal const string _SendEmailToUserAlias = "SendEmailToUserAlias";


        /// <summary>
        /// Priority values compared against the upper-cased input and written out by
        /// ToSettingArray.
        /// </summary>
        internal const string _High = "HIGH";
        internal const string _Normal = "NORMAL";
        internal const string _Low = "LOW";

        internal const string _To = "TO";
        internal const string _CC = "CC";
        internal const string _BCC = "BCC";
        internal const string _AddLink = "IncludeLink";
        internal const string _ReplyTo = "ReplyTo";
        internal const string _Subject = "Subject";
        internal const string _Comment = "Comment";
        internal const string _Report = "Report";
        internal const string _IncludeReport = "IncludeReport";
        internal const string _Priority = "Priority";


        /// <summary>
        /// To starts empty rather than null, and ToSettingArray adds it without a null check.
        /// Subject starts as the literal "DefaultSubject", so it is emitted even when never set.
        /// </summary>
        public string To = "";
        public string CC;
        public string BCC;
        public string ReplyTo;
        public string Subject = "DefaultSubject";
        public string Comment;
        public bool IncludeReport;
        public bool AddLink ;
        public string Format = "";

        /// <summary>
        /// The default "none" makes IsBusinessRuleDriven false until a recognised type is parsed.
        /// </summary>
        public string BusinessRuleType = "none";
        public string BusinessRuleReport = "";
        public string BusinessRuleStatement = "";
        public string BusinessRuleDataSource = "";
        public string BusinessRuleColumn = "";

        public cdoImportanceValues Priority = cdoImportanceValues.cdoNormal;


        /// <summary>
        /// Any value other than "none" counts as driven. FromSettings only stores "report",
        /// "statement" or "none", but a direct field assignment can store other values.
        /// </summary>
        public bool IsBusinessRuleDriven
        {
            get{return BusinessRuleType != "none";}
        }

        public bool IsBusinessRuleStatementDriven
        {
            get{return BusinessRuleType == "statement";}
        }
        public bool IsBusinessRuleReportDriven
        {
            get{return BusinessRuleType == "report";}
        }

		/// <summary>
		/// A null Name or Value throws NullReferenceException at Trim. A non-boolean IncludeReport
		/// or IncludeLink value throws FormatException from bool.Parse. A repeated name overwrites
		/// the earlier value. Fields with no matching setting keep their current values.
		/// </summary>
		public void FromSettings( Setting[] settings)
		{
			foreach(var setting in settings)
			{
				setting.Name = setting.Name.Trim();
				setting.Value = setting.Value.Trim();

				switch(setting.Name)
				{
				    case _To:
				        To = setting.Value;
				        break;
				    case _IncludeReport:
				        IncludeReport = bool.Parse(setting.Value);
				        break;
				    case _Render_Format:
				        Format = setting.Value;
				        break;
					case _Priority:
                        // Upper-casing with the invariant culture makes "high" and "High" both map
                        // to cdoHigh. Any unrecognised text falls back to cdoNormal.
                        switch (setting.Value.ToUpper(CultureInfo.InvariantCulture))
					{
						case _High:
							Priority = cdoImportanceValues.cdoHigh;
							break;
						case _Low:
							Priority = cdoImportanceValues.cdoLow;
							break;
						default:
							Priority = cdoImportanceValues.cdoNormal;
							break;
					}
						break;
				    case _CC:
				        CC = setting.Value;
				        break;
				    case _BCC:
				        BCC = setting.Value;
				        break;
				    case _ReplyTo:
				        ReplyTo = setting.Value;
				        break;
				    case _Subject:
				        Subject = setting.Value;
				        break;
				    case _Comment:
				        Comment = setting.Value;
				        break;
				    case _AddLink:
				        AddLink = bool.Parse(setting.Value);
				        break;
				    // An empty value becomes "none". "Report" becomes "report". "Other" becomes
				    // "none", so only the two known modes survive.
				    case "BusinessRuleType":
					  BusinessRuleType = setting.Value;
					  if (string.IsNullOrEmpty(BusinessRuleType))
					  {
						BusinessRuleType = "none";
						break;
					  }
					  BusinessRuleType = BusinessRuleType.ToLower();
					  if ((BusinessRuleType != "report") && (BusinessRuleType != "statement"))
					  {
						BusinessRuleType = "none";
					  }
					  break;
				    case "BusinessRuleReport":
				        BusinessRuleReport = setting.Value;
				        break;
				    case "BusinessRuleStatement":
				        BusinessRuleStatement = setting.Value;
				        break;
				    case "BusinessRuleDataSource":
				        BusinessRuleDataSource = setting.Value;
				        break;
				    case "BusinessRuleColumn":
				        BusinessRuleColumn = setting.Value;
				        break;
				}
			}
		}
		

		/// <summary>
		/// Output order is fixed: To, CC, BCC, ReplyTo, IncludeReport, RenderFormat, Subject,
		/// Comment, IncludeLink, Priority, then the business-rule fields. RenderFormat is written
		/// only when IncludeReport is true. Comment is skipped when it is null or empty.
		/// </summary>
		public Setting[] ToSettingArray()
		{
			ArrayList tmp = new ArrayList();

			tmp.Add(CreateSetting(_To, To));
			if(CC != null) tmp.Add(CreateSetting(_CC, CC));
			if(BCC != null) tmp.Add(CreateSetting(_BCC, BCC));
			if(ReplyTo != null) tmp.Add(CreateSetting(_ReplyTo, ReplyTo));
			tmp.Add(CreateSetting(_IncludeReport, IncludeReport.ToString( CultureInfo.InvariantCulture)));
			if(IncludeReport)  
			{
			    tmp.Add(CreateSetting(_Render_Format, Format));
			}
			if(Subject != null) tmp.Add(CreateSetting(_Subject, Subject));
			if(Comment != null && Comment != string.Empty) tmp.Add(CreateSetting(_Comment, Comment));
			tmp.Add(CreateSetting(_AddLink, AddLink.ToString( CultureInfo.InvariantCulture)));
			// Only cdoLow and cdoNormal map to their own names. Every other value is written as
			// "HIGH".
			switch(Priority)
			{
			    case cdoImportanceValues.cdoLow:
			        tmp.Add(CreateSetting(_Priority, _Low));
			        break;
			    case cdoImportanceValues.cdoNormal:
			        tmp.Add(CreateSetting(_Priority, _Normal));
			        break;
			    default:
			        tmp.Add(CreateSetting(_Priority, _High)); 
			        break;
			}
			// These defaults are non-null, so all five business-rule settings are emitted unless a
			// field has been set to null.
			if(BusinessRuleType != null) tmp.Add(CreateSetting("BusinessRuleType", BusinessRuleType));
			if(BusinessRuleReport != null) tmp.Add(CreateSetting("BusinessRuleReport", BusinessRuleReport));
			if(BusinessRuleStatement != null) tmp.Add(CreateSetting("BusinessRuleStatement", BusinessRuleStatement));
			if(BusinessRuleDataSource != null) tmp.Add(CreateSetting("BusinessRuleDataSource", BusinessRuleDataSource));
			if(BusinessRuleColumn != null) tmp.Add(CreateSetting("BusinessRuleColumn", BusinessRuleColumn));

			// Converts the untyped list to a Setting[] of exactly the added length.
			return tmp.ToArray(typeof(Setting)) as Setting[]; 
		}

		private Setting CreateSetting(string name, string val)
		{
			return new Setting{Name = name, Value = val};
		}
	}
}
