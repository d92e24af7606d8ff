/*
 * Holds three hyperlink controls together as one value group.
 */
using Sollano.WBM.Controls;

internal struct HyperLinkTrio
{
    public WBMHyperLink FirstLink;
    public WBMHyperLink SecondLink;
    public WBMHyperLink ThirdLink;
}
