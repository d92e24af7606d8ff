/*
 * Nine window regions as separate bits from 0x01 to 0x100, with None as zero, so several regions
 * can be combined into one value.
 */
namespace Sollano.WBM.Controls
{
    public enum WindowRegions
    {
        None = 0x00,
        UpperLeft = 0x01,
        MiddleLeft = 0x02,
        BottomLeft = 0x04,
        UpperRight = 0x08,
        MiddleRight = 0x10,
        BottomRight = 0x20,
        UpperMiddle = 0x40,
        Middle = 0x80,
        BottomMiddle = 0x0100,
    }

}
