/*
 * Focus movement targets as distinct bits: next, previous, first and last.
 */
namespace Sollano.WBM.Controls
{
    public enum FocusControl
    {
        Next = 0x1,
        Previous = 0x2,
        First = 0x04,
        Last = 0x08
    }
}
