/*
 * Image states for normal, pressed and hover, numbered 0 to 2.
 */
namespace Sollano.WBM.Controls
{
    public enum ImageState
    {
        Normal = 0,
        Pressed = 1,
        Hover = 2,
    }
}
