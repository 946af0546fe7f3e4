// Stand-in for CalnoRix.Collections.sxSortableBindingList (the maker's sortable binding list), written from its
// callers: a BindingList that a DataGridView can sort by clicking a column header.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalnoRix.Collections
{
    /// <summary>
    /// A BindingList that sorts by one property. ApplySortCore orders a copy of the items stably,
    /// with nulls first, writes them back with change events off, and then raises a single Reset.
    /// RemoveSortCore only clears the sort state and leaves the items in their sorted order.
    /// </summary>
    public class sxSortableBindingList<T> : BindingList<T>
    {
        #region Fields
        private bool _bIsSorted;
        private ListSortDirection _eSortDirection = ListSortDirection.Ascending;
        private PropertyDescriptor _oSortProperty;
        #endregion

        #region Constructors
        public sxSortableBindingList()
        {
        }

        /// <summary>
        /// The list is wrapped, not copied (as BindingList does).
        /// </summary>
        public sxSortableBindingList(IList<T> lItems) : base(lItems)
        {
        }
        #endregion

        #region Sorting
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _bIsSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _eSortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _oSortProperty; }
        }

        /// <summary>
        /// Orders the items by the property's values: null first, then IComparable values, anything else by its text.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor oProperty, ListSortDirection eDirection)
        {
            var lItems = new List<T>(Items);
            int iSign = (eDirection == ListSortDirection.Ascending) ? 1 : -1;
            // A stable order: equal values keep their relative positions.
            var lIndexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < lItems.Count; i++) lIndexed.Add(new KeyValuePair<int, T>(i, lItems[i]));
            lIndexed.Sort((a, b) =>
            {
                int iResult = CompareValues(oProperty.GetValue(a.Value), oProperty.GetValue(b.Value));
                return iResult != 0 ? iSign * iResult : a.Key.CompareTo(b.Key);
            });

            bool bRaise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                for (int i = 0; i < lIndexed.Count; i++)
                {
                    Items[i] = lIndexed[i].Value;
                }
            }
            finally
            {
                RaiseListChangedEvents = bRaise;
            }
            _oSortProperty = oProperty;
            _eSortDirection = eDirection;
            _bIsSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _bIsSorted = false;
            _oSortProperty = null;
            _eSortDirection = ListSortDirection.Ascending;
        }

        private static int CompareValues(object oLeft, object oRight)
        {
            if (oLeft == null && oRight == null) return 0;
            if (oLeft == null) return -1;
            if (oRight == null) return 1;
            IComparable oComparable = oLeft as IComparable;
            if (oComparable != null && oLeft.GetType() == oRight.GetType())
            {
                return oComparable.CompareTo(oRight);
            }
            return String.Compare(oLeft.ToString(), oRight.ToString(), StringComparison.CurrentCulture);
        }
        #endregion
    }
}
