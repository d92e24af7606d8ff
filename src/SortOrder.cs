/*
 * Sort direction for lists, with None as 3 rather than zero.
 */
namespace Sollano.WBM.Controls
{
    public enum SortOrder
    {
        Ascending = 1,
        Descending = 2,
        None = 3,
    }
}
