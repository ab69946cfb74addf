// Completion arguments of the ReportExecutionServiceSoapClient operations that return values: Result is the return value, the other
// properties the operation's out parameters (the results array holds them in that order).
namespace SilverlightSSRS.ReportExecutionService {

    public partial class LoadReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Holds the operation's return value at index 0 and its out parameters after it, in their
        /// declared order. The getters read it by position, so a getter's index must match the
        /// operation's parameter order.
        /// </summary>
        private object[] results;

        /// <summary>
        /// The exception and the cancellation flag go to AsyncCompletedEventArgs. When the call
        /// failed or was cancelled, the getters throw before they touch results, so results is
        /// never read in that case.
        /// </summary>
        public LoadReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo Result {
            get {
                // RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error when
                // the call failed, or an InvalidOperationException when it was cancelled. The cast
                // below therefore runs only for a completed call.
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }
    }

    public partial class LoadReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }

        /// <summary>
        /// Slot 1 holds the warnings out parameter, behind the same guard as Result. The property
        /// keeps its lowercase name as it stands.
        /// </summary>
        public Warning[] warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[1]));
            }
        }
    }

    public partial class SetExecutionCredentialsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetExecutionCredentialsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }
    }

    public partial class SetExecutionParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetExecutionParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }
    }

    public partial class RenderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public RenderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The slots of a Render call are: 0 the rendered bytes, 1 the file extension, 2 the MIME
        /// type, 3 the encoding, 4 the warnings and 5 the stream ids. For example, MimeType reads
        /// results[2] and casts it to string.
        /// </summary>
        public byte[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string Extension {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        public string Encoding {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[4]));
            }
        }

        /// <summary>
        /// Slot 5 is the last one, so the results array must hold six entries for this getter to
        /// avoid an IndexOutOfRangeException.
        /// </summary>
        public string[] StreamIds {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[5]));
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
        /// ListSecureMethods has no out parameters, so its array carries only the returned names at
        /// index 0.
        /// </summary>
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
}
