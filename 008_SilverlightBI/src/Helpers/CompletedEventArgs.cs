/*
 * Carries the outcome of an asynchronous operation to completion-event handlers: an error, a
 * result and a state object supplied by the caller. It also adds extension methods that build
 * these arguments and invoke a handler only when it has subscribers.
 */
using System;

namespace SilverlightBI.Helpers
{
    public class CompletedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The fields are protected so derived classes can set them; outside code reads them only
        /// through the getters.
        /// </summary>
        protected Exception _Error;
        protected T _Result;
        protected object _UserState;

        public Exception Error
        {
            get
            {
                return _Error;
            }
        }

        public T Result
        {
            get
            {
                return _Result;
            }
        }

        public object UserState
        {
            get
            {
                return _UserState;
            }
        }

        /// <summary>
        /// Leaves Error and UserState null and Result at default(T).
        /// </summary>
        public CompletedEventArgs()
        {
        }

        public CompletedEventArgs(Exception error, T result)
            : this(error, result, null)
        {
        }

        public CompletedEventArgs(Exception error, T result, object userState)
        {
            this._Error = error;
            this._Result = result;
            this._UserState = userState;
        }
    }

    /// <summary>
    /// Non-generic form with an object result, and the argument type of the first RaiseEvent
    /// overload.
    /// </summary>
    public class CompletedEventArgs : CompletedEventArgs<object>
    {
        public CompletedEventArgs()
        {
        }

        public CompletedEventArgs(Exception error, object result)
            : base(error, result)
        {
        }

        public CompletedEventArgs(Exception error, object result, object userState)
            : base(error, result, userState)
        {
        }
    }

    public static class ReportsHelperExtensions
    {
        /// <summary>
        /// Because this is an extension method, it can be called on a null event field, and the
        /// null check then skips the call. Otherwise, handlers run synchronously on the calling
        /// thread.
        /// </summary>
        public static void RaiseEvent(this EventHandler<CompletedEventArgs> handler, object sender, Exception error, object result, object userState = null)
        {
            if (handler != null)
            {
                handler(sender, new CompletedEventArgs(error, result, userState));
            }
        }

        public static void RaiseEvent<T>(this EventHandler<CompletedEventArgs<T>> handler, object sender, Exception error, T result, object userState = null)
        {
            if (handler != null)
            {
                handler(sender, new CompletedEventArgs<T>(error, result, userState));
            }
        }
    }
}
