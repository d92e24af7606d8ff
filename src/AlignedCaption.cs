/*
 * Plain value group pairing a caption string with its horizontal alignment and spacing.
 */
using Sollano.Framework.UI;

internal struct AlignedCaption
{
    public float Spacing;
    public HorizontalAlignment Alignment;
    public string Caption;
}
