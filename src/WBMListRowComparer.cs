namespace Sollano.WBM.Controls
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Sorts rows by the HiddenText of one column; ColumnIndex must be set first, as -1 makes the
    /// indexer return null.
    /// </summary>
    public class WBMListRowComparer : IComparer<WBMListRow>
    {
        public int ColumnIndex = -1;
        public SortOrder Order = SortOrder.Descending;

        public int Compare(WBMListRow x, WBMListRow y)
        {
            WBMListRow a;
            WBMListRow b;
            // Descending order swaps the arguments rather than negating the result.
            if (Order == SortOrder.Descending)
            {
                a = y; b = x;
            }
            else
            {
                a = x; b = y;
            }

            // The same cell object is equal to itself; equal numbers are equal below.
            if (a[ColumnIndex] == b[ColumnIndex])
            {
                return 0;
            }

            if (a[ColumnIndex].IsNumeric &&
                b[ColumnIndex].IsNumeric)
            {
                float aValue = System.Convert.ToSingle(a[ColumnIndex].HiddenText);
                float bValue = System.Convert.ToSingle(b[ColumnIndex].HiddenText);
                if (aValue > bValue)
                {
                    return 1;
                }
                else
                {
                    return aValue < bValue ? -1 : 0;
                }
            }
            else
            {
                // Used when either side is not numeric; the strings are compared by the current
                // culture's rules.
                return a[ColumnIndex].HiddenText.CompareTo(b[ColumnIndex].HiddenText);
            }
        }
    }
}
