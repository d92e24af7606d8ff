/*
 * Draws the custom scrollbar thumb as a top cap, a stretched middle and a bottom cap, each
 * slightly transparent. MinThumbHeight is the sum of the three images' heights, which the
 * scrollbar uses as the thumb's lower size limit so that both caps and at least one full middle
 * image fit.
 */
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMVerticalScrollbarThumb : Thumb
    {
        #region Fields

        private Image topImage;
        private Image verticalBackgroundImage;
        private Image bottomImage;

        #endregion

        #region Constructor

        public WBMVerticalScrollbarThumb(string name)
            : base(Consts.WBM_VERTICAL_SCROLLBAR_THUMB, name)
        {
            topImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_THUMB_TOP);
            bottomImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_THUMB_BOTTOM);
            verticalBackgroundImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_THUMB_VERT);
        }
        #endregion

        #region Properties

        public float MinThumbHeight
        {
            get { return topImage.Height + verticalBackgroundImage.Height + bottomImage.Height; }
        }

        #endregion

        #region Overridden Protected Methods

        /// <summary>
        /// Edges are cut to whole pixels first; the caps keep their image heights and the middle
        /// fills what lies between them, all at 95% opacity white.
        /// </summary>
        protected override void DrawNormal(float z)
        {
            Rect winRect = PixelRect;

            winRect.Top = (int) winRect.Top;
            winRect.Bottom = (int) winRect.Bottom;
            var topImgRect = winRect;
            topImgRect.Bottom = topImgRect.Top + topImage.Height;

            var botImgRect = winRect;
            botImgRect.Top = botImgRect.Bottom - bottomImage.Height;

            var verImgRect = winRect;
            verImgRect.Top = topImgRect.Bottom;
            verImgRect.Bottom = botImgRect.Top;


            var ImgColour = new ColourRect(new Colour(1.0f, 1.0f, 1.0f, 0.95f));


            topImage.Draw(topImgRect, z, winRect, ImgColour);
            verticalBackgroundImage.Draw(verImgRect, z, winRect, ImgColour);
            bottomImage.Draw(botImgRect, z, winRect, ImgColour);
        }
        #endregion
    }
}
