/*
 * Runs the commands a user applies to a single tree item in the reports explorer, plus a few
 * static editor windows. Most server-backed commands follow one pattern: create a reports helper,
 * attach a completion handler, then start the asynchronous call. ProgressWindow is shown before
 * the call and hidden inside the handler, where errors are also reported. Commands that chain
 * several server calls run on a background task. They block on one TaskCompletionSource per step,
 * which that step's handler resolves, and a local bContinue flag written by the handlers stops the
 * chain after an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.XPath;
using TeltaTia;
using SilverlightBI.Controls;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightBI.Library.GZip;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;
using Task = System.Threading.Tasks.Task;

namespace SilverlightBI
{
	public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Asks for a target file first, then fetches the item's definition bytes and writes them
		/// to that file. When the item is flagged compressed and the bytes start with a GZip
		/// header, they are inflated first. Null items and folders return at once.
		/// </summary>
		private void exportItem(ReportTreeItem reportItem)
		{
			if (reportItem == null || reportItem.IsFolder) return;

			try
			{
				// save file to disk
				SaveFileDialog sfd = new SaveFileDialog();

				// File types depend on storage: report-server reports get an rdl filter, other
				// report-server items get a filter built from their own extension followed by All
				// files, and any other storage exports as xml.
				if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
				{
					if (reportItem.Type == ReportTreeItemType.ItemTypeReport)
					{
						sfd.DefaultExt = "rdl";
						sfd.Filter = "RDL files (*.rdl)|*.rdl";
						sfd.FilterIndex = 1;
					}
					else
					{
						sfd.DefaultExt = "*";
						// Example: Extension "pdf" gives "PDF (*.pdf)|*.pdf|All files (*.*)|*.*"
						// with FilterIndex 1 picking PDF; a blank extension leaves only the All
						// files filter.
						sfd.Filter = (string.IsNullOrWhiteSpace(reportItem.Extension) ? "" : string.Format(reportItem.Extension.ToUpper() + " (*.{0})|*.{0}|", reportItem.Extension)) + "All files (*.*)|*.*";
						sfd.FilterIndex = 1;
					}
				}
				else
				{
					sfd.DefaultExt = "xml";
					sfd.Filter = "XML files (*.xml)|*.xml";
					sfd.FilterIndex = 1;
				}

				sfd.DefaultFileName = reportItem.DisplayName;

				bool? b = sfd.ShowDialog();
				// A cancelled dialog returns false or null, and then nothing is fetched. sfd stays
				// captured by the completion handler, which opens the chosen file once the bytes
				// arrive.
				if (b.HasValue && b.Value)
				{
					ProgressWindow.Show();

					IReportsHelper h = ReportsHelper.CreateInstance();

					EventHandler<CompletedEventArgs> definitionCompleted = null;

					// A fetch error is shown and no file is written. A null or empty byte array
					// writes nothing and shows no message, though progress is still hidden by the
					// finally block.
					definitionCompleted = delegate(object s2, CompletedEventArgs e2)
					{
						if (e2.Error != null)
						{
							ProgressWindow.Hide();
							MessageWindow.ShowError(e2.Error, "Item Retrieval");
						}
						else
						{
							try
							{
								if (sfd == null) return;

								byte[] b1 = (byte[])e2.Result;
								if (b1 != null && b1.Length > 0)
								{
									// The using block closes the chosen file after the single
									// Write, whether or not inflating happened.
									using (Stream s = sfd.OpenFile())
									{
										// if the item is compressed, decompress it first
										if (reportItem.IsCompressed && reportItem != null && !reportItem.IsFolder)
										{
											try
											{
												// compressed by GZip first
												if (b1[0] == 31)
												{
													MemoryStream outBuffer1 = new MemoryStream();
													using (GZipInputStream ws1 = new GZipInputStream(new MemoryStream(b1)))
													{
														// Copies the inflated stream into outBuffer1 in
														// chunks of up to 32768 bytes until Read returns
														// zero or less.
														int count1 = 32768;
														byte[] buf1 = new byte[count1];
														while (true)
														{
															count1 = ws1.Read(buf1, 0, count1);
															if (count1 <= 0) break;
															outBuffer1.Write(buf1, 0, count1);
														}
													}
													// b1 is replaced only after the whole stream is
													// read. If inflating throws, the empty catch leaves
													// b1 holding the fetched bytes, and those are
													// written instead.
													b1 = outBuffer1.ToArray();
												}
											}
											catch { }
										}

										s.Write(b1, 0, b1.Length);
									}

									MessageWindow.ShowCompletion(TalteVo.Translate("rsReportExported", "The Item has been exported."), TalteVo.Translate("rsInformation", "Information"));
								}
							}
							catch (Exception ex)
							{
								ProgressWindow.Hide();
								MessageWindow.ShowError(ex);
							}
							finally
							{
								// Hides progress on every outcome of the write, including the
								// early return when sfd is null.
								ProgressWindow.Hide();
							}
						}
					};

					// The handler is attached before the fetch is started.
					h.GetReportDefinitionCompleted += definitionCompleted;

					h.GetReportDefinition(reportItem, null);
				}
			}
			catch (Exception ex)
			{
				ProgressWindow.Hide();
				MessageWindow.ShowError(ex);
			}
		}

		/// <summary>
		/// For a "web" item with a path, copies its fetched definition bytes to the clipboard as
		/// UTF-8 text. Otherwise it builds a link to the hosting page that reopens the item through
		/// a query parameter.
		/// </summary>
		private void copyLink(ReportTreeItem reportItem)
		{
			if (reportItem.Extension == "web" && !string.IsNullOrWhiteSpace(reportItem.Path))
			{
				IReportsHelper h = ReportsHelper.CreateInstance();

				ProgressWindow.Show();

				EventHandler<CompletedEventArgs> definitionCompleted = null;

				definitionCompleted = delegate(object s1, CompletedEventArgs e1)
				{
					try
					{
						ProgressWindow.Hide();

						if (e1.Error != null)
						{
							MessageWindow.ShowError(e1.Error, "Item Retrieval");
							return;
						}

						// The whole byte array is decoded, so the clipboard gets the content
						// exactly as stored, with no trimming.
						Clipboard.SetText(Encoding.UTF8.GetString((byte[])e1.Result, 0, ((byte[])e1.Result).Length));
					}
					catch (Exception ex)
					{
						MessageWindow.ShowError(ex, "Item Retrieve Completed");
					}
				};

				h.GetReportDefinitionCompleted += definitionCompleted;

				h.GetReportDefinition(reportItem, null);
			}
			else
			{
				// SQL Server storage identifies items by ID, and other storage by path; the chosen
				// value becomes the parameter value.
				string id = App.TheApp.IsSQLServerStorage ? ((object)reportItem.ID).ToString() : reportItem.Path;

				// HtmlPage.Document is only read in the browser, so nothing is copied out of
				// browser or when the item has no ID or path.
				if (!string.IsNullOrWhiteSpace(id) && !App.TheApp.IsRunningOutOfBrowser)
				{
					string url = System.Windows.Browser.HtmlPage.Document.DocumentUri.AbsoluteUri;
					string query = System.Windows.Browser.HtmlPage.Document.DocumentUri.Query;
					// Query includes its leading '?', so cutting its length off the absolute URI
					// leaves the page address without a query string, ready for a fresh '?' and
					// the new parameter.
					if (!string.IsNullOrWhiteSpace(query)) url = url.Substring(0, url.Length - query.Length);

					// Dashboards, by type or by a "dbr" extension, get DashboardID. Everything
					// else gets ReportID, prefixed with IsRSReport=1& for report-server reports.
					// The ID is URL-encoded in both cases.
					if (reportItem.Type == ReportTreeItemType.ItemTypeDashboard || reportItem.Extension != null && string.Equals(reportItem.Extension, "dbr"))
						Clipboard.SetText(url + "?DashboardID=" + System.Windows.Browser.HttpUtility.UrlEncode(id));
					else Clipboard.SetText(url + "?" + (reportItem.Type == ReportTreeItemType.ItemTypeReport ? "IsRSReport=1&" : "") + "ReportID=" + System.Windows.Browser.HttpUtility.UrlEncode(id));
				}
			}
		}

		/// <summary>
		/// Switches to view mode, then expands the tree along the item's ancestors from the root
		/// down and finally shows the item's viewer or requests its description.
		/// </summary>
		private void locateItem(ReportTreeItem reportItem)
		{
			setViewMode();

			List<ReportTreeItem> hierarchy = new List<ReportTreeItem>(); ;
			// Walking Parent upward and inserting at index 0 orders the list root first: for an
			// item under root/A/B it holds root, A, B. The item itself is not included.
			ReportTreeItem item = reportItem.Parent;
			while (item != null)
			{
				hierarchy.Insert(0, item);
				item = item.Parent;
			}

			ManualResetEvent evnt = new ManualResetEvent(false);

			BackgroundWorker wrkThread = new BackgroundWorker();
			// The worker only waits 500 ms off the UI thread; all tree work is marshalled back
			// through the dispatcher.
			wrkThread.DoWork += delegate(object s, DoWorkEventArgs e)
			{
				Thread.Sleep(500);

				Dispatcher.BeginInvoke(delegate()
				{
					IEnumerator<ReportTreeItem> iterator = UIHelper.CreateIterator<ReportTreeItem>(hierarchy);

					Action loadItem = null;

					// loadItem expands the next ancestor through ExpandTreeItem, which can move
					// iterator by ref. None means the path is finished. The item's viewer is then
					// taken from ctrlHtmlPanel, or its description is requested when there is no
					// viewer or the viewer is a text viewer for a compressed item. Continue with
					// an ancestor left steps on, and loadItem repeats only if Refresh is also set.
					loadItem = delegate()
					{
						FlagsDictionary flags = UIHelper.ExpandTreeItem(ctrlReportsTreeView, ref iterator, null);
						ReportTreeItem rti;
						if (flags == FlagsDictionary.None)
						{
							if (!ctrlHtmlPanel.Controls.TryGetValue(reportItem, out rti) || rti is TextReportTreeItem && reportItem.IsCompressed)
							{
								ctrlHtmlPanel_DescriptionRequired(ctrlReportsTreeView, new RoutedEventArgs());
							}
							else if (rti != null)
							{
								ctrlStackPanel.Children.Clear();
								ctrlStackPanel.Children.Add(rti);

								showReportItem(rti);
							}
						}
						else if (flags.HasFlag(FlagsDictionary.Continue) && iterator.MoveNext())
						{
							if (flags.HasFlag(FlagsDictionary.Refresh)) loadItem();
						}
					};
					Action expandHierarchy = null;

					Action loadDescriptions = null;

					Action syncViewers = null;

					// Builds description viewers for the item and syncs them between the tree and
					// the HTML panel before loadItem runs, so loadItem's panel lookup sees the
					// synced viewers.
					syncViewers = delegate()
					{
						UIHelper.CreateItemTreeDescriptionViewersFromDescription(reportItem, null);
						UIHelper.SyncTreeViewers(ctrlReportsTreeView, ctrlHtmlPanel);
						loadItem();
					};

					loadDescriptions = delegate()
					{
						// This waits on the task thread, not the UI thread. The event is set
						// before this task starts, and the viewers are then synced on the UI
						// thread.
						if (evnt != null) evnt.WaitOne();
						Dispatcher.BeginInvoke(syncViewers);
					};

					expandHierarchy = delegate()
					{
						// expandHierarchy runs inside the dispatcher callback, so this scheduler
						// puts the continuation on the UI thread.
						TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
						evnt.Set();

						Task.Factory.StartNew(loadDescriptions).ContinueWith(delegate(Task t)
						{
							evnt.Set();
						}, uiScheduler);
					};

					// An item with no parent gives an empty hierarchy; the first MoveNext fails
					// and nothing is expanded or shown.
					if (iterator.MoveNext()) expandHierarchy();
				});
			};

			wrkThread.RunWorkerAsync();
		}

		/// <summary>
		/// Saves a text report named "Defaults" under My Reports. Its content is the selected
		/// item's path encoded as UTF-8, with "xml" as its extension. The item from GetDefaultsItem
		/// is passed first.
		/// </summary>
		private void setAsDefaultReport(ReportTreeItem reportItem)
		{
			IReportsHelper h = ReportsHelper.CreateInstance();

			ProgressWindow.Show();

			EventHandler<CompletedEventArgs<ReportTreeItem>> saveReportCompleted = null;

			saveReportCompleted = delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
			{
				ProgressWindow.Hide();

				if (e1.Error != null)
				{
					MessageWindow.ShowError(e1.Error, "Set Report as Default");
					return;
				}

				MessageWindow.ShowCompletion(TalteVo.Translate("rsReportSaved", "The Report has been set as default."), "Set Report as Default");
			};

			h.SaveReportCompleted += saveReportCompleted;
			ReportTreeItem myReports = ReportsHelper.GetMyReportsItem();
			ReportTreeItem defaults = ReportsHelper.GetDefaultsItem();
			h.SaveReport(defaults, myReports, ReportClassEnum.Wpf, "Defaults", string.Empty, Encoding.UTF8.GetBytes(reportItem.Path), ReportTreeItemType.ItemTypeTextReport, true, true, false, "xml");
		}

		/// <summary>
		/// Deletes the existing Defaults item; when GetDefaultsItem finds none, nothing is called
		/// or shown.
		/// </summary>
		private void clearDefaultReport()
		{
			ReportTreeItem defaultsItem = ReportsHelper.GetDefaultsItem();

			if (defaultsItem != null)
			{
				ProgressWindow.Show();

				IReportsHelper h = ReportsHelper.CreateInstance();

				EventHandler<CompletedEventArgs<ReportTreeItem>> deleteItemCompleted = null;

				deleteItemCompleted = delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
				{
					ProgressWindow.Hide();

					if (e1.Error != null)
					{
						MessageWindow.ShowError(e1.Error, "Clear Default Report");
						return;
					}

					MessageWindow.ShowCompletion(TalteVo.Translate("rsDefaultReportCleared", "The Default Report has been cleared."), "Set Report as Default");
				};

				h.DeleteItemCompleted += deleteItemCompleted;

				h.DeleteItem(defaultsItem, true);
			}
		}

		/// <summary>
		/// Opens the shared schedules editor as an 800 by 600 dialog with OK and Cancel buttons.
		/// </summary>
		internal static void showSchedulesEditor()
		{
			SchedulesEditor ed = new SchedulesEditor();

			RadWindowEx dlg = ed.CreateWindow(TalteVo.Translate("rsSharedSchedules", "Shared Schedules"), "/SilverlightRSC;component/Images/schedule.png", 800, 600, RadWindowEx.SystemButtons.OkCancel);

			dlg.ShowDialog();
		}

		/// <summary>
		/// Without an item it opens the user's own subscriptions. With an item it opens that item's
		/// subscriptions in the given mode, with the item's display name in the title.
		/// </summary>
		internal static void showSubscriptionsEditor(ReportTreeItem reportItem = null, SubscriptionsEditorModeEnum mode = SubscriptionsEditorModeEnum.None)
		{
			RadWindowEx dlg =null;
			if (reportItem == null)
			{
				SubscriptionsEditor ed = new SubscriptionsEditor();

				dlg = ed.CreateWindow(TalteVo.Translate("rsMySubscriptions", "My Subscriptions"), "/SilverlightBI;component/Images/mysubscriptions.png", 900, 700, RadWindowEx.SystemButtons.OkCancel);
			}
			else
			{
				SubscriptionsEditor ed = new SubscriptionsEditor(reportItem, mode);
				dlg = ed.CreateWindow(string.Format("{0} '{1}'", TalteVo.Translate("rsSubscriptionsFor", "Subscriptions for"), reportItem.DisplayName), "/SilverlightRSC;component/Images/subscriptions.png", 900, 700, RadWindowEx.SystemButtons.OkCancel);
			}

			dlg.ShowDialog();
		}

		/// <summary>
		/// Opens the data source editor for one data source and one report; either may be null.
		/// </summary>
		internal static void showChangeDataSourcesEditor(ReportTreeItem dataSourceItem = null, ReportTreeItem reportItem = null)
		{
			ChangeDataSourcesEditor ed = new ChangeDataSourcesEditor(dataSourceItem, reportItem);

			RadWindowEx dlg = ed.CreateWindow(TalteVo.Translate("rsChangeDataSourceEditor", "Change DataSource Editor"), "/SilverlightRSC;component/Images/datasource.png", 900, 700, RadWindowEx.SystemButtons.OkCancel);

			dlg.ShowDialog();
		}

		/// <summary>
		/// Same window as the single-report overload, built for a sequence of reports.
		/// </summary>
		internal static void showChangeDataSourcesEditor(ReportTreeItem dataSourceItem = null, IEnumerable<ReportTreeItem> reportItems = null)
		{
			ChangeDataSourcesEditor ed = new ChangeDataSourcesEditor(dataSourceItem, reportItems);

			RadWindowEx dlg = ed.CreateWindow(TalteVo.Translate("rsChangeDataSourceEditor", "Change DataSource Editor"), "/SilverlightRSC;component/Images/datasource.png", 900, 700, RadWindowEx.SystemButtons.OkCancel);

			dlg.ShowDialog();
		}

		/// <summary>
		/// bShowItemRoles picks item-scope or system-scope roles. The editor's own close button
		/// closes the hosting window.
		/// </summary>
		private void showRolesEditor(bool bShowItemRoles)
		{
			RadWindowEx dlg = new RadWindowEx(TalteVo.Translate("rsRoles", "Roles"), "/SilverlightRSC;component/Images/roles.png", 900, 650, RadWindowEx.SystemButtons.OkCancel);

			RolesEditor ed = new RolesEditor(bShowItemRoles ? SecurityScopeEnum.Item : SecurityScopeEnum.System);
			ed.CloseButton.Click += delegate(object s1, RoutedEventArgs e1)
			{
				dlg.Close();
			};

			dlg.Content = ed;

			dlg.ShowDialog();
		}

		/// <summary>
		/// Item security opens non-modally and follows the tree: while it is open, each selection
		/// change retargets the editor to the newly selected item. System security opens as a
		/// dialog and does not track the selection.
		/// </summary>
		private void showSecurityEditor(ReportTreeItem reportItem, bool bShowItemSecurity)
		{
			RadWindowEx dlg = new RadWindowEx(bShowItemSecurity ? TalteVo.Translate("rsItemSecurityPolicies", "Item Security Policies") : TalteVo.Translate("rsSystemSecurityPolicies", "System Security Policies"), "/SilverlightRSC;component/Images/security.png", 900, 650, RadWindowEx.SystemButtons.OkCancel);

			SecurityEditor ed = new SecurityEditor(reportItem, bShowItemSecurity ? SecurityTypeEnum.Item : SecurityTypeEnum.System);
			ed.CloseButton.Click += delegate(object s1, RoutedEventArgs e1)
			{
				dlg.Close();
			};

			Telerik.Windows.Controls.SelectionChangedEventHandler handler = delegate(object s1, Telerik.Windows.Controls.SelectionChangedEventArgs e1)
			{
				ed.ReportItem = ctrlReportsTreeView.SelectedItem as ReportTreeItem;
			};
			// Subscribing and unsubscribing handler.Invoke create delegates over the same target
			// and method, which compare equal, so the removal in Closed detaches this
			// subscription.
			if (bShowItemSecurity) ctrlReportsTreeView.SelectionChanged += handler.Invoke;

			dlg.Content = ed;
			dlg.Closed += delegate(object s1, WindowClosedEventArgs e1)
			{
				if (bShowItemSecurity) ctrlReportsTreeView.SelectionChanged -= handler.Invoke;
			};

			if (bShowItemSecurity) dlg.Show(); else dlg.ShowDialog();
		}

		/// <summary>
		/// On a background task, finds or creates a Favorites folder under My Reports, creates a
		/// linked report to the item inside it, then lists that folder's children. Returns at once
		/// when the item or My Reports is null.
		/// </summary>
		private void addToFavorites(ReportTreeItem reportItem)
		{
			if (reportItem == null) return;

			ReportTreeItem myReports = ReportsHelper.GetMyReportsItem();
			ReportTreeItem favItem = null;
			if (myReports == null) return;

			ProgressWindow.Show();
			Task.Factory.StartNew(delegate
			{
				TaskCompletionSource<object> tcs = null;
				bool bContinue = true;

				// The folder is matched by display name ignoring case, so an existing "favorites"
				// folder is reused.
				favItem = myReports.FindChild(x => x.DisplayName.EqualsX("Favorites", StringComparison.OrdinalIgnoreCase));
				if (favItem == null)
				{
					tcs = new TaskCompletionSource<object>();

					Action createFavorites = null;

					createFavorites = delegate()
					{
						IReportsHelper h = ReportsHelper.CreateInstance();

						EventHandler<CompletedEventArgs<ReportTreeItem>> createFolderCompleted = null;

						createFolderCompleted = delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
						{
							if (e1.Error != null)
							{
								ProgressWindow.Hide();
								bContinue = false;
								MessageWindow.ShowError(e1.Error, "Add To Favorites");
							}
							else
							{
								favItem = myReports.FindChild(x => x.DisplayName.EqualsX("Favorites", StringComparison.OrdinalIgnoreCase));
							}

							tcs.TrySetResult(null);
						};

						h.CreateFolderCompleted += createFolderCompleted;

						h.CreateFolder(myReports, ReportClassEnum.Wpf, "Favorites", string.Empty, null);
					};
					Task.Factory.StartNew(createFavorites);

					// Blocks this task until the create-folder handler resolves tcs. The handler
					// re-reads My Reports for the new folder; if it is still missing, the null
					// check below ends the chain.
					tcs.Task.Wait();

					if (!bContinue) return;
				}

				if (favItem == null) return;

				// A fresh source is needed because the first one is already completed and could
				// not block again.
				tcs = new TaskCompletionSource<object>();

				Task.Factory.StartNew(delegate
				{
					ReportsHelperSSRS h = new ReportsHelperSSRS();

					EventHandler<CompletedEventArgs> createLinkedReportCompleted = null;

					createLinkedReportCompleted = delegate(object s1, CompletedEventArgs e1)
					{
						ProgressWindow.Hide();
						if (e1.Error != null)
						{
							bContinue = false;
							MessageWindow.ShowError(e1.Error, "Add To Favorites");
						}

						tcs.TrySetResult(null);
					};

					h.CreateLinkedReportCompleted += createLinkedReportCompleted;

					// The link takes the item's display name and is placed at the Favorites path,
					// pointing to the item's path.
					h.CreateLinkedReport(reportItem.DisplayName, favItem.Path, reportItem.Path, null);
				});

				tcs.Task.Wait();

				if (!bContinue) return;

				ReportsHelperSSRS h2 = new ReportsHelperSSRS();

				EventHandler<CompletedEventArgs<ReportTreeItem>> listChildrenCompleted = null;

				listChildrenCompleted = delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
				{
					ProgressWindow.Hide();

					if (e1.Error != null)
					{
						bContinue = false;
						MessageWindow.ShowError(e1.Error, "Add To Favorites");
					}
				};

				h2.ListChildrenCompleted += listChildrenCompleted;

				// Runs only after the link was created; its handler hides progress and shows any
				// error, and nothing follows it.
				h2.ListChildren(favItem);
			});
		}

		/// <summary>
		/// Prompts for a name, showing the source path read-only and the item's display name as the
		/// default, then creates the linked report in the item's own folder.
		/// </summary>
		private void createLinkedReport(ReportTreeItem reportItem)
		{
			if (reportItem == null) return;

			PromptWindow wnd = new PromptWindow(2, PromptWindow.LabelPositionEnum.Left);
			wnd.Header = TalteVo.Translate("rsNewLinkedReportName", "New Linked Report Name");

			TextBlock[] blocks = wnd.GetAllLabelControls();
			blocks[0].Text = TalteVo.Translate("rsSelectedReport", "Selected Report") + ":";
			blocks[1].Text = TalteVo.Translate("rsName", "Name") + ":";

			TextBox[] texts = wnd.GetAllTextControls();
			texts[0].IsReadOnly = true;
			texts[0].Text = reportItem.Path;
			texts[1].Text = reportItem.DisplayName;

			wnd.PreviewClosed += delegate(object s1, WindowPreviewClosedEventArgs e1)
			{
				// Only an OK close is intercepted. The close is cancelled and DialogResult reset,
				// so the window stays open while the name is checked and the server works. A blank
				// name keeps it open with a warning.
				if (wnd.DialogResult != true) return;

				wnd.DialogResult = null;
				e1.Cancel = true;

				string name = wnd.GetTextControl(1).Text.Trim();
				if (name.IsNullOrWhiteSpace())
				{
					MessageWindow.ShowWarning(TalteVo.Translate("rsEnterValidName", "Please, enter a valid name."));
					return;
				}

				ProgressWindow.Show();

				// Uses the same chain as addToFavorites. On a create error the method returns and
				// the prompt stays open. Otherwise the list handler closes the prompt with
				// DialogResult null, which the check above lets through.
				Task.Factory.StartNew(delegate
				{
					bool bContinue = true;

					TaskCompletionSource<object> tcs = null;
					tcs = new TaskCompletionSource<object>();
					Task.Factory.StartNew(delegate
					{
						ReportsHelperSSRS h2 = new ReportsHelperSSRS();

						EventHandler<CompletedEventArgs> createLinkedReportCompleted = null;

						createLinkedReportCompleted = delegate(object s2, CompletedEventArgs e2)
						{
							ProgressWindow.Hide();
							if (e2.Error != null)
							{
								bContinue = false;
								MessageWindow.ShowError(e2.Error, "Create Linked Report");
							}

							tcs.TrySetResult(null);
						};

						h2.CreateLinkedReportCompleted += createLinkedReportCompleted;

						// The link goes into reportItem.FolderPath, next to the source report.
						h2.CreateLinkedReport(name, reportItem.FolderPath, reportItem.Path, null);
					});

					tcs.Task.Wait();

					if (!bContinue) return;

					ProgressWindow.Show();

					ReportsHelperSSRS h = new ReportsHelperSSRS();

					EventHandler<CompletedEventArgs<ReportTreeItem>> listChildrenCompleted = null;

					listChildrenCompleted = delegate(object s2, CompletedEventArgs<ReportTreeItem> e2)
					{
						ProgressWindow.Hide();

						if (e2.Error != null)
						{
							bContinue = false;
							MessageWindow.ShowError(e2.Error, "Create Linked Report");
						}

						wnd.DialogResult = null;
						wnd.Close();
					};

					h.ListChildrenCompleted += listChildrenCompleted;

					h.ListChildren(reportItem.Parent);
				});
			};

			wnd.ShowDialog();
		}

		/// <summary>
		/// Shows the subscriptions that use the data source at the item's path in an information
		/// message. An empty path shows an invalid-path message instead, and a null item returns at
		/// once.
		/// </summary>
		private void listSubscriptionsUsingThisDatasource(ReportTreeItem datasourceItem)
		{
			if (datasourceItem == null) return;

			if (!string.IsNullOrWhiteSpace(datasourceItem.Path))
			{
				ProgressWindow.Show();

				ReportsHelperSSRS h = new ReportsHelperSSRS();

				EventHandler<CompletedEventArgs<ListSubscriptionsUsingDataSourceCompletedEventArgs>> listSubscriptionsCompleted = null;

				listSubscriptionsCompleted = delegate(object s, CompletedEventArgs<ListSubscriptionsUsingDataSourceCompletedEventArgs> e)
				{
					try
					{
						ProgressWindow.Hide();

						if (e.Error != null)
						{
							MessageWindow.ShowError(e.Error, "List Subscriptions");
							return;
						}

						// e.Result.Result holds the subscriptions, and UserState is read as a
						// string for the heading.
						List<Subscription> subs = e.Result.Result.ToList();

						StringBuilder sb1 = new StringBuilder(1000);
						sb1.Append(TalteVo.Translate("rsDatasource", "Datasource") + ": " + (string)e.UserState);
						sb1.Append("\n");
						sb1.Append(TalteVo.Translate("rsSubscriptionList", "Subscription List") + ":");

						// Each subscription adds its virtual path and, one tab deeper, its
						// description. An empty list adds a single not-found line.
						if (subs.Count > 0)
						{
							foreach (Subscription sub in subs)
								sb1.Append("\n\t" + sub.VirtualPath + " \n\t\t" + sub.Description);
						}
						else sb1.Append("\n\t" + TalteVo.Translate("rsNoSubscriptionsFound", "No Subscriptions Found"));

						MessageWindow.ShowInformation(sb1.ToString());
					}
					catch (Exception ex)
					{
						MessageWindow.ShowError(ex);
					}
				};

				h.ListSubscriptionsUsingDataSourceCompleted += listSubscriptionsCompleted;

				h.ListSubscriptionsUsingDataSource(datasourceItem.Path);
			}
			else MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
		}

		/// <summary>
		/// Shows the catalog items that depend on the item. Double-clicking a row finds the tree
		/// item with the same ID under the root and raises ItemDoubleClicked with it; rows with no
		/// matching tree item are ignored.
		/// </summary>
		private void listDependentItems(ReportTreeItem reportItem)
		{
			RadWindowEx dlg = ListDependentItems.CreateWindow(reportItem);
			ListDependentItems ed = dlg.Content as ListDependentItems;

			GenericEventHandler<CatalogItem> rowDoubleClicked = null;
			rowDoubleClicked = delegate(object s1, GenericEventArgs<CatalogItem> e1)
			{
				CatalogItem item = e1.Result;
				ReportTreeItem rti = ReportsHelper.RootItem.FindChild(x => x.ID == (ObjectID)item.ID);
				if (rti == null) return;

				if (ItemDoubleClicked != null) ItemDoubleClicked(this, ItemDoubleClicked.CreateEventArgs(rti));
			};
			ed.RowDoubleClicked += rowDoubleClicked;

			// The row handler is detached when the window starts closing, so the editor no longer
			// holds this explorer.
			dlg.PreviewClosed += delegate(object s1, WindowPreviewClosedEventArgs e1)
			{
				ed.RowDoubleClicked -= rowDoubleClicked;
			};

			dlg.ShowDialog();
		}
	}
}
