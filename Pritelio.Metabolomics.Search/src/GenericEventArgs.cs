using System;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// Used when an event needs to provide an arbitrary item as an argument.
    /// </summary>
    /// <typeparam name="T">The type of the item.</typeparam>
    public class GenericEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Readonly, so no listener can swap the item, but a mutable reference-type item can still
        /// be changed by any listener.
        /// </summary>
        private readonly T item;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericEventArgs{T}" /> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public GenericEventArgs(T item)
        {
            // Null is accepted and stored unchecked.
            this.item = item;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        public T Item
        {
            get { return item; }
        }
    }
}
