/*
 * Wraps one schedule object of either of two service types behind one set of properties: a
 * report-service Schedule, which holds a ScheduleDefinition with a typed recurrence object, or an
 * e-mail service ScheduleEntity, which holds integer recurrence fields and bitmasks. The factory
 * methods choose and seed the wrapped object. The property getters and setters branch on which of
 * the two private fields is set. Two static converters carry either type to and from one
 * ScheduleDefinition XML text, and ComposeDescription turns either type into an English summary.
 * The two ParseCalendarDays overloads convert between a day-of-month bitmask and range text such
 * as 1-3,5, which the e-mail branches use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TeltaTia;

namespace SilverlightBI
{
	/// <summary>
	/// Holds exactly one wrapped schedule. Every factory leaves one of _schedule and
	/// _scheduleEntity set and the other null, and the properties below test which one is set to
	/// decide where to read or write. Because the constructor is private, callers must go through
	/// the CreateInstance overloads.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("ScheduleID={ScheduleID}, InstanceType={InstanceType}")]
	public class ScheduleItem
	{
		#region Fields
		#region Private Fields
		/// <summary>
		/// Report-service schedule; it is set only when the item wraps that type, and then
		/// _scheduleEntity is null.
		/// </summary>
		private SilverlightSSRS.ReportService.Schedule _schedule;
		/// <summary>
		/// E-mail service schedule; it is set only when the item wraps that type, and Instance
		/// returns it first whenever it is not null.
		/// </summary>
		private SilverlightBI.EMailService.ScheduleEntity _scheduleEntity;
		#endregion
		#endregion
		#region Constructors
		#region Private Constructors
		/// <summary>
		/// Picks the wrapped type from the Helpers.ReportsHelper.IsBIPortalEmailService flag at the
		/// time of the call, so the parameterless factory and ConvertMatchDataToScheduleItem
		/// produce whichever type that flag selects.
		/// </summary>
		private ScheduleItem()
		{
			if (Helpers.ReportsHelper.IsBIPortalEmailService)
			{
				_scheduleEntity = new SilverlightBI.EMailService.ScheduleEntity();
			}
			else
			{
				_schedule = new SilverlightSSRS.ReportService.Schedule();
			}
			// Seeds the new object with default start and recurrence values; any factory that
			// later swaps in another object has to seed that object again.
			InitializeInstance(this);
		}
		#endregion
		#endregion
		#region Methods
		#region Public Methods
		#region Instance Generator Methods
		/// <summary>
		/// Returns an item whose wrapped type follows the service flag read in the constructor,
		/// already seeded with defaults.
		/// </summary>
		public static ScheduleItem CreateInstance()
		{
			var result = new ScheduleItem();
			return result;
		}
		/// <summary>
		/// Lets the caller choose the wrapped type regardless of the service flag. The constructor
		/// first builds and seeds the flag's type; a matching T replaces it with a fresh object and
		/// nulls the other field. For any other T, the constructor's object stays in place.
		/// </summary>
		public static ScheduleItem CreateInstance<T>()
		{
			var result = new ScheduleItem();
			if (typeof(T) == typeof(SilverlightBI.EMailService.ScheduleEntity))
			{
				result._scheduleEntity = new SilverlightBI.EMailService.ScheduleEntity();
				result._schedule = null;
			}
			else if (typeof(T) == typeof(SilverlightSSRS.ReportService.Schedule))
			{
				result._scheduleEntity = null;
				result._schedule = new SilverlightSSRS.ReportService.Schedule();
			}
			// Seeds the replacement object. Without this step a swapped-in report-service Schedule
			// would have no Definition for the converters and ComposeDescription to read.
			InitializeInstance(result);
			return result;
		}
		/// <summary>
		/// Wraps an existing schedule object as it is; the object is not reseeded, so its values
		/// survive. An argument of neither type, including null, leaves the constructor's default
		/// object of the flag's type in place.
		/// </summary>
		public static ScheduleItem CreateInstance(object schedule)
		{
			var result = new ScheduleItem();
			if (schedule is SilverlightBI.EMailService.ScheduleEntity)
			{
				result._scheduleEntity = schedule as SilverlightBI.EMailService.ScheduleEntity;
				result._schedule = null;
			}
			else if (schedule is SilverlightSSRS.ReportService.Schedule)
			{
				result._schedule = schedule as SilverlightSSRS.ReportService.Schedule;
				result._scheduleEntity = null;
			}
			return result;
		}
		/// <summary>
		/// Sets creation defaults on the wrapped object. A report-service Schedule gets a new
		/// ScheduleDefinition starting at two o'clock today. A ScheduleEntity gets a weekly
		/// recurrence on all seven days starting at two o'clock today.
		/// </summary>
		private static void InitializeInstance(ScheduleItem scheduleItem)
		{
			// A null item, or an item with nothing wrapped, is left unchanged.
			if (scheduleItem == null || scheduleItem.Instance == null)
			{
				return;
			}
			if (scheduleItem.Instance is SilverlightSSRS.ReportService.Schedule)
			{
				var schedule = scheduleItem.Instance as SilverlightSSRS.ReportService.Schedule;

				//Initialize the schedule definition
				schedule.Definition = new SilverlightSSRS.ReportService.ScheduleDefinition();
				// DateTime.Now.Date is local midnight, so AddHours(2) gives 02:00 local time
				// today.
				schedule.Definition.StartDateTime = DateTime.Now.Date.AddHours(2);
			}
			else if (scheduleItem.Instance is SilverlightBI.EMailService.ScheduleEntity)
			{
				var schedule = scheduleItem.Instance as SilverlightBI.EMailService.ScheduleEntity;
				schedule.RecurrenceType = 4;//Weekly
				// 127 is 1+2+4+8+16+32+64, every bit of the day mask in which Sunday is 1 and
				// Saturday is 64; the converters use the same layout.
				schedule.DaysOfWeek = 127;//Select all days in the week
				schedule.StartDate = DateTime.Now.Date.AddHours(2);
			}
		}
		#endregion
		#region ScheduleItem Bootstrap
		/// <summary>
		/// Returns the wrapped object typed as object; the static methods use is-checks on it to
		/// tell the two schedule types apart.
		/// </summary>
		public object Instance
		{
			get
			{
				// The casts to object give both operands of ?? one type. The entity is checked
				// first, but since the factories keep exactly one field set, only one operand is
				// ever non-null.
				return (object)_scheduleEntity ?? (object)_schedule;
			}
		}
		/// <summary>
		/// Gives typeof(object) when nothing is wrapped, so comparisons against either schedule
		/// type come out false instead of throwing.
		/// </summary>
		public Type InstanceType
		{
			get
			{
				if (Instance == null)
				{
					return typeof(object);
				}
				return Instance.GetType();
			}
		}
		#endregion
		#region ScheduleItem Properties
		/// <summary>
		/// The getter tests _schedule for null while the setter tests it for not null; both reach
		/// the same object because exactly one field is set.
		/// </summary>
		public string ScheduleID
		{
			get
			{
				if (_schedule == null)
				{
					return _scheduleEntity.ScheduleID;
				}
				else
				{
					return _schedule.ScheduleID;
				}
			}
			set
			{
				if (_schedule != null)
				{
					_schedule.ScheduleID = value;
				}
				else
				{
					_scheduleEntity.ScheduleID = value;
				}
			}
		}
		/// <summary>
		/// Forwards to the wrapped object the same way ScheduleID does.
		/// </summary>
		public string Name
		{
			get
			{
				if (_schedule == null)
				{
					return _scheduleEntity.Name;
				}
				else
				{
					return _schedule.Name;
				}
			}
			set
			{
				if (_schedule != null)
				{
					_schedule.Name = value;
				}
				else
				{
					_scheduleEntity.Name = value;
				}
			}
		}
		/// <summary>
		/// For a report-service Schedule, a stored non-empty Description wins. Otherwise, and for
		/// every ScheduleEntity, the text is rebuilt on each read from the current recurrence
		/// values.
		/// </summary>
		public string Description
		{
			get
			{
				if (_schedule != null && _schedule.Description.IsNotNullNorEmpty())
				{
					return _schedule.Description;
				}
				// Composing on each read keeps the text in step with any later changes to start
				// date or recurrence.
				return ComposeDescription(this);
			}
			// Only a report-service Schedule stores a description; for a ScheduleEntity the
			// assigned value is dropped and the getter keeps composing one.
			set
			{
				if (_schedule != null)
				{
					_schedule.Description = value;
				}
			}
		}
		/// <summary>
		/// A report-service Schedule reports the fixed event type text below, while a
		/// ScheduleEntity reports its own EventType field.
		/// </summary>
		public string EventType
		{
			get
			{
				if (_schedule == null)
				{
					return _scheduleEntity.EventType;
				}
				else
				{
					return "TimedSubscription";
				}
			}
			set
			{
				// The report-service Schedule has no event type field here, so assignments are
				// ignored for it.
				if (_schedule != null)
				{
					return;
				}
				else
				{
					_scheduleEntity.EventType = value;
				}
			}
		}
		/// <summary>
		/// Gives the state as an enum name for either type, or an empty string when a
		/// ScheduleEntity has no State value.
		/// </summary>
		public string Status
		{
			get
			{
				if (_schedule != null)
				{
					return _schedule.State.ToString();
				}
				else if (_scheduleEntity != null)
				{
					if (_scheduleEntity.State != null)
					{
						// The entity's integer state is cast to the report-service
						// ScheduleStateEnum, so both types report state names from the same enum.
						return ((SilverlightSSRS.ReportService.ScheduleStateEnum)_scheduleEntity.State.Value).ToString();
					}
				}
				return string.Empty;
			}
		}
		#endregion
		#region Conversion Methods
		/// <summary>
		/// Builds a new item from ScheduleDefinition XML text. It returns null when the text is
		/// blank, is only a GUID, cannot be parsed as XML, or has no ScheduleDefinition root. The
		/// wrapped type comes from the service flag through CreateInstance. Both branches read the
		/// same element names: StartDateTime, EndDate and one recurrence element.
		/// </summary>
		public static ScheduleItem ConvertMatchDataToScheduleItem(string matchData)
		{
			var result = ScheduleItem.CreateInstance();
			if (result.InstanceType == typeof(SilverlightSSRS.ReportService.Schedule))
			{
				if (string.IsNullOrWhiteSpace(matchData))
				{
					return null;
				}
				Guid tempGuidForTest;
				// Text that parses as a GUID is taken as the identifier of an existing schedule
				// rather than a definition, so no new item is built.
				if (Guid.TryParse(matchData, out tempGuidForTest))
				{
					//The string only contains a schedule id (an existing schedule match data)
					return null;
				}
				var schedule = result.Instance as SilverlightSSRS.ReportService.Schedule;
				// Replaces the definition seeded by InitializeInstance, so the 02:00-today start
				// is not kept; StartDateTime keeps the new definition's default unless the XML
				// supplies one.
				schedule.Definition = new SilverlightSSRS.ReportService.ScheduleDefinition();
				var scheduleDefinition = schedule.Definition;
				// Strips every xmlns and xmlns:prefix declaration together with its quoted value.
				// This leaves the elements unqualified, so the plain-name Element lookups below
				// can find them. With a default namespace still declared,
				// Element("ScheduleDefinition") would return null.
				var regEx = new Regex(@" xmlns(?:.*?)?=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				matchData = regEx.Replace(matchData, "");

				XDocument xmlDoc;
				// Only parsing is guarded: malformed XML yields null, while an unparsable date
				// text further down throws from DateTime.Parse to the caller.
				try
				{
					xmlDoc = XDocument.Parse(matchData);
				}
				catch
				{
					return null;
				}
				
				var testRootNode = xmlDoc.Element("ScheduleDefinition");
				if (testRootNode == null)
				{
					return null;
				}
				var xmlStart = testRootNode.Element("StartDateTime");
				if (xmlStart != null)
				{
					// DateTime.Parse reads the writer's yyyy-MM-ddTHH:mm:ss.fff form whatever the
					// current culture is.
					scheduleDefinition.StartDateTime = DateTime.Parse(xmlStart.Value);
				}
				var xmlEnd = testRootNode.Element("EndDate");
				// The Specified flag follows the element's presence, so EndDate is left unset and
				// unflagged when the XML has no EndDate.
				scheduleDefinition.EndDateSpecified = xmlEnd != null;
				if (scheduleDefinition.EndDateSpecified)
				{
					scheduleDefinition.EndDate = DateTime.Parse(xmlEnd.Value);
				}

				// Recurrence elements are tested one by one in a fixed order: Minute, Daily,
				// Weekly, MonthlyDOW, Monthly. Only the first one present is used. A definition
				// with none leaves Item null, which ComposeDescription and the writer treat as a
				// single run.
				var xmlRecurrence = testRootNode.Element("MinuteRecurrence");
				if (xmlRecurrence != null)
				{
					//minuterecurrence
					var scheduleRecurrence = new SilverlightSSRS.ReportService.MinuteRecurrence();
					var xmlScheduleRecurrence = xmlRecurrence.Element("MinutesInterval");
					if (xmlScheduleRecurrence != null)
					{
						scheduleRecurrence.MinutesInterval = xmlScheduleRecurrence.Value.ToInt32(0);
					}
					scheduleDefinition.Item = scheduleRecurrence;
				}
				else
				{
					xmlRecurrence = testRootNode.Element("DailyRecurrence");
					if (xmlRecurrence != null)
					{
						//daylyRecurrence
						var scheduleRecurrence = new SilverlightSSRS.ReportService.DailyRecurrence();
						var xmlScheduleRecurrence = xmlRecurrence.Element("DaysInterval");
						if (xmlScheduleRecurrence != null)
						{
							scheduleRecurrence.DaysInterval = xmlScheduleRecurrence.Value.ToInt32(0);
						}
						scheduleDefinition.Item = scheduleRecurrence;
					}
					else
					{
						xmlRecurrence = testRootNode.Element("WeeklyRecurrence");
						if (xmlRecurrence != null)
						{
							//weeklyRecurrence
							var scheduleRecurrence = new SilverlightSSRS.ReportService.WeeklyRecurrence();
							var xmlScheduleRecurrence = xmlRecurrence.Element("WeeksInterval");
							if (xmlScheduleRecurrence != null)
							{
								scheduleRecurrence.WeeksInterval = xmlScheduleRecurrence.Value.ToInt32(0);
							}
							xmlScheduleRecurrence = xmlRecurrence.Element("DaysOfWeek");
							if (xmlScheduleRecurrence != null)
							{
								scheduleRecurrence.DaysOfWeek = new SilverlightSSRS.ReportService.DaysOfWeekSelector();
								// Every descendant whose text is true, in any letter case, yields
								// its element name. Names other than the seven day names fall to
								// the default case and are ignored. Days not listed keep their
								// default in the new DaysOfWeekSelector.
								var xmlScheduleRecurrenceDays = from item in xmlScheduleRecurrence.Descendants()
																where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																select item.Name.ToString();
								foreach (var scheduleRecurrenceDay in xmlScheduleRecurrenceDays)
								{
									switch (scheduleRecurrenceDay.ToLower())
									{
										case "sunday":
											scheduleRecurrence.DaysOfWeek.Sunday = true;
											break;
										case "monday":
											scheduleRecurrence.DaysOfWeek.Monday = true;
											break;
										case "tuesday":
											scheduleRecurrence.DaysOfWeek.Tuesday = true;
											break;
										case "wednesday":
											scheduleRecurrence.DaysOfWeek.Wednesday = true;
											break;
										case "thursday":
											scheduleRecurrence.DaysOfWeek.Thursday = true;
											break;
										case "friday":
											scheduleRecurrence.DaysOfWeek.Friday = true;
											break;
										case "saturday":
											scheduleRecurrence.DaysOfWeek.Saturday = true;
											break;
										default:
											break;
									}
								}
							}
							scheduleDefinition.Item = scheduleRecurrence;
						}
						else
						{
							xmlRecurrence = testRootNode.Element("MonthlyDOWRecurrence");
							if (xmlRecurrence != null)
							{
								//MonthlyDOWRecurrence
								var scheduleRecurrence = new SilverlightSSRS.ReportService.MonthlyDOWRecurrence();
								var xmlScheduleRecurrence = xmlRecurrence.Element("WhichWeek");
								// WhichWeekSpecified mirrors the element's presence. Unrecognised
								// WhichWeek text leaves WhichWeek at its default value while still
								// marking it specified.
								scheduleRecurrence.WhichWeekSpecified = xmlScheduleRecurrence != null;
								if (scheduleRecurrence.WhichWeekSpecified)
								{
									switch (xmlScheduleRecurrence.Value.ToLower())
									{
										case "firstweek":
											scheduleRecurrence.WhichWeek = SilverlightSSRS.ReportService.WeekNumberEnum.FirstWeek;
											break;
										case "secondweek":
											scheduleRecurrence.WhichWeek = SilverlightSSRS.ReportService.WeekNumberEnum.SecondWeek;
											break;
										case "thirdweek":
											scheduleRecurrence.WhichWeek = SilverlightSSRS.ReportService.WeekNumberEnum.ThirdWeek;
											break;
										case "fourthweek":
											scheduleRecurrence.WhichWeek = SilverlightSSRS.ReportService.WeekNumberEnum.FourthWeek;
											break;
										case "lastweek":
											scheduleRecurrence.WhichWeek = SilverlightSSRS.ReportService.WeekNumberEnum.LastWeek;
											break;
										default:
											break;
									}
								}
								xmlScheduleRecurrence = xmlRecurrence.Element("DaysOfWeek");
								if (xmlScheduleRecurrence != null)
								{
									scheduleRecurrence.DaysOfWeek = new SilverlightSSRS.ReportService.DaysOfWeekSelector();
									var xmlScheduleRecurrenceDays = from item in xmlScheduleRecurrence.Descendants()
																	where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																	select item.Name.ToString();
									foreach (var scheduleRecurrenceDay in xmlScheduleRecurrenceDays)
									{
										switch (scheduleRecurrenceDay.ToLower())
										{
											case "sunday":
												scheduleRecurrence.DaysOfWeek.Sunday = true;
												break;
											case "monday":
												scheduleRecurrence.DaysOfWeek.Monday = true;
												break;
											case "tuesday":
												scheduleRecurrence.DaysOfWeek.Tuesday = true;
												break;
											case "wednesday":
												scheduleRecurrence.DaysOfWeek.Wednesday = true;
												break;
											case "thursday":
												scheduleRecurrence.DaysOfWeek.Thursday = true;
												break;
											case "friday":
												scheduleRecurrence.DaysOfWeek.Friday = true;
												break;
											case "saturday":
												scheduleRecurrence.DaysOfWeek.Saturday = true;
												break;
											default:
												break;
										}
									}
								}
								xmlScheduleRecurrence = xmlRecurrence.Element("MonthsOfYear");
								if (xmlScheduleRecurrence != null)
								{
									// Months are read the same way as days: each descendant with
									// text true sets the matching month flag, and unknown names
									// are skipped.
									scheduleRecurrence.MonthsOfYear = new SilverlightSSRS.ReportService.MonthsOfYearSelector();
									var xmlScheduleRecurrenceMonths = from item in xmlScheduleRecurrence.Descendants()
																	  where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																	  select item.Name.ToString();
									foreach (var scheduleRecurrenceMonth in xmlScheduleRecurrenceMonths)
									{
										switch (scheduleRecurrenceMonth.ToLower())
										{
											case "january":
												scheduleRecurrence.MonthsOfYear.January = true;
												break;
											case "february":
												scheduleRecurrence.MonthsOfYear.February = true;
												break;
											case "march":
												scheduleRecurrence.MonthsOfYear.March = true;
												break;
											case "april":
												scheduleRecurrence.MonthsOfYear.April = true;
												break;
											case "may":
												scheduleRecurrence.MonthsOfYear.May = true;
												break;
											case "june":
												scheduleRecurrence.MonthsOfYear.June = true;
												break;
											case "july":
												scheduleRecurrence.MonthsOfYear.July = true;
												break;
											case "august":
												scheduleRecurrence.MonthsOfYear.August = true;
												break;
											case "september":
												scheduleRecurrence.MonthsOfYear.September = true;
												break;
											case "october":
												scheduleRecurrence.MonthsOfYear.October = true;
												break;
											case "november":
												scheduleRecurrence.MonthsOfYear.November = true;
												break;
											case "december":
												scheduleRecurrence.MonthsOfYear.December = true;
												break;
											default:
												break;
										}
									}
								}
								scheduleDefinition.Item = scheduleRecurrence;
							}
							else
							{
								xmlRecurrence = testRootNode.Element("MonthlyRecurrence");
								if (xmlRecurrence != null)
								{
									//MonthlyRecurrence
									var scheduleRecurrence = new SilverlightSSRS.ReportService.MonthlyRecurrence();
									var xmlScheduleRecurrence = xmlRecurrence.Element("Days");
									if (xmlScheduleRecurrence != null)
									{
										// The report-service Days field is text such as 1-3,5, so
										// the element is copied without parsing; the e-mail branch
										// turns the same text into a bitmask.
										scheduleRecurrence.Days = xmlScheduleRecurrence.Value;
									}
									xmlScheduleRecurrence = xmlRecurrence.Element("MonthsOfYear");
									if (xmlScheduleRecurrence != null)
									{
										scheduleRecurrence.MonthsOfYear = new SilverlightSSRS.ReportService.MonthsOfYearSelector();
										var xmlScheduleRecurrenceMonths = from item in xmlScheduleRecurrence.Descendants()
																		  where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																		  select item.Name.ToString();
										foreach (var scheduleRecurrenceMonth in xmlScheduleRecurrenceMonths)
										{
											switch (scheduleRecurrenceMonth.ToLower())
											{
												case "january":
													scheduleRecurrence.MonthsOfYear.January = true;
													break;
												case "february":
													scheduleRecurrence.MonthsOfYear.February = true;
													break;
												case "march":
													scheduleRecurrence.MonthsOfYear.March = true;
													break;
												case "april":
													scheduleRecurrence.MonthsOfYear.April = true;
													break;
												case "may":
													scheduleRecurrence.MonthsOfYear.May = true;
													break;
												case "june":
													scheduleRecurrence.MonthsOfYear.June = true;
													break;
												case "july":
													scheduleRecurrence.MonthsOfYear.July = true;
													break;
												case "august":
													scheduleRecurrence.MonthsOfYear.August = true;
													break;
												case "september":
													scheduleRecurrence.MonthsOfYear.September = true;
													break;
												case "october":
													scheduleRecurrence.MonthsOfYear.October = true;
													break;
												case "november":
													scheduleRecurrence.MonthsOfYear.November = true;
													break;
												case "december":
													scheduleRecurrence.MonthsOfYear.December = true;
													break;
												default:
													break;
											}
										}
									}
									scheduleDefinition.Item = scheduleRecurrence;
								}
								else
								{
									//no recurrence
									scheduleDefinition.Item = null;
								}
							}
						}
					}
				}
				// The returned item wraps only the definition built above; Name and ScheduleID are
				// not read from the XML.
				return result;
			}
			else if (result.InstanceType == typeof(SilverlightBI.EMailService.ScheduleEntity))
			{
				if (string.IsNullOrWhiteSpace(matchData))
				{
					return null;
				}
				Guid tempGuidForTest;
				if (Guid.TryParse(matchData, out tempGuidForTest))
				{
					//The string only contains a schedule id (an existing schedule match data)
					return null;
				}
				// Unlike the report-service branch, this one keeps the seeded entity. Values
				// absent from the XML therefore keep InitializeInstance's defaults; for example,
				// StartDate stays 02:00 today, and DaysOfWeek stays 127 for a daily recurrence.
				var schedule = result.Instance as SilverlightBI.EMailService.ScheduleEntity;
				var regEx = new Regex(@" xmlns(?:.*?)?=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				matchData = regEx.Replace(matchData, "");

				XDocument xmlDoc;
				try
				{
					xmlDoc = XDocument.Parse(matchData);
				}
				catch
				{
					return null;
				}

				var testRootNode = xmlDoc.Element("ScheduleDefinition");
				if (testRootNode == null)
				{
					return null;
				}
				var xmlStart = testRootNode.Element("StartDateTime");
				if (xmlStart != null)
				{
					// Without a StartDateTime element the seeded 02:00-today start remains.
					schedule.StartDate = DateTime.Parse(xmlStart.Value);
				}
				var xmlEnd = testRootNode.Element("EndDate");
				if (xmlEnd != null)
				{
					schedule.EndDate = DateTime.Parse(xmlEnd.Value);
				}

				var xmlRecurrence = testRootNode.Element("MinuteRecurrence");
				if (xmlRecurrence != null)
				{
					// Every recurrence branch, including the final no-recurrence case, overwrites
					// RecurrenceType, so the seeded weekly value never survives.
					schedule.RecurrenceType = (int)RecurrenceTypeEnum.Hourly;
					var xmlScheduleRecurrence = xmlRecurrence.Element("MinutesInterval");
					if (xmlScheduleRecurrence != null)
					{
						schedule.MinutesInterval = xmlScheduleRecurrence.Value.ToInt32(0);
					}
				}
				else
				{
					xmlRecurrence = testRootNode.Element("DailyRecurrence");
					if (xmlRecurrence != null)
					{
						schedule.RecurrenceType = (int)RecurrenceTypeEnum.Daily;
						var xmlScheduleRecurrence = xmlRecurrence.Element("DaysInterval");
						if (xmlScheduleRecurrence != null)
						{
							schedule.DaysInterval = xmlScheduleRecurrence.Value.ToInt32(0);
						}
					}
					else
					{
						xmlRecurrence = testRootNode.Element("WeeklyRecurrence");
						if (xmlRecurrence != null)
						{
							schedule.RecurrenceType = (int)RecurrenceTypeEnum.Weekly;
							var xmlScheduleRecurrence = xmlRecurrence.Element("WeeksInterval");
							if (xmlScheduleRecurrence != null)
							{
								schedule.WeeksInterval = xmlScheduleRecurrence.Value.ToInt32(0);
							}
							xmlScheduleRecurrence = xmlRecurrence.Element("DaysOfWeek");
							if (xmlScheduleRecurrence != null)
							{
								var xmlScheduleRecurrenceDays = from item in xmlScheduleRecurrence.Descendants()
																where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																select item.Name.ToString();
								// Builds the day bitmask from Sunday 1 up to Saturday 64, the
								// layout that ConvertScheduleItemToMatchData and
								// ComposeDescription read back; Monday and Friday give 2 | 32 =
								// 34.
								int days = 0;
								foreach (var scheduleRecurrenceDay in xmlScheduleRecurrenceDays)
								{
									switch (scheduleRecurrenceDay.ToLower())
									{
										case "sunday":
											days = 1;
											break;
										case "monday":
											days |= 2;
											break;
										case "tuesday":
											days |= 4;
											break;
										case "wednesday":
											days |= 8;
											break;
										case "thursday":
											days |= 16;
											break;
										case "friday":
											days |= 32;
											break;
										case "saturday":
											days |= 64;
											break;
										default:
											break;
									}
								}
								schedule.DaysOfWeek = days;
							}
						}
						else
						{
							xmlRecurrence = testRootNode.Element("MonthlyDOWRecurrence");
							if (xmlRecurrence != null)
							{
								//MonthlyDOWRecurrence
								schedule.RecurrenceType = (int)RecurrenceTypeEnum.MonthlyOnWeek;
								var xmlScheduleRecurrence = xmlRecurrence.Element("WhichWeek");
								if (xmlScheduleRecurrence != null)
								{
									switch (xmlScheduleRecurrence.Value.ToLower())
									{
										case "firstweek":
											// WhichWeek texts map to 1 through 5, with the last
											// week as 5. ConvertScheduleItemToMatchData subtracts
											// 1 from MonthlyWeek to index its week names, and
											// ComposeDescription switches on the same five
											// numbers.
											schedule.MonthlyWeek = 1;
											break;
										case "secondweek":
											schedule.MonthlyWeek = 2;
											break;
										case "thirdweek":
											schedule.MonthlyWeek = 3;
											break;
										case "fourthweek":
											schedule.MonthlyWeek = 4;
											break;
										case "lastweek":
											schedule.MonthlyWeek = 5;
											break;
										default:
											break;
									}
								}
								xmlScheduleRecurrence = xmlRecurrence.Element("DaysOfWeek");
								if (xmlScheduleRecurrence != null)
								{
									var xmlScheduleRecurrenceDays = from item in xmlScheduleRecurrence.Descendants()
																	where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																	select item.Name.ToString();
									int days = 0;
									foreach (var scheduleRecurrenceDay in xmlScheduleRecurrenceDays)
									{
										switch (scheduleRecurrenceDay.ToLower())
										{
											case "sunday":
												days = 1;
												break;
											case "monday":
												days |= 2;
												break;
											case "tuesday":
												days |= 4;
												break;
											case "wednesday":
												days |= 8;
												break;
											case "thursday":
												days |= 16;
												break;
											case "friday":
												days |= 32;
												break;
											case "saturday":
												days |= 64;
												break;
											default:
												break;
										}
									}
									schedule.DaysOfWeek = days;
								}
								xmlScheduleRecurrence = xmlRecurrence.Element("MonthsOfYear");
								if (xmlScheduleRecurrence != null)
								{
									var xmlScheduleRecurrenceMonths = from item in xmlScheduleRecurrence.Descendants()
																	  where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																	  select item.Name.ToString();
									// Builds the month bitmask from January 1 up to December 2048,
									// one bit per month; all twelve months give 4095.
									int months = 0;
									foreach (var scheduleRecurrenceMonth in xmlScheduleRecurrenceMonths)
									{
										switch (scheduleRecurrenceMonth.ToLower())
										{
											case "january":
												months = 1;
												break;
											case "february":
												months |= 2;
												break;
											case "march":
												months |= 4;
												break;
											case "april":
												months |= 8;
												break;
											case "may":
												months |= 16;
												break;
											case "june":
												months |= 32;
												break;
											case "july":
												months |= 64;
												break;
											case "august":
												months |= 128;
												break;
											case "september":
												months |= 256;
												break;
											case "october":
												months |= 512;
												break;
											case "november":
												months |= 1024;
												break;
											case "december":
												months |= 2048;
												break;
											default:
												break;
										}
									}
									schedule.Month = months;
								}
							}
							else
							{
								xmlRecurrence = testRootNode.Element("MonthlyRecurrence");
								if (xmlRecurrence != null)
								{
									//MonthlyRecurrence
									schedule.RecurrenceType = (int)RecurrenceTypeEnum.MonthlyOnDays;
									var xmlScheduleRecurrence = xmlRecurrence.Element("Days");
									if (xmlScheduleRecurrence != null)
									{
										// The Days text becomes a day-of-month bitmask through
										// ParseCalendarDays(string); for example, 1-3,5 becomes
										// 23, which sets bits 0, 1, 2 and 4.
										schedule.DaysOfMonth = ParseCalendarDays(xmlScheduleRecurrence.Value);
									}
									xmlScheduleRecurrence = xmlRecurrence.Element("MonthsOfYear");
									if (xmlScheduleRecurrence != null)
									{
										var xmlScheduleRecurrenceMonths = from item in xmlScheduleRecurrence.Descendants()
																		  where string.Equals(item.Value, "true", StringComparison.OrdinalIgnoreCase)
																		  select item.Name.ToString();
										int months = 0;
										foreach (var scheduleRecurrenceMonth in xmlScheduleRecurrenceMonths)
										{
											switch (scheduleRecurrenceMonth.ToLower())
											{
												case "january":
													months = 1;
													break;
												case "february":
													months |= 2;
													break;
												case "march":
													months |= 4;
													break;
												case "april":
													months |= 8;
													break;
												case "may":
													months |= 16;
													break;
												case "june":
													months |= 32;
													break;
												case "july":
													months |= 64;
													break;
												case "august":
													months |= 128;
													break;
												case "september":
													months |= 256;
													break;
												case "october":
													months |= 512;
													break;
												case "november":
													months |= 1024;
													break;
												case "december":
													months |= 2048;
													break;
												default:
													break;
											}
										}
										schedule.Month = months;
									}
								}
								else
								{
									//no recurrence, run once
									schedule.RecurrenceType = (int)RecurrenceTypeEnum.Once;
								}
							}
						}
					}
				}
				return result;
			}
			return null;
		}
		/// <summary>
		/// Writes the wrapped schedule as ScheduleDefinition XML text, in the element layout
		/// ConvertMatchDataToScheduleItem reads, so both types share one text form. It returns an
		/// empty string for a null item, an item with nothing wrapped, or a report-service Schedule
		/// without a Definition. Only true day and month flags are written, which matches the
		/// reader's test for text equal to true.
		/// </summary>
		public static string ConvertScheduleItemToMatchData(ScheduleItem scheduleItem)
		{
			if (scheduleItem == null || scheduleItem.Instance == null)
			{
				return string.Empty;
			}
			if (scheduleItem.Instance is SilverlightSSRS.ReportService.Schedule)
			{
				var schedule = scheduleItem.Instance as SilverlightSSRS.ReportService.Schedule;
				if (schedule == null)
				{
					return string.Empty;
				}
				// Without a Definition there is nothing to write, so an empty string is returned
				// rather than a bare root element.
				var scheduleDefinition = schedule.Definition;
				if (scheduleDefinition == null)
				{
					return string.Empty;
				}
				var result = new StringBuilder();
				result.Append("<ScheduleDefinition>");
				// The invariant culture and fixed pattern keep the text independent of the user's
				// culture, so the reader's DateTime.Parse gets back the same value down to
				// milliseconds.
				result.AppendFormat("<StartDateTime>{0}</StartDateTime>", scheduleDefinition.StartDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				// EndDate is written only when it is flagged as specified, so the reader's
				// presence test restores the same flag.
				if (scheduleDefinition.EndDateSpecified)
				{
					result.AppendFormat("<EndDate>{0}</EndDate>", scheduleDefinition.EndDate.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				// A null Item matches none of these branches. The result then holds only the
				// dates, which the reader turns back into no recurrence.
				if (scheduleDefinition.Item is SilverlightSSRS.ReportService.MinuteRecurrence)
				{
					var minuteRecurrence = scheduleDefinition.Item as SilverlightSSRS.ReportService.MinuteRecurrence;
					result.Append("<MinuteRecurrence>");
					result.AppendFormat("<MinutesInterval>{0}</MinutesInterval>", minuteRecurrence.MinutesInterval);
					result.Append("</MinuteRecurrence>");
				}
				else if (scheduleDefinition.Item is SilverlightSSRS.ReportService.DailyRecurrence)
				{
					var dailyRecurrence = scheduleDefinition.Item as SilverlightSSRS.ReportService.DailyRecurrence;
					result.Append("<DailyRecurrence>");
					result.AppendFormat("<DaysInterval>{0}</DaysInterval>", dailyRecurrence.DaysInterval);
					result.Append("</DailyRecurrence>");
				}
				else if (scheduleDefinition.Item is SilverlightSSRS.ReportService.WeeklyRecurrence)
				{
					var weeklyRecurrence = scheduleDefinition.Item as SilverlightSSRS.ReportService.WeeklyRecurrence;
					result.Append("<WeeklyRecurrence>");
					result.AppendFormat("<WeeksInterval>{0}</WeeksInterval>", weeklyRecurrence.WeeksInterval);
					// The DaysOfWeek wrapper is written even when no day is set, giving an empty
					// element that the reader accepts.
					result.Append("<DaysOfWeek>");
					if (weeklyRecurrence.DaysOfWeek.Sunday)
					{
						result.Append("<Sunday>true</Sunday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Monday)
					{
						result.Append("<Monday>true</Monday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Tuesday)
					{
						result.Append("<Tuesday>true</Tuesday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Wednesday)
					{
						result.Append("<Wednesday>true</Wednesday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Thursday)
					{
						result.Append("<Thursday>true</Thursday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Friday)
					{
						result.Append("<Friday>true</Friday>");
					}
					if (weeklyRecurrence.DaysOfWeek.Saturday)
					{
						result.Append("<Saturday>true</Saturday>");
					}
					result.Append("</DaysOfWeek>");
					result.Append("</WeeklyRecurrence>");
				}
				else if (scheduleDefinition.Item is SilverlightSSRS.ReportService.MonthlyDOWRecurrence)
				{
					var monthlyDayOfWeekRecurrence = scheduleDefinition.Item as SilverlightSSRS.ReportService.MonthlyDOWRecurrence;
					result.Append("<MonthlyDOWRecurrence>");
					// Indexing relies on the WhichWeek enum running from FirstWeek as 0 to
					// LastWeek as 4. The texts match the lowercase cases the reader switches on.
					var whichWeek = new[] { "FirstWeek", "SecondWeek", "ThirdWeek", "FourthWeek", "LastWeek" };
					result.AppendFormat("<WhichWeek>{0}</WhichWeek>", whichWeek[(int)monthlyDayOfWeekRecurrence.WhichWeek]);
					result.Append("<DaysOfWeek>");
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Sunday)
					{
						result.Append("<Sunday>true</Sunday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Monday)
					{
						result.Append("<Monday>true</Monday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Tuesday)
					{
						result.Append("<Tuesday>true</Tuesday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Wednesday)
					{
						result.Append("<Wednesday>true</Wednesday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Thursday)
					{
						result.Append("<Thursday>true</Thursday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Friday)
					{
						result.Append("<Friday>true</Friday>");
					}
					if (monthlyDayOfWeekRecurrence.DaysOfWeek.Saturday)
					{
						result.Append("<Saturday>true</Saturday>");
					}
					result.Append("</DaysOfWeek>");
					result.Append("<MonthsOfYear>");
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.January)
					{
						result.Append("<January>true</January>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.February)
					{
						result.Append("<February>true</February>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.March)
					{
						result.Append("<March>true</March>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.April)
					{
						result.Append("<April>true</April>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.May)
					{
						result.Append("<May>true</May>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.June)
					{
						result.Append("<June>true</June>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.July)
					{
						result.Append("<July>true</July>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.August)
					{
						result.Append("<August>true</August>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.September)
					{
						result.Append("<September>true</September>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.October)
					{
						result.Append("<October>true</October>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.November)
					{
						result.Append("<November>true</November>");
					}
					if (monthlyDayOfWeekRecurrence.MonthsOfYear.December)
					{
						result.Append("<December>true</December>");
					}
					result.Append("</MonthsOfYear>");
					result.Append("</MonthlyDOWRecurrence>");
				}
				else if (scheduleDefinition.Item is SilverlightSSRS.ReportService.MonthlyRecurrence)
				{
					var monthlyRecurrence = scheduleDefinition.Item as SilverlightSSRS.ReportService.MonthlyRecurrence;
					result.Append("<MonthlyRecurrence>");

					// Days is already range text for this type, so it is written unchanged.
					result.AppendFormat("<Days>{0}</Days>", monthlyRecurrence.Days);

					result.Append("<MonthsOfYear>");
					if (monthlyRecurrence.MonthsOfYear.January)
					{
						result.Append("<January>true</January>");
					}
					if (monthlyRecurrence.MonthsOfYear.February)
					{
						result.Append("<February>true</February>");
					}
					if (monthlyRecurrence.MonthsOfYear.March)
					{
						result.Append("<March>true</March>");
					}
					if (monthlyRecurrence.MonthsOfYear.April)
					{
						result.Append("<April>true</April>");
					}
					if (monthlyRecurrence.MonthsOfYear.May)
					{
						result.Append("<May>true</May>");
					}
					if (monthlyRecurrence.MonthsOfYear.June)
					{
						result.Append("<June>true</June>");
					}
					if (monthlyRecurrence.MonthsOfYear.July)
					{
						result.Append("<July>true</July>");
					}
					if (monthlyRecurrence.MonthsOfYear.August)
					{
						result.Append("<August>true</August>");
					}
					if (monthlyRecurrence.MonthsOfYear.September)
					{
						result.Append("<September>true</September>");
					}
					if (monthlyRecurrence.MonthsOfYear.October)
					{
						result.Append("<October>true</October>");
					}
					if (monthlyRecurrence.MonthsOfYear.November)
					{
						result.Append("<November>true</November>");
					}
					if (monthlyRecurrence.MonthsOfYear.December)
					{
						result.Append("<December>true</December>");
					}
					result.Append("</MonthsOfYear>");
					result.Append("</MonthlyRecurrence>");
				}
				result.Append("</ScheduleDefinition>");
				return result.ToString();
			}
			else if (scheduleItem.Instance is SilverlightBI.EMailService.ScheduleEntity)
			{
				// The entity branch writes the same elements from integer fields and bitmasks
				// instead of typed recurrence objects.
				var schedule = scheduleItem.Instance as SilverlightBI.EMailService.ScheduleEntity;
				if (schedule == null)
				{
					return string.Empty;
				}
				var result = new StringBuilder();
				result.Append("<ScheduleDefinition>");
				result.AppendFormat("<StartDateTime>{0}</StartDateTime>", schedule.StartDate.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				// EndDate is nullable here; a null leaves the element out.
				if (schedule.EndDate != null)
				{
					result.AppendFormat("<EndDate>{0}</EndDate>", schedule.EndDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				}

				//minuteRecurrence
				if (schedule.RecurrenceType == (int)RecurrenceTypeEnum.Hourly)
				{
					result.Append("<MinuteRecurrence>");
					result.AppendFormat("<MinutesInterval>{0}</MinutesInterval>", schedule.MinutesInterval);
					result.Append("</MinuteRecurrence>");
				}
				//daylyRecurrence
				else if (schedule.RecurrenceType == (int)RecurrenceTypeEnum.Daily)
				{
					result.Append("<DailyRecurrence>");
					result.AppendFormat("<DaysInterval>{0}</DaysInterval>", schedule.DaysInterval);
					result.Append("</DailyRecurrence>");
				}
				//weeklyRecurrence
				else if (schedule.RecurrenceType == (int)RecurrenceTypeEnum.Weekly)
				{
					result.Append("<WeeklyRecurrence>");
					result.AppendFormat("<WeeksInterval>{0}</WeeksInterval>", schedule.WeeksInterval);
					result.Append("<DaysOfWeek>");

					// Each day bit is tested in the Sunday 1 to Saturday 64 layout; a mask of 34
					// writes Monday and Friday.
					if ((schedule.DaysOfWeek & 1) != 0)
					{
						result.Append("<Sunday>true</Sunday>");
					}
					if ((schedule.DaysOfWeek & 2) != 0)
					{
						result.Append("<Monday>true</Monday>");
					}
					if ((schedule.DaysOfWeek & 4) != 0)
					{
						result.Append("<Tuesday>true</Tuesday>");
					}
					if ((schedule.DaysOfWeek & 8) != 0)
					{
						result.Append("<Wednesday>true</Wednesday>");
					}
					if ((schedule.DaysOfWeek & 16) != 0)
					{
						result.Append("<Thursday>true</Thursday>");
					}
					if ((schedule.DaysOfWeek & 32) != 0)
					{
						result.Append("<Friday>true</Friday>");
					}
					if ((schedule.DaysOfWeek & 64) != 0)
					{
						result.Append("<Saturday>true</Saturday>");
					}
					result.Append("</DaysOfWeek>");
					result.Append("</WeeklyRecurrence>");
				}
				//MonthlyDOWRecurrence
				else if (schedule.RecurrenceType == (int)RecurrenceTypeEnum.MonthlyOnWeek)
				{
					result.Append("<MonthlyDOWRecurrence>");
					var whichWeek = new[] { "FirstWeek", "SecondWeek", "ThirdWeek", "FourthWeek", "LastWeek" };
					// MonthlyWeek holds 1 to 5, so subtracting 1 gives the array index; for
					// example, 5 writes LastWeek.
					result.AppendFormat("<WhichWeek>{0}</WhichWeek>", whichWeek[schedule.MonthlyWeek.Value - 1]);
					result.Append("<DaysOfWeek>");
					if ((schedule.DaysOfWeek & 1) != 0)
					{
						result.Append("<Sunday>true</Sunday>");
					}
					if ((schedule.DaysOfWeek & 2) != 0)
					{
						result.Append("<Monday>true</Monday>");
					}
					if ((schedule.DaysOfWeek & 4) != 0)
					{
						result.Append("<Tuesday>true</Tuesday>");
					}
					if ((schedule.DaysOfWeek & 8) != 0)
					{
						result.Append("<Wednesday>true</Wednesday>");
					}
					if ((schedule.DaysOfWeek & 16) != 0)
					{
						result.Append("<Thursday>true</Thursday>");
					}
					if ((schedule.DaysOfWeek & 32) != 0)
					{
						result.Append("<Friday>true</Friday>");
					}
					if ((schedule.DaysOfWeek & 64) != 0)
					{
						result.Append("<Saturday>true</Saturday>");
					}
					result.Append("</DaysOfWeek>");
					result.Append("<MonthsOfYear>");
					// Month bits run from January 1 to December 2048, matching the masks the
					// reader builds.
					if ((schedule.Month & 1) != 0)
					{
						result.Append("<January>true</January>");
					}
					if ((schedule.Month & 2) != 0)
					{
						result.Append("<February>true</February>");
					}
					if ((schedule.Month & 4) != 0)
					{
						result.Append("<March>true</March>");
					}
					if ((schedule.Month & 8) != 0)
					{
						result.Append("<April>true</April>");
					}
					if ((schedule.Month & 16) != 0)
					{
						result.Append("<May>true</May>");
					}
					if ((schedule.Month & 32) != 0)
					{
						result.Append("<June>true</June>");
					}
					if ((schedule.Month & 64) != 0)
					{
						result.Append("<July>true</July>");
					}
					if ((schedule.Month & 128) != 0)
					{
						result.Append("<August>true</August>");
					}
					if ((schedule.Month & 256) != 0)
					{
						result.Append("<September>true</September>");
					}
					if ((schedule.Month & 512) != 0)
					{
						result.Append("<October>true</October>");
					}
					if ((schedule.Month & 1024) != 0)
					{
						result.Append("<November>true</November>");
					}
					if ((schedule.Month & 2048) != 0)
					{
						result.Append("<December>true</December>");
					}
					result.Append("</MonthsOfYear>");
					result.Append("</MonthlyDOWRecurrence>");
				}
				//MonthlyRecurrence
				else if (schedule.RecurrenceType == (int)RecurrenceTypeEnum.MonthlyOnDays)
				{
					// DaysOfMonth is a bitmask, so ParseCalendarDays(int?) turns it back into
					// range text; for example, 23 becomes 1-3,5.
					result.Append("<MonthlyRecurrence>");

					//Parse int32 to 1,5,24-31
					result.AppendFormat("<Days>{0}</Days>", ParseCalendarDays(schedule.DaysOfMonth));

					result.Append("<MonthsOfYear>");
					if ((schedule.Month & 1) != 0)
					{
						result.Append("<January>true</January>");
					}
					if ((schedule.Month & 2) != 0)
					{
						result.Append("<February>true</February>");
					}
					if ((schedule.Month & 4) != 0)
					{
						result.Append("<March>true</March>");
					}
					if ((schedule.Month & 8) != 0)
					{
						result.Append("<April>true</April>");
					}
					if ((schedule.Month & 16) != 0)
					{
						result.Append("<May>true</May>");
					}
					if ((schedule.Month & 32) != 0)
					{
						result.Append("<June>true</June>");
					}
					if ((schedule.Month & 64) != 0)
					{
						result.Append("<July>true</July>");
					}
					if ((schedule.Month & 128) != 0)
					{
						result.Append("<August>true</August>");
					}
					if ((schedule.Month & 256) != 0)
					{
						result.Append("<September>true</September>");
					}
					if ((schedule.Month & 512) != 0)
					{
						result.Append("<October>true</October>");
					}
					if ((schedule.Month & 1024) != 0)
					{
						result.Append("<November>true</November>");
					}
					if ((schedule.Month & 2048) != 0)
					{
						result.Append("<December>true</December>");
					}
					result.Append("</MonthsOfYear>");
					result.Append("</MonthlyRecurrence>");
				}
				// A Once or other unmatched recurrence type writes no recurrence element, which
				// the reader maps back to Once.
				result.Append("</ScheduleDefinition>");
				return result.ToString();
			}
			return string.Empty;
		}		
		/// <summary>
		/// Builds an English summary of the start time, the recurrence and the start date for
		/// either wrapped type; Description calls it whenever no stored text applies. It returns an
		/// empty string for a null item, an item with nothing wrapped, a Schedule without a
		/// Definition, or an entity without a RecurrenceType. Times and dates use the current
		/// culture's short formats, while day and month abbreviations are English.
		/// </summary>
		public static string ComposeDescription(ScheduleItem scheduleItem)
		{
			if (scheduleItem == null || scheduleItem.Instance == null)
			{
				return string.Empty;
			}
			if (scheduleItem.Instance is SilverlightSSRS.ReportService.Schedule)
			{
				var schedule = scheduleItem.Instance as SilverlightSSRS.ReportService.Schedule;
				string result = "";
				if (schedule.Definition == null)
				{
					return string.Empty;
				}
				var scheduleDefinition = schedule.Definition;
				var recurrence = schedule.Definition.Item;
				if (recurrence == null)
				{
					// A null Item means a single run, described only by its time and date.
					result = "At " + scheduleDefinition.StartDateTime.ToShortTimeString()
						+ " on " + scheduleDefinition.StartDateTime.ToShortDateString();
				}
				else if (recurrence is SilverlightSSRS.ReportService.MinuteRecurrence)
				{
					var minutely = recurrence as SilverlightSSRS.ReportService.MinuteRecurrence;
					// Integer division and remainder split the interval; 90 minutes gives Every 1
					// hour(s) and 30 minute(s).
					result = "Every " + minutely.MinutesInterval / 60 + " hour(s) and " + minutely.MinutesInterval % 60 + " minute(s)";
					result += ", starting " + scheduleDefinition.StartDateTime.ToShortDateString()
						+ " at " + scheduleDefinition.StartDateTime.ToShortTimeString();
				}
				else if (recurrence is SilverlightSSRS.ReportService.DailyRecurrence)
				{
					var daily = recurrence as SilverlightSSRS.ReportService.DailyRecurrence;
					// An interval of 1 reads every day; an interval of 3 reads every 3 days.
					result = "At " + scheduleDefinition.StartDateTime.ToShortTimeString()
						+ (daily.DaysInterval == 1 ? " every day" : " every " + daily.DaysInterval + " days");
					result += ", starting " + scheduleDefinition.StartDateTime.ToShortDateString();
				}
				else if (recurrence is SilverlightSSRS.ReportService.WeeklyRecurrence)
				{
					var weekly = recurrence as SilverlightSSRS.ReportService.WeeklyRecurrence;
					result = "At " + scheduleDefinition.StartDateTime.ToShortTimeString() + " every ";
					if (weekly.DaysOfWeek.Sunday)
					{
						// Remove(3) keeps the first three letters of the DayOfWeek name, such as
						// Sun; each selected day adds its abbreviation plus a comma and a space.
						result += DayOfWeek.Sunday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Monday)
					{
						result += DayOfWeek.Monday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Tuesday)
					{
						result += DayOfWeek.Tuesday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Wednesday)
					{
						result += DayOfWeek.Wednesday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Thursday)
					{
						result += DayOfWeek.Thursday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Friday)
					{
						result += DayOfWeek.Friday.ToString().Remove(3) + ", ";
					}
					if (weekly.DaysOfWeek.Saturday)
					{
						result += DayOfWeek.Saturday.ToString().Remove(3) + ", ";
					}
					// Drops the separator after the last day, so Monday and Friday end as Mon,
					// Fri.
					result = result.Remove(result.Length - 2);
					result += weekly.WeeksInterval == 1 ? " of every week" : " of every " + weekly.WeeksInterval + " weeks";
					result += ", starting " + scheduleDefinition.StartDateTime.ToShortDateString();
				}
				else if (recurrence is SilverlightSSRS.ReportService.MonthlyDOWRecurrence)
				{
					var monthlyOnWeek = recurrence as SilverlightSSRS.ReportService.MonthlyDOWRecurrence;
					result = "At " + scheduleDefinition.StartDateTime.ToShortTimeString();
					// The week word is added only when WhichWeek is flagged as specified.
					if (monthlyOnWeek.WhichWeekSpecified)
					{
						result += " on the ";
						switch (monthlyOnWeek.WhichWeek)
						{
							case SilverlightSSRS.ReportService.WeekNumberEnum.FirstWeek:
								result += "first ";
								break;
							case SilverlightSSRS.ReportService.WeekNumberEnum.SecondWeek:
								result += "second ";
								break;
							case SilverlightSSRS.ReportService.WeekNumberEnum.ThirdWeek:
								result += "third ";
								break;
							case SilverlightSSRS.ReportService.WeekNumberEnum.FourthWeek:
								result += "fourth ";
								break;
							case SilverlightSSRS.ReportService.WeekNumberEnum.LastWeek:
								result += "last ";
								break;
							default:
								break;
						}
					}
					if (monthlyOnWeek.DaysOfWeek.Sunday)
					{
						result += DayOfWeek.Sunday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Monday)
					{
						result += DayOfWeek.Monday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Tuesday)
					{
						result += DayOfWeek.Tuesday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Wednesday)
					{
						result += DayOfWeek.Wednesday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Thursday)
					{
						result += DayOfWeek.Thursday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Friday)
					{
						result += DayOfWeek.Friday.ToString().Remove(3) + ", ";
					}
					if (monthlyOnWeek.DaysOfWeek.Saturday)
					{
						result += DayOfWeek.Saturday.ToString().Remove(3) + ", ";
					}
					result = result.Remove(result.Length - 2);
					result += " of ";
					// The abbreviations are fixed English texts, independent of the current
					// culture.
					var months = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
					if (monthlyOnWeek.MonthsOfYear.January)
					{
						result += months[0] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.February)
					{
						result += months[1] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.March)
					{
						result += months[2] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.April)
					{
						result += months[3] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.May)
					{
						result += months[4] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.June)
					{
						result += months[5] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.July)
					{
						result += months[6] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.August)
					{
						result += months[7] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.September)
					{
						result += months[8] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.October)
					{
						result += months[9] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.November)
					{
						result += months[10] + ", ";
					}
					if (monthlyOnWeek.MonthsOfYear.December)
					{
						result += months[11] + ", ";
					}
					result = result.Remove(result.Length - 2);
					// Once the trailing separator is gone, a full twelve-month list matches this
					// text exactly and is shortened to every month.
					result = result.Replace("Jan, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec", "every month");
					result += ", starting " + scheduleDefinition.StartDateTime.ToShortDateString();
				}
				else if (recurrence is SilverlightSSRS.ReportService.MonthlyRecurrence)
				{
					var monthly = recurrence as SilverlightSSRS.ReportService.MonthlyRecurrence;
					// Days is the report-service range text and is shown unchanged, for example on
					// day(s) 1-3,5 of Jan, Feb.
					result = "At " + scheduleDefinition.StartDateTime.ToShortTimeString() + " on day(s) " + monthly.Days + " of ";
					var months = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
					if (monthly.MonthsOfYear.January)
					{
						result += months[0] + ", ";
					}
					if (monthly.MonthsOfYear.February)
					{
						result += months[1] + ", ";
					}
					if (monthly.MonthsOfYear.March)
					{
						result += months[2] + ", ";
					}
					if (monthly.MonthsOfYear.April)
					{
						result += months[3] + ", ";
					}
					if (monthly.MonthsOfYear.May)
					{
						result += months[4] + ", ";
					}
					if (monthly.MonthsOfYear.June)
					{
						result += months[5] + ", ";
					}
					if (monthly.MonthsOfYear.July)
					{
						result += months[6] + ", ";
					}
					if (monthly.MonthsOfYear.August)
					{
						result += months[7] + ", ";
					}
					if (monthly.MonthsOfYear.September)
					{
						result += months[8] + ", ";
					}
					if (monthly.MonthsOfYear.October)
					{
						result += months[9] + ", ";
					}
					if (monthly.MonthsOfYear.November)
					{
						result += months[10] + ", ";
					}
					if (monthly.MonthsOfYear.December)
					{
						result += months[11] + ", ";
					}
					result = result.Remove(result.Length - 2);
					result = result.Replace("Jan, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec", "every month");
					result += ", starting " + scheduleDefinition.StartDateTime.ToShortDateString();
				}
				return result;
			}
			else if (scheduleItem.Instance is SilverlightBI.EMailService.ScheduleEntity)
			{
				var schedule = scheduleItem.Instance as SilverlightBI.EMailService.ScheduleEntity;
				string result = "";
				if (schedule.RecurrenceType == null)
				{
					return result;
				}
				// The integer type is cast to RecurrenceTypeEnum; a value that matches no case
				// leaves the result empty.
				switch ((RecurrenceTypeEnum)schedule.RecurrenceType.Value)
				{
					case RecurrenceTypeEnum.Once:
						result = "At " + schedule.StartDate.ToShortTimeString()
							+ " on " + schedule.StartDate.ToShortDateString();
						break;
					case RecurrenceTypeEnum.Hourly:
						// Uses the same split as the report-service branch; 150 minutes gives 2
						// hour(s) and 30 minute(s).
						result = "Every " + (schedule.MinutesInterval / 60) + " hour(s) and " + (schedule.MinutesInterval % 60).ToString() + " minute(s)";
						result += ", starting " + schedule.StartDate.ToShortDateString()
							+ " at " + schedule.StartDate.ToShortTimeString();
						break;
					case RecurrenceTypeEnum.Daily:
						result = "At " + schedule.StartDate.ToShortTimeString()
							+ (schedule.DaysInterval == 1 ? " every day" : " every " + schedule.DaysInterval + " days");
						result += ", starting " + schedule.StartDate.ToShortDateString();
						break;
					case RecurrenceTypeEnum.Weekly:
						var dw = schedule.DaysOfWeek.Value;

						// Turns the day bitmask into seven flag characters indexed by bit. The
						// binary text is read as a decimal number only so that ToString("0000000")
						// can pad it to seven digits. It is then reversed so that index 0 is bit
						// 0. For 3, meaning Sunday and Monday, binary 11 pads to 0000011 and
						// reverses to 1100000.
						var dayArray = int.Parse(Convert.ToString(dw, 2)).ToString("0000000").ToCharArray().AsEnumerable().Reverse().ToArray();
						result = "At " + schedule.StartDate.ToShortTimeString() + " every ";
						for (int i = 0; i < 7; i++)
						{
							if (dayArray[i].ToString() == "1")
							{
								// Index i equals the DayOfWeek value, Sunday 0 to Saturday 6,
								// because Sunday's bit is 1 and each later day doubles it.
								result += ((DayOfWeek)i).ToString().Remove(3) + ", ";
							}
						}
						result = result.Remove(result.Length - 2);
						result += schedule.WeeksInterval == 1 ? " of every week" : " of every " + schedule.WeeksInterval + " weeks";
						result += ", starting " + schedule.StartDate.ToShortDateString();
						break;
					case RecurrenceTypeEnum.MonthlyOnDays:
						var m = schedule.Month.Value;
						// Twelve binary digits read as decimal, such as 111111111111 for all
						// months, exceed the int range, so long.Parse is used here; the
						// seven-digit day text fits an int. Padding and reversal work as for the
						// days, so index 0 is January.
						var monthArrayDay = long.Parse(Convert.ToString(m, 2)).ToString("000000000000").ToCharArray().AsEnumerable().Reverse().ToArray();
						result = "At " + schedule.StartDate.ToShortTimeString() + " on day(s) " + ParseCalendarDays(schedule.DaysOfMonth) + " of ";
						// The parameterless DateTimeFormatInfo is culture-independent, so month
						// names come out in English whatever the user's culture is.
						var mformat = new DateTimeFormatInfo();
						for (int i = 0; i < 12; i++)
						{
							if (monthArrayDay[i].ToString() == "1")
							{
								// Names are cut to three letters; the length test leaves names of
								// three letters or fewer, such as May, untouched.
								result += (mformat.GetMonthName(i + 1).ToString().Length > 3 ? mformat.GetMonthName(i + 1).ToString().Remove(3) : mformat.GetMonthName(i + 1).ToString()) + ", ";
							}
						}
						// The search text includes the trailing separator, so a full year becomes
						// every month with nothing after it. The next line strips the final
						// separator only when that replacement did not happen.
						result = result.Replace("Jan, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec, ", "every month");
						result = result.Contains("every month") ? result : result.Remove(result.Length - 2);
						result += ", starting " + schedule.StartDate.ToShortDateString();
						break;
					case RecurrenceTypeEnum.MonthlyOnWeek:
						var m1 = schedule.Month.Value;
						var monthArrayDay1 = long.Parse(Convert.ToString(m1, 2)).ToString("000000000000").ToCharArray().AsEnumerable().Reverse().ToArray();
						var dw1 = schedule.DaysOfWeek.Value;
						var dayArray1 = int.Parse(Convert.ToString(dw1, 2)).ToString("0000000").ToCharArray().AsEnumerable().Reverse().ToArray();
						// MonthlyWeek 1 to 5 picks first through last; any other value, including
						// null, adds no week word.
						var monthlyWeek = schedule.MonthlyWeek;
						result = "At " + schedule.StartDate.ToShortTimeString() + " on the ";
						switch (monthlyWeek)
						{
							case 1:
								result += "first ";
								break;
							case 2:
								result += "second ";
								break;
							case 3:
								result += "third ";
								break;
							case 4:
								result += "fourth ";
								break;
							case 5:
								result += "last ";
								break;
							default:
								break;
						}
						for (int i = 0; i < 7; i++)
						{
							if (dayArray1[i].ToString() == "1")
							{
								result += ((DayOfWeek)i).ToString().Remove(3) + ", ";
							}

						}
						result = result.Remove(result.Length - 2);
						result += " of ";
						// Month names come from the culture-independent format info, the same way
						// as in the days-of-month case above.
						var mformat1 = new DateTimeFormatInfo();
						for (int i = 0; i < 12; i++)
						{
							if (monthArrayDay1[i].ToString() == "1")
							{
								result += (mformat1.GetMonthName(i + 1).ToString().Length > 3 ? mformat1.GetMonthName(i + 1).ToString().Remove(3) : mformat1.GetMonthName(i + 1).ToString()) + ", ";
							}
						}
						result = result.Replace("Jan, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec", "every month");
						result = result.Contains("every month") ? result : result.Remove(result.Length - 2);
						result += ", starting " + schedule.StartDate.ToShortDateString();
						break;
				}
				return result;
			}
			return string.Empty;
		}
		#endregion
		#endregion
		#region Internal Methods
		/// <summary>
		/// Turns a day-of-month bitmask, with bit 0 for day 1, into comma-separated text in which
		/// runs of consecutive days become ranges. For 23, binary 10111 reversed is 11101: days 1
		/// to 3 form one run and day 5 another, giving 1-3,5. Null gives an empty string.
		/// </summary>
		public static string ParseCalendarDays(int? daysInterval)
		{
			if (daysInterval == null)
			{
				return string.Empty;
			}
			// Reversing puts bit 0 at index 0, so index i stands for day i + 1; the Length and
			// indexer uses show that Reverse returns a string here.
			var reversedBinary = Convert.ToString(daysInterval.Value, 2).Reverse();
			var resultParts = new List<string>();
			var length = reversedBinary.Length;
			int i = 0;
			while (i < length)
			{
				// Skips the zeros before the next run of ones.
				while (i < length && reversedBinary[i] == '0')
				{
					i++;
				}
				int start = i;
				while (i < length && reversedBinary[i] == '1')
				{
					i++;
				}
				// Steps back so that i points at the last 1 of the run rather than at the
				// character after it.
				i--;
				// A run of one day is written as its number, and a longer run as first-last.
				if (start == i)
				{
					resultParts.Add(string.Format("{0}", i + 1));
				}
				else
				{
					resultParts.Add(string.Format("{0}-{1}", start + 1, i + 1));
				}
				// Moves past the run's last 1. For a positive mask the reversed text ends in a 1,
				// so the loop stops right after the last run.
				i++;
			}
			// Parts are joined with commas and no spaces, a form the string overload accepts back.
			var result = string.Join(",", resultParts);
			return result;
		}
		/// <summary>
		/// Turns day-of-month text such as 1-3,5 or 1;5;24-31 into a bitmask with bit 0 for day 1;
		/// for 1-3,5 the result is 23. Blank text gives null. Numbers above 31 and ranges whose
		/// start exceeds their end are skipped, and spaces around numbers, dashes and separators
		/// are allowed.
		/// </summary>
		public static int? ParseCalendarDays(string pattern)
		{
			if (string.IsNullOrWhiteSpace(pattern))
			{
				return null;
			}
			//reversed binary, right to left
			var result = new StringBuilder(new string('0', 32));
			// The first alternative matches a single number followed by a comma or semicolon; the
			// second matches a start-end range with an optional separator. At each position the
			// single-number form is tried first, and it fails for 1-3 because a dash follows the
			// 1.
			var parser = new Regex(@"([,;]?\s*(?<value>\d{1,2})\s*[,;])|([,;]?\s*(?<start>\d{1,2})\s*-\s*(?<end>\d{1,2})\s*[,;]?)");
			// The appended comma lets the last single number match the first alternative, which
			// needs a closing separator.
			pattern = pattern + ",";
			var matches = parser.Matches(pattern);
			foreach (Match match in matches)
			{
				// For a single day, the character at index value - 1 becomes 1.
				if (match.Groups["value"].Success)
				{
					int value;
					if (!int.TryParse(match.Groups["value"].Value, out value) || value < 0 || value > 31)
					{
						continue;
					}
					result[value - 1] = '1';
				}
				// A range sets every index from start - 1 to end - 1 inclusive; 1-3 sets indexes
				// 0, 1 and 2.
				if (match.Groups["start"].Success && match.Groups["end"].Success)
				{
					int start, end;
					if (int.TryParse(match.Groups["start"].Value, out start) && start >= 0 && start <= 31
						&& int.TryParse(match.Groups["end"].Value, out end) && end >= 0 && end <= 31 && start <= end)
					{
						for (int i = start; i <= end; i++)
						{
							result[i - 1] = '1';
						}
					}
				}
			}
			// The 32-character text has day 1 at index 0, so it is reversed before the base-2
			// conversion to put day 1 in the lowest bit. Day 31 lands on bit 30, so bit 31 stays
			// clear and the result is never negative.
			int resultInBinary = Convert.ToInt32(result.ToString().Reverse(), 2);
			return resultInBinary;
		}
		#endregion
		#endregion
	}
}
