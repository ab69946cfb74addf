/*
 * Exposes report-folder storage, per-user options, user-to-customer links and report-definition
 * decoding as SOAP web methods, each built over stored procedures reached through a new
 * LINQ-to-SQL data context per call. Most methods first resolve the caller, either through
 * getUser, which tries forms membership and then the current Windows identity, or through
 * Membership.GetUser directly, and then refuse unknown or unapproved users. Each web method
 * catches its own exceptions, puts ex.ToString() into the out Message and returns a sentinel such
 * as null, -1, an empty string, an empty list or false. Gzip-compressed definitions are inflated
 * in 32 KB chunks into memory, decoded as UTF-8 and parsed into an XmlDocument whose root element
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Security;
using System.Security.Principal;
using System.DirectoryServices;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Net;

using BIPortal;
using BIPortal.DataModels;
using static BIPortal.DataModels.SqlStorageDataModelDataContext;
using BIPortal.Models;

namespace BIPortal.Services
{
    /// <summary>
    /// Summary description for SqlStorageDataService
    /// </summary>
    [WebService(Namespace = "http://teltatia.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SqlStorageDataService : System.Web.Services.WebService
    {
        /// <summary>
        /// Role name checked with Roles.IsUserInRole; GetAllUsers requires it outright, and
        /// SetUserCustomer requires it except when linking a user who has no customer yet.
        /// </summary>
        static string _adminRole = "BI Portal Administrators";
        // The most that a compressed report definition may unpack to (64 MB), as for Excel.aspx.
        const int MaxDefinitionBytes = 64 * 1024 * 1024;

        #region Report Server Methods

        /// <summary>
        /// Returns one entity per row of the folder procedure for the caller, starting at
        /// startFolderId or, when that is null, from whatever the procedure treats as the top. Null
        /// comes back both for an unknown or unapproved caller (Message empty) and for an error
        /// (Message set), so callers tell the two apart by Message.
        /// </summary>
        [WebMethod]
        public List<ReportItemEntity> GetReports(int? startFolderId, out String Message)
        {
            Message = string.Empty;

            String detail = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                // DeleteFolder reuses this same procedure with a null start folder to find one
                // folder's rights, so a change to the row shape affects both methods.
                List<sproc_Folders_SelectResult> folders = db.sproc_Folders_Select(username, startFolderId);

                List<ReportItemEntity> items = new List<ReportItemEntity>();

                foreach (sproc_Folders_SelectResult folder in folders)
                {
                    // The Create, Read, Update, Delete and Owner values are copied through
                    // unchanged; DeleteFolder and DeleteReport compare Delete against 1.
                    items.Add(new ReportItemEntity()
                    {
                        Id = folder.Id,
                        ParentId = folder.ParentId,
                        CustomerId = folder.CustomerId,
                        Name = folder.Name,
                        Description = folder.Description,
                        Depth = (int)folder.Depth,
                        Lineage = folder.Lineage,
                        IsSystem = (bool)folder.IsSystem,
                        IsReport = (bool)folder.IsReport,
                        ScopeId = (Byte)folder.ScopeId,
                        ConfigurationId = (Byte)folder.ConfigurationId,
                        TypeID = (Byte)folder.TypeID,
                        IsHidden = (bool)folder.Hidden,
                        IsDefault = (bool)folder.IsDefault,
                        IsCompressed = (bool)folder.IsCompressed,

                        Create = folder.Create,
                        Read = folder.Read,
                        Update = folder.Update,
                        Delete = folder.Delete,
                        Owner = folder.Owner,

                        CreatedBy = folder.CreatedBy,
                        CreatedDate = folder.CreatedDate,
                        ModifiedBy = folder.ModifiedBy,
                        ModifiedDate = folder.ModifiedDate
                    });
                }

                return items;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Only the first row of the attributes procedure is used. Every column but the two dates
        /// is read through .Value, so a null in any of them throws InvalidOperationException, which
        /// ends as Message text and a null result. A null CreatedDate or ModifiedDate becomes
        /// DateTime.MinValue instead.
        /// </summary>
        [WebMethod]
        public ReportItemEntity GetReportAttributes(int reportId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                List<sproc_Report_GetAttributesResult> reports = db.sproc_Report_GetAttributes(reportId, username);

                // A null or empty result list yields null with Message left empty, the same as for
                // an unknown caller.
                var rpt = reports != null && reports.Count > 0 ? reports[0] : null;

                if (rpt == null)
                    return null;

                ReportItemEntity entity = new ReportItemEntity()
                {
                    Id = rpt.Id.Value,
                    ParentId = rpt.ParentId.Value,
                    CustomerId = rpt.CustomerID.Value,
                    Name = rpt.Name,
                    Description = rpt.Description,
                    Depth = (int)rpt.Depth.Value,
                    Lineage = rpt.Lineage,
                    IsSystem = (bool)rpt.IsSystem.Value,
                    IsReport = (bool)rpt.IsReport.Value,
                    ScopeId = (Byte)rpt.ScopeId.Value,
                    ConfigurationId = (Byte)rpt.ConfigurationId.Value,
                    TypeID = (Byte)rpt.TypeID.Value,
                    IsHidden = (bool)rpt.Hidden.Value,
                    IsDefault = (bool)rpt.IsDefault.Value,
                    IsCompressed = (bool)rpt.IsCompressed.Value,

                    Create = rpt.Create.Value,
                    Read = rpt.Read.Value,
                    Update = rpt.Update.Value,
                    Delete = rpt.Delete.Value,
                    Owner = rpt.Owner.Value,

                    CreatedBy = rpt.CreatedBy,
                    CreatedDate = rpt.CreatedDate.HasValue ? rpt.CreatedDate.Value : DateTime.MinValue,
                    ModifiedBy = rpt.ModifiedBy,
                    ModifiedDate = rpt.ModifiedDate.HasValue ? rpt.ModifiedDate.Value : DateTime.MinValue
                };

                return entity;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Returns the stored definition bytes as they are, which may be gzip data or plain UTF-8
        /// XML; GetReportDefinitionAsXml and DecompressReportDefinition turn either form into XML.
        /// </summary>
        [WebMethod]
        public byte[] GetReportDefinition(int reportId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                sproc_Report_SelectResult report = db.sproc_Report_Select(reportId, username);

                if (report == null)
                    return null;

                if (report.ReportDefinition == null)
                    return null;

                return report.ReportDefinition;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Uses the same lookup as GetReportDefinition, then inflates the bytes when they look
        /// compressed, decodes UTF-8 and returns the parsed root element.
        /// </summary>
        [WebMethod]
        public XmlNode GetReportDefinitionAsXml(int reportId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                sproc_Report_SelectResult report = db.sproc_Report_Select(reportId, username);

                if (report == null)
                    return null;

                if (report.ReportDefinition == null)
                    return null;

                String xmlString = "";

                // is compressed gzip?
                if (report.ReportDefinition[0] == 31)
                {
                    MemoryStream sourceStream = new System.IO.MemoryStream();

                    using (GZipStream gzStream = new GZipStream(new MemoryStream(report.ReportDefinition), CompressionMode.Decompress))
                    {
                        int buffSize = 32768;
                        byte[] buffer = new byte[buffSize]; ;

                        while (true)
                        {
                            // buffSize receives the count just read and is also the request size
                            // of the next read, so after a short read of, say, 100 bytes every
                            // later read asks for at most 100 bytes. The loop ends only when Read
                            // returns 0.
                            buffSize = gzStream.Read(buffer, 0, buffSize);
                            //Reached last bytes and they are less or equal buffer size
                            if (buffSize <= 0)
                            {
                                break;
                            }

                            // The check runs before writing, so the collected total never passes
                            // MaxDefinitionBytes (67,108,864). With 67,100,000 bytes held, a
                            // 32,768-byte chunk would reach 67,132,768 and throws instead of being
                            // written.
                            if (sourceStream.Length + buffSize > MaxDefinitionBytes)
                                throw new InvalidDataException("The report definition is too large.");
                            sourceStream.Write(buffer, 0, buffSize);
                        }
                    }

                    xmlString = Encoding.UTF8.GetString(sourceStream.ToArray());
                }
                else
                {
                    xmlString = Encoding.UTF8.GetString(report.ReportDefinition);
                }

                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities named in the XML are not fetched
                // while loading.
                xml.XmlResolver = null;
                xml.LoadXml(xmlString);
                return xml.DocumentElement;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Returns the id that sproc_Folder_Save writes back through its ref parameter, or -1 for
        /// an unknown or unapproved caller or an error. If the procedure leaves that value null,
        /// .Value throws and the result is also -1 with Message set.
        /// </summary>
        [WebMethod]
        public int SaveFolder(int folderId, int parentId, int customerId, string folderName, string folderDescription, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return -1;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                int? folderId2 = 0;

                db.sproc_Folder_Save(folderId, parentId, customerId, folderName, folderDescription, username, ref folderId2);

                return folderId2.Value;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// Unlike the read methods, an unknown or unapproved caller is reported through a thrown
        /// exception, so Message always explains a false result. The method returns true only when
        /// Message stays empty.
        /// </summary>
        [WebMethod]
        public bool DeleteFolder(int folderId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();
                if (user == null)
                    throw new Exception("The User cannot be authenticated. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                if (user.IsApproved == false)
                    throw new Exception("The User is not approved. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                // The folder must appear in the caller's full folder list with Delete equal to 1,
                // or be flagged IsSystem; a folder missing from that list is refused before
                // anything is deleted.
                if (!db.sproc_Folders_Select(user.UserName, null).Exists(f => f.Id == folderId && (f.Delete == 1 || f.IsSystem == true)))
                    throw new Exception("The User does not have rights to delete this folder. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                db.sproc_Folder_Delete(folderId);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// configurationId and typeID are cast to Byte, which in the default unchecked context
        /// keeps only the low 8 bits, so 256 arrives as 0. The new or existing report id comes back
        /// through the ref parameter; -1 marks an unknown caller or an error.
        /// </summary>
        [WebMethod]
        public int SaveReport(int reportId, int folderId, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, int typeID, bool hidden, bool isDefault, bool isCompressed, string extension, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return -1;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                int? reportId2 = 0;

                db.sproc_Report_Save(reportId, folderId, (Byte)configurationId, reportName, reportDescription, reportDefinition, username, (Byte)typeID, hidden, isDefault, isCompressed, ref reportId2);

                return reportId2.Value;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// Stores the blob under the caller's username with sproc_Option_Save. Success returns 0,
        /// the initial optionId value, because that variable is not passed to the procedure; -1
        /// marks an unknown caller or an error.
        /// </summary>
        [WebMethod]
        public int SaveOptions(byte[] reportDefinition, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return -1;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                int? optionId = 0;

                db.sproc_Option_Save(username, reportDefinition);

                return optionId.Value;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// Reads back the blob that SaveOptions stored for the same username, or null when the
        /// procedure returns no row.
        /// </summary>
        [WebMethod]
        public byte[] SelectOptions(out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                sproc_Option_SelectResult option = db.sproc_Option_Select(username);

                if (option == null)
                    return null;

                return option.ReportDefinition;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Rights come from the attributes procedure: at least one returned row must carry Delete
        /// equal to 1. A null list or one with no such row is refused.
        /// </summary>
        [WebMethod]
        public bool DeleteReport(int reportId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();
                if (user == null)
                    throw new Exception("The User cannot be authenticated. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                if (user.IsApproved == false)
                    throw new Exception("The User is not approved. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                var rights = db.sproc_Report_GetAttributes(reportId, user.UserName);
                if (rights == null || !rights.Exists(r => r.Delete == 1))
                    throw new Exception("The User does not have rights to delete this report. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                // The delete procedure takes ids as text, so a single id 42 is sent as "42", the
                // same format DeleteReports uses for its comma list.
                db.sproc_Reports_Delete(reportId.ToString());
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Every id is checked before the one delete call, so a single id without rights aborts the
        /// whole request and nothing is deleted. The ids [3, 7, 9] are sent as "3,7,9".
        /// </summary>
        [WebMethod]
        public bool DeleteReports(int[] reportIds, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();
                if (user == null)
                    throw new Exception("The User cannot be authenticated. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                if (user.IsApproved == false)
                    throw new Exception("The User is not approved. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                string[] strReportIds = Array.ConvertAll(reportIds, x => x.ToString());

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                foreach (int reportId in reportIds)
                {
                    var rights = db.sproc_Report_GetAttributes(reportId, user.UserName);
                    if (rights == null || !rights.Exists(r => r.Delete == 1))
                        throw new Exception("The User does not have rights to delete this report. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");
                }

                db.sproc_Reports_Delete(String.Join(",", strReportIds));
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Resolves the caller with Membership.GetUser directly, so the Windows-identity lookup in
        /// getUser is not tried here; the same holds for CopyReports, MoveReport and MoveReports.
        /// </summary>
        [WebMethod]
        public int CopyReport(int reportId, int destinationFolderId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = Membership.GetUser();

                if (user == null || user.IsApproved == false)
                    return -1;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                int? newReportId = 0;

                db.sproc_Report_Copy(reportId, destinationFolderId, username, ref newReportId);

                return newReportId.Value;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// Sends the ids as one comma list, such as "3,7,9", and returns the text the procedure
        /// writes back through its ref parameter. An empty string marks an unknown caller or an
        /// error.
        /// </summary>
        [WebMethod]
        public String CopyReports(int[] reportIds, int destinationFolderId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = Membership.GetUser();

                if (user == null || user.IsApproved == false)
                    return string.Empty;

                string[] strIds = Array.ConvertAll(reportIds, x => x.ToString());
                
                string csv = String.Join(",", strIds);

                string username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                string newReportIds = string.Empty;

                db.sproc_Reports_Copy(csv, destinationFolderId, username, ref newReportIds);

                return newReportIds;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Moves one report by calling MoveReports with a one-element array and parsing its result
        /// as an integer.
        /// </summary>
        [WebMethod]
        public int MoveReport(int reportId, int destinationFolderId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = Membership.GetUser();

                if (user == null || user.IsApproved == false)
                    return -1;

                String username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                // MoveReports sets Message itself, so its error text passes straight through to
                // this caller.
                var reportIdsCsv = MoveReports(new int[] { reportId }, destinationFolderId, out Message);
                Int32 newReportId = 0;
                // When the returned text is empty or holds more than one id, such as "12,13",
                // TryParse fails and the method returns 0 rather than -1.
                Int32.TryParse(reportIdsCsv, out newReportId);

                return newReportId;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// Same pattern as CopyReports, but calls the move procedure; the returned string holds
        /// whatever ids the procedure reports.
        /// </summary>
        [WebMethod]
        public String MoveReports(int[] reportIds, int destinationFolderId, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = Membership.GetUser();

                if (user == null || user.IsApproved == false)
                    return string.Empty;

                string[] strIds = Array.ConvertAll(reportIds, x => x.ToString());

                string csv = String.Join(",", strIds);

                string username = user.UserName;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                string newReportIds = string.Empty;

                db.sproc_Reports_Move(csv, destinationFolderId, username, ref newReportIds);

                return newReportIds;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.Empty;
        }
        #endregion

        #region Utility function

        /// <summary>
        /// Returns the forms-membership user when one is attached to the request. Otherwise it
        /// looks up a membership user whose name equals the Windows account the current thread runs
        /// as, and returns null when neither lookup finds one.
        /// </summary>
        MembershipUser getUser()
        {
            MembershipUser user = Membership.GetUser();
            if (user != null)
                return user;


            // if failed, then maybe this is windows authentication and 
            // and current user is not in context, yet.
            WindowsIdentity wi = null;

            try
            {
                // Errors from reading the Windows identity are swallowed so that the method
                // returns null instead of throwing.
                wi = WindowsIdentity.GetCurrent();
            }
            catch { }

            if (wi != null)
                user = Membership.GetUser(wi.Name);

            return user;
        }
        #endregion

        #region User Administration

        /// <summary>
        /// Requires an approved caller in the admin role. An unapproved caller gets null, because
        /// the return value is taken before the finally block runs. A refusal or an error reaches
        /// the final return and gets an empty list with Message set.
        /// </summary>
        [WebMethod]
        public List<MembershipUserWrap> GetAllUsers(out String Message)
        {
            Message = string.Empty;
            List<MembershipUserWrap> items = null;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return items;

                if (!Roles.IsUserInRole(user.UserName, _adminRole))
                    throw new Exception("The User is not authorized. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                items = db.sproc_Users_Select();
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }
            finally
            {
                // Replaces a null list only for the path that reaches the final return; it cannot
                // change a value an earlier return has already taken.
                if (items == null)
                    items = new List<MembershipUserWrap>();
            }

            return items;
        }

        /// <summary>
        /// The caller must be known and approved. The folders are then prepared for the userName
        /// argument, which need not be the caller.
        /// </summary>
        [WebMethod]
        public bool PrepareUserFolders(string userName, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();
                if (user == null)
                    throw new Exception("The User cannot be authenticated. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                if (user.IsApproved == false)
                    throw new Exception("The User is not approved. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                db.sproc_UserFolders_Prepare(userName);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        #endregion

        #region Sharepoints

        /// <summary>
        /// Passes the userName argument, not the caller's name, to the procedure. As in
        /// GetAllUsers, an unknown or unapproved caller gets null, while an error gets an empty
        /// list with Message set.
        /// </summary>
        [WebMethod]
        public List<string> GetEnabledConfigArrayKeys(string userName,  out String Message)
        {
            Message = string.Empty;
            List<string> configArrayKeys = null;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return configArrayKeys;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                configArrayKeys = db.sproc_EnabledConfigArrayKeys_Select(userName);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }
            finally
            {
                if (configArrayKeys == null)
                    configArrayKeys = new List<string>();
            }

            return configArrayKeys;
        }

        /// <summary>
        /// Mirrors GetEnabledConfigArrayKeys with the procedure for disabled keys, including the
        /// null-versus-empty return rule.
        /// </summary>
        [WebMethod]
        public List<string> GetDisabledConfigArrayKeys(string userName, out String Message)
        {
            Message = string.Empty;
            List<string> configArrayKeys = null;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return configArrayKeys;

                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                configArrayKeys = db.sproc_DisabledConfigArrayKeys_Select(userName);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }
            finally
            {
                if (configArrayKeys == null)
                    configArrayKeys = new List<string>();
            }

            return configArrayKeys;
        }
        #endregion

        #region Customers

        /// <summary>
        /// Runs without any caller check. The list is created up front, so an error part way
        /// through returns the customers mapped so far together with Message.
        /// </summary>
        [WebMethod]
        public List<MembershipCustomerEx> GetAllCustomers(out String Message)
        {
            Message = string.Empty;
            List<MembershipCustomerEx> items = new List<MembershipCustomerEx>();

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                List<sproc_Customers_SelectResult> customers = db.sproc_Customers_Select();

                foreach (var customer in customers)
                {
                    items.Add(new MembershipCustomerEx()
                    {
                        Name = customer.Name,
                        Id = customer.CustomerId
                    });
                }

                return items;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
                return items;
            }
        }

        /// <summary>
        /// Passes -1 as the id to SaveCustomer. SaveCustomer catches its own errors, so the catch
        /// here is only a backstop.
        /// </summary>
        [WebMethod]
        public int CreateCustomer(string customerName, out String Message)
        {
            Message = string.Empty;

            try
            {
                return SaveCustomer(-1, customerName, out Message);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        /// <summary>
        /// outCustomerId starts at -1 and is replaced by the id sproc_Customer_Save writes back.
        /// Like DeleteCustomer and SetUserDefaultCustomer, this method makes no caller check.
        /// </summary>
        [WebMethod]
        public int SaveCustomer(int customerId, string customerName, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                int outCustomerId = -1;

                db.sproc_Customer_Save(customerId, customerName, ref outCustomerId);

                return outCustomerId;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return -1;
        }

        [WebMethod]
        public bool DeleteCustomer(int customerId, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                db.sproc_Customer_Delete(customerId);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Returns the user's first linked customer. When none is linked and bSetDefaultIfMissing
        /// is true, it asks the procedure to set a default and queries again. Under Windows
        /// authentication, a user whose first customer id is 1 may be relinked to a customer whose
        /// name matches one of the user's roles. Message ends up holding the text of the last inner
        /// call that set it, because GetAllCustomers, GetRolesByUserName and saveUserCustomer each
        /// reset it.
        /// </summary>
        [WebMethod]
        public MembershipCustomerEx GetUserCustomer(string userName, bool bSetDefaultIfMissing, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                var customers = db.sproc_UserCustomers_Select(userName);

                if (customers == null || customers.Count == 0)
                {
                    if (bSetDefaultIfMissing == true)
                    {
                        db.sproc_UserCustomers_SetDefault(userName);
                        customers = db.sproc_UserCustomers_Select(userName);
                    }
                }

                if (customers != null && customers.Count > 0)
                {
                    // special case for windows authentication
                    // if user is in Default CMS customer and
                    // is better matched by another customer, then
                    // return this
                    if (BIPortal.Global.IsWindowsAuthentication == true && customers[0].CustomerId == 1) // user in Default CMS
                    {
                        // first, get customer list
                        List<MembershipCustomerEx> customerList = GetAllCustomers(out Message);

                        // second, get user roles
                        MembershipService sh = new MembershipService();
                        List<String> customerRoles = sh.GetRolesByUserName(userName, out Message);

                        // third, if required match user's roles to customer list
                        if (customerRoles != null && customerList != null && (customerRoles.Count > 0 && customerList.Count > 0))
                        {
                            foreach (var customerRole in customerRoles)
                            {
                                // "DOMAIN\Sales" splits to ["DOMAIN", "Sales"] and gives roleName
                                // "Sales", while "Sales" alone gives "Sales". An empty role or one
                                // holding only backslashes yields no parts, so names[0] throws and
                                // the method returns null with Message set.
                                var names = customerRole.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                                string domainName = string.Empty;
                                string roleName = string.Empty;

                                roleName = names[0];
                                if (names.Length > 1)
                                {
                                    domainName = names[0];
                                    roleName = names[1];
                                }

                                // only match full names
                                var custom = customerList.Find(x => String.Equals(x.Name, roleName, StringComparison.OrdinalIgnoreCase));

                                if (custom != null)
                                {
                                    // update user customer
                                    var x = saveUserCustomer(userName, custom.Name, out Message);

                                    return new MembershipCustomerEx()
                                    {
                                        Id = custom.Id,
                                        Name = custom.Name
                                    };
                                }
                            }
                        }
                    }

                    // Without a role match, or outside the special case, the first row returned by
                    // the procedure is the answer.
                    return new MembershipCustomerEx()
                    {
                        Id = customers[0].CustomerId,
                        Name = customers[0].Name
                    };
                }
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Refuses with false and Message set unless the caller is an approved administrator or the
        /// target user exists with no customer link yet. For example, a non-admin linking an
        /// existing user with zero links passes, while the same request for a user with one link is
        /// refused.
        /// </summary>
        [WebMethod]
        public bool SetUserCustomer(string userName, string customerName, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                // Anyone may link a user that has no customer yet (a registrant in demo mode); only administrators move a user.
                if ((user == null || user.IsApproved == false || !Roles.IsUserInRole(user.UserName, _adminRole)) && (Membership.GetUser(userName) == null || db.sproc_UserCustomers_Select(userName).Count > 0))
                    throw new Exception("The User is not authorized. Please\u00A0contact\u00A0your\u00A0BI\u00A0Portal\u00A0administrator.");
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
                return false;
            }

            // Runs outside the try because saveUserCustomer catches its own exceptions and sets
            // Message.
            return saveUserCustomer(userName, customerName, out Message);
        }

        /// <summary>
        /// Does no permission check of its own; SetUserCustomer checks before calling it, while
        /// GetUserCustomer calls it directly after a role match.
        /// </summary>
        private bool saveUserCustomer(string userName, string customerName, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                db.sproc_UserCustomers_Save(userName, customerName);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Asks the procedure to give userName its default customer; GetUserCustomer calls the same
        /// procedure when a user has no link.
        /// </summary>
        [WebMethod]
        public bool SetUserDefaultCustomer(string userName, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                db.sproc_UserCustomers_SetDefault(userName);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Returns the procedure's list of user names for the customer, or a new empty list when an
        /// error occurs.
        /// </summary>
        [WebMethod]
        public List<string> GetCustomerUsersNames(int customerId, out String Message)
        {
            Message = string.Empty;

            try
            {
                SqlStorageDataModelDataContext db = new SqlStorageDataModelDataContext();

                List<string> customerUsers = db.sproc_CustomerUsersNames_Select(customerId);

                return customerUsers;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return new List<string>();
        }
        #endregion

        #region Compressed XML

        /// <summary>
        /// Accepts either gzip bytes or plain UTF-8 XML and returns the parsed root element. Null
        /// or empty input returns null with Message empty.
        /// </summary>
        [WebMethod]
        public XmlNode DecompressReportDefinition(byte[] reportDefinition, out String Message)
        {
            Message = string.Empty;

            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;

                string xmlString = string.Empty;
                // Parsing happens in the finally block, so it runs after every path through this
                // try. When decompression throws, xmlString is still empty, nothing is parsed and
                // the exception moves on to the outer catch.
                try
                {
                    if (reportDefinition == null || reportDefinition.Length == 0)
                        return null;

                    // is compressed gzip?
                    if (reportDefinition[0] == 31)
                    {
                        MemoryStream sourceStream = new System.IO.MemoryStream();

                        using (GZipStream gzStream = new GZipStream(new MemoryStream(reportDefinition), CompressionMode.Decompress))
                        {
                            int buffSize = 32768;
                            byte[] buffer = new byte[buffSize]; ;

                            while (true)
                            {
                                buffSize = gzStream.Read(buffer, 0, buffSize);
                                //Reached last bytes and they are less or equal buffer size
                                if (buffSize <= 0)
                                {
                                    break;
                                }

                                if (sourceStream.Length + buffSize > MaxDefinitionBytes)
                                    throw new InvalidDataException("The report definition is too large.");
                                sourceStream.Write(buffer, 0, buffSize);
                            }
                        }

                        xmlString = Encoding.UTF8.GetString(sourceStream.ToArray());
                    }
                    else
                    {
                        xmlString = Encoding.UTF8.GetString(reportDefinition);
                    }
                }
                finally
                {
                    // A decoded string that is empty, such as from a gzip stream holding zero
                    // bytes, is not parsed, so the method returns a null element with Message
                    // empty.
                    if (!string.IsNullOrEmpty(xmlString))
                    {
                        xml.LoadXml(xmlString);
                    }
                }

                return xml.DocumentElement;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        /// <summary>
        /// Inflates a whole gzip stream and returns the bytes, or null when the stream is null or
        /// any error occurs. GetMapDefinition reads null as meaning the data was not compressed.
        /// GZipStream is created without leaveOpen, so disposing it also disposes the stream passed
        /// in.
        /// </summary>
        private byte[] DecompressReportDefinition(Stream stream)
        {
            try
            {
                if (stream == null)
                    return null;

                MemoryStream sourceStream = new System.IO.MemoryStream();

                using (GZipStream gzStream = new GZipStream(stream, CompressionMode.Decompress))
                {
                    int buffSize = 32768;
                    byte[] buffer = new byte[buffSize]; ;

                    while (true)
                    {
                        buffSize = gzStream.Read(buffer, 0, buffSize);
                        //Reached last bytes and they are less or equal buffer size
                        if (buffSize <= 0)
                        {
                            break;
                        }

                        sourceStream.Write(buffer, 0, buffSize);
                    }
                }

                return sourceStream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Loads a map definition either over HTTP or from a file under the site and returns its
        /// root element, inflating gzip content when present. Unknown or unapproved callers get
        /// null with Message empty.
        /// </summary>
        [WebMethod]
        public XmlNode GetMapDefinition(string fileUrl, out String Message)
        {
            Message = string.Empty;

            try
            {
                MembershipUser user = getUser();

                if (user == null || user.IsApproved == false)
                    return null;

                string xmlString = string.Empty;
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;

                // The prefix test also matches "https" addresses. Anything else is taken to be a
                // path on this server.
                if (fileUrl.ToLower().StartsWith("http"))
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(fileUrl);
                    req.Method = "GET";
                    // This using has no braces, so it governs only the if statement that follows,
                    // and the response is disposed when that block ends.
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())

                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        byte[] rawResponse;
                        using (MemoryStream responseData = new MemoryStream())
                        {
                            // The whole body is buffered so it can be read twice: first as gzip,
                            // then as plain text if that fails.
                            resp.GetResponseStream().CopyTo(responseData);
                            rawResponse = responseData.ToArray();
                        }

                        byte[] data = DecompressReportDefinition(new MemoryStream(rawResponse));

                        if (data == null) // if no decompression necessary, read from stream as it should contain pure XML
                        {
                            // StreamReader picks its encoding from a byte-order mark when one is
                            // present and otherwise reads UTF-8.
                            StreamReader reader = new StreamReader(new MemoryStream(rawResponse));
                            xmlString = reader.ReadToEnd();
                            // An empty body leaves the document unloaded, so the method returns a
                            // null element with Message empty.
                            resp.Close();

                            if (!string.IsNullOrEmpty(xmlString))
                            {
                                xml.LoadXml(xmlString);
                            } // else, then Some error in compression transfer. Return null
                        }
                        else // decompressed to byte[], load as memory stream
                        {
                            xml.Load(new MemoryStream(data));
                        }
                    }
                }
                else // file should be on server
                {
                    // The path is mapped as given first; when no file is there, the same path
                    // under ~/ClientBin/ is tried with leading slashes removed, so
                    // "/maps/world.xml" becomes "~/ClientBin/maps/world.xml".
                    string filePath = Server.MapPath(fileUrl);

                    if (!File.Exists(filePath))
                    {
                        filePath = Server.MapPath("~/ClientBin/" + fileUrl.TrimStart(new char[] { '/' }));
                    }

                    if (File.Exists(filePath))
                    {
                        Byte[] rawBytes = File.ReadAllBytes(filePath);
                        // The public DecompressReportDefinition handles both compressed and plain
                        // bytes and sets Message itself.
                        return DecompressReportDefinition(rawBytes, out Message);
                    }
                    else // local or testing mode
                    {
                        // On this path xmlString has not been assigned, so nothing loads and the
                        // method returns a null element.
                        if (!string.IsNullOrEmpty(xmlString))
                            xml.LoadXml(xmlString);
                    }
                }

                return xml.DocumentElement;
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// Summary description for MembershipUserWrap
    /// </summary>
    public class MembershipUserWrap
    {
        /// <summary>
        /// This is the element type of the list that sproc_Users_Select returns to GetAllUsers.
        /// </summary>
        public string Comment { get; set; }
        public DateTime CreationDate { get; set; }
        public string Email { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLockedOut { get; set; }
        public bool IsOnline { get; set; }
        public DateTime LastActivityDate { get; set; }
        public DateTime LastLockoutDate { get; set; }
        public DateTime LastLoginDate { get; set; }
        public DateTime LastPasswordChangedDate { get; set; }
        public string PasswordQuestion { get; set; }
        public string ProviderName { get; set; }
        public string ProviderUserKey { get; set; }
        public string UserName { get; set; }
        public bool IsAdmin { get; set; }
    }

    /// <summary>
    /// Summary description for MembershipCustomerEx
    /// </summary>
    public class MembershipCustomerEx
    {
        /// <summary>
        /// A value of 1 is what GetUserCustomer treats as the default customer when it looks for a
        /// better role-based match.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
