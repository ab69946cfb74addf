// Completion arguments of the ReportingService2005SoapClient operations that return values: Result is the return value, the other
// properties the operation's out parameters (the results array holds them in that order).
namespace SilverlightSSRS.ReportService {

    public partial class ListChildrenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Holds the array passed to the constructor, not a copy. Each getter below indexes into
        /// it, and this class reads only slot 0.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Hands the error, cancel flag and caller token to AsyncCompletedEventArgs, which exposes
        /// them as Error, Cancelled and UserState. Because the results array is kept by reference,
        /// later writes to it by its owner show through every getter.
        /// </summary>
        public ListChildrenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] Result {
            get {
                // This call runs before the array is touched. If Error is non-null it throws a
                // TargetInvocationException that wraps the error; if Cancelled is true it throws
                // InvalidOperationException. A handler that must not throw should test Error and
                // Cancelled before reading Result.
                base.RaiseExceptionIfNecessary();
                // A null slot makes Result return null, because a cast to an array type lets null
                // through. A slot holding any other type throws InvalidCastException, and a null
                // or empty results array throws before the cast runs.
                return ((CatalogItem[])(this.results[0]));
            }
        }
    }

    public partial class ListDependentItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Has the same one-slot layout as the ListChildren arguments above. Result is the only
        /// reader, so an array with extra slots is accepted and the extra slots are never looked
        /// at.
        /// </summary>
        private object[] results;

        public ListDependentItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] Result {
            get {
                // The exception check comes first, so a failed or cancelled call never reaches the
                // indexer. This holds even if the results array for that call is null or short.
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }
    }

    public partial class GetItemTypeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetItemTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The return value is an enum, so slot 0 must hold a boxed value of that type.
        /// </summary>
        public ItemTypeEnum Result {
            get {
                base.RaiseExceptionIfNecessary();
                // This is an unboxing cast, not a reference cast. A null slot throws
                // NullReferenceException instead of giving a default enum value, and a boxed value
                // of another type throws InvalidCastException.
                return ((ItemTypeEnum)(this.results[0]));
            }
        }
    }

    public partial class CreateReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Slot 0 is cast to an array, so a null slot gives null. Callers that loop over the
        /// warnings must handle both null and a zero-length array.
        /// </summary>
        public Warning[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }
    }

    public partial class SetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads the same slot, with the same cast, as CreateReportCompletedEventArgs.Result. Both
        /// report their warnings through slot 0 alone.
        /// </summary>
        public Warning[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }
    }

    public partial class GetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the very byte array stored in results. If one handler changes its contents,
        /// every later read of Result on this instance, from any handler, sees the change.
        /// </summary>
        public byte[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    public partial class GetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a Property array. The order of its elements is whatever the stored array
        /// holds, since nothing here sorts or filters it.
        /// </summary>
        public Property[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Property[])(this.results[0]));
            }
        }
    }

    public partial class GetReportParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetReportParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the stored ReportParameter array itself. Replacing an element through it changes
        /// what later readers of Result get.
        /// </summary>
        public ReportParameter[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ReportParameter[])(this.results[0]));
            }
        }
    }

    public partial class GetResourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetResourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Like GetReportDefinition, this hands back the stored byte array itself, which the caller
        /// shares with later readers.
        /// </summary>
        public byte[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        /// <summary>
        /// Reads slot 1, so results needs at least two entries. With a one-entry array, Result
        /// still works but this getter throws IndexOutOfRangeException.
        /// </summary>
        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public partial class GetDataSourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetDataSourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns a single object rather than an array. A null slot comes back as null, not as an
        /// empty definition.
        /// </summary>
        public DataSourceDefinition Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSourceDefinition)(this.results[0]));
            }
        }
    }

    public partial class GetItemDataSourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetItemDataSourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a DataSource array. A null slot gives null, so callers need a null check
        /// before they enumerate it.
        /// </summary>
        public DataSource[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSource[])(this.results[0]));
            }
        }
    }

    public partial class GetSystemPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSystemPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Has the same shape as GetPermissionsCompletedEventArgs.Result below. Both take a string
        /// array from slot 0.
        /// </summary>
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// A null slot gives null, and an empty array gives zero entries. These are separate cases
        /// for any code that tests the result for a given entry.
        /// </summary>
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Slot 0 holds the policy array. The next getter reads slot 1 of the same results array.
        /// </summary>
        public Policy[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Policy[])(this.results[0]));
            }
        }

        /// <summary>
        /// Unboxes a bool from slot 1. A null slot throws NullReferenceException, so InheritParent
        /// has no "unknown" value; it is true, false, or an exception.
        /// </summary>
        public bool InheritParent {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class GetSystemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSystemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unlike GetPoliciesCompletedEventArgs, this class reads no second slot. A one-entry
        /// results array is enough for it.
        /// </summary>
        public Policy[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Policy[])(this.results[0]));
            }
        }
    }

    public partial class ListRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a Role array. A null slot gives null rather than an empty array.
        /// </summary>
        public Role[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Role[])(this.results[0]));
            }
        }
    }

    public partial class ListTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Has the same single-slot array read as ListRoles. Here the cast is to Task[], and a slot
        /// of another array type throws InvalidCastException.
        /// </summary>
        public Task[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Task[])(this.results[0]));
            }
        }
    }

    public partial class GetRolePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetRolePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Slot 0 is the string array, and slot 1 feeds Description. An array of length two covers
        /// both getters.
        /// </summary>
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        /// <summary>
        /// Reads index 1, the same index MimeType and InheritParent use in their classes. A short
        /// array makes this throw while Result still works.
        /// </summary>
        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public partial class ListSchedulesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListSchedulesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the array of schedules from slot 0. GetSchedulePropertiesCompletedEventArgs, by
        /// contrast, yields a single Schedule.
        /// </summary>
        public Schedule[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Schedule[])(this.results[0]));
            }
        }
    }

    public partial class GetSchedulePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSchedulePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Gets one Schedule from slot 0 by reference cast, so a null slot comes back as null.
        /// </summary>
        public Schedule Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Schedule)(this.results[0]));
            }
        }
    }

    public partial class CreateScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Gives the string in slot 0 without any check, so null and an empty string pass through
        /// as they are.
        /// </summary>
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class ListScheduledReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListScheduledReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Has the same slot-0 CatalogItem array read as ListChildren and ListDependentItems. All
        /// three return their items the same way.
        /// </summary>
        public CatalogItem[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }
    }

    public partial class ListSubscriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListSubscriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a Subscription array. ListSubscriptionsUsingDataSourceCompletedEventArgs
        /// below does exactly the same.
        /// </summary>
        public Subscription[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Subscription[])(this.results[0]));
            }
        }
    }

    public partial class ListSubscriptionsUsingDataSourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListSubscriptionsUsingDataSourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The array is returned as stored. Two reads of Result on one instance give the same array
        /// object.
        /// </summary>
        public Subscription[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Subscription[])(this.results[0]));
            }
        }
    }

    public partial class CreateSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads the string in slot 0, which is the only slot this class touches.
        /// </summary>
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Needs eight slots. Result reads slot 0 and the properties below read slots 1 through 7,
        /// in the order they are declared.
        /// </summary>
        private object[] results;

        public GetSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The result string is at index 0, ahead of all the other properties, which sit at indexes
        /// 1 to 7.
        /// </summary>
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ExtensionSettings ExtensionSettings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionSettings)(this.results[1]));
            }
        }

        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        /// <summary>
        /// Reads index 3. For example, with results of length 4, Active and every property above it
        /// work, while Status at index 4 throws IndexOutOfRangeException.
        /// </summary>
        public ActiveState Active {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ActiveState)(this.results[3]));
            }
        }

        public string Status {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[4]));
            }
        }

        public string EventType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[5]));
            }
        }

        public string MatchData {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[6]));
            }
        }

        /// <summary>
        /// Reads the last slot, index 7. It works only if the results array has at least eight
        /// entries.
        /// </summary>
        public ParameterValue[] Parameters {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ParameterValue[])(this.results[7]));
            }
        }
    }

    public partial class CreateDataDrivenSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateDataDrivenSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetDataDrivenSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Needs nine slots, indexes 0 through 8. Here DataRetrievalPlan is inserted at index 2, so
        /// the properties after it sit one slot later than in
        /// GetSubscriptionPropertiesCompletedEventArgs.
        /// </summary>
        private object[] results;

        public GetDataDrivenSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ExtensionSettings ExtensionSettings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionSettings)(this.results[1]));
            }
        }

        /// <summary>
        /// The slot inserted at index 2 is what shifts Description here to 3, while in the plain
        /// subscription class it is 2. Code copied between the two classes must have its indexes
        /// adjusted.
        /// </summary>
        public DataRetrievalPlan DataRetrievalPlan {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataRetrievalPlan)(this.results[2]));
            }
        }

        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }

        /// <summary>
        /// Reads index 4, where the plain subscription class reads 3. For example, a shared helper
        /// that always read index 3 would get Description here instead of Active.
        /// </summary>
        public ActiveState Active {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ActiveState)(this.results[4]));
            }
        }

        public string Status {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[5]));
            }
        }

        public string EventType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[6]));
            }
        }

        public string MatchData {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[7]));
            }
        }

        /// <summary>
        /// Reads index 8, the ninth slot. The element type is ParameterValueOrFieldReference[], not
        /// the ParameterValue[] returned by the plain subscription class.
        /// </summary>
        public ParameterValueOrFieldReference[] Parameters {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ParameterValueOrFieldReference[])(this.results[8]));
            }
        }
    }

    public partial class ListExtensionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListExtensionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as an Extension array. A null slot gives null.
        /// </summary>
        public Extension[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Extension[])(this.results[0]));
            }
        }
    }

    public partial class GetSystemPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSystemPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Has the same Property array read as GetPropertiesCompletedEventArgs.Result, also from
        /// slot 0.
        /// </summary>
        public Property[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Property[])(this.results[0]));
            }
        }
    }

    public partial class GetExecutionOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetExecutionOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxes an enum from slot 0. A null or mistyped slot throws rather than falling back to
        /// a default setting.
        /// </summary>
        public ExecutionSettingEnum Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionSettingEnum)(this.results[0]));
            }
        }

        /// <summary>
        /// Returns the ScheduleDefinitionOrReference from slot 1. That type's own Item property is
        /// marked XmlIgnore, so XmlSerializer neither fills nor writes it; it gets a value only
        /// when code sets it.
        /// </summary>
        public ScheduleDefinitionOrReference Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ScheduleDefinitionOrReference)(this.results[1]));
            }
        }
    }

    public partial class GetCacheOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCacheOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxes slot 0 as a bool, so a null slot throws NullReferenceException. It does not give
        /// false.
        /// </summary>
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        /// <summary>
        /// Reads slot 1 with a reference cast, so a null slot gives null and no exception is
        /// thrown.
        /// </summary>
        public ExpirationDefinition Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExpirationDefinition)(this.results[1]));
            }
        }
    }

    public partial class ListReportHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListReportHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a ReportHistorySnapshot array. A null slot gives null.
        /// </summary>
        public ReportHistorySnapshot[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ReportHistorySnapshot[])(this.results[0]));
            }
        }
    }

    public partial class CreateReportHistorySnapshotCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateReportHistorySnapshotCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Result is the string in slot 0, and Warnings reads slot 1 of the same array.
        /// </summary>
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        /// <summary>
        /// Reads index 1. If the array has only one entry, Result works and this getter throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[1]));
            }
        }
    }

    public partial class GetReportHistoryOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetReportHistoryOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Needs three slots: a bool at 0, a bool at 1, and the schedule at 2. Both bool reads are
        /// unboxing casts that throw on null.
        /// </summary>
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        /// <summary>
        /// Unboxes slot 1. Mixing it up with Result at slot 0 would compile without complaint,
        /// because both are bool.
        /// </summary>
        public bool KeepExecutionSnapshots {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        /// <summary>
        /// Reads index 2, so the results array must have length three or more. GetExecutionOptions
        /// keeps its schedule at index 1 instead.
        /// </summary>
        public ScheduleDefinitionOrReference Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ScheduleDefinitionOrReference)(this.results[2]));
            }
        }
    }

    public partial class GetReportHistoryLimitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetReportHistoryLimitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxes an int from slot 0. The slot must hold a boxed int exactly; a null slot or
        /// another boxed numeric type throws.
        /// </summary>
        public int Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        /// <summary>
        /// Reads index 1, the bool that sits between the two int slots at indexes 0 and 2.
        /// </summary>
        public bool IsSystem {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        /// <summary>
        /// Reads the third slot. For example, with results { 5, true, 10 }, Result is 5, IsSystem
        /// is true and SystemLimit is 10.
        /// </summary>
        public int SystemLimit {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[2]));
            }
        }
    }

    public partial class GetReportLinkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetReportLinkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads the string in slot 0, and this class reads nothing else.
        /// </summary>
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class ListSecureMethodsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ListSecureMethodsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads slot 0 as a string array. A null slot gives null rather than an empty list.
        /// </summary>
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class PrepareQueryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public PrepareQueryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Needs three slots: the definition at 0, a bool at 1 and a string array at 2. For
        /// example, { def, true, names } gives Result def, Changed true and ParameterNames names.
        /// </summary>
        public DataSetDefinition Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSetDefinition)(this.results[0]));
            }
        }

        /// <summary>
        /// Unboxes the bool in slot 1, so a null slot throws NullReferenceException instead of
        /// reporting no change.
        /// </summary>
        public bool Changed {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        /// <summary>
        /// Reads index 2, the last slot this class uses. A results array of length two makes only
        /// this getter throw.
        /// </summary>
        public string[] ParameterNames {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[2]));
            }
        }
    }
}
