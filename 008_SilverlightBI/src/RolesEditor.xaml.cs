/*
 * Shows and edits the report server's roles for one security scope. The constructor hooks every
 * completion event on a single reports helper, then asks for the scope's tasks and roles; the two
 * answers can arrive in either order. Each task becomes a check box tagged with its Task.
 * Selecting a role fetches it in full, and ShowRole ticks the boxes whose TaskID the role holds.
 * Save updates the role if the list already holds that name and creates it otherwise, and every
 * create, update or delete completion lists the roles again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using TeltaTia;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace SilverlightBI
{
    /// <summary>
    /// The report server's roles of one scope (item roles or system roles): each role's name, description and the
    /// tasks it allows, listed, created, changed and deleted through the reports helper.
    /// </summary>
    public partial class RolesEditor : UserControl
    {
        readonly SecurityScopeEnum _scope;
        readonly IReportsHelper _helper = ReportsHelper.CreateInstance();
        /// <summary>
        /// This starts empty so it is never null before ListTasks answers; each answer replaces it.
        /// </summary>
        Task[] _tasks = new Task[0];

        public RolesEditor(SecurityScopeEnum scope)
        {
            InitializeComponent();
            _scope = scope;
            tblRoleName.Text = TalteVo.Translate("rsName", "Name") + ":";
            tblRoleDescription.Text = TalteVo.Translate("rsDescription", "Description") + ":";
            tblTasks.Text = TalteVo.Translate("rsRoleTasks", "Tasks of the role") + ":";

            _helper.ListTasksCompleted += (s, e) =>
            {
                if (e.Error != null) { MessageWindow.ShowError(e.Error, "List Tasks"); return; }
                // A null answer becomes an empty array, so no boxes are built and nothing throws.
                _tasks = e.Result ?? new Task[0];
                // The boxes are rebuilt from scratch, so their ticks are lost. The ShowRole call
                // below re-applies the currently selected list item.
                spTasks.Children.Clear();
                foreach (var task in _tasks)
                    spTasks.Children.Add(new CheckBox() { Content = task.Name, Tag = task, Margin = new Thickness(2), ToolTip = task.Description });
                ShowRole(lstRoles.SelectedItem as RoleItem);
            };
            _helper.ListRolesCompleted += (s, e) =>
            {
                if (e.Error != null) { MessageWindow.ShowError(e.Error, "List Roles"); return; }
                lstRoles.ItemsSource = e.Result;
            };
            _helper.GetRoleCompleted += (s, e) =>
            {
                if (e.Error != null) { MessageWindow.ShowError(e.Error, "Get Role"); return; }
                ShowRole(e.Result);
            };
            // One handler serves create, update and delete: on success it re-lists the scope's
            // roles so the list reflects the server.
            EventHandler<CompletedEventArgs> changed = (s, e) =>
            {
                if (e.Error != null) { MessageWindow.ShowError(e.Error, "Roles"); return; }
                _helper.ListRoles(_scope);
            };
            _helper.CreateRoleCompleted += changed;
            _helper.UpdateRoleCompleted += changed;
            _helper.DeleteRoleCompleted += changed;

            _helper.ListTasks(_scope);
            _helper.ListRoles(_scope);
        }

        public Button CloseButton
        {
            get { return btnClose; }
        }

        /// <summary>The role's name, description and tasks in the fields (none: empty fields for a new role).</summary>
        void ShowRole(RoleItem role)
        {
            tbRoleName.Text = role == null ? string.Empty : role.Name;
            tbRoleDescription.Text = role == null ? string.Empty : role.Description;
            // The name is locked for an existing role because Save picks update or create by name.
            // An empty form, for a new role, keeps it editable.
            tbRoleName.IsReadOnly = role != null;
            // A null role or a null Tasks yields no IDs, which clears every box. For example, a
            // role holding two tasks ticks exactly the two boxes tagged with those TaskIDs.
            var taskIds = role == null || role.Tasks == null ? new string[0] : role.Tasks.Select(t => t.TaskID).ToArray();
            foreach (CheckBox check in spTasks.Children)
                check.IsChecked = taskIds.Contains(((Task)check.Tag).TaskID);
        }

        private void lstRoles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var role = lstRoles.SelectedItem as RoleItem;
            // A cleared selection empties the form. Otherwise the full role is fetched and shown
            // once GetRoleCompleted fires.
            if (role == null)
                ShowRole(null);
            else
                _helper.GetRole(role.Name);
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // If a role was selected, clearing the selection also raises SelectionChanged. The
            // explicit call covers the case where nothing was selected and no event fires.
            lstRoles.SelectedItem = null;
            ShowRole(null);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Surrounding spaces are trimmed, so a blank or all-space name is refused.
            string name = tbRoleName.Text.Trim();
            if (name.IsNullOrEmpty())
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsEnterValidName", "Please, enter a valid name."));
                return;
            }
            var role = new RoleItem()
            {
                Name = name,
                Description = tbRoleDescription.Text,
                Tasks = spTasks.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (Task)c.Tag).ToArray()
            };
            // The match ignores case: typing "sales" while the list holds "Sales" updates that
            // role rather than creating a second one. Without a list yet, the role is always
            // created.
            var existing = lstRoles.ItemsSource == null ? null : lstRoles.ItemsSource.OfType<RoleItem>().FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
                _helper.UpdateRole(role);
            else
                _helper.CreateRole(role);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            var role = lstRoles.SelectedItem as RoleItem;
            if (role == null)
                return;
            // The delete is only sent from the question's callback. It uses the role captured when
            // Delete was clicked.
            MessageWindow.ShowQuestion(string.Format(TalteVo.Translate("rsDeleteRoleQuestion", "Delete the role '{0}'?"), role.Name), "Delete",
                button1Clicked: (s1, e1) => _helper.DeleteRole(role.Name));
        }
    }
}
