/*
 * List styles: Simple is 1 and News is 2, so zero matches no member.
 */
namespace Sollano.WBM.Controls
{
    public enum ListType
    {
        Simple = 1,
        News = 2,
    }
}
