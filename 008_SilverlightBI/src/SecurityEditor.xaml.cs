/*
 * Shows and edits the group/user security policies, either system-wide or for one report item, and
 * writes changes back through `IReportsHelper` service calls. The constructor starts loading the
 * task and role lists; `Loaded` then fetches the policies into `lstUsers`. Selecting a policy
 * binds it to `grdSecurityDetails` and ticks the matching role checkboxes in `grdRoles`. Edit,
 * create, delete and inherit each change the policy list and send the whole array back to the
 * service, then reload it. The `Mode`/`Is*Mode` properties hold the editing state that
 * `CheckControlsAllowance` reads to enable or hide buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using System.ComponentModel;
using SilverlightSSRS.ReportService;
using TeltaTia;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using System.Collections;

namespace SilverlightBI
{
    public partial class SecurityEditor : UserControl, INotifyPropertyChanged
    {

        #region Variables
        /// <summary>
        /// Report item whose policies are shown; in System mode it is still needed, because
        /// `CheckControlsAllowance` reads its permission flags and disables updates when it is
        /// null.
        /// </summary>
        private ReportTreeItem _ReportItem;
        /// <summary>
        /// Starts true so the editor opens in browse mode, where `btnEdit` and `btnCreateNew` can
        /// be enabled.
        /// </summary>
        private bool _IsNoneMode = true;
        private SecurityEditorModeEnum _Mode;
        private bool _IsInEditMode;
        private bool _IsInCreateMode;

        /// <summary>
        /// Filled by the first two service calls in `LoadTasksAndRoles`; their indices are passed
        /// as dependencies to both role calls.
        /// </summary>
        Task[] SystemTasks;
        Task[] ItemTasks;
        /// <summary>
        /// Role lists for each scope; only the one that matches `SecurityType` is shown in
        /// `grdRoles`, and its rows' `DataContext` values are `RoleItem`s.
        /// </summary>
        ICollection<RoleItem> SystemRoles;
        ICollection<RoleItem> ItemRoles;
        #endregion Variables

        #region Constructor

        /// <summary>
        /// A null `reportItem` leaves `_ReportItem` null, which disables every update button and
        /// skips the item-policy load.
        /// </summary>
        public SecurityEditor(ReportTreeItem reportItem, SecurityTypeEnum securityType)
        {
            InitializeComponent();
            if (reportItem != null)
            {
                // Assigns the backing field directly rather than the `ReportItem` property, so no
                // policy load or mode reset happens here; policies are loaded from the `Loaded`
                // handler instead.
                _ReportItem = reportItem;
            }

            // Must be set before `LoadTasksAndRoles`, because the role callbacks decide from it
            // which role list goes into the grid.
            SecurityType = securityType;

            LoadTasksAndRoles();

            // Each caption is translated by key, with the current or literal text as the second
            // argument.
            lbGroupUserAlias.Text = TalteVo.Translate("rsGroupUserAlias", lbGroupUserAlias.Text);
            lbSelectRoles.Text = TalteVo.Translate("rsSelectRoles", lbSelectRoles.Text);

            grdRoles.Columns[1].Header = TalteVo.Translate("rsRole", "Role");
            grdRoles.Columns[2].Header = TalteVo.Translate("rsDescription", "Description");

            btnValidate.Content = TalteVo.Translate("rsValidate", (string)btnValidate.Content);
            btnEdit.Content = TalteVo.Translate("rsEdit", (string)btnEdit.Content);
            btnCreateNew.Content = TalteVo.Translate("rsAddUser", (string)btnCreateNew.Content);
            btnCancel.Content = TalteVo.Translate("rsCancel", (string)btnCancel.Content);
            btnSave.Content = TalteVo.Translate("rsSave", (string)btnSave.Content);
            btnRefresh.Content = TalteVo.Translate("rsRefresh", (string)btnRefresh.Content);
            btnDelete.Content = TalteVo.Translate("rsDelete", (string)btnDelete.Content);
            btnClose.Content = TalteVo.Translate("rsClose", (string)btnClose.Content);

            // Binds the XAML to this control's own properties, such as the mode flags; child
            // controls inherit this unless they are given their own `DataContext`.
            DataContext = this;

            Loaded += new RoutedEventHandler(SecurityEditor_Loaded);
            KeyDown += new KeyEventHandler(SecurityEditor_KeyDown);
        }

        #endregion Constructor

        #region Events

        void SecurityEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the visual tree exists, so the list and buttons it touches are available.
            LoadPolicies();
            CheckControlsAllowance();
        }

        void SecurityEditor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape only cancels while editing or creating; in browse mode the key is
                    // left unhandled and passes on.
                    if (IsEditMode || IsCreateMode)
                    {
                        e.Handled = true;
                        btnCancel_Click(btnCancel, new RoutedEventArgs());
                    }
                    break;

                case Key.Delete:
                    // Delete is forwarded in every mode; `btnDelete_Click` returns at once when
                    // nothing is selected and otherwise asks for confirmation before removing
                    // anything.
                    btnDelete_Click(btnDelete, new RoutedEventArgs());
                    break;
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Builds four service calls (system tasks, item tasks, system roles, item roles) and runs
        /// them through a `ServiceCallsManager`. The two role calls are added with the indices of
        /// both task calls.
        /// </summary>
        private void LoadTasksAndRoles()
        {
            ICollection<ServiceCallsManager.CallbackFunction> callBackList = new List<ServiceCallsManager.CallbackFunction>();
            ServiceCallsManager.CallbackFunction item;

            // List System Task
            item = (object s, ServiceCallsManager.ServiceCallsManagerEventArgs e) =>
            {
                // A fresh helper per call keeps each completed handler tied to one request only.
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListTasksCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                        {
                            // On error a warning is shown, but `e1.Result` is still stored, so the
                            // field may end up null.
                            MessageWindow.ShowWarning(e1.Error, "List System Tasks");
                        }

                        SystemTasks = e1.Result;
                    }
                    finally
                    {
                        // Set in `finally` so the manager is told this call has finished even when
                        // the handler fails.
                        e.Completed = true;
                    }
                };
                reportsHelper.ListTasks(SecurityScopeEnum.System);
            };
            callBackList.Add(item);

            // List Item Task
            item = (object s, ServiceCallsManager.ServiceCallsManagerEventArgs e) =>
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListTasksCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "List Item Tasks");
                        }

                        ItemTasks = e1.Result;
                    }
                    finally
                    {
                        e.Completed = true;
                    }
                };
                reportsHelper.ListTasks(SecurityScopeEnum.Item);
            };
            callBackList.Add(item);

            // List System Roles
            item = (object s, ServiceCallsManager.ServiceCallsManagerEventArgs e) =>
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListRolesCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "List System Roles");
                        }

                        SystemRoles = e1.Result;

                        // Only the role list for the current scope is bound; the other one is kept
                        // but not shown.
                        if (SecurityType == SecurityTypeEnum.System)
                        {
                            grdRoles.ItemsSource = SystemRoles;
                            // Forces the grid to build its rows now, so the row checkboxes exist
                            // before `FillControlsFromPolicy` looks for them.
                            grdRoles.UpdateLayout();

                            // The policy list may have arrived before the roles; re-applying the
                            // selected policy ticks its roles on the rows just created.
                            if (lstUsers.SelectedItem != null)
                                FillControlsFromPolicy(lstUsers.SelectedItem as Policy);
                        }
                    }
                    finally
                    {
                        e.Completed = true;
                    }
                };
                reportsHelper.ListRoles(SecurityScopeEnum.System);
            };
            callBackList.Add(item);

            // List Item Roles
            item = (object s, ServiceCallsManager.ServiceCallsManagerEventArgs e) =>
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListRolesCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "List Item Roles");
                        }

                        ItemRoles = e1.Result;

                        if (SecurityType == SecurityTypeEnum.Report)
                        {
                            grdRoles.ItemsSource = ItemRoles;
                            grdRoles.UpdateLayout();

                            if (lstUsers.SelectedItem != null)
                                FillControlsFromPolicy(lstUsers.SelectedItem as Policy);
                        }
                    }
                    finally
                    {
                        e.Completed = true;
                    }
                };
                reportsHelper.ListRoles(SecurityScopeEnum.Item);
            };
            callBackList.Add(item);

            ServiceCallsManager Manager = new ServiceCallsManager();
            // `Add` returns an index, which is later used to name these calls as dependencies of
            // the role calls.
            int taskCallBackIndex = Manager.Add(callBackList.ElementAt(0), ServiceCallsManager.CallType.Asynch, true);
            int itemTaskCallBackIndex = Manager.Add(callBackList.ElementAt(1), ServiceCallsManager.CallType.Asynch, true);

            // Both role calls receive the two task-call indices as their dependency list.
            Manager.Add(callBackList.ElementAt(2), ServiceCallsManager.CallType.Asynch, true, new[] { taskCallBackIndex, itemTaskCallBackIndex });
            Manager.Add(callBackList.ElementAt(3), ServiceCallsManager.CallType.Asynch, true, new[] { taskCallBackIndex, itemTaskCallBackIndex });

            Manager.Completed += delegate { };
            Manager.Start();
        }

        private void LoadPolicies()
        {
            LoadPolicies(null);
        }

        /// <summary>
        /// Reloads the policies for the current scope and reselects `userToSelect` by
        /// `GroupUserName`, or the first row when that name is null, empty or no longer present.
        /// With another `SecurityType`, or in Report mode with no `ReportItem`, nothing is loaded.
        /// </summary>
        private void LoadPolicies(string userToSelect)
        {
            var helper = ReportsHelper.CreateInstance();

            if (SecurityType == SecurityTypeEnum.System)
            {
                // The matching `SetProgress(false)` runs first thing in the completion handler,
                // whether or not the call failed.
                SetProgress(true);
                helper.GetSystemPoliciesCompleted += (s1, e1) =>
                    {
                        SetProgress(false);

                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Get System Polices");
                        }

                        // Rows are sorted by `GroupUserName`; a null result clears the list.
                        lstUsers.ItemsSource = e1.Result == null ? null : e1.Result.OrderBy(p => p.GroupUserName).ToArray();

                        if ((e1.Result != null) &&
                            (e1.Result.Length > 0))
                        {
                            if (userToSelect.IsNotNullNorEmpty())
                            {
                                // The search runs over the unsorted result; `FirstOrDefault` gives
                                // null when no name matches, which then falls back to index 0.
                                lstUsers.SelectedItem = e1.Result.FirstOrDefault(x => x.GroupUserName == userToSelect);
                            }

                            if (lstUsers.SelectedItem == null)
                            {
                                lstUsers.SelectedIndex = 0;
                            }
                        }
                    };
                helper.GetSystemPolicies();
            }
            else if (SecurityType == SecurityTypeEnum.Report)
            {
                if (ReportItem != null)
                {
                    SetProgress(true);
                    helper.GetItemPoliciesCompleted += (s1, e1) =>
                        {
                            SetProgress(false);

                            if (e1.Error != null)
                            {
                                MessageWindow.ShowWarning(e1.Error, "Get Item Polices");
                            }

                            var policies = e1.Result;

                            // The whole `ItemPolicies` object is kept as the list's `DataContext`;
                            // `CheckControlsAllowance` reads its `InheritParent` flag from there.
                            // In System mode this is never set, so that cast yields null and the
                            // inherit panel stays hidden.
                            lstUsers.DataContext = policies;
                            lstUsers.ItemsSource = policies == null ? null : policies.Policies.OrderBy(p => p.GroupUserName).ToArray();

                            if ((policies != null) &&
                                (policies.Policies.Length > 0))
                            {
                                if (userToSelect.IsNotNullNorEmpty())
                                {
                                    lstUsers.SelectedItem = policies.Policies.FirstOrDefault(x => x.GroupUserName == userToSelect);
                                }

                                if (lstUsers.SelectedItem == null)
                                {
                                    lstUsers.SelectedIndex = 0;
                                }
                            }
                        };
                    helper.GetItemPolicies(ReportItem.Path);
                }
            }
        }

        /// <summary>
        /// An empty selection binds a blank `Policy`, so the details area and role checkboxes are
        /// cleared rather than left showing the previous row.
        /// </summary>
        private void lstUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Policy item = (sender as ListBox).SelectedItem as Policy;
            if (item == null)
                item = new Policy();

            grdSecurityDetails.DataContext = item;

            CheckControlsAllowance();
            FillControlsFromPolicy(item);
        }

        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            // Only unnamed CheckBoxes are changed, which leaves out any named CheckBox inside the
            // grid.
            grdRoles.GetVisualChildren<CheckBox>(true)
              .Where(x => String.IsNullOrEmpty(x.Name)).ToList()
              .ForEach(x => { x.IsChecked = true; });
        }

        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            grdRoles.GetVisualChildren<CheckBox>(true)
                .Where(x => String.IsNullOrEmpty(x.Name)).ToList()
                .ForEach(x => { x.IsChecked = false; });
        }

        /// <summary>
        /// Edits happen on the selected `Policy` object itself; it is also saved in `Tag` so Cancel
        /// can restore the selection.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            IsEditMode = true;
            grdSecurityDetails.DataContext = lstUsers.SelectedItem;
            // `Tag` holds the row to return to if the edit is cancelled.
            lstUsers.Tag = lstUsers.SelectedItem;

            CheckControlsAllowance();
        }

        private void btnCreateNew_Click(object sender, RoutedEventArgs e)
        {
            // Setting `IsCreateMode` goes through `Mode`, which also clears `IsNoneMode` and
            // `IsEditMode`.
            IsCreateMode = true;

            Policy item = lstUsers.SelectedItem as Policy;

            // Remembers the previous selection, possibly null, for `btnCancel_Click`.
            lstUsers.Tag = item;

            if (lstUsers.SelectedItem != null)
            {
                // The handler is detached while the selection is cleared; otherwise it would run
                // `CheckControlsAllowance` and `FillControlsFromPolicy` with a blank policy in
                // between.
                lstUsers.SelectionChanged -= lstUsers_SelectionChanged;
                lstUsers.SelectedItem = null;
                lstUsers.SelectionChanged += lstUsers_SelectionChanged;
            }

            // This blank `Policy` becomes the details `DataContext` through
            // `FillControlsFromPolicy`; Save fills it and appends it to the list.
            Policy newItem = new Policy();

            FillControlsFromPolicy(newItem);

            CheckControlsAllowance();

            tbGroupUserAlias.Focus();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Going back to None resets `Mode`, which in turn sets `IsEditMode` and `IsCreateMode`
            // to false.
            IsNoneMode = true;

            // select the previously selected item
            lstUsers.SelectedItem = lstUsers.Tag;

            // if Tag is not set then select theh first item
            if (lstUsers.SelectedItem == null)
            {
                // The list has no rows, so no selection change will fire; the controls are cleared
                // by hand instead.
                if (lstUsers.Items.Count > 0)
                {
                    lstUsers.SelectedIndex = 0;
                }
                else
                {
                    FillControlsFromPolicy(new Policy());
                }
            }

            Policy item = lstUsers.SelectedItem as Policy;

            // Reloads from the service so any in-place changes to the bound `Policy` objects are
            // replaced with the stored values, then reselects the same user.
            LoadPolicies(item != null ? item.GroupUserName : null);
            btnValidate.Visibility = Visibility.Collapsed;
            ctrlValidationSummary.Errors.Clear();

            CheckControlsAllowance();
        }

        /// <summary>
        /// Saves by sending the complete policy array rather than one policy. In edit mode the
        /// bound item is already an element of `lstUsers.ItemsSource`, so it is changed in place.
        /// In create mode it is appended: for example, 3 listed policies are sent as 4. The mode
        /// returns to None and the list reloads only when the update succeeds.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Policy item = grdSecurityDetails.DataContext as Policy;

            if (item == null)
                return;

            // Checks the inputs and copies the name (create mode only) and the ticked roles into
            // `item`; it stops here when validation fails.
            if (!FillPolicyFromControls(item))
                return;

            SetProgress(true);
            IReportsHelper helper = ReportsHelper.CreateInstance();

            Policy[] policies = lstUsers.ItemsSource as Policy[];
            if (IsCreateMode)
            {
                if (policies == null)
                {
                    policies = new Policy[0];
                }

                // `Array.Resize` copies into a new array, so the list's own `ItemsSource` array is
                // left unchanged until the reload.
                Array.Resize(ref policies, policies.Length + 1);
                policies[policies.Length - 1] = item;
            }

            // Captured before the async call so the reload can reselect the saved entry.
            string userToSelect = item.GroupUserName;

            if (SecurityType == SecurityTypeEnum.System)
            {
                helper.UpdateSystemPoliciesCompleted += (s1, e1) =>
                    {
                        SetProgress(false);

                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Update System Policies");
                        }
                        else
                        {
                            IsNoneMode = true;
                            LoadPolicies(userToSelect);
                        }
                    };
                helper.UpdateSystemPolicies(policies);
            }
            else if (SecurityType == SecurityTypeEnum.Report)
            {
                helper.UpdateItemPoliciesCompleted += (s1, e1) =>
                    {
                        SetProgress(false);

                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Update Policies");
                        }
                        else
                        {
                            IsNoneMode = true;
                            LoadPolicies(userToSelect);
                        }
                    };
                helper.UpdateItemPolicies(ReportItem.Path, policies);
            }

            // Runs straight after the request is sent, before any reply, so the buttons still
            // reflect the current mode; they are refreshed again through the reload.
            CheckControlsAllowance();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // An empty name makes `LoadPolicies` select the first row when nothing was selected.
            string userToSelect = string.Empty;

            Policy item = lstUsers.SelectedItem as Policy;
            if (item != null)
                userToSelect = item.GroupUserName;

            LoadPolicies(userToSelect);
        }

        /// <summary>
        /// Works out the row to select after deletion, asks for confirmation, then sends the list
        /// without the selected policy. The neighbour is the next row, or the previous one if the
        /// deleted row is last. For example, with 3 rows, deleting index 2 selects index 1 and
        /// deleting index 0 selects index 1. With a single row the index becomes -1, so the name
        /// stays empty.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Policy policyItem = lstUsers.SelectedItem as Policy;
            if (policyItem == null)
            {
                return;
            }

            string userToSelect = string.Empty;

            // A copy of the displayed array, sorted by name, so positions match what the user
            // sees.
            List<Policy> policies = (lstUsers.ItemsSource as Policy[]).ToList();
            int selectedItemIndex = policies.IndexOf(policyItem);
            if (selectedItemIndex == policies.Count - 1)
                selectedItemIndex--;
            else selectedItemIndex++;

            if ((selectedItemIndex >= 0) &&
                (selectedItemIndex < policies.Count))
            {
                userToSelect = policies[selectedItemIndex].GroupUserName;
            }

            string message = TalteVo.Translate("rsConfirmDelete", "Do you want to proceed with deleting the selection?");

            MessageWindow.ShowQuestion(message, "Delete",
                                       MessageWindow.Buttons.OKCancel,
                                       MessageWindow.Images.Question,
                                       MessageWindow.DefaultButton.First,
                                       new string[] { "GreenButton", "RedButton" },
                                       button1Clicked: (s1, e1) =>
                                       {
                                           SetProgress(true);

                                           // Removes from the local copy only; the list on screen
                                           // is replaced by the reload after a successful update.
                                           policies.Remove(policyItem);

                                           IReportsHelper helper = ReportsHelper.CreateInstance();

                                           if (SecurityType == SecurityTypeEnum.System)
                                           {
                                               helper.UpdateSystemPoliciesCompleted += (s2, e2) =>
                                               {
                                                   SetProgress(false);

                                                   if (e2.Error != null)
                                                   {
                                                       MessageWindow.ShowWarning(e2.Error, "Update System Policies");
                                                   }
                                                   else
                                                   {
                                                       IsNoneMode = true;
                                                       LoadPolicies(userToSelect);
                                                   }
                                               };
                                               helper.UpdateSystemPolicies(policies.ToArray());
                                           }
                                           else if (SecurityType == SecurityTypeEnum.Report)
                                           {
                                               helper.UpdateItemPoliciesCompleted += (s2, e2) =>
                                               {
                                                   SetProgress(false);

                                                   if (e2.Error != null)
                                                   {
                                                       MessageWindow.ShowWarning(e2.Error, "Update Policies");
                                                   }
                                                   else
                                                   {
                                                       IsNoneMode = true;
                                                       LoadPolicies(userToSelect);
                                                   }
                                               };
                                               helper.UpdateItemPolicies(ReportItem.Path, policies.ToArray());
                                           }

                                           // Runs as soon as the request is sent, not when it
                                           // completes.
                                           CheckControlsAllowance();
                                       });
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Asks for confirmation, then tells the service to make `ReportItem` take its parent's
        /// security, and reloads. The selected policy is only needed to pick which user to reselect
        /// afterwards.
        /// </summary>
        private void btnInheritParent_Click(object sender, RoutedEventArgs e)
        {
            Policy policyItem = lstUsers.SelectedItem as Policy;

            if (policyItem == null)
            {
                return;
            }

            string userToSelect = policyItem.GroupUserName;

            string message = TalteVo.Translate("rsConfirmInheritParent", "The security settings that are defined for this item will be replaced by the security settings ot its parent. Do you want to continue?");

            MessageWindow.ShowQuestion(message, "Delete",
                                       MessageWindow.Buttons.YesNo,
                                       MessageWindow.Images.Question,
                                       MessageWindow.DefaultButton.First,
                                       new string[] { "GreenButton", "RedButton" },
                                       button1Clicked: (s1, e1) =>
                                       {
                                           SetProgress(true);

                                           IReportsHelper helper = ReportsHelper.CreateInstance();

                                           helper.InheritParentSecurityCompleted += (s2, e2) =>
                                           {
                                               SetProgress(false);

                                               if (e2.Error != null)
                                               {
                                                   MessageWindow.ShowWarning(e2.Error, "Update Policies");
                                               }
                                               else
                                               {
                                                   LoadPolicies(userToSelect);
                                               }
                                           };
                                           // Uses `ReportItem.Path`, so this only applies to item
                                           // security, where `stpInheritParent` is shown.
                                           helper.InheritParentSecurity(ReportItem.Path);
                                       });
        }

        /// <summary>
        /// Binds the policy to the details area and sets each role-row checkbox from the policy's
        /// roles, matched by `Name`. For example, if a policy has roles {A} and the rows are A and
        /// B, only row A is ticked. A null policy only clears the first CheckBox found in the grid.
        /// </summary>
        private void FillControlsFromPolicy(Policy policyItem)
        {
            grdSecurityDetails.DataContext = policyItem;

            if (policyItem == null)
            {
                CheckBox cb = grdRoles.GetFirstVisualChild<CheckBox>(true);
                if (cb != null) cb.IsChecked = false;

                return;
            }

            // The first CheckBox in the grid is reset before the row checkboxes are set
            // individually.
            CheckBox cball = grdRoles.GetFirstVisualChild<CheckBox>(true);
            if (cball != null) cball.IsChecked = false;

            var items = grdRoles
                .GetVisualChildren<CheckBox>(true)
                .Where(x => String.IsNullOrEmpty(x.Name)).ToList();

            // A row stays unticked when its `RoleItem` is null or when the policy has no `Roles`
            // array.
            items.ForEach(x => { x.IsChecked = ((RoleItem)x.DataContext != null) && (policyItem.Roles != null) && (policyItem.Roles.FirstOrDefault(y => y.Name == ((RoleItem)x.DataContext).Name) != null); });
        }

        /// <summary>
        /// Returns false without changing `policyItem` when it is null or validation fails.
        /// Otherwise it replaces `Roles` with the roles of every ticked row, in grid order.
        /// </summary>
        private bool FillPolicyFromControls(Policy policyItem)
        {
            if (policyItem == null)
            {
                return false;
            }

            if (!ValidateControlValues())
            {
                return false;
            }

            // The name is only taken from the text box for new policies; in edit mode the box is
            // read-only and the existing name is kept.
            if (IsCreateMode)
            {
                policyItem.GroupUserName = tbGroupUserAlias.Text.Trim();
            }

            List<CheckBox> cbColumn = grdRoles
                            .GetVisualChildren<CheckBox>(true)
                            .Where(x => String.IsNullOrEmpty(x.Name) && (x.IsChecked.Value == true)).ToList();

            policyItem.Roles = new Role[cbColumn.Count];
            for (int i = 0; i < cbColumn.Count; i++)
            {
                // Uses the `RoleItem`'s `Instance` cast to `Role`; a value of another type becomes
                // a null entry.
                policyItem.Roles[i] = ((RoleItem)(cbColumn[i].DataContext)).Instance as Role;
            }

            return true;
        }

        /// <summary>
        /// Recomputes which buttons and panels are enabled or visible from the current mode, the
        /// selection and the report item's permission flags. It re-queues itself on the UI thread
        /// when called from another thread.
        /// </summary>
        private void CheckControlsAllowance()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(CheckControlsAllowance), null);
                return;
            }

            Policy currentItem = this.grdSecurityDetails.DataContext as Policy;

            // System mode checks `CanUpdateSystemSecurityPolicies` and Report mode checks
            // `CanUpdateSecurityPolicies`; with no `ReportItem`, every update action is disabled.
            bool bAllowUpadate = (ReportItem != null) &&
                                 ((SecurityType == SecurityTypeEnum.System) ? ReportItem.CanUpdateSystemSecurityPolicies :
                                                                                    ReportItem.CanUpdateSecurityPolicies);

            // Delete does not depend on the mode, only on a selection and on permission.
            btnDelete.IsEnabled = lstUsers.SelectedItems.Count > 0 && bAllowUpadate;

            btnEdit.IsEnabled = IsNoneMode && lstUsers.SelectedItem != null && bAllowUpadate;
            btnCreateNew.IsEnabled = IsNoneMode && bAllowUpadate;
            // Cancel is hidden when the list is empty, even in edit or create mode.
            btnCancel.SetVisibility((IsEditMode || IsCreateMode) && (lstUsers.Items != null && lstUsers.Items.Count > 0));
            tbGroupUserAlias.IsEnabled = IsCreateMode || IsEditMode;
            // In edit mode the name is shown but cannot be changed; it can only be typed in create
            // mode.
            tbGroupUserAlias.IsReadOnly = IsEditMode;

            ItemPolicies policies = lstUsers.DataContext as ItemPolicies;
            // The inherit panel shows only when `lstUsers` carries an `ItemPolicies` object, which
            // happens only after an item-policy load.
            stpInheritParent.SetVisibility(policies != null);

            if (stpInheritParent.Visibility == Visibility.Visible)
            {
                chkInheritParent.IsChecked = policies.InheritParent;
                tblInheritParent.Text = string.Format("Item security is {0}inherited from a parent item.",
                                                  policies.InheritParent ? "" : "not ");
                // The inherit button only shows while the item has its own security; once it
                // inherits there is nothing to replace.
                btnInheritParent.SetVisibility(!policies.InheritParent);
            }
        }

        /// <summary>
        /// Shows or hides the busy overlay and blocks or restores input on `LayoutRoot`; it may be
        /// called from any thread. A request that matches the current visibility does nothing, so
        /// repeated calls with the same value are harmless.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action<bool>(SetProgress), new object[] { bShow });
                return;
            }
            if (LayoutRoot == null)
                return;
            if (brProgressBar.Visibility == Visibility.Visible)
            {
                if (bShow)
                    return;
            }
            if (brProgressBar.Visibility == Visibility.Collapsed)
            {
                if (bShow == false)
                    return;
            }

            if (bShow)
            {
                LayoutRoot.Cursor = Cursors.Wait;
                // Turning off hit testing stops clicks on the editor while a request is running.
                LayoutRoot.IsHitTestVisible = false;
                brProgressBar.Visibility = Visibility.Visible;
                brProgressBar.Measure(new Size(ActualWidth, ActualHeight));
                // Centred horizontally, and raised vertically by dividing the centring offset by
                // 1.618. For example, a 600-high root and a 100-high bar give (600−100)/2/1.618 ≈
                // 154.5; an 800-wide root and a 300-wide bar give a left of 250.
                Canvas.SetTop(brProgressBar, (LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2 / 1.618);
                Canvas.SetLeft(brProgressBar, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
            }
            else
            {
                LayoutRoot.Cursor = null;
                LayoutRoot.IsHitTestVisible = true;
                brProgressBar.Visibility = Visibility.Collapsed;
            }
        }

        private void btCancelRequest_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            ValidateControlValues();
        }

        /// <summary>
        /// Rebuilds the error list from scratch on each call. A name is required only in create
        /// mode, and at least one role row must be ticked in every mode. `btnValidate` is shown
        /// only while errors remain, and the method returns true when there are none.
        /// </summary>
        private bool ValidateControlValues()
        {
            ctrlValidationSummary.Errors.Clear();

            if (IsCreateMode && String.IsNullOrWhiteSpace(tbGroupUserAlias.Text))
            {
                ctrlValidationSummary.Errors.Add(
                    new ValidationSummaryItem(
                        "Group/User Name cannot be empty string. Please enter a name.", null, 
                        ValidationSummaryItemType.PropertyError, 
                        new ValidationSummaryItemSource("Name", tbGroupUserAlias), this));
            }

            List<CheckBox> cbColumn = grdRoles.GetVisualChildren<CheckBox>(true).Where(x => String.IsNullOrEmpty(x.Name)).ToList();

            if (cbColumn.FirstOrDefault(x => x.IsChecked.Value == true) == null)
            {
                ctrlValidationSummary.Errors.Add(
                    new ValidationSummaryItem(
                        "A role assignment must contain at least one role. Select a minimum of one role for this group or user.", null, 
                        ValidationSummaryItemType.PropertyError,
                        new ValidationSummaryItemSource("Roles", grdRoles), this));
            }

            btnValidate.Visibility = ctrlValidationSummary.Errors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            return ctrlValidationSummary.Errors.Count == 0;
        }

        private void HideValidationPanel()
        {
            ctrlValidationSummary.Errors.Clear();
            btnValidate.Visibility = Visibility.Collapsed;
        }

        #endregion Methods

        #region Public Properties

        /// <summary>
        /// Changing the item returns to None mode and reloads its policies. Setting the same
        /// instance again does nothing.
        /// </summary>
        public ReportTreeItem ReportItem
        {
            get { return _ReportItem; }
            set
            {
                if (!Object.Equals(_ReportItem, value))
                {
                    _ReportItem = value;
                    RaisePropertyChanged("ReportItem");

                    this.IsNoneMode = true;
                    LoadPolicies();

                    CheckControlsAllowance();
                }
            }
        }

        /// <summary>
        /// Exposes the close button to callers, for example so they can attach a Click handler.
        /// </summary>
        public Button CloseButton
        {
            get { return btnClose; }
        }

        /// <summary>
        /// Read by every load, save and permission branch. Changing it after construction does not
        /// reload anything by itself.
        /// </summary>
        public SecurityTypeEnum SecurityType {get; set;}

        /// <summary>
        /// `Mode` and the three `Is*Mode` flags keep each other in step. For example, `IsEditMode =
        /// true` sets `Mode` to Edit, which then sets `IsNoneMode` and `IsCreateMode` to false; the
        /// equality checks end the loop when `IsEditMode` is set again.
        /// </summary>
        public SecurityEditorModeEnum Mode
        {
            get { return _Mode; }
            set
            {
                if (!Object.Equals(_Mode, value))
                {
                    _Mode = value;
                    RaisePropertyChanged("Mode");

                    this.IsNoneMode = _Mode == SecurityEditorModeEnum.None;
                    this.IsEditMode = _Mode == SecurityEditorModeEnum.Edit;
                    this.IsCreateMode = _Mode == SecurityEditorModeEnum.Create;
                }
            }
        }

        /// <summary>
        /// Only a true value changes `Mode`; setting a flag to false on its own leaves `Mode` and
        /// the other flags as they are.
        /// </summary>
        public bool IsNoneMode
        {
            get { return _IsNoneMode; }
            set
            {
                if (!Object.Equals(_IsNoneMode, value))
                {
                    _IsNoneMode = value;
                    RaisePropertyChanged("IsNoneMode");

                    if (value)
                    {
                        this.Mode = SecurityEditorModeEnum.None;
                    }
                }
            }
        }

       public bool IsEditMode
        {
            get { return _IsInEditMode; }
            set
            {
                if (!Object.Equals(_IsInEditMode, value))
                {
                    _IsInEditMode = value;
                    RaisePropertyChanged("IsEditMode");

                    if (value)
                    {
                        this.Mode = SecurityEditorModeEnum.Edit;
                    }
                }
            }
        }

        public bool IsCreateMode
        {
            get { return _IsInCreateMode; }
            set
            {
                if (!Object.Equals(_IsInCreateMode, value))
                {
                    _IsInCreateMode = value;
                    RaisePropertyChanged("IsCreateMode");

                    if (value)
                    {
                        this.Mode = SecurityEditorModeEnum.Create;
                    }
                }
            }
        }
        #endregion Public Properties

        #region INotifyPropertyChanged Interface

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising when nothing is subscribed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Interface
    }
}
