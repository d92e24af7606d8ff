/*
 * Provides a bordered text input that upper-cases typed letters by default, can clamp a numeric
 * entry to a maximum, and restricts input by a regex picked from its input type. Its place comes
 * from a stored point and the horizontal alignment, or from an anchor window it sits beside; every
 * setter of those values re-runs UpdatePosition. Drawing paints the border first, then the plain,
 * masked or selected text, then a thin carat bar while focused. Keystrokes pass through
 * OnCharacter, which records the text before each drawable character, and OnTextChanged clamps and
 * upper-cases what results. On deactivation an empty or out-of-range value falls back to
 * DefaultText unless empty values are allowed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMUserInput : EditBox
    {
        #region Fields

        /// <summary>
        /// Border and carat images, each taken from the same control imageset in the constructor;
        /// leftImage also paints the carat.
        /// </summary>
        private Image leftImage;
        private Image repeatLeftImage;
        private Image rightImage;
        private Image topLeftImage;
        private Image topImage;
        private Image topRightImage;
        private Image bottomLeftImage;
        private Image bottomImage;
        /// <summary>
        /// When true, typed characters and changed text are upper-cased wherever the font has the
        /// upper-case glyph; Initialize turns it on.
        /// </summary>
        private bool isToUpperCase;
        /// <summary>
        /// Upper bound for a numeric entry; 0 turns the clamp in OnTextChanged off.
        /// </summary>
        private int maxVal;
        private InputType inputType;
        /// <summary>
        /// Text as it was before the last drawable character was typed.
        /// </summary>
        private string previousVal;
        /// <summary>
        /// The point UpdatePosition starts from; how it is read depends on the horizontal
        /// alignment.
        /// </summary>
        private float horizontalPosition;
        private float verticalPosition;
        private AnchorDirection anchorDirection;
        private float anchorGap;
        private Window anchorWindow;
        private bool allowEmptyValue;
        private string defaultValue;

        #endregion

        #region Constructor

        public WBMUserInput(string name)
            : base(Consts.WBM_USERINPUT, name)
        {
            // All images come from one imageset; the constructor then calls Initialize, which also
            // switches upper-casing on.
            leftImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_LEFT);
            repeatLeftImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_REPEAT_LEFT);
            rightImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_RIGHT);

            topLeftImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_TOP_LEFT);
            topImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_TOP);
            topRightImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_TOP_RIGHT);

            bottomLeftImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_BOTTOM_LEFT);
            bottomImage = ImagesetManager.Instance.GetImageset(
                Consts.WBM_CONTROL_NAME).GetImage(Consts.IMG_BOTTOM);

            Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Write-only; the getter-less flag is read by OnCharacter and OnTextChanged.
        /// </summary>
        public bool ToUpperCase
        {
            set { isToUpperCase = value; }
        }

        public int MaxInput
        {
            get { return maxVal; }
            set { maxVal = value; }
        }

        public InputType ControlInputType
        {
            // Setting the type swaps the validation regex right away, so later keystrokes are
            // checked against the new pattern.
            set
            {
                inputType = value;
                ValidateControllInput();
            }
            get { return inputType; }
        }

        public bool AllowEmptyValue
        {
            get { return allowEmptyValue; }
            set { allowEmptyValue = value; }
        }

        public String DefaultText
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public String PreviousText
        {
            // Reading this also moves the carat to 0 when the stored text is null or empty, so a
            // caller restoring an empty previous text finds the carat at the start.
            get
            {
                if (previousVal == null)
                {
                    caratPos = 0;
                    return string.Empty;
                }
                if (previousVal != null && previousVal == string.Empty)
                    caratPos = 0;
                return previousVal;
            }
            set { previousVal = value; }
        }


        /// <summary>
        /// Each position setter re-runs UpdatePosition, so changing one value repositions and
        /// redraws the input.
        /// </summary>
        public float HorizontalPosition
        {
            get { return horizontalPosition; }
            set
            {
                horizontalPosition = value;
                UpdatePosition();
            }
        }

        public float VerticalPosition
        {
            get { return verticalPosition; }
            set
            {
                verticalPosition = value;
                UpdatePosition();
            }
        }

        public AnchorDirection AnchorDirection
        {
            get { return anchorDirection; }
            set
            {
                anchorDirection = value;
                UpdatePosition();
            }
        }

        public float AnchorGap
        {
            get { return anchorGap; }
            set
            {
                anchorGap = value;
                UpdatePosition();
            }
        }


        public Window AnchorWindow
        {
            get { return anchorWindow; }
            set
            {
                anchorWindow = value;
                UpdatePosition();
            }
        }

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            isToUpperCase = true;
        }

        /// <summary>
        /// The sign comes from the enum's integer value: a value of 0 gives -1, so a match must
        /// have X at or left of lbl; a value of 1 gives +1, at or right of it.
        /// </summary>
        public Window FindAnchorLabel(int anchorToWindowId, Window lbl, AnchorDirection dir)
        {
            var direction = ((int) dir*2) - 1;

            // The input is bound before it joins its screen, so the label is looked for among
            // the windows under the GUI sheet, nearest levels first.
            var windows = new List<Window>(GuiSystem.Instance.GuiSheet.children);
            // The list grows while it is walked: each window's children are appended, so the loop
            // reaches every descendant and stops once nothing more is added.
            for (int i = 0; i < windows.Count; i++)
            {
                Window ch = windows[i];
                windows.AddRange(ch.children);
                // A window matches when its ID fits, it lies on the signed side of lbl, and its Y
                // is within 3 pixels of lbl's Y.
                if (ch.ID == anchorToWindowId
                    && direction*(ch.X - lbl.X) >= 0
                    && Math.Abs(ch.Y - lbl.Y) < 3
                    )
                {
                    return ch;
                }
            }

            // Null when no window matches, so the input keeps its own place.
            return null;
        }

        #endregion

        #region Overridden Protected Methods

        /// <summary>
        /// Alignment picks how horizontalPosition is read: Left uses it as the left edge, Centre as
        /// the middle, Right as the right edge. With Centre, a position of 100 and a width of 41
        /// give 100 - 20.5 = 79.5, cast to 79.
        /// </summary>
        private void UpdatePosition()
        {
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    Position = new PointF(horizontalPosition, verticalPosition);
                    break;
                case HorizontalAlignment.Centre:
                    Position = new PointF((int) (horizontalPosition - Width/2f), verticalPosition);
                    break;
                case HorizontalAlignment.Right:
                    Position = new PointF(horizontalPosition - Width, verticalPosition);
                    break;
            }

            // An anchor window, when set, overrides the aligned place: AnchorLeft puts the input
            // after the anchor (anchor X 50, width 80, gap 10 gives X 140), AnchorRight puts it
            // before it by its own width plus the gap; both take the anchor's Y.
            if (anchorWindow != null)
            {
                switch (anchorDirection)
                {
                    case AnchorDirection.AnchorLeft:
                        Position = new PointF(anchorWindow.X + anchorWindow.Width + anchorGap, anchorWindow.Y);
                        break;
                    case AnchorDirection.AnchorRight:
                        Position = new PointF(anchorWindow.X - Width - anchorGap, anchorWindow.Y);
                        break;
                }
            }

            RequestRedraw();
        }

        /// <summary>
        /// Re-placing on alignment change keeps the stored point meaning the new edge or centre.
        /// </summary>
        protected override void OnHorizontalAlignmentChanged(GuiEventArgs e)
        {
            base.OnHorizontalAlignmentChanged(e);
            UpdatePosition();
        }

        /// <summary>
        /// Types not listed here leave the current validation regex as it was.
        /// </summary>
        private void ValidateControllInput()
        {
            switch (inputType)
            {
                case InputType.String:
                    ValidationString = Consts.TEXT_REGEX;
                    break;
                case InputType.Any:
                    ValidationString = Consts.ALL_REGEX;
                    break;
                case InputType.Money:
                    ValidationString = Consts.MONEY_REGEX;
                    break;
                case InputType.Age:
                    ValidationString = Consts.AGE_REGEX;
                    break;
            }
        }

        /// <summary>
        /// The border is drawn before the clip check, so it is painted even when the clipped area
        /// has no width.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            Rect clipper = PixelRect;

            DrawBorder(z);

            if (clipper.Width == 0)
                return;

            Rect renderRect = UnclippedPixelRect;
            var modColour = new ColourRect(NormalTextColor);
            var cursor = new Vector3(renderRect.Left, renderRect.Top, z);

            if (SelectionLength > 0)
                DrawSelectedText(cursor, modColour);
            else
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    string toDraw = Text;
                    if (TextMasked)
                    {
                        // A masked text is drawn as one mask character per character, so its
                        // length still shows but not its content.
                        toDraw = string.Empty.PadLeft(toDraw.Length, maskCodePoint);
                    }
                    Font.DrawTextLine(toDraw, cursor, renderRect, modColour);
                }
            }

            if (HasInputFocus)
            {
                // The carat is a 2-pixel bar along the bottom of the input, one '_' wide, placed
                // after the text before caratPos; at position 0 or with blank text it sits at the
                // left edge.
                Rect carat = PixelRect;
                const char c = '_';
                float cWidth = Font.GetCharWidth(c);

                if (!string.IsNullOrWhiteSpace(text) && text.Length > 0 && caratPos > 0)
                {
                    carat.Left += Font.GetTextExtent(Text.Substring(0, caratPos));
                    carat.Right = carat.Left + cWidth;
                }
                else
                    carat.Right = carat.Left + cWidth;

                carat.Top = carat.Bottom - 2;
                carat.Height = 2;

                leftImage.Draw(carat, z, carat, new ColourRect(Colour.WhiteColour));
            }
        }

        /// <summary>
        /// The border is built as a left column of three stacked pieces, a right column of three
        /// stacked pieces, and one top piece filling the width between the columns with the full
        /// column height. The outer rect grows past the input on the left, right and bottom by
        /// image sizes; each piece's rect takes its width from an image's Height and its height
        /// from an image's Width.
        /// </summary>
        private void DrawBorder(float z)
        {
            var tint = ColourRect.Green;
            Rect winRect = PixelRect;

            winRect.Left = winRect.Left - repeatLeftImage.Height;
            winRect.Right = winRect.Right + rightImage.Height;
            winRect.Bottom = winRect.Bottom + (bottomLeftImage.Width + repeatLeftImage.Width);

            var topLeftImgRect = new Rect();
            topLeftImgRect.Position = new PointF(winRect.Left, winRect.Top);
            topLeftImgRect.Height = repeatLeftImage.Width;
            topLeftImgRect.Width = repeatLeftImage.Height;

            var leftImgRect = new Rect();
            leftImgRect.Position = new PointF(winRect.Left, topLeftImgRect.Bottom);
            leftImgRect.Height = topLeftImage.Width;
            leftImgRect.Width = topLeftImage.Height;

            var bottomLeftImgRect = new Rect();
            bottomLeftImgRect.Position = new PointF(winRect.Left, leftImgRect.Bottom);
            bottomLeftImgRect.Height = bottomLeftImage.Width;
            bottomLeftImgRect.Width = bottomLeftImage.Height;

            repeatLeftImage.Draw(topLeftImgRect, z, winRect, tint);
            topLeftImage.Draw(leftImgRect, z, winRect, tint);
            bottomLeftImage.Draw(bottomLeftImgRect, z, winRect, tint);

            var topRightImgRect = new Rect();
            topRightImgRect.Position = new PointF(winRect.Right - rightImage.Height, winRect.Top);
            topRightImgRect.Height = rightImage.Width;
            topRightImgRect.Width = rightImage.Height;

            var rightImgRect = new Rect();
            rightImgRect.Position = new PointF(winRect.Right - rightImage.Height, topRightImgRect.Bottom);
            rightImgRect.Height = topRightImage.Width;
            rightImgRect.Width = topRightImage.Height;

            var bottomRightImgRect = new Rect();
            bottomRightImgRect.Position = new PointF(winRect.Right - rightImage.Height, rightImgRect.Bottom);
            bottomRightImgRect.Height = bottomImage.Width;
            bottomRightImgRect.Width = bottomImage.Height;

            rightImage.Draw(topRightImgRect, z, winRect, tint);
            topRightImage.Draw(rightImgRect, z, winRect, tint);
            bottomImage.Draw(bottomRightImgRect, z, winRect, tint);

            // The middle width is what is left of the outer rect after both columns, so the top
            // piece meets them exactly.
            float middleWidth = winRect.Width - topLeftImgRect.Width - topRightImgRect.Width;
            var topImgRect = new Rect();
            topImgRect.Position = new PointF(winRect.Left + topLeftImgRect.Width, winRect.Top);
            topImgRect.Height = topLeftImgRect.Height + leftImgRect.Height + bottomLeftImgRect.Height;
            topImgRect.Width = middleWidth;

            topImage.Draw(topImgRect, z, winRect, tint);
        }

        /// <summary>
        /// The text is drawn in three runs, before, inside and after the selection, each starting
        /// where the previous one's extent ends less one pixel; only the middle run uses the
        /// selection colour.
        /// </summary>
        private void DrawSelectedText(Vector3 cursor, ColourRect modColour)
        {
            string beforeText = string.Empty;

            var selColour = new ColourRect(selectTextColor);
            // A masked text stays masked while selected.
            string toDraw = TextMasked ? string.Empty.PadLeft(text.Length, maskCodePoint) : text;

            if (selectionStart > 0)
            {
                beforeText = toDraw.Substring(0, selectionStart);
                Font.DrawTextLine(beforeText, cursor, absArea, modColour);
            }
            string selText =
                toDraw.Substring(selectionStart,
                               SelectionLength);
            string afterText = toDraw.Substring(selectionEnd);
            cursor.x += Font.GetTextExtent(beforeText) - 1;

            Font.DrawTextLine(selText, cursor, absArea, selColour);
            cursor.x += (Font.GetTextExtent(selText) - 1);


            Font.DrawTextLine(afterText, cursor, absArea, modColour);
        }

        /// <summary>
        /// The screen point is made window-local, converted to pixels under relative metrics, and
        /// the index after the character under the pointer is returned, so clicking a character
        /// puts the carat behind it; blank text gives 0.
        /// </summary>
        protected override int GetTextIndexFromPosition(PointF point)
        {
            float windowX = ScreenToWindowX(point.X);

            if (MetricsMode == MetricsMode.Relative)
            {
                windowX = RelativeToAbsoluteX(windowX);
            }

            return !string.IsNullOrWhiteSpace(text) ? Font.GetCharAtPixel(text, windowX) + 1 : 0;
        }

        protected override void OnCharacter(KeyEventArgs e)
        {
            // With ToUpperCase on, upper-cases the character where the font has the upper-case
            // glyph, before the base class inserts it, so validation sees the upper-case form.
            if (isToUpperCase && Font.IsCharacterAvailable(Convert.ToChar(e.Character.ToString().ToUpper())))
                e.Character = Convert.ToChar(e.Character.ToString().ToUpper());
            // Only characters the font can draw record the previous text, so keys the font cannot
            // show leave it untouched.
            if (Font.IsCharacterAvailable(e.Character))
            {
                PreviousText = text;
            }
            base.OnCharacter(e);

            // Resets the carat when the text becomes empty, for example after deleting the last
            // character.
            caratPos = string.IsNullOrEmpty(text) ? 0 : caratPos;
        }

        /// <summary>
        /// Puts the carat on the last character's index, not after it: "ABC" gives 2; empty text
        /// gives 0.
        /// </summary>
        public void ResetCaratPosition()
        {
            caratPos = text.Length == 0 ? 0 : text.Length - 1;
        }

        protected override void OnTextChanged(WindowEventArgs e)
        {
            // The text is read as an integer and clamped: with MaxInput 99, an entry of 150
            // becomes "99".
            if (MaxInput != 0 && !string.IsNullOrWhiteSpace(Text))
            {
                if (Convert.ToInt32(Text) > MaxInput)
                    Text = MaxInput.ToString();
            }

            // Rebuilds the text character by character, keeping each character as it is where the
            // font lacks its upper-case glyph, and writes the field directly before the base
            // handler runs.
            if (isToUpperCase)
            {
                string str = string.Empty;
                foreach (var c in text)
                {
                    string tmpStr = c.ToString().ToUpper();
                    if (Font.IsCharacterAvailable(Convert.ToChar(tmpStr)))
                    {
                        str += tmpStr;
                    }
                    else
                    {
                        str += c.ToString();
                    }
                }

                text = str;
            }
            base.OnTextChanged(e);
        }

        protected override void ClearSelection()
        {
            base.ClearSelection();
        }

        protected override void OnCaratMoved(WindowEventArgs e)
        {
            base.OnCaratMoved(e);
            RequestRedraw();
        }

        /// <summary>
        /// When empty values are not allowed, an empty or out-of-range value is replaced by
        /// DefaultText before the base handling.
        /// </summary>
        protected override void OnDeactivated(WindowEventArgs e)
        {
            if (!AllowEmptyValue)
            {
                if (text == string.Empty || !IsValid)
                {
                    text = DefaultText;
                }
            }
            base.OnDeactivated(e);
        }

        /// <summary>
        /// Only Age is range-checked; any other type counts as valid. Ages 30 to 69 pass, so "29"
        /// and "70" fail and "30" passes.
        /// </summary>
        private bool IsValid
        {
            get
            {
                return !(
                            inputType == InputType.Age
                            && (Convert.ToInt32(text) < 30 || Convert.ToInt32(text) > 69)
                        );
            }
        }
        #endregion
    }
}
