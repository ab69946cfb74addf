namespace BIPortal.DataModels
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using System.Web.Security;
	using System.Configuration;
	using System.Reflection;
    using BIPortal.Services;
    using BIPortal.Helpers;
    using System.Data.Common;
	
	public class SqlStorageDataModelDataContext
	{
		string _connecttionString = string.Empty;

		public SqlStorageDataModelDataContext()
		{
			_connecttionString = ConfigurationManager.ConnectionStrings["SqlStorageConnectionString"].ConnectionString;
		}


		public List<sproc_Folders_SelectResult> sproc_Folders_Select(string userName, System.Nullable<int> folderID)
		{
            if (folderID == 0 || folderID == null)
            {
                folderID = null;
            }

			List<sproc_Folders_SelectResult> result = new List<sproc_Folders_SelectResult>();
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "sproc_Folders_Select";
					command.Parameters.AddWithValue("UserName", userName);
					command.Parameters.AddWithValue("FolderID", folderID);
					using (SqlDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
                            sproc_Folders_SelectResult data = new sproc_Folders_SelectResult();
                            this.FillEntity(data, dr);
							result.Add(data);
						}
					}
				}
			}
            
			return result;
        }

		public bool sproc_Folder_Save(System.Nullable<int> folderId, System.Nullable<int> parentId, System.Nullable<int> customerId, string folderName, string folderDescription, string userName, ref System.Nullable<int> newFolderId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Folder_Save";
							command.Parameters.AddWithValue("FolderId", folderId);
							command.Parameters.AddWithValue("ParentId", parentId);
							command.Parameters.AddWithValue("CustomerId", customerId);
							command.Parameters.AddWithValue("FolderName", folderName);
							command.Parameters.AddWithValue("FolderDescription", folderDescription);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.AddWithValue("NewFolderId", newFolderId).Direction = ParameterDirection.InputOutput;
							command.ExecuteNonQuery();
                            newFolderId = (int?)command.Parameters["NewFolderId"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Folder_Delete(System.Nullable<int> folderId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Folder_Delete";
							command.Parameters.AddWithValue("FolderId", folderId);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			return true;
		}
        

		public bool sproc_UserCustomers_Save(string userName, string customerName)
		{
			
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_UserCustomers_Save";
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.AddWithValue("CustomerName", customerName);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}
        

		public List<sproc_Report_GetAttributesResult> sproc_Report_GetAttributes(System.Nullable<int> reportId, string userName)
		{
			List<sproc_Report_GetAttributesResult> result = new List<sproc_Report_GetAttributesResult>();
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "sproc_Report_GetAttributes";
					command.Parameters.AddWithValue("ReportId", reportId);
					command.Parameters.AddWithValue("UserName", userName);
					using (SqlDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
                            sproc_Report_GetAttributesResult data = new sproc_Report_GetAttributesResult();
                            this.FillEntity(data, dr);
							result.Add(data);
						}
					}
				}
			}
            
			return result;
		}

		public sproc_Report_SelectResult sproc_Report_Select(System.Nullable<int> reportId, string userName)
		{
			sproc_Report_SelectResult result = new sproc_Report_SelectResult();
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "sproc_Report_Select";
					command.Parameters.AddWithValue("ReportId", reportId);
					command.Parameters.AddWithValue("UserName", userName);
					using (SqlDataReader dr = command.ExecuteReader())
					{
						if (dr.Read())
                        {
                            this.FillEntity(result, dr);
						}
					}
				}
			}
            
			return result;
		}

		public bool sproc_Report_Save(System.Nullable<int> reportId, System.Nullable<int> folderId, System.Nullable<byte> configurationId, string reportName, string reportDescription, byte[] reportDefinition, string userName, System.Nullable<byte> typeID, System.Nullable<bool> hidden, System.Nullable<bool> isDefault, System.Nullable<bool> isCompressed, ref System.Nullable<int> newReportId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Report_Save";
							command.Parameters.AddWithValue("ReportId ", reportId);
							command.Parameters.AddWithValue("FolderId", folderId);
							command.Parameters.AddWithValue("ConfigurationId", configurationId);
							command.Parameters.AddWithValue("ReportName", reportName);
							command.Parameters.AddWithValue("ReportDescription", reportDescription);
							command.Parameters.AddWithValue("ReportDefinition", reportDefinition);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.AddWithValue("TypeID", typeID);
							command.Parameters.AddWithValue("Hidden", hidden);
							command.Parameters.AddWithValue("IsDefault", isDefault);
							command.Parameters.AddWithValue("IsCompressed", isCompressed);
							command.Parameters.Add("NewReportId", SqlDbType.Int).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newReportId = (int?)command.Parameters["newReportId"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Reports_Delete(string reportIds)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Reports_Delete";
							command.Parameters.AddWithValue("ReportIds", reportIds);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			return true;
		}

		public bool sproc_Report_Copy(System.Nullable<int> reportId, System.Nullable<int> destinationFolderId, string userName, ref System.Nullable<int> newReportId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Report_Copy";
							command.Parameters.AddWithValue("ReportId ", reportId);
							command.Parameters.AddWithValue("DestinationFolderId", destinationFolderId);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.Add("NewReportId", SqlDbType.Int).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newReportId = (int?)command.Parameters["newReportId"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Reports_Copy(string reportIds, System.Nullable<int> destinationFolderId, string userName, ref string newReportIds)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Reports_Copy";
							command.Parameters.AddWithValue("ReportIds ", reportIds);
							command.Parameters.AddWithValue("DestinationFolderId", destinationFolderId);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.Add("NewReportIds", SqlDbType.NVarChar, -1).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newReportIds = (string)command.Parameters["NewReportIds"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Report_Move(System.Nullable<int> reportId, System.Nullable<int> destinationFolderId, string userName, ref System.Nullable<int> newReportId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Report_Move";
							command.Parameters.AddWithValue("ReportId ", reportId);
							command.Parameters.AddWithValue("DestinationFolderId", destinationFolderId);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.Add("NewReportId", SqlDbType.Int).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newReportId = (int?)command.Parameters["newReportId"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Reports_Move(string reportIds, System.Nullable<int> destinationFolderId, string userName, ref string newReportIds)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Reports_Move";
							command.Parameters.AddWithValue("ReportIds ", reportIds);
							command.Parameters.AddWithValue("DestinationFolderId", destinationFolderId);
							command.Parameters.AddWithValue("UserName", userName);
							command.Parameters.Add("NewReportIds", SqlDbType.NVarChar, -1).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newReportIds = (string)command.Parameters["NewReportIds"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}


		public sproc_Option_SelectResult sproc_Option_Select(string userName)
		{
			sproc_Option_SelectResult result = new sproc_Option_SelectResult();
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "sproc_Option_Select";
					command.Parameters.AddWithValue("UserName", userName);
					using (SqlDataReader dr = command.ExecuteReader())
					{
						if (dr.Read())
                        {
                            this.FillEntity(result, dr);
						}
					}
				}
			}
            
			return result;
		}

		public bool sproc_Option_Save(string userName, byte[] reportDefinition)
		{
			
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Option_Save";
							command.Parameters.AddWithValue("UserName ", userName);
							command.Parameters.AddWithValue("ReportDefinition", reportDefinition);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}


		public List<sproc_Customers_SelectResult> sproc_Customers_Select()
		{
			List<sproc_Customers_SelectResult> result = new List<sproc_Customers_SelectResult>();
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "sproc_Customers_Select";
					using (SqlDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
                            sproc_Customers_SelectResult data = new sproc_Customers_SelectResult();
                            this.FillEntity(data, dr);
							result.Add(data);
						}
					}
				}
			}
            
			return result;
		}
        
        public List<MembershipUserWrap> sproc_Users_Select()
        {
            List<MembershipUserWrap> users = new List<MembershipUserWrap>();
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = connection;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "sproc_Users_Select";
                    cmd.Parameters.AddWithValue("ApplicationName", Membership.Provider.ApplicationName);
                    cmd.Parameters.AddWithValue("PageIndex", 0);
                    cmd.Parameters.AddWithValue("PageSize", Int32.MaxValue);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            MembershipUserWrap mu = new MembershipUserWrap();
                            mu.Comment = reader.GetValue("Comment", string.Empty);
                            mu.CreationDate = reader.GetValue("CreateDate", DateTime.MinValue);
                            mu.Email = reader.GetValue("Email", string.Empty);
                            mu.IsApproved = reader.GetValue("IsApproved", false);
                            mu.IsLockedOut = reader.GetValue("IsLockedOut", true);
                            mu.IsOnline = false;
                            mu.LastActivityDate = reader.GetValue("LastActivityDate", DateTime.MinValue);
                            mu.LastLockoutDate = reader.GetValue("LastLockoutDate", DateTime.MinValue);
                            mu.LastLoginDate = reader.GetValue("LastLoginDate", DateTime.MinValue);
                            mu.LastPasswordChangedDate = reader.GetValue("LastPasswordChangedDate", DateTime.MinValue);
                            mu.PasswordQuestion = reader.GetValue("PasswordQuestion", string.Empty);
                            mu.ProviderName = string.Empty;
                            mu.ProviderUserKey = reader.GetValue<string>("UserId", null);
                            mu.UserName = reader.GetValue("UserName", string.Empty);
                            mu.IsAdmin = reader.GetValue("IsAdmin", false);
                            users.Add(mu);
                        }
                    }
                }
            }
            return users;
        }

		public List<string> sproc_EnabledConfigArrayKeys_Select(string userName)
        {
            List<string> result = new List<string>();
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "sproc_EnabledConfigArrayKeys_Select";
                    command.Parameters.AddWithValue("UserName", userName);
                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            result.Add(dr.GetValue<string>("Name", string.Empty));
                        }
                    }
                }
            }

            return result;
        }

		public List<string> sproc_DisabledConfigArrayKeys_Select(string userName)
        {
            List<string> result = new List<string>();
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "sproc_DisabledConfigArrayKeys_Select";
                    command.Parameters.AddWithValue("UserName", userName);
                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            result.Add(dr.GetValue<string>("Name", string.Empty));
                        }
                    }
                }
            }

            return result;
        }
        
		public List<sproc_UserCustomers_SelectResult> sproc_UserCustomers_Select(string userName)
		{
			List<sproc_UserCustomers_SelectResult> result = new List<sproc_UserCustomers_SelectResult>();
            try
            {
                using (SqlConnection connection = new SqlConnection(_connecttionString))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = "sproc_UserCustomers_Select";
                        command.Parameters.AddWithValue("UserName", userName);
                        using (SqlDataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                sproc_UserCustomers_SelectResult data = new sproc_UserCustomers_SelectResult();
                                this.FillEntity(data, dr);
                                result.Add(data);
                            }
                        }
                    }
                }
            }
            catch { }

            return result;
		}
        
		public bool sproc_Customer_Save(System.Nullable<int> customerId, string customerName, ref int newCustomerId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Customer_Save";
							command.Parameters.AddWithValue("CustomerID", customerId);
							command.Parameters.AddWithValue("Name", customerName);
							command.Parameters.AddWithValue("NewCustomerID", newCustomerId).Direction = ParameterDirection.Output;
							command.ExecuteNonQuery();
                            newCustomerId = (int)command.Parameters["NewCustomerID"].Value;
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

		public bool sproc_Customer_Delete(int customerId)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_Customer_Delete";
							command.Parameters.AddWithValue("CustomerID", customerId);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}
        
		public bool sproc_UserCustomers_SetDefault(string userName)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_UserCustomers_SetDefault";
							command.Parameters.AddWithValue("UserName ", userName);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}
			return true;
		}
        
		public List<string> sproc_CustomerUsersNames_Select(int customerId)
		{
			List<string> result = new List<string>();
            try
            {
                using (SqlConnection connection = new SqlConnection(_connecttionString))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = "sproc_CustomerUsers_Select";
                        command.Parameters.AddWithValue("CustomerID", customerId);
                        using (SqlDataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                result.Add((string)dr["UserName"]);
                            }
                        }
                    }
                }
            }
            catch { }

			return result;
		}
        
		public bool sproc_UserFolders_Prepare(string userName)
		{
			using(SqlConnection connection = new SqlConnection(_connecttionString))
			{
				connection.Open();
				using (SqlTransaction transaction = connection.BeginTransaction())
				{
					try
                    {
						using (SqlCommand command = new SqlCommand())
						{
							command.Transaction = transaction;
							command.Connection = connection;					
							command.CommandType = CommandType.StoredProcedure;
							command.CommandText = "sproc_UserFolders_Prepare";
							command.Parameters.AddWithValue("UserName", userName);
							command.ExecuteNonQuery();
						}
						transaction.Commit();
					}
					catch
					{
						transaction.Rollback();
						throw;
					}
				}
			}

			return true;
		}

        internal bool sproc_UsersInRoles_AddUserToRole(string userName, string roleName)
        {
            string[] userNames = new string[] { userName };
            return sproc_UsersInRoles_AddUsersToRoles(userNames, new string[] { roleName });
        }

        internal bool sproc_UsersInRoles_AddUsersToRoles(string[] userNames, string[] roleNames)
        {
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Transaction = transaction;
                            command.Connection = connection;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "aspnet_UsersInRoles_AddUsersToRoles";
                            command.Parameters.AddWithValue("ApplicationName", Membership.Provider.ApplicationName);
                            command.Parameters.AddWithValue("UserNames", string.Join(",", userNames));
                            command.Parameters.AddWithValue("RoleNames", string.Join(",", roleNames));
                            command.Parameters.AddWithValue("CurrentTimeUtc", DateTime.UtcNow);
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            return true;
        }

        internal bool sproc_UsersInRoles_IsUserInRole(string userName, string roleName)
        {
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();

                try
                {
                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandText = "aspnet_UsersInRoles_IsUserInRole";
                        command.Parameters.AddWithValue("ApplicationName", Membership.Provider.ApplicationName);
                        command.Parameters.AddWithValue("UserName", userName);
                        command.Parameters.AddWithValue("RoleName", roleName);
                        command.Parameters.Add("@ReturnValue", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
                        command.ExecuteNonQuery();
                        return ((int)command.Parameters["@ReturnValue"].Value == 1);
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        internal bool sproc_UsersInRoles_RemoveUserFromRole(string userName, string roleName)
        {
            string[] userNames = new string[] { userName };
            return sproc_UsersInRoles_RemoveUsersFromRoles(userNames, new string[] { roleName });
        }

        internal bool sproc_UsersInRoles_RemoveUsersFromRoles(string[] userNames, string[] roleNames)
        {
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Transaction = transaction;
                            command.Connection = connection;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "aspnet_UsersInRoles_RemoveUsersFromRoles";
                            command.Parameters.AddWithValue("ApplicationName", Membership.Provider.ApplicationName);
                            command.Parameters.AddWithValue("UserNames", string.Join(",", userNames));
                            command.Parameters.AddWithValue("RoleNames", string.Join(",", roleNames));
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            return true;
        }

        internal bool sproc_Recover_Save(string userName, string nonce, string salt, DateTime expDate)
        {
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Transaction = transaction;
                            command.Connection = connection;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "sproc_Recover_Save";
                            command.Parameters.AddWithValue("@UserName", userName);
                            command.Parameters.AddWithValue("@Nonce", nonce);
                            command.Parameters.AddWithValue("@Salt", salt);
                            command.Parameters.AddWithValue("@ExpDate", expDate);
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            return true;
        }

        internal sproc_Recover_SelectResult sproc_Recover_Select(string userName)
        {
            sproc_Recover_SelectResult retVal = null;
            
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "sproc_Recover_Select";
                    command.Parameters.AddWithValue("@UserName", userName);
                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retVal = new sproc_Recover_SelectResult();
                            FillEntity(retVal, dr);
                        }
                    }
                }
            }
            
            return retVal;
        }
        
        internal bool sproc_Recover_Delete(string userName)
        {
            using (SqlConnection connection = new SqlConnection(_connecttionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Transaction = transaction;
                            command.Connection = connection;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "sproc_Recover_Delete";
                            command.Parameters.AddWithValue("@UserName", userName);
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            return true;
        }

        #region helper
        private void FillEntity<T>(T result, IDataReader dr)
        {
            Type t = typeof(T);
            PropertyInfo[] props = t.GetProperties();
            foreach (var p in props)
            {
                if (p.CanWrite)
                {
                    p.SetValue(result, dr[p.Name] is DBNull ? null : dr[p.Name], null);
                }
            }
        }
        #endregion


        #region Result Classes

		public class sproc_Folders_SelectResult
		{
			public int Id {get; set; }			
			public int ParentId {get; set; }			
			public int CustomerId {get; set; }			
			public string Name {get; set; }			
			public string Description {get; set; }			
			public Nullable<byte> Depth {get; set; }			
			public string Lineage {get; set; }			
			public Nullable<bool> IsSystem {get; set; }			
			public Nullable<bool> IsReport {get; set; }			
			public Nullable<byte> ScopeId {get; set; }			
			public Nullable<byte> ConfigurationId {get; set; }			
			public Nullable<byte> TypeID {get; set; }			
			public Nullable<bool> Hidden {get; set; }			
			public Nullable<bool> IsDefault {get; set; }			
			public Nullable<bool> IsCompressed {get; set; }			
			public int Create {get; set; }			
			public int Read {get; set; }			
			public int Update {get; set; }			
			public int Delete {get; set; }			
			public int Owner {get; set; }			
			public string CreatedBy {get; set; }			
			public DateTime CreatedDate {get; set; }			
			public string ModifiedBy {get; set; }			
			public DateTime ModifiedDate {get; set; }
		}
        
		public class sproc_Report_GetAttributesResult
		{
			public Nullable<int> Id {get; set; }			
			public Nullable<int> ParentId {get; set; }			
			public Nullable<int> CustomerID {get; set; }			
			public string Name {get; set; }			
			public string Description {get; set; }			
			public Nullable<byte> Depth {get; set; }			
			public string Lineage {get; set; }			
			public Nullable<bool> IsSystem {get; set; }			
			public Nullable<bool> IsReport {get; set; }			
			public Nullable<byte> ScopeId {get; set; }			
			public Nullable<byte> ConfigurationId {get; set; }			
			public Nullable<byte> TypeID {get; set; }			
			public Nullable<bool> Hidden {get; set; }			
			public Nullable<bool> IsDefault {get; set; }			
			public Nullable<bool> IsCompressed {get; set; }			
			public Nullable<int> Create {get; set; }			
			public Nullable<int> Read {get; set; }			
			public Nullable<int> Update {get; set; }			
			public Nullable<int> Delete {get; set; }			
			public Nullable<int> Owner {get; set; }			
			public string CreatedBy {get; set; }			
			public Nullable<System.DateTime> CreatedDate {get; set; }			
			public string ModifiedBy {get; set; }			
			public Nullable<System.DateTime> ModifiedDate {get; set; }
		}
        
		public class sproc_Report_SelectResult
		{
			public byte[] ReportDefinition {get; set; }
		}
        
		public class sproc_Option_SelectResult
		{
			public byte[] ReportDefinition {get; set; }
		}
        
		public class sproc_Customers_SelectResult
		{
			public int CustomerId {get; set; }			
			public string Name {get; set; }
		}
        
		public class sproc_UserCustomers_SelectResult
		{
			public int CustomerId {get; set; }			
			public string Name {get; set; }
		}
        
        public class sproc_Recover_SelectResult
        {
            public string Nonce { get; set; }
            public string Salt { get; set; }
            public DateTime ExpDate { get; set; }
        }
        #endregion
    }
}
