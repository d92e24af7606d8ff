/*
 * Draws one line of match commentary: the bottom-right skin image from the ClientSkin imageset
 * tinted with the background colour, then the top-left skin image untinted, then the window text
 * centred horizontally and vertically in the text colour. The two colour properties only store a
 * colour rect, so they take effect at the next draw and should be set before the first one.
 */
using System.Windows.Forms;
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WBMMatchCommentLine : Window
    {
        private ColourRect colourRect;
        private ColourRect colourRectText;
        private Image ImgTL;
        private Image ImgBR;


        public WBMMatchCommentLine()
            : base("WBM/Commentline", "WBM_MatchCommentLine")
        {
            ImgTL =  ImagesetManager.Instance.GetImageset("ClientSkin").GetImage("CommentLineTL");
            ImgBR =  ImagesetManager.Instance.GetImageset("ClientSkin").GetImage("CommentLineBR");
        }

        public Colour BackgroundColor
        {
            set
            {
                colourRect = new ColourRect(value);
            }
        }

        public Colour TextColor
        {
            set
            {
                colourRectText = new ColourRect(value);
            }
        }

        protected override void DrawSelf(float z)
        {
            Rect upr = UnclippedInnerRect;
            Rect cr = PixelRect.GetIntersection(upr);
            
            // Both images fill the inner rect and are clipped to its visible part; the top-left
            // image is drawn second, so it lands over the tinted one.
            ImgBR.Draw(upr,z,cr,colourRect);
            ImgTL.Draw(upr, z, cr, ColourRect.White);

            // new offset for text
            upr.Top += (int)((upr.Height - font.LineSpacing) / 2.0f);

            // draw text
            base.Font.DrawText(base.Text, upr, z, HorizontalTextFormat.Centre, colourRectText);                                
        }
    }
}
