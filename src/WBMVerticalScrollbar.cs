/*
 * Shapes a scrollbar into a vertical bar with image-backed end buttons, a custom thumb and a drawn
 * track between the buttons. With AutoScroll on, the scale is inverted: position 0 puts the thumb
 * at the bottom, and both buttons and track clicks move the opposite way. UpdateThumb sizes and
 * places the thumb from the position, and GetPositionFromThumb turns a dragged thumb back into a
 * position with the inverse formula. LayoutComponentWidgets fixes the buttons at the two ends and
 * then calls UpdateThumb.
 */
using System;
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMVerticalScrollbar : Scrollbar
    {
        #region Fields

        private Image topBackgroundImage;
        private Image bottomBackgroundImage;
        private Image verticalBackgroundImage;
        private bool autoScroll;

        #endregion

        #region Constructor

        public WBMVerticalScrollbar(string name)
            : base(Consts.WBM_VERTICAL_SCROLLBAR, name)
        {
            topBackgroundImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_TOP);
            bottomBackgroundImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_BOTTOM);
            verticalBackgroundImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_SCROLLBAR_VERT);
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Inverts the direction of the whole bar; UpdateThumb, GetPositionFromThumb, the button
        /// handlers and track clicks all branch on it.
        /// </summary>
        public bool AutoScroll
        {
            get { return autoScroll; }
            set { autoScroll = value; }
        }
        #endregion

        #region Overridden Protected Methods

        protected override PushButton CreateDecreaseButton()
        {
            return new WBMPushButton(Consts.WBM_SCROLLBAR_PEDAL_TOP)
                             {MetricsMode = MetricsMode.Absolute, NormalImage = topBackgroundImage};
        }

        protected override PushButton CreateIncreaseButton()
        {
            return new WBMPushButton(Consts.WBM_SCROLLBAR_PEDAL_BOTTOM)
                             {MetricsMode = MetricsMode.Absolute, NormalImage = bottomBackgroundImage};
        }

        protected override Thumb CreateThumb()
        {
            // The thumb is always the custom thumb type; UpdateThumb casts to it to read
            // MinThumbHeight.
            var thmb = new WBMVerticalScrollbarThumb(Consts.WBM_SCROLLBAR_THUMB) {Vertical = true};

            (thmb).Initialize();

            return thmb;
        }

        /// <summary>
        /// Returns -1 above the bar, +1 below it and 0 anywhere within its vertical span.
        /// </summary>
        protected override float GetAdjustDirectionFromPoint(PointF point)
        {
            Rect barRect = UnclippedPixelRect;
            if (point.Y < barRect.Top)
                return -1.0f;
            if (point.Y > barRect.Bottom)
                return 1.0f;
            return 0.0f;
        }

        /// <summary>
        /// Inverts UpdateThumb. With height 200, buttons 20, thumb 40, document 500 and page 100:
        /// free track 120, range 400, so each position unit is 0.3 pixels; a thumb at Y 80 gives
        /// (80 - 20) / 0.3 = 200, or with AutoScroll (20 + 120 - 80) / 0.3 = 200.
        /// </summary>
        protected override float GetPositionFromThumb()
        {
            float buttonHeight = decreaseButton.AbsoluteHeight;

            float maxRange = documentSize - pageSize;
            float availableHeight =
                (absArea.Height - (2*buttonHeight)) - (thumb.AbsoluteHeight);
            availableHeight = Math.Max(0, availableHeight);

            if (autoScroll)
            {
                return (buttonHeight + availableHeight - thumb.AbsoluteY)/(availableHeight/maxRange);
            }
            return (thumb.AbsoluteY - buttonHeight)/(availableHeight/maxRange);
        }

        /// <summary>
        /// Buttons take their images' sizes, the decrease button at the top and the increase button
        /// flush with the bottom, before the thumb is laid out between them.
        /// </summary>
        protected override void LayoutComponentWidgets()
        {
            increaseButton.Size = new SizeF(bottomBackgroundImage.Width, bottomBackgroundImage.Height);
            decreaseButton.Size = new SizeF(topBackgroundImage.Width, topBackgroundImage.Height);
            decreaseButton.Position = new PointF(0,0);
            increaseButton.Position = new PointF(0, Height - bottomBackgroundImage.Height);
            
            UpdateThumb();
        }

        protected override void UpdateThumb()
        {
            float buttonHeight = decreaseButton.AbsoluteHeight;

            // A document that fits has nothing to scroll; its range counts as 1 so that the thumb's
            // place stays a number when the document is exactly one page.
            float maxRange = documentSize > pageSize ? documentSize - pageSize : 1;

            // The track is the height left after both buttons, never below 0.
            float availableHeight = Math.Max(0, (absArea.Height - (2*buttonHeight)));

            // The thumb takes the visible share of the track: a 160-pixel track with page 100 of
            // document 500 gives 32 pixels, raised to MinThumbHeight when smaller.
            float thumbHeight = (int) (documentSize <= pageSize ? availableHeight : ((availableHeight*pageSize)/documentSize));

            if (thumbHeight < (thumb as WBMVerticalScrollbarThumb).MinThumbHeight)
                thumbHeight = (thumb as WBMVerticalScrollbarThumb).MinThumbHeight;

            // From here on availableHeight is the travel left for the thumb, which also bounds its
            // drag range.
            availableHeight -= thumbHeight;

            thumb.Size = AbsoluteToRelative(new SizeF(increaseButton.AbsoluteWidth, thumbHeight));
            thumb.SetVerticalRange(AbsoluteToRelativeY(buttonHeight), AbsoluteToRelativeY(buttonHeight + availableHeight));

            thumb.X = AbsoluteToRelativeX(0);

            // With AutoScroll the thumb is measured up from above the bottom button, so position 0
            // sits it against that button.
            if (autoScroll)
                thumb.Y = AbsoluteToRelativeY((this.Height - buttonHeight) - thumbHeight - (position*(availableHeight/maxRange)));
            else
                thumb.Y = AbsoluteToRelativeY(buttonHeight + (position*(availableHeight/maxRange)));
        }

        /// <summary>
        /// With AutoScroll the buttons swap direction, matching the inverted thumb placement.
        /// </summary>
        protected override void increaseButton_Clicked(object sender, GuiEventArgs e)
        {
            if (autoScroll)
                ScrollPosition = position - stepSize;
            else
                base.increaseButton_Clicked(sender, e);
        }

        protected override void decreaseButton_Clicked(object sender, GuiEventArgs e)
        {
            if (autoScroll)
                ScrollPosition = position + stepSize;
            else
                base.decreaseButton_Clicked(sender, e);
        }

        /// <summary>
        /// A click below the thumb's top moves one page forward, any other moves one page back;
        /// AutoScroll swaps the two. The base handler is not called.
        /// </summary>
        protected override void OnMouseClicked(MouseEventArgs e)
        {
            if (e.Position.Y > thumb.PixelRect.Top)
                ScrollPosition = autoScroll ? ScrollPosition - PageSize : ScrollPosition + PageSize;
            else
                ScrollPosition = autoScroll ? ScrollPosition + PageSize : ScrollPosition - PageSize;
        }

        protected override void thumb_PositionChanged(object sender, WindowEventArgs e)
        {
            base.thumb_PositionChanged(sender, e);
        }

        /// <summary>
        /// Paints the track image only, between the heights of the top and bottom button images, at
        /// the window's effective alpha.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            Rect clipper = PixelRect;

            if (clipper.Width == 0)
                return;

            Rect renderRect = UnclippedPixelRect;
            renderRect.Offset(0, topBackgroundImage.Height);

            renderRect.Size = new SizeF(renderRect.Width, renderRect.Height - (topBackgroundImage.Height + bottomBackgroundImage.Height));

            var modColour = new ColourRect();
            modColour.SetAlpha(EffectiveAlpha);
            verticalBackgroundImage.Draw(renderRect, z, clipper, modColour);
        }

        /// <summary>
        /// Left empty, so resizing runs neither code of its own nor the base handling.
        /// </summary>
        protected override void OnSized(GuiEventArgs e)
        {
        }

        #endregion
    }
}
