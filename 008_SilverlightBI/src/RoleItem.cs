/*
 * Wraps a report-service Role so its name and description can be read and set, and exposes the
 * wrapped object, its runtime type and an attached task list.
 */
using System.Windows;

namespace SilverlightBI
{
    using System.Diagnostics;

    using SilverlightSSRS.ReportService;

    [DebuggerDisplay("Name={Name}, InstanceType={InstanceType}")]
    public class RoleItem
    {
        private Role _role;

        public Task[] Tasks { get; set; }

        public RoleItem()
        {
            // Otherwise _role stays null, so Instance is null and InstanceType reports object.
            if (Helpers.ReportsHelper.IsReportServerStorage)
                _role = new() { Name = string.Empty, Description = string.Empty };
        }

        public RoleItem(object role)
        {
            // An exact type match is required, so an instance of a Role subclass is not wrapped.
            if (role.GetType() == typeof(Role))
                _role = role as Role ?? new();
        }

        public object Instance { get => _role; }

        public System.Type InstanceType
        {
            get
            {
                if (Instance == null)
                    return typeof(object);
                return Instance.GetType();
            }
        }

        public string Name { get => _role.Name; set => _role.Name = value; }
        public string Description { get => _role.Description; set => _role.Description = value; }
    }
}
