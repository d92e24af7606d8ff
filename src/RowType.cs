/*
 * List row kinds as distinct bits: header 1, simple row 2, news 4.
 */
namespace Sollano.WBM.Controls
{
    public enum RowType
    {
        Header = 1,
        SimpleRow = 2,
        News = 4,
    }
}
