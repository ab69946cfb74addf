/*
 * Runs a list of registered callbacks on background threads in the order they were added, lets
 * each one wait for others, and raises Completed once all are done. Add assigns each callback an
 * id and stores it. Start walks the list on a BackgroundWorker and starts each call on its own
 * worker; a call that has a collection invokes its callback once per element. Every call owns a
 * ManualResetEvent, which its event args expose through Completed, so a callback reports it is
 * finished by setting Completed to true. Dependencies and the final Completed event are waits on
 * these events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace SilverlightBI {
	public class ServiceCallsManager {
		// ****************************************
		// MEMBERS
		// ****************************************

		#region Classes

		public class ServiceCallsManagerEventArgs : EventArgs {
			// -------------------
			// MEMBERS
			// -------------------

			private bool _Completed;
			private ManualResetEvent _ResetEvent;


			// -------------------
			// PROPERTIES
			// -------------------

			public object Source { get; set; }
			public object UserState { get; set; }

			/// <summary>
			/// Setting true signals the event that the manager waits on for this call or element,
			/// and setting false resets it.
			/// </summary>
			public bool Completed {
				get { return _Completed; }

				set {
					_Completed = value;
					if (value)
						_ResetEvent.Set();
					else
						_ResetEvent.Reset();
				}
			}


			// -------------------
			// CONSTRUCTORS
			// -------------------

			public ServiceCallsManagerEventArgs(ManualResetEvent resetEvent) {
				_ResetEvent = resetEvent;
			}
		}

		/// <summary>
		/// One registered call. ID equals its index in _Items, the elements of Items are passed one
		/// per callback as Source, and ResetEvent is signalled when the whole call is done.
		/// </summary>
		private class CallItem {
			// -------------------
			// PROPERTIES
			// -------------------

			public int ID { get; set; }
			public IEnumerable Items { get; set; }
			public CallbackFunction CallbackFn { get; set; }
			public CallType Type { get; set; }
			public bool CallbackInUIThread { get; set; }

			public ManualResetEvent ResetEvent { get; set; }

			/// <summary>
			/// Ids of calls whose ResetEvent must be signalled before this call's callbacks run;
			/// null or empty means no waiting.
			/// </summary>
			public int[] WaitForIDs { get; set; }
		}

		#endregion


		/// <summary>
		/// For a call without a collection, Synch makes the loop in Start block until the call
		/// completes; for a collection, Synch runs the elements one at a time instead of all at
		/// once.
		/// </summary>
		public enum CallType {
			Asynch = 0,
			Synch
		}

		public delegate void CallbackFunction(object sender, ServiceCallsManagerEventArgs e);


		public event EventHandler Completed;

		private List<CallItem> _Items = new List<CallItem>();



		// ****************************************
		// CONSTRUCTORS
		// ****************************************

		public ServiceCallsManager() {
		}


		// ****************************************
		// METHODS
		// ****************************************

		public int Add(CallbackFunction callbackFn, CallType callType, bool callbackInUIThread = false, int[] waitForIDs = null) {
			return Add(null, callbackFn, callType, callbackInUIThread, waitForIDs);
		}

		/// <summary>An asynchronous call whose callback runs on the UI thread, after the calls of the given ids.</summary>
		public int Add(CallbackFunction callbackFn, params int[] dependencyIds) {
			// An empty params array becomes null, so Start skips the dependency wait.
			return Add(null, callbackFn, CallType.Asynch, true, dependencyIds.Length > 0 ? dependencyIds : null);
		}

		public int Add(CallbackFunction callbackFn, int dependencyIds) {
			return Add(callbackFn, new[] { dependencyIds });
		}

		public int Add(IEnumerable items, CallbackFunction callbackFn, CallType callType, bool callbackInUIThread = false, int[] waitForIDs = null) {
			if (callbackFn == null)
				throw new ArgumentNullException("callbackFn");

			// Ids are the list count at the time of adding, so they run 0, 1, 2 and match list
			// indices. The event starts unsignalled, so a dependant waits until this call has
			// actually run.
			var item = new CallItem {
				ID = this._Items.Count,
				Items = items,
				CallbackFn = callbackFn,
				Type = callType,
				CallbackInUIThread = callbackInUIThread,
				ResetEvent = new ManualResetEvent(false),
				WaitForIDs = waitForIDs
			};

			this._Items.Add(item);

			return item.ID;
		}

		public void Start(object userState = null) {
			// Captured before the worker starts, so only calls added before Start are awaited
			// before Completed is raised.
			ManualResetEvent[] allResetEvents = this._Items.Select(x => x.ResetEvent).ToArray();


			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate(object s, DoWorkEventArgs e) {
				for (int i = 0; i < _Items.Count; i++) {
					var item = this._Items[i];

					ManualResetEvent[] itemWaitForResetEvents = null;
					if (item.WaitForIDs != null && item.WaitForIDs.Length > 0) {
						// Ids not found in the list match nothing and are ignored; for WaitForIDs
						// {0, 2} this collects the events of calls 0 and 2.
						itemWaitForResetEvents = this._Items.Where(x => item.WaitForIDs.Contains(x.ID)).Select(x => x.ResetEvent).ToArray();
					}

					if (item.Items == null) {
						BackgroundWorker worker2 = new BackgroundWorker();
						// The dependency wait happens inside the call's own worker, so the loop
						// over calls is not held up unless the call is Synch.
						worker2.DoWork += delegate(object s2, DoWorkEventArgs e2) {
							if (itemWaitForResetEvents != null)
								WaitHandle.WaitAll(itemWaitForResetEvents);

							if (!item.CallbackInUIThread)
								item.CallbackFn(this, new ServiceCallsManagerEventArgs(item.ResetEvent) {
									UserState = e.Argument
								});
							else {
								Deployment.Current.Dispatcher.BeginInvoke(() => {
									item.CallbackFn(this, new ServiceCallsManagerEventArgs(item.ResetEvent) {
										UserState = e.Argument
									});
								});
							}
						};
						// Reset before starting, so neither the loop nor a dependant can pass on
						// an earlier signal.
						item.ResetEvent.Reset();
						worker2.RunWorkerAsync();

						if (item.Type == CallType.Synch)
							item.ResetEvent.WaitOne();
					}
					else {
						BackgroundWorker worker1 = new BackgroundWorker();
						worker1.DoWork += delegate(object s1, DoWorkEventArgs e1) {
							if (itemWaitForResetEvents != null)
								WaitHandle.WaitAll(itemWaitForResetEvents);

							var itemCount = item.Items.Cast<object>().Count();
							ManualResetEvent[] resetEvents;

							//we use extra reset events for synchronous calls so we can keep the calling thread blocked
							//through all the asynchronous calls in between
							if (item.Type == CallType.Synch) {
								// Slot 0 is set by the callback through Completed and slot 1 when
								// worker2 finishes, so the WaitAll below needs both before the
								// next element starts.
								resetEvents = new[] {
									new ManualResetEvent(false),
									new ManualResetEvent(false)
								};
							}
							else {
								resetEvents = new ManualResetEvent[itemCount];
							}

							int j = 0;
							BackgroundWorker worker2 = null;
							foreach (var source in item.Items) {
								if (item.Type == CallType.Synch) {
									if (worker2 == null) {
										worker2 = new BackgroundWorker();
										worker2.DoWork += delegate(object s2, DoWorkEventArgs e2) {
											object argument = e2.Argument;

											if (!item.CallbackInUIThread)
												item.CallbackFn(this, new ServiceCallsManagerEventArgs(resetEvents[0]) {
													Source = argument,
													UserState = e.Argument
												});
											else {
												Deployment.Current.Dispatcher.BeginInvoke(() => {
													item.CallbackFn(this, new ServiceCallsManagerEventArgs(resetEvents[0]) {
														Source = argument,
														UserState = e.Argument
													});
												});
											}
										};
										worker2.RunWorkerCompleted += delegate(object s3, RunWorkerCompletedEventArgs e3) {
											resetEvents[1].Set();
										};
									}

									resetEvents[0].Reset();
									resetEvents[1].Reset();
									worker2.RunWorkerAsync(source);
									WaitHandle.WaitAll(resetEvents);
								}
								else {
									// Asynch gives each element its own event and starts every
									// callback without waiting; three elements fill slots 0 to 2,
									// and the WaitAll after the loop waits for all three.
									resetEvents[j] = new ManualResetEvent(false);
									if (!item.CallbackInUIThread)
										item.CallbackFn(this, new ServiceCallsManagerEventArgs(resetEvents[j]) {
											Source = source,
											UserState = e.Argument
										});
									else {
										// Copied into a local because j keeps changing, and the
										// dispatched lambda must keep this element's event.
										ManualResetEvent resetEvent = resetEvents[j];
										Deployment.Current.Dispatcher.BeginInvoke(() => {
											item.CallbackFn(this, new ServiceCallsManagerEventArgs(resetEvent) {
												Source = source,
												UserState = e.Argument
											});

										});
									}
								}

								j++;
							}

							// With no elements nothing would set these events, and for Synch the
							// two extra events would stay unsignalled, so the wait is skipped and
							// the call is marked done at once.
							if (itemCount > 0)
								WaitHandle.WaitAll(resetEvents);
							item.ResetEvent.Set();
						};

						item.ResetEvent.Reset();
						worker1.RunWorkerAsync();
					}
				}

				// Waits for every call captured above, including Asynch ones the loop did not
				// block on, and then raises Completed on this worker thread.
				WaitHandle.WaitAll(allResetEvents);
				if (Completed != null)
					Completed(this, EventArgs.Empty);

			};
			// The user state reaches each callback as UserState through e.Argument of this outer
			// worker.
			worker.RunWorkerAsync(userState);
		}
	}
}
