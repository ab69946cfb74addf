using System;

namespace TeltaTia
{
    /// <summary>The handler of an event whose arguments carry one result.</summary>
    public delegate void GenericEventHandler<T>(object sender, GenericEventArgs<T> e);

    public static class GenericEventHandlerExtensions
    {
        /// <summary>The arguments an event of this handler type is raised with.</summary>
        public static GenericEventArgs<T> CreateEventArgs<T>(this GenericEventHandler<T> handler, T result)
        {
            return new GenericEventArgs<T>(result);
        }

        /// <summary>The arguments an event of this handler type is raised with.</summary>
        public static GenericEventArgs<T> CreateEventArgs<T>(this EventHandler<GenericEventArgs<T>> handler, T result)
        {
            return new GenericEventArgs<T>(result);
        }
    }
}
