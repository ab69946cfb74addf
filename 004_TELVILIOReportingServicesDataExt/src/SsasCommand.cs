/*
 * Runs Analysis Services commands after adjusting their MDX. The "(options)" placeholder is filled
 * in first. When manual filtering is on, the cube reference is then replaced with a per-user
 * subselect read from a SQL Server storage database and optionally cached in
 * Utils.ManualUsersFilters. On servers of major version 9 or higher, flattened cell properties are
 * requested, and schema-only requests get multi-value parameters expanded into MDX sets until
 * execution ends.
 */
using System;

namespace TELVILIO.ReportingServices.DataExtension
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using Microsoft.ReportingServices.DataProcessing;
    using Microsoft.AnalysisServices.AdomdClient;
    using System.Collections;
    using Microsoft.ReportingServices.MDXQueryGenerator.Statements;
    using Microsoft.ReportingServices.MDXQueryGenerator.ObjectModel;
    using System.Xml.Serialization;
    using IDbCommand = System.Data.IDbCommand;
    using IDataReader = Microsoft.ReportingServices.DataProcessing.IDataReader;
    using IDataParameter = Microsoft.ReportingServices.DataProcessing.IDataParameter;

    /// <summary>
    /// This is the command class for AS
    /// </summary>
    public sealed class SsasCommand : CommandWrapper
    {
        /// <summary>
        /// Supplied by the creator and kept for the life of the command.
        /// </summary>
        private IntPtr m_impersonationToken = IntPtr.Zero;

        internal SsasCommand(IDbCommand command, IntPtr impersonationToken) : base(command, false) 
        {
            m_impersonationToken = impersonationToken;
        }

        /// <summary>
        /// CreateParameter
        /// </summary>
        public override IDataParameter CreateParameter()
        {
            return new ParameterMultiValueWrapper(UnderlyingCommand.CreateParameter());
        }

        /// <summary>
        /// ExecuteReader method
        /// </summary>
        public override IDataReader ExecuteReader(Microsoft.ReportingServices.DataProcessing.CommandBehavior behavior)
        {
            AdomdCommand command = UnderlyingCommand as AdomdCommand;

            // Substituting the placeholder first means the filtering below sees the final query
            // text.
            string stOut = command.CommandText.Replace("(options)", Utils.GetConnectionOptions(false));

            // Indexes found in this lower-cased copy are used to cut stOut, so the cube-name
            // search ignores case.
            string lowerText = Utils.UseManualFiltering ? stOut.ToLower() : "";

            // Queries that invoke the telvilio stored procedure skip per-user filtering; filtering
            // also needs cube names, a filter statement and a storage connection.
            if (Utils.UseManualFiltering && !lowerText.Contains("call telvilio"))
            {
                if (Utils.CubeNames != null && Utils.CubeNames.Count > 0)
                {
					if (Utils.FilterSqlStatement != null && Utils.FilterSqlStatement.Length > 0)
					{
						if (Utils.SqlStorageConnectionString != null && Utils.SqlStorageConnectionString.Length > 0)
						{
							// An empty identity only logs a warning, and the query then runs
							// unfiltered.
							string currUser = Utils.GetCustomData();

							if (!string.IsNullOrEmpty(currUser))
							{
								// The cache key and the filter lookup both need the cube database
								// name, so an empty name stops the query.
								string dbName = command.Connection.Database;
								if (string.IsNullOrEmpty(dbName)) throw new System.Security.SecurityException("DB Name cannot be found for Manual Filtering.");

								bool noFilters = false;
								// Only the first configured cube found in the text is rewritten
								// because of the break; if none is found, noFilters stays false
								// and a SecurityException follows.
								foreach (string cubeName in Utils.CubeNames)
								{
									string cbName = cubeName.ToLower();
									int ind = lowerText.IndexOf(cbName);
									if (ind > -1)
									{
										// Filters are cached per user, cube database and cube, in the
										// form user|database|cube, with database and cube lower-cased.
										string key = currUser + "|" + dbName.ToLower() + "|" + cbName;
										noFilters = true;
										// A cached "*" or an empty entry leaves the query
										// unchanged; any other entry replaces the first occurrence
										// of the cube name.
										if (Utils.UseManualFilterCaching && Utils.ManualUsersFilters.ContainsKey(key))
										{
											if (!string.IsNullOrEmpty(Utils.ManualUsersFilters[key]) && Utils.ManualUsersFilters[key] != "*")
												stOut = stOut.Substring(0, ind) + Utils.ManualUsersFilters[key] + stOut.Substring(ind + cbName.Length);
										}
										else
										{
											using (SqlConnection connection = new SqlConnection(Utils.SqlStorageConnectionString))
											{
												connection.Open();
										
												// We have filtering code
												SqlCommand sqlComand = new SqlCommand(string.Format(Utils.FilterSqlStatement, currUser.Replace("'", "''"), dbName.Replace("'", "''")), connection);
												// this should bring back dimension list and filters for given cube for a given user from SQL Server
												string filters = (string)sqlComand.ExecuteScalar();
												if (!string.IsNullOrEmpty(filters))
												{
													if (filters.Trim() != "*")
													{
														// Example: filters "[Geo].[Country].&[FR]" and cube
														// "[Sales]" give "(select {[Geo].[Country].&[FR]} on
														// 0 from [Sales])" in place of the cube name.
														string filter = "(select {" + filters + "} on 0 from " + cubeName + ")";

														stOut = stOut.Substring(0, ind) + filter + stOut.Substring(ind + cbName.Length);
														if (Utils.UseManualFilterCaching)
														{
															lock (Utils.ManualUsersFilters)
															{
																if (!Utils.ManualUsersFilters.ContainsKey(key))
																	Utils.ManualUsersFilters.Add(key, filter);
															}
														}
													}
													else
													{
														// As in the branch above, this add is locked and
														// checked, so two threads caching the same key at
														// once do not collide.
														if (Utils.UseManualFilterCaching)
														{
															lock (Utils.ManualUsersFilters)
															{
																if (!Utils.ManualUsersFilters.ContainsKey(key))
																	Utils.ManualUsersFilters.Add(key, "*");
															}
														}
													}
												}
												else
												{
													// A null or empty lookup result means the user has
													// no access.
													throw new System.Security.SecurityException("You don't have permissions to access the data. Please, contact your administrator.");
												}

												connection.Close();
											}
										}

										break;
									}
								}

								if (!noFilters) throw new System.Security.SecurityException("Cube Name cannot be found for Manual Filtering.");
							}
							else
								Utils.LogEntry("User identnity is not set", EventLogEntryType.Warning);
						}
					  
					}
                }
            }

            command.CommandText = stOut;

            // Checked once and then used both for the cell properties and for the schema-only
            // parameter expansion.
            bool IsAS2005_ = IsAS2005(command);
			string paramName = null; ArrayList list = null; int count = 0; bool rewritten = false;
		
            if(IsAS2005_)
            {
                command.Properties.Add("ReturnCellProperties", true);
                command.Properties.Add("DbpropMsmdFlattened2", true);
            }

            // Parameter state is saved only for schema-only requests on version 9 or higher, and a
            // rewrite is reported only when there are parameters.
            if (IsAS2005_ && behavior == Microsoft.ReportingServices.DataProcessing.CommandBehavior.SchemaOnly)
            {
                base.SaveCommandObject(out list, out count, out paramName);
                rewritten = (count > 0);
            }

            try
            {
                if (rewritten)
                {
                    ParameterCollectionWrapper.Enumerator enumerator = this.m_parameterCollection.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        ParameterMultiValueWrapper current = enumerator.Current as ParameterMultiValueWrapper;
                        if (current != null)
                        {
                            if (current.Values != null)
                            {
                                // Each non-null Values array is turned into an MDX set such as "{
                                // a, b }"; the finally block puts the original values back.
                                current.Value = "{ " + CommandWrapper.GenerateStringFromMultiValue(current, false, ServerType.AnalysisServices) + " }";
                            }
                        }
                        else
                        {
                            current.Value = "{}";
                        }
                    }
                }

                // If schema only, don't do manual filtering
                if (behavior == Microsoft.ReportingServices.DataProcessing.CommandBehavior.SchemaOnly)
                {
                    // Schema-only requests return here, before the parameter definitions are
                    // built.
                    return new SsasDataReader(UnderlyingCommand.ExecuteReader((System.Data.CommandBehavior)behavior));
                }

                //get the query back and build a list of parameters
                Parameters parameterdefs = new Microsoft.ReportingServices.MDXQueryGenerator.ObjectModel.Parameters();
                for (int i = 0; i < count; i++)
                {
                    Microsoft.ReportingServices.MDXQueryGenerator.ObjectModel.Parameter param = new Microsoft.ReportingServices.MDXQueryGenerator.ObjectModel.Parameter();
                    AdomdParameter originalParam = command.Parameters[i];
                    param.Name = originalParam.ParameterName;
                    parameterdefs.Add(param);
                }

                return new SsasDataReader(UnderlyingCommand.ExecuteReader((System.Data.CommandBehavior)behavior));
            }
            finally
            {
                // The saved parameters are restored even when execution throws.
                if (rewritten)
                {
                    base.RestoreCommandObject(list, count, paramName);
                }
            }
        }

        //supported in Yukon and later
        private static bool IsAS2005(AdomdCommand command)
        {
            // Returns false for a null command or connection, an empty version or a version that
            // fails to parse; "9.00.1399.06" has major 9 and gives true.
            if (command != null && command.Connection != null)
            {
                try
                {
                    string serverVersion = command.Connection.ServerVersion;
                    if (!string.IsNullOrEmpty(serverVersion))
                    {
                        Version sMEVer = new Version(serverVersion);
                        return sMEVer.Major >= 9; // 9 is the major version number for Yukon
                    }
                }
                catch
                {
                }
            }
            return false;
        }
    }
}
