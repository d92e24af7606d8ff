/*
 * Direction codes, with None at zero and EW, NS, SN and WE taking 1 to 4.
 */
namespace Sollano.WBM.Controls
{
    public enum Direction
    {
        None = 0,
        EW = 1,
        NS = 2,
        SN = 3,
        WE = 4
    };
}
