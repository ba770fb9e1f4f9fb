using System;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// Provides a collection of 
	/// <see cref="StackedFragmentSeries"/>.
	/// </summary>
	
	public class StackedSeriesCollection : ObservableCollection<StackedFragmentSeries>
	{
        #region Constructor

		/// <summary>
		/// Initializes a new instance of the 
        /// <see cref="StackedSeriesCollection"/> class.
		/// </summary>
		public StackedSeriesCollection()
			: base()
		{
		}

        #endregion // Constructor

        #region Events

        #region CollectionResetting

        private EventHandler<EventArgs> _collectionResetting = null;

        /// <summary>
        /// Notifies listeners that the collection is about to reset.
        /// </summary>
        public event EventHandler<EventArgs> CollectionResetting
        {
            add
            {
                EventHandler<EventArgs> original = _collectionResetting;
                EventHandler<EventArgs> previous;
                EventHandler<EventArgs> combined;

                do
                {
                    previous = original;
                    combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                    // Only swap in the combined list if no other thread changed the field since it
                    // was read. Otherwise retry with the newer value, so concurrent subscriptions
                    // are never lost.
                    original = System.Threading.Interlocked.CompareExchange(
                        ref _collectionResetting, combined, previous);
                }
                while ((object)original != (object)previous);
            }
            remove
            {
                EventHandler<EventArgs> original = _collectionResetting;
                EventHandler<EventArgs> previous;
                EventHandler<EventArgs> reduced;

                do
                {
                    previous = original;
                    reduced = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                    // Same compare-and-swap retry as in add, so a concurrent add or remove is not
                    // overwritten.
                    original = System.Threading.Interlocked.CompareExchange(
                        ref _collectionResetting, reduced, previous);
                }
                while ((object)original != (object)previous);
            }
        }

        #endregion // CollectionResetting

        #endregion // Events

        #region Base-Class Overrides

        /// <summary>
        /// Clears the items in the collection.
        /// </summary>
        protected override void ClearItems()
        {
            if (_collectionResetting != null)
            {
                _collectionResetting(this, null);
            }

            // Listeners run before the base clear, so they still see the items being removed. They
            // receive null instead of an EventArgs instance.
            base.ClearItems();
        }

        #endregion // Base-Class Overrides

        #region Indexers

        /// <summary>
        /// Gets the StackedFragmentSeries with the specified series name.
        /// </summary>
        /// <param name="seriesName">The name of the series to retrieve.</param>
        /// <returns>The StackedFragmentSeries with the specified series name.</returns>
        public StackedFragmentSeries this[string seriesName]
        {
            get
            {
                foreach (StackedFragmentSeries item in this)
                {
                    // Ordinal, case-sensitive match. With duplicate names the first item in
                    // collection order wins.
                    if (seriesName == item.Name)
                    {
                        return item;
                    }
                }

                // No match returns null rather than throwing.
                return null;
            }
        }

        #endregion // Indexers
	}
}
