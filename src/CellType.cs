/*
 * Kinds of list cell; the widget factory switches a cell to ImageCell from its row data.
 */
namespace Sollano.WBM.Controls
{
    public enum CellType
    {
        Normal,
        AutoNumber,
        CheckBox,
        ImageCell,
    }
}
