/*
 * Two animation variants, Man and Woman, numbered 0 and 1 by default.
 */
namespace Sollano.WBM.Controls
{
    public enum AnimationType
    {
        Man,
        Woman
    }
}
