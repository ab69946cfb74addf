/*
 * Holds the event plumbing and one asynchronous operation of a WCF client proxy for a membership
 * SOAP service. Each completion event keeps its handlers in a private delegate field and changes
 * that field only through a compare-and-swap loop, so concurrent subscribers never overwrite each
 * other's handlers. The GetAuthenticationMode members form a chain. A private Begin wrapper builds
 * an empty request and passes it through the explicit interface method to ClientBase's Channel.
 * The End side unwraps the response body into a result string and a Message string. The
 * On-prefixed adapters pack those outputs into an object array and turn the completion state into
 * typed event arguments for GetAuthenticationModeCompleted.
 */
namespace SilverlightBI.MembershipService {
    using System;
    using System.ServiceModel;
    
    
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<MembershipServiceSoap>, MembershipServiceSoap {
        
        /// <summary>
        /// Lock-free add: the field getAllUsers2Completed is read once, a new combined list is built, and
        /// CompareExchange stores it only if getAllUsers2Completed still holds the list that was read. A plain
        /// read-combine-write could lose a handler when two threads subscribe at the same moment.
        /// </summary>
        public event System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed {
            // Worked trace with getAllUsers2Completed null: the snapshot is null and
            // Delegate.Combine(null, h) returns h itself. CompareExchange finds null still in the
            // field, stores h and returns null. That equals the snapshot, so the loop ends after
            // one pass.
            add {
                // The field is read only once, before the loop; each retry reuses the value
                // CompareExchange returned instead of reading getAllUsers2Completed again.
                System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed2 = this.getAllUsers2Completed;
                // Holds the list the current pass builds on; CompareExchange must find exactly
                // this reference in the field for the swap to happen.
                System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed3;
                do {
                    GetAllUsers2Completed3 = GetAllUsers2Completed2;
                    // Delegates are immutable, so Combine builds a new invocation list and leaves
                    // the snapshot untouched. The cast is needed because Combine returns the base
                    // Delegate type. Combining a null value returns the snapshot unchanged.
                    System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed4 = ((System.EventHandler<GetAllUsers2CompletedEventArgs>)(System.Delegate.Combine(GetAllUsers2Completed3, value)));
                    // CompareExchange returns whatever getAllUsers2Completed held just before the call. If that
                    // equals the snapshot, the new list was stored; otherwise another thread won
                    // the race and the loop retries with the newer list.
                    GetAllUsers2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.getAllUsers2Completed, GetAllUsers2Completed4, GetAllUsers2Completed3);
                }
                while (((object)GetAllUsers2Completed2 != (object)GetAllUsers2Completed3));
            }
            // Lock-free remove, mirroring the add accessor. Removing a handler that was never
            // added leaves the list unchanged. Removing the last handler leaves getAllUsers2Completed null.
            remove {
                // Same single up-front read of getAllUsers2Completed as the add accessor; retries
                // take the fresher value from CompareExchange.
                System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed2 = this.getAllUsers2Completed;
                System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed3;
                do {
                    GetAllUsers2Completed3 = GetAllUsers2Completed2;
                    // Delegate.Remove takes out the last occurrence of value's invocation list, so
                    // a handler added twice still runs once after a single remove.
                    System.EventHandler<GetAllUsers2CompletedEventArgs> GetAllUsers2Completed4 = ((System.EventHandler<GetAllUsers2CompletedEventArgs>)(System.Delegate.Remove(GetAllUsers2Completed3, value)));
                    // If another thread changed the list, this pass's Remove result is discarded;
                    // nothing is stored until a pass finds the field unchanged.
                    GetAllUsers2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.getAllUsers2Completed, GetAllUsers2Completed4, GetAllUsers2Completed3);
                }
                while (((object)GetAllUsers2Completed2 != (object)GetAllUsers2Completed3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern as GetAllUsers2Completed, here storing into
        /// findUsersByNameCompleted.
        /// </summary>
        public event System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted {
            // Contention trace: this thread reads h1 and builds [h1,h2], but another thread stores
            // [h1,h3] first. CompareExchange returns [h1,h3], which differs from h1, so nothing is
            // stored. The next pass combines onto [h1,h3] and stores [h1,h3,h2].
            add {
                System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted2 = this.findUsersByNameCompleted;
                System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted3;
                // The loop test casts both sides to object so that reference identity is compared.
                // The delegate != operator compares invocation lists by value, so a value-equal
                // but different instance would end the loop even though CompareExchange, which
                // compares references, stored nothing.
                do {
                    FindUsersByNameCompleted3 = FindUsersByNameCompleted2;
                    System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted4 = ((System.EventHandler<FindUsersByNameCompletedEventArgs>)(System.Delegate.Combine(FindUsersByNameCompleted3, value)));
                    // On success findUsersByNameCompleted holds the new list. On failure it keeps
                    // the other thread's list, and the returned value becomes the next snapshot.
                    FindUsersByNameCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByNameCompleted, FindUsersByNameCompleted4, FindUsersByNameCompleted3);
                }
                while (((object)FindUsersByNameCompleted2 != (object)FindUsersByNameCompleted3));
            }
            // Retries until findUsersByNameCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removing from a null findUsersByNameCompleted: Delegate.Remove(null, value)
                // yields null, CompareExchange swaps null for null and the loop exits.
                System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted2 = this.findUsersByNameCompleted;
                System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted3;
                do {
                    FindUsersByNameCompleted3 = FindUsersByNameCompleted2;
                    // For a multicast value, Remove looks for value's whole invocation list as one
                    // contiguous run in the same order; if that run is not found, the snapshot is
                    // returned as it was.
                    System.EventHandler<FindUsersByNameCompletedEventArgs> FindUsersByNameCompleted4 = ((System.EventHandler<FindUsersByNameCompletedEventArgs>)(System.Delegate.Remove(FindUsersByNameCompleted3, value)));
                    FindUsersByNameCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByNameCompleted, FindUsersByNameCompleted4, FindUsersByNameCompleted3);
                }
                while (((object)FindUsersByNameCompleted2 != (object)FindUsersByNameCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into findUsersByName2Completed.
        /// </summary>
        public event System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed {
            // Each add appends at the end, so handlers run in subscription order when the delegate
            // stored in findUsersByName2Completed is invoked.
            add {
                System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed2 = this.findUsersByName2Completed;
                System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed3;
                do {
                    // Reset at the top of each pass so that the test after CompareExchange
                    // compares against the snapshot this pass actually built on.
                    FindUsersByName2Completed3 = FindUsersByName2Completed2;
                    System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed4 = ((System.EventHandler<FindUsersByName2CompletedEventArgs>)(System.Delegate.Combine(FindUsersByName2Completed3, value)));
                    // Code that invoked a copy of findUsersByName2Completed taken before this swap
                    // keeps calling the old list; the new handler runs only for invocations that
                    // read the field afterwards.
                    FindUsersByName2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByName2Completed, FindUsersByName2Completed4, FindUsersByName2Completed3);
                }
                while (((object)FindUsersByName2Completed2 != (object)FindUsersByName2Completed3));
            }
            // Retries until findUsersByName2Completed is swapped from exactly the snapshot that was read.
            remove {
                // Removal trace: the field holds [h1,h2] and value is h1. Remove returns h2 alone,
                // CompareExchange stores it and returns [h1,h2], equal to the snapshot, so one
                // pass suffices.
                System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed2 = this.findUsersByName2Completed;
                System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed3;
                do {
                    FindUsersByName2Completed3 = FindUsersByName2Completed2;
                    // Trace with a one-entry list: field [h1], value h1. Remove returns null, and
                    // the swap stores that null into findUsersByName2Completed.
                    System.EventHandler<FindUsersByName2CompletedEventArgs> FindUsersByName2Completed4 = ((System.EventHandler<FindUsersByName2CompletedEventArgs>)(System.Delegate.Remove(FindUsersByName2Completed3, value)));
                    FindUsersByName2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByName2Completed, FindUsersByName2Completed4, FindUsersByName2Completed3);
                }
                while (((object)FindUsersByName2Completed2 != (object)FindUsersByName2Completed3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into findUsersByEmailCompleted.
        /// </summary>
        public event System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted {
            // Subscribing the same handler twice stores it twice, so it runs twice per completion
            // until it has been removed twice.
            add {
                System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted2 = this.findUsersByEmailCompleted;
                System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted3;
                do {
                    // The new list is built from the local snapshot, never from a second read of
                    // findUsersByEmailCompleted, so the comparand and the base of the combination
                    // always match.
                    FindUsersByEmailCompleted3 = FindUsersByEmailCompleted2;
                    System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted4 = ((System.EventHandler<FindUsersByEmailCompletedEventArgs>)(System.Delegate.Combine(FindUsersByEmailCompleted3, value)));
                    // The loop has no bound. It ends as soon as one CompareExchange finds the
                    // snapshot unchanged, so it repeats only while other threads keep changing
                    // findUsersByEmailCompleted.
                    FindUsersByEmailCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByEmailCompleted, FindUsersByEmailCompleted4, FindUsersByEmailCompleted3);
                }
                while (((object)FindUsersByEmailCompleted2 != (object)FindUsersByEmailCompleted3));
            }
            // Retries until findUsersByEmailCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Unsubscribing a handler that is not in findUsersByEmailCompleted throws nothing;
                // the accessor swaps the same reference back and returns.
                System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted2 = this.findUsersByEmailCompleted;
                System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted3;
                do {
                    FindUsersByEmailCompleted3 = FindUsersByEmailCompleted2;
                    // Remove matches entries by target object and method rather than by delegate
                    // instance, so a new delegate made from the same method and object removes the
                    // one that was added.
                    System.EventHandler<FindUsersByEmailCompletedEventArgs> FindUsersByEmailCompleted4 = ((System.EventHandler<FindUsersByEmailCompletedEventArgs>)(System.Delegate.Remove(FindUsersByEmailCompleted3, value)));
                    FindUsersByEmailCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByEmailCompleted, FindUsersByEmailCompleted4, FindUsersByEmailCompleted3);
                }
                while (((object)FindUsersByEmailCompleted2 != (object)FindUsersByEmailCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into findUsersByEmail2Completed.
        /// </summary>
        public event System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed {
            // Trace with [h1,h2] already stored: Combine builds a fresh [h1,h2,h3]. If
            // findUsersByEmail2Completed still holds that [h1,h2] instance, it is replaced and the
            // loop exits.
            add {
                System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed2 = this.findUsersByEmail2Completed;
                System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed3;
                do {
                    FindUsersByEmail2Completed3 = FindUsersByEmail2Completed2;
                    System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed4 = ((System.EventHandler<FindUsersByEmail2CompletedEventArgs>)(System.Delegate.Combine(FindUsersByEmail2Completed3, value)));
                    // CompareExchange turns the compare-and-write on findUsersByEmail2Completed
                    // into one atomic step. That atomic step keeps two concurrent adds from each
                    // storing a list that lacks the other's handler.
                    FindUsersByEmail2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByEmail2Completed, FindUsersByEmail2Completed4, FindUsersByEmail2Completed3);
                }
                while (((object)FindUsersByEmail2Completed2 != (object)FindUsersByEmail2Completed3));
            }
            // Retries until findUsersByEmail2Completed is swapped from exactly the snapshot that was read.
            remove {
                // Snapshot of findUsersByEmail2Completed taken before the loop; it is null if
                // nothing is subscribed.
                System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed2 = this.findUsersByEmail2Completed;
                System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed3;
                do {
                    FindUsersByEmail2Completed3 = FindUsersByEmail2Completed2;
                    // When value is absent, Remove returns the source reference itself, and the
                    // swap then stores that very same reference.
                    System.EventHandler<FindUsersByEmail2CompletedEventArgs> FindUsersByEmail2Completed4 = ((System.EventHandler<FindUsersByEmail2CompletedEventArgs>)(System.Delegate.Remove(FindUsersByEmail2Completed3, value)));
                    FindUsersByEmail2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.findUsersByEmail2Completed, FindUsersByEmail2Completed4, FindUsersByEmail2Completed3);
                }
                while (((object)FindUsersByEmail2Completed2 != (object)FindUsersByEmail2Completed3));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into updateUserCompleted.
        /// </summary>
        public event System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted {
            // A null value is accepted: Combine returns the snapshot itself, so
            // updateUserCompleted is swapped with an identical reference and stays as it was.
            add {
                System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted2 = this.updateUserCompleted;
                System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted3;
                do {
                    UpdateUserCompleted3 = UpdateUserCompleted2;
                    System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted4 = ((System.EventHandler<UpdateUserCompletedEventArgs>)(System.Delegate.Combine(UpdateUserCompleted3, value)));
                    // The comparand is the snapshot, not a fresh read of the field, so the swap
                    // succeeds only if updateUserCompleted has not changed since the snapshot was
                    // taken.
                    UpdateUserCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.updateUserCompleted, UpdateUserCompleted4, UpdateUserCompleted3);
                }
                while (((object)UpdateUserCompleted2 != (object)UpdateUserCompleted3));
            }
            // Retries until updateUserCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal under contention: this thread reads [h1,h2] to remove h1, but another
                // thread adds h3 first, so CompareExchange returns [h1,h2,h3]. The next pass
                // removes h1 from that list and stores [h2,h3], keeping h3.
                System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted2 = this.updateUserCompleted;
                System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted3;
                do {
                    UpdateUserCompleted3 = UpdateUserCompleted2;
                    // Remove is applied to the snapshot, so the handler removed is found relative
                    // to the list this pass is about to replace.
                    System.EventHandler<UpdateUserCompletedEventArgs> UpdateUserCompleted4 = ((System.EventHandler<UpdateUserCompletedEventArgs>)(System.Delegate.Remove(UpdateUserCompleted3, value)));
                    UpdateUserCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.updateUserCompleted, UpdateUserCompleted4, UpdateUserCompleted3);
                }
                while (((object)UpdateUserCompleted2 != (object)UpdateUserCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into updateUser2Completed.
        /// </summary>
        public event System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed {
            // The add accessor returns nothing and reports no contention to its caller; it simply
            // loops until updateUser2Completed includes value.
            add {
                System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed2 = this.updateUser2Completed;
                System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed3;
                do {
                    UpdateUser2Completed3 = UpdateUser2Completed2;
                    System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed4 = ((System.EventHandler<UpdateUser2CompletedEventArgs>)(System.Delegate.Combine(UpdateUser2Completed3, value)));
                    // After a failed swap, the returned list is the newest value seen, so the
                    // retry needs no separate read of updateUser2Completed.
                    UpdateUser2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.updateUser2Completed, UpdateUser2Completed4, UpdateUser2Completed3);
                }
                while (((object)UpdateUser2Completed2 != (object)UpdateUser2Completed3));
            }
            // Retries until updateUser2Completed is swapped from exactly the snapshot that was read.
            remove {
                // Multicast removal trace: removing [h1,h2] from [h0,h1,h2] leaves h0. From
                // [h1,h0,h2] nothing is removed, because h1 and h2 are not adjacent there.
                System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed2 = this.updateUser2Completed;
                System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed3;
                do {
                    UpdateUser2Completed3 = UpdateUser2Completed2;
                    // A removal that empties the list yields null rather than an empty delegate.
                    System.EventHandler<UpdateUser2CompletedEventArgs> UpdateUser2Completed4 = ((System.EventHandler<UpdateUser2CompletedEventArgs>)(System.Delegate.Remove(UpdateUser2Completed3, value)));
                    UpdateUser2Completed2 = System.Threading.Interlocked.CompareExchange(ref this.updateUser2Completed, UpdateUser2Completed4, UpdateUser2Completed3);
                }
                while (((object)UpdateUser2Completed2 != (object)UpdateUser2Completed3));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into changePasswordCompleted.
        /// </summary>
        public event System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted {
            // Each pass allocates a new combined delegate; a pass lost to contention discards its
            // delegate, so heavy concurrent subscription costs extra allocations.
            add {
                System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted2 = this.changePasswordCompleted;
                System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted3;
                do {
                    ChangePasswordCompleted3 = ChangePasswordCompleted2;
                    System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted4 = ((System.EventHandler<ChangePasswordCompletedEventArgs>)(System.Delegate.Combine(ChangePasswordCompleted3, value)));
                    // When the swap succeeds, changePasswordCompleted and the local new list are
                    // the same reference.
                    ChangePasswordCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.changePasswordCompleted, ChangePasswordCompleted4, ChangePasswordCompleted3);
                }
                while (((object)ChangePasswordCompleted2 != (object)ChangePasswordCompleted3));
            }
            // Retries until changePasswordCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Like the add accessor, removal reads changePasswordCompleted once up front and
                // uses CompareExchange's return value for any retry.
                System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted2 = this.changePasswordCompleted;
                System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted3;
                do {
                    ChangePasswordCompleted3 = ChangePasswordCompleted2;
                    // Duplicate trace: with [h1,h2,h1] stored, removing h1 drops the later copy
                    // and leaves [h1,h2].
                    System.EventHandler<ChangePasswordCompletedEventArgs> ChangePasswordCompleted4 = ((System.EventHandler<ChangePasswordCompletedEventArgs>)(System.Delegate.Remove(ChangePasswordCompleted3, value)));
                    ChangePasswordCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.changePasswordCompleted, ChangePasswordCompleted4, ChangePasswordCompleted3);
                }
                while (((object)ChangePasswordCompleted2 != (object)ChangePasswordCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into addUsersToRolesCompleted.
        /// </summary>
        public event System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted {
            // The add accessor's whole effect on addUsersToRolesCompleted is one reference write
            // by CompareExchange; no other field changes.
            add {
                System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted2 = this.addUsersToRolesCompleted;
                System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted3;
                do {
                    // The snapshot copy sits inside the loop so that each retry builds on the list
                    // CompareExchange just returned.
                    AddUsersToRolesCompleted3 = AddUsersToRolesCompleted2;
                    System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted4 = ((System.EventHandler<AddUsersToRolesCompletedEventArgs>)(System.Delegate.Combine(AddUsersToRolesCompleted3, value)));
                    // The new list is published in one reference write, so a reader of
                    // addUsersToRolesCompleted sees either the old list or the new one, never a
                    // partly built one.
                    AddUsersToRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.addUsersToRolesCompleted, AddUsersToRolesCompleted4, AddUsersToRolesCompleted3);
                }
                while (((object)AddUsersToRolesCompleted2 != (object)AddUsersToRolesCompleted3));
            }
            // Retries until addUsersToRolesCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal from addUsersToRolesCompleted starts from a single read of the field; a
                // null snapshot makes the first pass a null-for-null swap.
                System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted2 = this.addUsersToRolesCompleted;
                System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted3;
                do {
                    AddUsersToRolesCompleted3 = AddUsersToRolesCompleted2;
                    // Remove creates a new delegate whenever it removes something, so the list
                    // object other code may still be holding is not altered.
                    System.EventHandler<AddUsersToRolesCompletedEventArgs> AddUsersToRolesCompleted4 = ((System.EventHandler<AddUsersToRolesCompletedEventArgs>)(System.Delegate.Remove(AddUsersToRolesCompleted3, value)));
                    AddUsersToRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.addUsersToRolesCompleted, AddUsersToRolesCompleted4, AddUsersToRolesCompleted3);
                }
                while (((object)AddUsersToRolesCompleted2 != (object)AddUsersToRolesCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into removeUsersFromRolesCompleted.
        /// </summary>
        public event System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted {
            // Adding to removeUsersFromRolesCompleted never blocks the calling thread; at worst it
            // repeats the combine-and-swap pass.
            add {
                System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted2 = this.removeUsersFromRolesCompleted;
                System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted3;
                do {
                    RemoveUsersFromRolesCompleted3 = RemoveUsersFromRolesCompleted2;
                    // With a null snapshot and a multicast value such as [h1,h2], Combine returns
                    // that multicast delegate itself, and that delegate becomes the stored list.
                    System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted4 = ((System.EventHandler<RemoveUsersFromRolesCompletedEventArgs>)(System.Delegate.Combine(RemoveUsersFromRolesCompleted3, value)));
                    RemoveUsersFromRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.removeUsersFromRolesCompleted, RemoveUsersFromRolesCompleted4, RemoveUsersFromRolesCompleted3);
                }
                while (((object)RemoveUsersFromRolesCompleted2 != (object)RemoveUsersFromRolesCompleted3));
            }
            // Retries until removeUsersFromRolesCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal from removeUsersFromRolesCompleted follows the same single-read,
                // swap-and-retry loop as the add accessor.
                System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted2 = this.removeUsersFromRolesCompleted;
                System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted3;
                do {
                    RemoveUsersFromRolesCompleted3 = RemoveUsersFromRolesCompleted2;
                    // If value is null, Remove returns the snapshot unchanged, making the
                    // unsubscribe a no-op swap.
                    System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> RemoveUsersFromRolesCompleted4 = ((System.EventHandler<RemoveUsersFromRolesCompletedEventArgs>)(System.Delegate.Remove(RemoveUsersFromRolesCompleted3, value)));
                    RemoveUsersFromRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.removeUsersFromRolesCompleted, RemoveUsersFromRolesCompleted4, RemoveUsersFromRolesCompleted3);
                }
                while (((object)RemoveUsersFromRolesCompleted2 != (object)RemoveUsersFromRolesCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into setUserRolesCompleted.
        /// </summary>
        public event System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted {
            // Trace with three concurrent adders on a null setUserRolesCompleted: the first
            // CompareExchange wins in one pass, and the other two fail at least once and rebuild
            // on the newer list. All three handlers end up stored, in the order their swaps
            // succeeded.
            add {
                System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted2 = this.setUserRolesCompleted;
                System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted3;
                do {
                    SetUserRolesCompleted3 = SetUserRolesCompleted2;
                    // value need not be new: combining a handler already present appends another
                    // copy rather than skipping it.
                    System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted4 = ((System.EventHandler<SetUserRolesCompletedEventArgs>)(System.Delegate.Combine(SetUserRolesCompleted3, value)));
                    SetUserRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.setUserRolesCompleted, SetUserRolesCompleted4, SetUserRolesCompleted3);
                }
                while (((object)SetUserRolesCompleted2 != (object)SetUserRolesCompleted3));
            }
            // Retries until setUserRolesCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal works by value, not by position, so when setUserRolesCompleted holds
                // duplicates, Remove's last-occurrence rule decides which copy goes.
                System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted2 = this.setUserRolesCompleted;
                System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted3;
                do {
                    SetUserRolesCompleted3 = SetUserRolesCompleted2;
                    System.EventHandler<SetUserRolesCompletedEventArgs> SetUserRolesCompleted4 = ((System.EventHandler<SetUserRolesCompletedEventArgs>)(System.Delegate.Remove(SetUserRolesCompleted3, value)));
                    // A failed swap here leaves setUserRolesCompleted exactly as the other thread
                    // wrote it.
                    SetUserRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.setUserRolesCompleted, SetUserRolesCompleted4, SetUserRolesCompleted3);
                }
                while (((object)SetUserRolesCompleted2 != (object)SetUserRolesCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into loginNTUserCompleted.
        /// </summary>
        public event System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted {
            // The accessor takes no lock, so subscribing to loginNTUserCompleted from any thread,
            // even inside a running handler, never waits on another subscriber; it may only repeat
            // a pass.
            add {
                System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted2 = this.loginNTUserCompleted;
                System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted3;
                do {
                    LoginNTUserCompleted3 = LoginNTUserCompleted2;
                    // The cast back to EventHandler<LoginNTUserCompletedEventArgs> succeeds
                    // because the snapshot and value share that type, and Combine returns a
                    // delegate of the same type.
                    System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted4 = ((System.EventHandler<LoginNTUserCompletedEventArgs>)(System.Delegate.Combine(LoginNTUserCompleted3, value)));
                    LoginNTUserCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.loginNTUserCompleted, LoginNTUserCompleted4, LoginNTUserCompleted3);
                }
                while (((object)LoginNTUserCompleted2 != (object)LoginNTUserCompleted3));
            }
            // Retries until loginNTUserCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Trace: loginNTUserCompleted holds [h1,h2,h3] and value is h2. Remove yields
                // [h1,h3], and the swap stores it on the first pass if no other thread intervened.
                System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted2 = this.loginNTUserCompleted;
                System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted3;
                do {
                    LoginNTUserCompleted3 = LoginNTUserCompleted2;
                    System.EventHandler<LoginNTUserCompletedEventArgs> LoginNTUserCompleted4 = ((System.EventHandler<LoginNTUserCompletedEventArgs>)(System.Delegate.Remove(LoginNTUserCompleted3, value)));
                    // The returned reference decides whether this pass stored [h1,h3] or must redo
                    // the removal on a newer list.
                    LoginNTUserCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.loginNTUserCompleted, LoginNTUserCompleted4, LoginNTUserCompleted3);
                }
                while (((object)LoginNTUserCompleted2 != (object)LoginNTUserCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into setAuthCookieCompleted.
        /// </summary>
        public event System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted {
            // A subscription that lands after setAuthCookieCompleted was copied for an invocation
            // applies only to later invocations, since the copied list never changes.
            add {
                System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted2 = this.setAuthCookieCompleted;
                System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted3;
                do {
                    SetAuthCookieCompleted3 = SetAuthCookieCompleted2;
                    System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted4 = ((System.EventHandler<SetAuthCookieCompletedEventArgs>)(System.Delegate.Combine(SetAuthCookieCompleted3, value)));
                    // Because CompareExchange tests identity, even a concurrent change that
                    // produces an equal-looking list forces a retry.
                    SetAuthCookieCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.setAuthCookieCompleted, SetAuthCookieCompleted4, SetAuthCookieCompleted3);
                }
                while (((object)SetAuthCookieCompleted2 != (object)SetAuthCookieCompleted3));
            }
            // Retries until setAuthCookieCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Single read of setAuthCookieCompleted; later passes use the list returned by the
                // failed swap.
                System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted2 = this.setAuthCookieCompleted;
                System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted3;
                do {
                    SetAuthCookieCompleted3 = SetAuthCookieCompleted2;
                    // Remove with a null value returns the snapshot unchanged, so unsubscribing
                    // null stores the same reference back.
                    System.EventHandler<SetAuthCookieCompletedEventArgs> SetAuthCookieCompleted4 = ((System.EventHandler<SetAuthCookieCompletedEventArgs>)(System.Delegate.Remove(SetAuthCookieCompleted3, value)));
                    SetAuthCookieCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.setAuthCookieCompleted, SetAuthCookieCompleted4, SetAuthCookieCompleted3);
                }
                while (((object)SetAuthCookieCompleted2 != (object)SetAuthCookieCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into getUserAppSettingsCompleted.
        /// </summary>
        public event System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted {
            // The first successful add turns getUserAppSettingsCompleted from null into the
            // handler delegate itself; only the second add creates a multicast list.
            add {
                System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted2 = this.getUserAppSettingsCompleted;
                System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted3;
                do {
                    GetUserAppSettingsCompleted3 = GetUserAppSettingsCompleted2;
                    System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted4 = ((System.EventHandler<GetUserAppSettingsCompletedEventArgs>)(System.Delegate.Combine(GetUserAppSettingsCompleted3, value)));
                    // Success is judged by the returned reference, not by any flag, because
                    // CompareExchange reports the old field value rather than whether it wrote.
                    GetUserAppSettingsCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getUserAppSettingsCompleted, GetUserAppSettingsCompleted4, GetUserAppSettingsCompleted3);
                }
                while (((object)GetUserAppSettingsCompleted2 != (object)GetUserAppSettingsCompleted3));
            }
            // Retries until getUserAppSettingsCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal under contention: two threads each remove a different handler from
                // [h1,h2]. The loser's CompareExchange returns the winner's one-handler list, and
                // its retry removes its own handler from that list, leaving null.
                System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted2 = this.getUserAppSettingsCompleted;
                System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted3;
                do {
                    GetUserAppSettingsCompleted3 = GetUserAppSettingsCompleted2;
                    System.EventHandler<GetUserAppSettingsCompletedEventArgs> GetUserAppSettingsCompleted4 = ((System.EventHandler<GetUserAppSettingsCompletedEventArgs>)(System.Delegate.Remove(GetUserAppSettingsCompleted3, value)));
                    // Each retry of this removal is based on the value this call returned, so no
                    // removal by another thread is undone.
                    GetUserAppSettingsCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getUserAppSettingsCompleted, GetUserAppSettingsCompleted4, GetUserAppSettingsCompleted3);
                }
                while (((object)GetUserAppSettingsCompleted2 != (object)GetUserAppSettingsCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into getUserRolesCompleted.
        /// </summary>
        public event System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted {
            // The snapshot is taken outside the loop, so an uncontended add costs exactly one
            // field read and one CompareExchange.
            add {
                System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted2 = this.getUserRolesCompleted;
                System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted3;
                do {
                    GetUserRolesCompleted3 = GetUserRolesCompleted2;
                    System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted4 = ((System.EventHandler<GetUserRolesCompletedEventArgs>)(System.Delegate.Combine(GetUserRolesCompleted3, value)));
                    // The value returned by a failed swap becomes GetUserRolesCompleted2, which
                    // the next pass copies into the snapshot.
                    GetUserRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getUserRolesCompleted, GetUserRolesCompleted4, GetUserRolesCompleted3);
                }
                while (((object)GetUserRolesCompleted2 != (object)GetUserRolesCompleted3));
            }
            // Retries until getUserRolesCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal snapshot of getUserRolesCompleted; it may already be null if nothing is
                // subscribed.
                System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted2 = this.getUserRolesCompleted;
                System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted3;
                do {
                    GetUserRolesCompleted3 = GetUserRolesCompleted2;
                    // Remove returns a new delegate whenever something is removed, so the list
                    // stored in getUserRolesCompleted is never changed in place.
                    System.EventHandler<GetUserRolesCompletedEventArgs> GetUserRolesCompleted4 = ((System.EventHandler<GetUserRolesCompletedEventArgs>)(System.Delegate.Remove(GetUserRolesCompleted3, value)));
                    GetUserRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getUserRolesCompleted, GetUserRolesCompleted4, GetUserRolesCompleted3);
                }
                while (((object)GetUserRolesCompleted2 != (object)GetUserRolesCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into getRolesByUserNameCompleted.
        /// </summary>
        public event System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted {
            // Duplicate trace: adding h while getRolesByUserNameCompleted is [h] yields [h,h], and
            // both entries run on each completion.
            add {
                System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted2 = this.getRolesByUserNameCompleted;
                System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted3;
                do {
                    GetRolesByUserNameCompleted3 = GetRolesByUserNameCompleted2;
                    System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted4 = ((System.EventHandler<GetRolesByUserNameCompletedEventArgs>)(System.Delegate.Combine(GetRolesByUserNameCompleted3, value)));
                    // A successful swap here means no other add or remove on
                    // getRolesByUserNameCompleted slipped in since the snapshot.
                    GetRolesByUserNameCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getRolesByUserNameCompleted, GetRolesByUserNameCompleted4, GetRolesByUserNameCompleted3);
                }
                while (((object)GetRolesByUserNameCompleted2 != (object)GetRolesByUserNameCompleted3));
            }
            // Retries until getRolesByUserNameCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Duplicate trace: unsubscribing h once from [h,h] yields [h], and the remaining
                // copy keeps running.
                System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted2 = this.getRolesByUserNameCompleted;
                System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted3;
                do {
                    GetRolesByUserNameCompleted3 = GetRolesByUserNameCompleted2;
                    System.EventHandler<GetRolesByUserNameCompletedEventArgs> GetRolesByUserNameCompleted4 = ((System.EventHandler<GetRolesByUserNameCompletedEventArgs>)(System.Delegate.Remove(GetRolesByUserNameCompleted3, value)));
                    // If another thread removed h first, this pass's result is dropped and the
                    // retry removes from that thread's list instead.
                    GetRolesByUserNameCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getRolesByUserNameCompleted, GetRolesByUserNameCompleted4, GetRolesByUserNameCompleted3);
                }
                while (((object)GetRolesByUserNameCompleted2 != (object)GetRolesByUserNameCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into getAllRolesCompleted.
        /// </summary>
        public event System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted {
            // When adds race, handlers in getAllRolesCompleted run in the order their swaps
            // succeeded, not the order their add calls began.
            add {
                System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted2 = this.getAllRolesCompleted;
                System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted3;
                do {
                    GetAllRolesCompleted3 = GetAllRolesCompleted2;
                    System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted4 = ((System.EventHandler<GetAllRolesCompletedEventArgs>)(System.Delegate.Combine(GetAllRolesCompleted3, value)));
                    // A failed swap leaves getAllRolesCompleted untouched by this thread.
                    GetAllRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getAllRolesCompleted, GetAllRolesCompleted4, GetAllRolesCompleted3);
                }
                while (((object)GetAllRolesCompleted2 != (object)GetAllRolesCompleted3));
            }
            // Retries until getAllRolesCompleted is swapped from exactly the snapshot that was read.
            remove {
                // If getAllRolesCompleted changes between the read and the swap, the removal is
                // redone on the new list, so a handler another thread added meanwhile is kept.
                System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted2 = this.getAllRolesCompleted;
                System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted3;
                do {
                    GetAllRolesCompleted3 = GetAllRolesCompleted2;
                    System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted4 = ((System.EventHandler<GetAllRolesCompletedEventArgs>)(System.Delegate.Remove(GetAllRolesCompleted3, value)));
                    // The removal is stored only if the field still holds the snapshot, keeping
                    // removals and additions from overwriting each other.
                    GetAllRolesCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.getAllRolesCompleted, GetAllRolesCompleted4, GetAllRolesCompleted3);
                }
                while (((object)GetAllRolesCompleted2 != (object)GetAllRolesCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into sendResetPasswordLinkCompleted.
        /// </summary>
        public event System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted {
            // An add to sendResetPasswordLinkCompleted that returns has stored a list containing
            // value, as long as value was not null.
            add {
                System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted2 = this.sendResetPasswordLinkCompleted;
                System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted3;
                do {
                    SendResetPasswordLinkCompleted3 = SendResetPasswordLinkCompleted2;
                    System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted4 = ((System.EventHandler<SendResetPasswordLinkCompletedEventArgs>)(System.Delegate.Combine(SendResetPasswordLinkCompleted3, value)));
                    // The loop exits only after this swap has stored into
                    // sendResetPasswordLinkCompleted the list built from the snapshot it found
                    // there.
                    SendResetPasswordLinkCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.sendResetPasswordLinkCompleted, SendResetPasswordLinkCompleted4, SendResetPasswordLinkCompleted3);
                }
                while (((object)SendResetPasswordLinkCompleted2 != (object)SendResetPasswordLinkCompleted3));
            }
            // Retries until sendResetPasswordLinkCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removing from sendResetPasswordLinkCompleted goes through the same swap loop as
                // adding, so adds and removes on this field can race safely with each other.
                System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted2 = this.sendResetPasswordLinkCompleted;
                System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted3;
                do {
                    SendResetPasswordLinkCompleted3 = SendResetPasswordLinkCompleted2;
                    System.EventHandler<SendResetPasswordLinkCompletedEventArgs> SendResetPasswordLinkCompleted4 = ((System.EventHandler<SendResetPasswordLinkCompletedEventArgs>)(System.Delegate.Remove(SendResetPasswordLinkCompleted3, value)));
                    // Stores the shortened list only if no other subscription change happened
                    // since the snapshot.
                    SendResetPasswordLinkCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.sendResetPasswordLinkCompleted, SendResetPasswordLinkCompleted4, SendResetPasswordLinkCompleted3);
                }
                while (((object)SendResetPasswordLinkCompleted2 != (object)SendResetPasswordLinkCompleted3));
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription pattern, storing into resetPasswordCompleted.
        /// </summary>
        public event System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted {
            // Adding to resetPasswordCompleted uses the same single-read snapshot and the same
            // reference-identity test to detect a lost race.
            add {
                System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted2 = this.resetPasswordCompleted;
                System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted3;
                do {
                    ResetPasswordCompleted3 = ResetPasswordCompleted2;
                    System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted4 = ((System.EventHandler<ResetPasswordCompletedEventArgs>)(System.Delegate.Combine(ResetPasswordCompleted3, value)));
                    // On a lost race, the value returned here holds the other thread's handlers,
                    // and the next pass appends value to them.
                    ResetPasswordCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.resetPasswordCompleted, ResetPasswordCompleted4, ResetPasswordCompleted3);
                }
                while (((object)ResetPasswordCompleted2 != (object)ResetPasswordCompleted3));
            }
            // Retries until resetPasswordCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal from resetPasswordCompleted never fails outright; it keeps retrying
                // until one swap succeeds.
                System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted2 = this.resetPasswordCompleted;
                System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted3;
                do {
                    ResetPasswordCompleted3 = ResetPasswordCompleted2;
                    System.EventHandler<ResetPasswordCompletedEventArgs> ResetPasswordCompleted4 = ((System.EventHandler<ResetPasswordCompletedEventArgs>)(System.Delegate.Remove(ResetPasswordCompleted3, value)));
                    // A successful swap here replaces resetPasswordCompleted with a list lacking
                    // one occurrence of value, or with the same list if value was absent.
                    ResetPasswordCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.resetPasswordCompleted, ResetPasswordCompleted4, ResetPasswordCompleted3);
                }
                while (((object)ResetPasswordCompleted2 != (object)ResetPasswordCompleted3));
            }
        }
        
        /// <summary>
        /// Raised when the channel has opened. It uses the plain AsyncCompletedEventArgs because
        /// opening returns no result. Subscription follows the same compare-and-swap pattern,
        /// storing into openCompleted.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted {
            // openCompleted differs from the service-operation events only in its argument type;
            // adding to it uses the identical swap loop.
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted2 = this.openCompleted;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted3;
                do {
                    OpenCompleted3 = OpenCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted4 = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(OpenCompleted3, value)));
                    // As elsewhere, the reference returned by CompareExchange decides whether
                    // openCompleted now holds the combined list.
                    OpenCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.openCompleted, OpenCompleted4, OpenCompleted3);
                }
                while (((object)OpenCompleted2 != (object)OpenCompleted3));
            }
            // Retries until openCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Unsubscribing from openCompleted follows the same snapshot-and-swap loop.
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted2 = this.openCompleted;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted3;
                do {
                    OpenCompleted3 = OpenCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted4 = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(OpenCompleted3, value)));
                    // When the swap stores null, no handlers remain on openCompleted.
                    OpenCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.openCompleted, OpenCompleted4, OpenCompleted3);
                }
                while (((object)OpenCompleted2 != (object)OpenCompleted3));
            }
        }
        
        /// <summary>
        /// Raised when the channel has closed, with the plain AsyncCompletedEventArgs. Subscription
        /// follows the same compare-and-swap pattern, storing into closeCompleted.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted {
            // closeCompleted is updated by the same compare-and-swap loop, so close and open
            // subscriptions never interfere, as they live in separate fields.
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted2 = this.closeCompleted;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted3;
                do {
                    CloseCompleted3 = CloseCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted4 = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(CloseCompleted3, value)));
                    // The combined list reaches closeCompleted only when the snapshot is still
                    // current.
                    CloseCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.closeCompleted, CloseCompleted4, CloseCompleted3);
                }
                while (((object)CloseCompleted2 != (object)CloseCompleted3));
            }
            // Retries until closeCompleted is swapped from exactly the snapshot that was read.
            remove {
                // Removal from closeCompleted reads the field once and retries from
                // CompareExchange results.
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted2 = this.closeCompleted;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted3;
                do {
                    CloseCompleted3 = CloseCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted4 = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(CloseCompleted3, value)));
                    // A failed swap leaves closeCompleted as the other thread set it, and the next
                    // pass removes from that list.
                    CloseCompleted2 = System.Threading.Interlocked.CompareExchange(ref this.closeCompleted, CloseCompleted4, CloseCompleted3);
                }
                while (((object)CloseCompleted2 != (object)CloseCompleted3));
            }
        }
        
        /// <summary>
        /// EditorBrowsable Advanced keeps this member out of IntelliSense listings unless advanced
        /// members are shown; it has no effect at run time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginGetAuthenticationMode(GetAuthenticationModeRequest request, System.AsyncCallback callback, object asyncState) {
            // Passes the request straight to ClientBase's Channel, whose Begin call starts the
            // SOAP exchange and later invokes callback with asyncState.
            return base.Channel.BeginGetAuthenticationMode(request, callback, asyncState);
        }

        /// <summary>
        /// Parameterless wrapper: the operation has no inputs, so it builds a request whose Body is
        /// a fresh, empty GetAuthenticationModeRequestBody.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAuthenticationMode(System.AsyncCallback callback, object asyncState) {
            GetAuthenticationModeRequest inValue = new GetAuthenticationModeRequest();
            inValue.Body = new GetAuthenticationModeRequestBody();
            // The cast to MembershipServiceSoap is needed to reach the explicit implementation,
            // which has no callable name on the class itself.
            return ((MembershipServiceSoap)(this)).BeginGetAuthenticationMode(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End counterpart; it must receive the IAsyncResult returned by the matching
        /// Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationModeResponse MembershipServiceSoap.EndGetAuthenticationMode(System.IAsyncResult result) {
            return base.Channel.EndGetAuthenticationMode(result);
        }
        
        /// <summary>
        /// Unwraps the response: the result string is returned, and the Message string from the
        /// same body comes back through the out parameter.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetAuthenticationMode(System.IAsyncResult result, out string Message) {
            // Again cast to the interface to reach the explicit End implementation.
            GetAuthenticationModeResponse retVal = ((MembershipServiceSoap)(this)).EndGetAuthenticationMode(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetAuthenticationModeResult;
        }
        
        /// <summary>
        /// Adapter with the begin-delegate shape; inValues is ignored because the operation takes
        /// no inputs.
        /// </summary>
        private System.IAsyncResult OnBeginGetAuthenticationMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAuthenticationMode(callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the end-delegate shape; it packs the operation's two outputs into an object
        /// array.
        /// </summary>
        private object[] OnEndGetAuthenticationMode(System.IAsyncResult result) {
            // GetDefaultValueForInitialization<string> gives default(string), which is null; the
            // out argument below overwrites it.
            string Message = base.GetDefaultValueForInitialization<string>();
            string retVal = this.EndGetAuthenticationMode(result, out Message);
            // The order is Message first and result second; anything that reads these results by
            // index, such as the event args built from e.Results, depends on that order.
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Completion callback: state is expected to be ClientBase's InvokeAsyncCompletedEventArgs,
        /// which carries Results, Error, Cancelled and UserState.
        /// </summary>
        private void OnGetAuthenticationModeCompleted(object state) {
            // The event field is read twice, once here and once at the invocation below. A handler removed on
            // another thread in between could leave the second read null.
            if ((this.GetAuthenticationModeCompleted != null)) {
                // Direct cast, so a state of any other type throws InvalidCastException.
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // Wraps the raw result array together with the error, the cancellation flag and
                // the user state into typed args, with this client as sender.
                this.GetAuthenticationModeCompleted(this, new GetAuthenticationModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload for callers with no user state; it passes null as the single argument of the
        /// one-argument GetAuthenticationModeAsync.
        /// </summary>
        public void GetAuthenticationModeAsync() {
            this.GetAuthenticationModeAsync(null);
        }
    }
}
