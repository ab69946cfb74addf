/*
 * Event argument classes that carry a typed result, with two subclasses adding a settable flag,
 * Cancel or Handled, whose starting value comes from the constructor.
 */
using System;

namespace TeltaTia
{
    public class GenericEventArgs<T> : EventArgs
    {
        public T Result { get; set; }

        public GenericEventArgs(T result)
        {
            this.Result = result;
        }
    }

    public class CancelEventArgs<T> : GenericEventArgs<T>
    {
        /// <summary>
        /// Has a public setter, so any handler receiving this object can change the flag.
        /// </summary>
        public bool Cancel { get; set; }

        public CancelEventArgs(T result, bool cancel)
             :base(result)
        { 
            this.Cancel = cancel;
        }
    }

    public class HandledEventArgs<T> : GenericEventArgs<T>
    {
        public bool Handled { get; set; }

        public HandledEventArgs(T result, bool handled)
            : base(result)
        { 
            this.Handled = handled;
        }
    }
}
