/*
 * Provides a details-mode list view that sorts by whichever column header is clicked. Sorting goes
 * through a nested comparer that tries integer, then date, then plain text comparison of the
 * clicked column's cell text. Each column header keeps its field metadata in Tag, which
 * GetColumnFieldInfos reads back. BeginUpdate detaches the sorter and EndUpdate puts it back, so
 * the two calls must be paired around bulk changes. Pressing Up on the first row raises an event
 * that lets the owner move focus to a preceding control, and the background is redrawn with a logo
 * whenever the size changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.View.Icons;

namespace Dradavex.View.Controls.Custom
{
    public class ListViewSorted : ListView
    {
        public event EmptyEventHandler FocusPreviousControl;

        /// <summary>
        /// Holds the sorter between BeginUpdate and EndUpdate; it is null outside such a pair.
        /// </summary>
        IComparer _iComparer;

        protected void OnFocusPreviousControl()
        {
            Console.WriteLine("List.OnFocusPreviousControl");

            if (FocusPreviousControl != null)
                FocusPreviousControl();
        }

        public ListViewSorted()
            : base()
        {
            View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
            AllowColumnReorder = true;
            HideSelection = false;
            KeyDown += new KeyEventHandler(ListViewExtended_KeyDown);
        }

        /// <summary>
        /// Only Up on the first row is handled: the selection is cleared before focus leaves, so no
        /// row appears selected once the previous control takes focus.
        /// </summary>
        void ListViewExtended_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (FocusedItem != null && FocusedItem.Index == 0)
                    {
                        SelectedItems.Clear();
                        OnFocusPreviousControl();
                    }
                    break;
            }
        }

        internal static ColumnHeader CreateColumnHeader(int columnWidth, FieldInfo fieldInfo)
        {
            return new ColumnHeader()
            {
                Width = columnWidth,
                Text = fieldInfo.GetTextWithoutAltKey(),
                Tag = fieldInfo
            };
        }

        /// <summary>
        /// Removing the sorter means items added during the update are not re-sorted one by one.
        /// </summary>
        protected void BeginUpdate()
        {
            base.BeginUpdate();

            _iComparer = ListViewItemSorter;
            ListViewItemSorter = null;
        }

        /// <summary>
        /// Assigning the saved sorter back lets the list re-sort once with all new items present,
        /// before the single selected row is scrolled into view.
        /// </summary>
        protected void EndUpdate()
        {
            ListViewItemSorter = _iComparer;

            base.EndUpdate();

            if (SelectedIndices.Count == 1)
            {
                Items[SelectedIndices[0]].EnsureVisible();
            }

            _iComparer = null;
        }

        internal List<FieldInfo> GetColumnFieldInfos()
        {
            var fiList = new List<FieldInfo>(Columns.Count);
            // Each Tag must hold a FieldInfo, as CreateColumnHeader sets it; any other Tag makes
            // the cast throw.
            foreach (ColumnHeader c in Columns)
            {
                fiList.Add((FieldInfo)c.Tag);
            }
            return fiList;
        }

        /// <summary>
        /// A fresh comparer is assigned on every click. Clicking column 2 sorts it ascending,
        /// clicking it again sorts it descending, and clicking column 3 next sorts that column
        /// ascending.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);

            // Determine if clicked column is already the column that is being sorted.
            var lvwColumnSorter = ListViewItemSorter as ListViewItemComparer;
            if (lvwColumnSorter != null && lvwColumnSorter.Column == e.Column)
                // Reverse the current sort direction for this column.
                ListViewItemSorter = new ListViewItemComparer(e.Column, !lvwColumnSorter.Reverse);
            else
                // Set the column number that is to be sorted; default to ascending.
                ListViewItemSorter = new ListViewItemComparer(e.Column, false);

            if (SelectedIndices.Count == 1)
            {
                Items[SelectedIndices[0]].EnsureVisible();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            CreateBackground();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Builds a white bitmap the size of the control with the small logo in its bottom-right
        /// corner. A zero width or height returns early, because a bitmap cannot be created with a
        /// zero dimension.
        /// </summary>
        void CreateBackground()
        {
            if (Width == 0 || Height == 0)
                return;

            Image img = JpgVault.LogoSmall;
            var backImg = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(backImg);

            g.Clear(Color.White);
            g.DrawImageUnscaled(img, backImg.Width - img.Width, backImg.Height - img.Height, img.Width, img.Height);
            g.Dispose();

            // The backdrop it replaces is released.
            Image old = BackgroundImage;
            BackgroundImage = backImg;
            if (old != null)
                old.Dispose();
        }

        // Implements the manual sorting of items by columns.
        internal class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Fixed per comparer, so reversing the direction creates a new comparer rather than
            /// changing this one.
            /// </summary>
            readonly bool _reverse;

            public bool Reverse
            {
                get { return _reverse; }
            }

            public int Column
            {
                get { return _sortColumn; }
                set { _sortColumn = value; }
            }

            private int _sortColumn = -1;

            public ListViewItemComparer(int column, bool reverse)
            {
                _sortColumn = column;
                _reverse = reverse;
            }

            /// <summary>
            /// Int32.MinValue marks "not yet decided". Neither CompareTo returns it, since both
            /// return only -1, 0 or 1. For "30" and "5" the integer test gives 1. For "5" and "abc"
            /// both parse tests fail, so a culture-aware string comparison decides. Reversing then
            /// negates the result. Both items must have a subitem at the sort column index.
            /// </summary>
            public int Compare(object x, object y)
            {
                var xlvi = (ListViewItem)x;
                var ylvi = (ListViewItem)y;

                // compare x and y as strings/ints/datetimes, where: 

                // x = 30.
                // y = 5.
                // compare as strings -> "30" is less than "5"
                // compare as ints -> 30 is greater than 5

                // first, calculate the sort results using strings
                // sort results may be inexact if strings contain numeric data
                // however, strings are necessary if sorting a column that contains both numeric and non-numeric data

                string string1 = xlvi.SubItems[_sortColumn].Text;
                string string2 = ylvi.SubItems[_sortColumn].Text;
                int compareAsInt = Int32.MinValue;
                int x1;
                int y1;
                if (Int32.TryParse(string1, out x1) && Int32.TryParse(string2, out y1))
                    compareAsInt = x1.CompareTo(y1);
                DateTime date1;
                DateTime date2;
                if (compareAsInt == Int32.MinValue && DateTime.TryParse(string1, out date1) && DateTime.TryParse(string2, out date2))
                    compareAsInt = date1.CompareTo(date2);

                if (compareAsInt == Int32.MinValue)
                    compareAsInt = string1.CompareTo(string2);

                // Determine whether the sort order is reversed.
                if (_reverse)
                    compareAsInt = compareAsInt * -1;

                // Return the comparison result.
                return compareAsInt;
            }
        }
    }
}
