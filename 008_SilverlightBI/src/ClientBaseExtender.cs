using System;
using System.ComponentModel;
using System.ServiceModel;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>Repeated calls of a service client, named by the client's contract and the completion's arguments.</summary>
    public static class ClientBaseExtender
    {
        /// <summary>
        /// Runs the call until it completes without error or has been tried attempts times, then hands the last
        /// completion to completed (TeltaTia's ExecuteAsyncRepeatedly, with the client's contract named).
        /// </summary>
        public static void ExecuteAsyncRepeatedly<TChannel, TArgs>(this ClientBase<TChannel> client, Action execute, Action<EventHandler<TArgs>> subscribe,
            EventHandler<TArgs> completed, string eventName, int attempts)
            where TChannel : class
            where TArgs : AsyncCompletedEventArgs
        {
            TeltaTia.Extensions.ExecuteAsyncRepeatedly<TArgs>(client, execute, subscribe, completed, eventName, attempts);
        }
    }
}
