/*
 * Supplies three custom widgets: a progress bar drawn from image caps with two text links, an
 * image-skinned push button, and a modal registration dialog. The progress bar's Initialize
 * creates and adds its two links, and DrawSelf relies on them: it draws a full-width track, then a
 * fill sized from Progress, and copies text and caption into the links. The button draws one of
 * four optional images for its state, and falls back to base drawing for hover, pushed and
 * disabled. The dialog can only be built through ShowRegisterDialog, which sizes and centres it,
 * adds its labels and inputs, and makes it modal. Its continue link validates the three inputs and
 * raises Register; closing raises DialogClosed.
 */
using System;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using System.Drawing;
using System.Collections.Generic;
using WBM.Data;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    /// <summary>
    /// Progress bar laid out in three bands: a caption link at the top, a one-line offset image
    /// bar, and a text link two line spacings down. All six images are fetched once in the
    /// constructor from the shared imageset.
    /// </summary>
    public class WBMProgressBar : ProgressBar
    {
        /// <summary>
        /// Left cap, middle and right cap of the filled part. DrawProgress crops or stretches them
        /// to the current progress width.
        /// </summary>
        private Image progressImageLeft;
        private Image progressImageMiddle;
        private Image progressImageRight;
        /// <summary>
        /// Left cap, middle and right cap of the full-width track that DrawTop draws under the
        /// fill.
        /// </summary>
        private Image progressImageLeftInverted;
        private Image progressImageMiddleInverted;
        private Image progressImageRightInverted;
        /// <summary>
        /// Backs DisposeOnProgressDone. OnProgressDone reads it to decide whether the bar destroys
        /// itself.
        /// </summary>
        private bool dispose;
        private string caption;
        /// <summary>
        /// Shows the bar's text. Sits two line spacings below the top, under the image bar.
        /// </summary>
        private WBMHyperLink hyperLink;
        /// <summary>
        /// Shows Caption at the top of the bar, above the image bar.
        /// </summary>
        private WBMHyperLink hyperLinkMiddle;
        /// <summary>
        /// Colour applied to every image piece, both the track and the fill.
        /// </summary>
        private ColourRect progressColor = new ColourRect();

        public WBMProgressBar(string name)
            : base("WBMLook/ProgressBar", name)
        {
            progressImageLeft = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarLeft");
            progressImageMiddle = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarMiddle");
            progressImageRight = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarRight");
            progressImageLeftInverted = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarLeftInverted");
            progressImageMiddleInverted = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarMiddleInverted");
            progressImageRightInverted = ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("ProgressBarRightInverted");
        }

        public bool DisposeOnProgressDone
        {
            get { return dispose; }
            set { dispose = value; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }


        public ColourRect ProgressColor
        {
            get { return progressColor; }
            set { progressColor = value; }
        }

        /// <summary>
        /// Runs base setup first, then builds the two links. Each link copies the bar's Font and
        /// Width at this moment, so set those before calling. Restore runs last so that it sees the
        /// final size.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            hyperLink = new WBMHyperLink("HyperLink");
            hyperLink.MetricsMode = MetricsMode.Absolute;
            hyperLink.TextFormat = HorizontalTextFormat.Centred;
            hyperLink.Font = Font;
            hyperLink.Size = new SizeF(Width, WBMConstants.MenuLabelsSettings.Font.LineSpacing);
            hyperLink.Position = new PointF(0, 2 * WBMConstants.MenuLabelsSettings.Font.LineSpacing);
            hyperLink.VerticalPosition = 2 * WBMConstants.MenuLabelsSettings.Font.LineSpacing;
            hyperLink.HorizontalPosition = 0;

            hyperLinkMiddle = new WBMHyperLink("MiddleHyperLink");
            hyperLinkMiddle.MetricsMode = MetricsMode.Absolute;
            hyperLinkMiddle.TextFormat = HorizontalTextFormat.Centred;
            hyperLinkMiddle.Font = Font;
            hyperLinkMiddle.Size = new SizeF(Width, WBMConstants.MenuLabelsSettings.Font.LineSpacing);
            hyperLinkMiddle.Position = new PointF(0, 0);
            hyperLinkMiddle.VerticalPosition = 0;
            hyperLinkMiddle.HorizontalPosition = 0;
            AddChild(hyperLink);
            AddChild(hyperLinkMiddle);
            Restore();
        }

        /// <summary>
        /// Shifts Position by the alignment: Centre moves it left by half the width, truncated to
        /// an int, and Right moves it left by the full width. For example, X 300 with Width 200
        /// gives 200 for Centre and 100 for Right. Left writes back the same X and Y. Each call
        /// shifts the bar again from its current X.
        /// </summary>
        private void Restore()
        {
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    Position = new PointF(X, Y);
                    return;
                case HorizontalAlignment.Centre:
                    Position = new PointF((int)(X - Width / 2), Y);
                    return;
                case HorizontalAlignment.Right:
                    Position = new PointF(X - Width, Y);
                    return;
            }
        }

        protected override void DrawSelf(float z)
        {
            // Draws into a band a quarter as tall as the window. The band starts one font line
            // spacing down, which leaves the top line free for the caption link.
            Rect rect = PixelRect;

            rect.Height = rect.Height / 4;

            PointF pos = rect.Position;
            rect.Position = new PointF(pos.X, rect.Position.Y + WBMConstants.MenuLabelsSettings.Font.LineSpacing);

            // The track is drawn first and the fill second, both with the same rect and z.
            DrawTop(z, rect);
            DrawProgress(z, rect);

            // Text and caption are pushed to the links on every draw, so changes show on the next
            // frame. A null value leaves the link's previous text in place.
            if (text != null)
            {
                hyperLink.HyperLinkText = text;
            }

            if (caption != null)
            {
                this.hyperLinkMiddle.Text = caption;
            }
        }

        /// <summary>
        /// Splits the filled width across left cap, middle and right cap. For example, with a 200
        /// wide track, caps of 10 and a fill of 50: left 10, middle 50 - 10 = 40, right 0. With a
        /// fill of 5, the left cap is cut to 5 and the middle is 0. destRect is passed as the third
        /// argument to every piece's Draw.
        /// </summary>
        private void DrawProgress(float z, Rect destRect)
        {
            destRect.Height = progressImageLeft.Height;

            Rect destRectLeft = new Rect();
            destRectLeft.Position = new PointF(destRect.Left, destRect.Top);

            // The left cap never exceeds the filled width, so a small progress shows only part of
            // the cap.
            if (GetProgressWidth() < progressImageLeft.Width)
                destRectLeft.Width = GetProgressWidth();
            else
                destRectLeft.Width = progressImageLeft.Width;

            destRectLeft.Height = progressImageLeft.Height;

            progressImageLeft.Draw(destRectLeft, z, destRect, ProgressColor);

            Rect destRectMiddle = new Rect();
            destRectMiddle.Position = new PointF(destRectLeft.Right, destRectLeft.Top);

            // The three cases are: fill inside the left cap, giving no middle; fill ending before
            // the right cap, giving the middle up to the fill; and fill reaching the right cap,
            // giving the full middle between the caps.
            if (GetProgressWidth() < progressImageLeft.Width)
                destRectMiddle.Width = 0;
            else if (GetProgressWidth() < (destRect.Width - progressImageRight.Width))
                destRectMiddle.Width = GetProgressWidth() - destRectLeft.Width;
            else
                destRectMiddle.Width = destRect.Width - progressImageLeft.Width - progressImageRight.Width;

            destRectMiddle.Height = progressImageMiddle.Height;

            progressImageMiddle.Draw(destRectMiddle, z, destRect, ProgressColor);

            Rect destRectRight = new Rect();
            // Starts where the middle ends, so the three pieces abut with no gap.
            destRectRight.Position = new PointF(destRectLeft.Right + destRectMiddle.Width, destRectMiddle.Top);

            // The right cap grows only by how far the filled width passes destRect.Width minus the
            // right cap's width. With Width 200, progress 1 and a right cap of 10, it is
            // 200 - 190 = 10.
            if (GetProgressWidth() > (destRect.Width - progressImageRight.Width))
                destRectRight.Width = GetProgressWidth() - (destRect.Width - progressImageRight.Width);
            else
                destRectRight.Width = 0;

            destRectRight.Height = progressImageRight.Height;

            progressImageRight.Draw(destRectRight, z, destRect, ProgressColor);
        }

        /// <summary>
        /// Draws the full-width track at natural cap widths. The middle stretches to the rest: a
        /// 200 wide rect with 10 wide caps gives a 180 wide middle.
        /// </summary>
        private void DrawTop(float z, Rect destRect)
        {
            destRect.Height = progressImageLeftInverted.Height;

            Rect destRectLeft = new Rect();
            destRectLeft.Position = new PointF(destRect.Left, destRect.Top);
            destRectLeft.Width = progressImageLeftInverted.Width;
            destRectLeft.Height = progressImageLeftInverted.Height;

            progressImageLeftInverted.Draw(destRectLeft, z, destRect, ProgressColor);

            Rect destRectMiddle = new Rect();
            destRectMiddle.Position = new PointF(destRectLeft.Right, destRectLeft.Top);
            destRectMiddle.Width = destRect.Width - progressImageLeftInverted.Width - progressImageRightInverted.Width;
            destRectMiddle.Height = progressImageMiddleInverted.Height;

            progressImageMiddleInverted.Draw(destRectMiddle, z, destRect, ProgressColor);

            Rect destRectRight = new Rect();
            destRectRight.Position = new PointF(destRectLeft.Right + destRectMiddle.Width, destRectMiddle.Top);
            destRectRight.Width = progressImageRightInverted.Width;
            destRectRight.Height = progressImageRightInverted.Height;

            progressImageRightInverted.Draw(destRectRight, z, destRect, ProgressColor);
        }

        /// <summary>
        /// Filled width in the same units as Width. A Progress of 0.25 on Width 200 gives 50. Zero
        /// or negative progress gives 0.
        /// </summary>
        private float GetProgressWidth()
        {
            if (Progress > 0)
            {
                return Width * Progress;
            }

            return 0;
        }

        /// <summary>
        /// After base handling, destroys the bar itself only when DisposeOnProgressDone was set.
        /// </summary>
        protected override void OnProgressDone(WindowEventArgs e)
        {
            base.OnProgressDone(e);
            if (dispose)
                base.Destroy();
        }

        /// <summary>
        /// Resets to empty strings rather than null, so the next DrawSelf also clears the two
        /// links. Writes the base progress field directly.
        /// </summary>
        public void Clear()
        {
            this.Caption = string.Empty;
            this.text = string.Empty;
            this.progress = 0;
        }
    }

    /// <summary>
    /// Push button skinned by four optional images, one per state. Each setter requests a redraw
    /// only when a different image reference is assigned.
    /// </summary>
    public class WBMPushButton : PushButton
    {
        private Image buttonNormalImage;
        private Image buttonHoverImage;
        private Image buttonPushedImage;
        private Image buttonDisabledImage;

        public WBMPushButton(string name)
            : base("WBMLook/Button", name)
        {
        }

        public Image NormalImage
        {
            get { return buttonNormalImage; }
            set
            {
                if (buttonNormalImage != value)
                {
                    buttonNormalImage = value;
                    this.RequestRedraw();
                }
            }
        }

        public Image HoverImage
        {
            get { return buttonHoverImage; }
            set
            {
                if (buttonHoverImage != value)
                {
                    buttonHoverImage = value;
                    this.RequestRedraw();
                }
            }
        }

        public Image PushedImage
        {
            get { return buttonPushedImage; }
            set
            {
                if (buttonPushedImage != value)
                {
                    buttonPushedImage = value;
                    this.RequestRedraw();
                }
            }
        }

        public Image DisabledImage
        {
            get { return buttonDisabledImage; }
            set
            {
                if (buttonDisabledImage != value)
                {
                    buttonDisabledImage = value;
                    this.RequestRedraw();
                }
            }
        }

        /// <summary>
        /// Has no base fallback: with no normal image, Draw skips and nothing is drawn.
        /// </summary>
        protected override void DrawNormal(float z)
        {
            Draw(buttonNormalImage, z);
        }

        /// <summary>
        /// Hover, pushed and disabled use their image when one is set, and otherwise use the base
        /// look.
        /// </summary>
        protected override void DrawHover(float z)
        {
            if (buttonHoverImage != null)
            {
                Draw(buttonHoverImage, z);
                return;
            }

            base.DrawHover(z);
        }

        protected override void DrawPushed(float z)
        {
            if (buttonPushedImage != null)
            {
                Draw(buttonPushedImage, z);
                return;
            }

            base.DrawPushed(z);
        }

        protected override void DrawDisabled(float z)
        {
            if (buttonDisabledImage != null)
            {
                Draw(buttonDisabledImage, z);
                return;
            }

            base.DrawDisabled(z);
        }

        /// <summary>
        /// Draws over the unclipped inner rect, passing its intersection with PixelRect as the
        /// third argument, in untinted white. A null image draws nothing.
        /// </summary>
        private void Draw(Image image, float z)
        {
            if (image != null)
            {
                Rect dRect = UnclippedInnerRect;
                Rect cRect = PixelRect.GetIntersection(dRect);

                image.Draw(dRect, z, cRect, ColourRect.White);
            }
        }
    }

    /// <summary>
    /// Modal dialog that asks for a name, a password and its confirmation. Its frame is drawn from
    /// nine imageset pieces: three top, three middle, three bottom. The private constructor makes
    /// ShowRegisterDialog the only way to build one.
    /// </summary>
    public class WBMRegister : Window
    {
        private Image popUpLeft;

        private WBMRegister()
            : base("WBMLook/DialogWindow", "registerDialog")
        {
            // Loads the top, middle and bottom rows of frame pieces. DrawOuterMessage requires all
            // nine.
            SetPopUpLeft(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopUpLeft"));
            SetPopUp(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopUp"));
            SetPopUpRight(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopUpRight"));

            SetPopMiddleLeft(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopMiddleLeft"));
            SetPopMiddle(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopMiddle"));
            SetPopMiddleRight(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopMiddleRight"));

            SetPopBottomLeft(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopBottomLeft"));
            SetPopBottom(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopBottom"));
            SetPopBottomRight(ImagesetManager.Instance.GetImageset(WBMConstants.Imageset).GetImage("PopBottomRight"));
        }

        public static bool DrawOverlay { get; set; }

        public float OverlayAlpha { get; set; }

        public event System.EventHandler<System.EventArgs> DialogClosed;

        public event System.EventHandler<RegisterEventArgs> Register;

        public Image PopUpLeft
        {
            get { return popUpLeft; }
        }
        private void SetPopUpLeft(Image value)
        {
            popUpLeft = value;
        }

        public Image PopUp { get; private set; }
        private void SetPopUp(Image value)
        {
            PopUp = value;
        }

        public Image PopUpRight { get; private set; }
        private void SetPopUpRight(Image value)
        {
            PopUpRight = value;
        }

        public Image PopMiddleLeft { get; private set; }
        private void SetPopMiddleLeft(Image value)
        {
            PopMiddleLeft = value;
        }

        public Image PopMiddle { get; private set; }
        private void SetPopMiddle(Image value)
        {
            PopMiddle = value;
        }

        public Image PopMiddleRight { get; private set; }
        private void SetPopMiddleRight(Image value)
        {
            PopMiddleRight = value;
        }

        public Image PopBottomLeft { get; private set; }
        private void SetPopBottomLeft(Image value)
        {
            PopBottomLeft = value;
        }

        public Image PopBottom { get; private set; }
        private void SetPopBottom(Image value)
        {
            PopBottom = value;
        }

        public Image PopBottomRight { get; private set; }
        private void SetPopBottomRight(Image value)
        {
            PopBottomRight = value;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Overlay alpha is taken from the shared message box value on each Initialize.
            OverlayAlpha = Helper.MessageBoxAlpha;
        }

        /// <summary>
        /// Looks up the three input children by fixed names and returns them in name, password,
        /// confirm order. A missing child goes into the list as whatever GetChild returns.
        /// </summary>
        public List<Window> GetInputWindows()
        {
            Window nameInput = this.GetChild("NameInput");
            Window passwordInput = this.GetChild("PasswordInput");
            Window passwordConfirmInput = this.GetChild("ConfirmPasswordInput");

            List<Window> inputWindows = new List<Window>();
            inputWindows.Add(nameInput);
            inputWindows.Add(passwordInput);
            inputWindows.Add(passwordConfirmInput);

            return inputWindows;
        }

        /// <summary>
        /// The order matters here. The font is set before Initialize and before measuring, Size is
        /// set before local_Initialize because child layout reads Width and Height, and the dialog
        /// joins the GUI sheet before it is made modal and activated. Both handlers are subscribed
        /// before the method returns.
        /// </summary>
        public static WBMRegister ShowRegisterDialog(System.EventHandler<System.EventArgs> dialogClosed, System.EventHandler<RegisterEventArgs> registerUser)
        {
            float labelWidth = 0;
            float inputWidth = 200;
            float gap = 20;

            WBMRegister dialog = new WBMRegister();
            dialog.MetricsMode = MetricsMode.Absolute;
            dialog.Font = FontManager.Instance.GetFont("DefaultFontBig");
            dialog.Initialize();
            dialog.DialogClosed += dialogClosed;
            dialog.Register += registerUser;

            // The label column is as wide as the "Confirm:" text in the dialog font.
            labelWidth = dialog.Font.GetTextExtent("Confirm:");

            // Width is label + input + three gaps, and height is fixed at 180. If "Confirm:"
            // measures 100, width is 100 + 200 + 60 = 360. Position is then floor((1024 - 360) /
            // 2) = 332 and floor((768 - 180) / 2) = 294.
            dialog.Size = new SizeF(labelWidth + inputWidth + 3 * gap, 180);
            dialog.Position = new PointF((float)Math.Floor((1024 - dialog.Size.Width) / 2),
                (float)Math.Floor((768 - dialog.Size.Height) / 2));

            dialog.local_Initialize((int)labelWidth, (int)inputWidth, (int)gap);
            GuiSystem.Instance.GuiSheet.AddChild(dialog);
            dialog.ModalState = true;

            dialog.Activate();
            dialog.RequestRedraw();
            // Gives keyboard focus to the child named "NameInput" so that typing starts in the
            // name field.
            dialog.GetChild("NameInput").Activate();

            return dialog;
        }

        /// <summary>
        /// Builds three right-aligned labels stacked 1.5 line spacings apart, each read from the Y
        /// of the row above. It adds an input anchored to the right of each label, a two-line error
        /// area, and the continue and back links in the bottom-right corner. Children are created
        /// first and added to the dialog at the end.
        /// </summary>
        private void local_Initialize(int labelWidth, int inputWidth, int gap)
        {
            // create label list
            int inputOffset = labelWidth + gap;

            WBMHyperLink nameLabel = new WBMHyperLink("NameLabel");
            nameLabel.MetricsMode = MetricsMode.Absolute;
            nameLabel.Font = this.Font;
            nameLabel.Size = new SizeF(labelWidth, Font.LineSpacing);
            nameLabel.Text = "Name:";
            // Every label gets the same horizontal position, labelWidth + gap, with right
            // alignment.
            nameLabel.HorizontalPosition = System.Convert.ToInt32(inputOffset);
            nameLabel.VerticalPosition = System.Convert.ToInt32(Font.LineSpacing);
            nameLabel.HorizontalAlignment = HorizontalAlignment.Right;

            WBMHyperLink passwordLabel = new WBMHyperLink("PasswordLabel");
            passwordLabel.MetricsMode = MetricsMode.Absolute;
            passwordLabel.Font = this.Font;
            passwordLabel.Size = new SizeF(labelWidth, Font.LineSpacing);
            passwordLabel.Text = "Password:";
            passwordLabel.HorizontalPosition = System.Convert.ToInt32(inputOffset);
            passwordLabel.VerticalPosition = System.Convert.ToInt32(nameLabel.Y + 1.5f *  Font.LineSpacing);
            passwordLabel.HorizontalAlignment = HorizontalAlignment.Right;

            WBMHyperLink passwordConfirmLabel = new WBMHyperLink("ConfirmLabel");
            passwordConfirmLabel.MetricsMode = MetricsMode.Absolute;
            passwordConfirmLabel.Font = this.Font;
            passwordConfirmLabel.Size = new SizeF(labelWidth, Font.LineSpacing);
            passwordConfirmLabel.Text = "Confirm:";
            passwordConfirmLabel.HorizontalPosition = System.Convert.ToInt32(inputOffset);
            passwordConfirmLabel.VerticalPosition = System.Convert.ToInt32(passwordLabel.Y + 1.5f * Font.LineSpacing);
            passwordConfirmLabel.HorizontalAlignment = HorizontalAlignment.Right;

            // create input fields
            WBMUserInput input = new WBMUserInput(WBMConstants.NameInputId);
            input.MetricsMode = MetricsMode.Absolute;
            input.Font = Font;
            input.Size = new SizeF(inputWidth, Font.LineSpacing);
            input.HorizontalPosition = System.Convert.ToInt32(nameLabel.X + nameLabel.Width + gap); 
            input.VerticalPosition = System.Convert.ToInt32(nameLabel.Y); 
            input.Text = string.Empty;
            // Anchored to its label's left side at one gap. The label's position and width also
            // give the starting position.
            input.AnchorWindow = nameLabel;
            input.AnchorDirection = AnchorDirection.AnchorLeft;
            input.AnchorGap = gap;
            // Empty input is disallowed on all three fields. CheckUserInput still repeats the
            // emptiness checks itself.
            input.AllowEmptyValue = false;
            input.DefaultText = string.Empty;

            WBMUserInput passwordInput = new WBMUserInput(WBMConstants.PasswordInputId);
            passwordInput.MetricsMode = MetricsMode.Absolute;
            passwordInput.Font = Font;
            passwordInput.Size = new SizeF(inputWidth, Font.LineSpacing);
            passwordInput.HorizontalPosition = System.Convert.ToInt32(passwordLabel.X + passwordLabel.Width + gap); 
            passwordInput.VerticalPosition = System.Convert.ToInt32(passwordLabel.Y); 
            passwordInput.Text = string.Empty;
            passwordInput.AnchorWindow = passwordLabel;
            passwordInput.AnchorDirection = AnchorDirection.AnchorLeft;
            passwordInput.AnchorGap = gap;
            passwordInput.NormalTextColor = new Colour(System.Drawing.ColorTranslator.FromOle(128 << 8 | 255).ToArgb());
            // Masked so that typed characters are hidden. The confirm field below is masked too.
            passwordInput.TextMasked = true;
            passwordInput.AllowEmptyValue = false;
            passwordInput.DefaultText = string.Empty;

            WBMUserInput passwordConfirmInput = new WBMUserInput(WBMConstants.ConfirmPasswordInputId);
            passwordConfirmInput.MetricsMode = MetricsMode.Absolute;
            passwordConfirmInput.Font = Font;
            passwordConfirmInput.Size = new SizeF(inputWidth, Font.LineSpacing);
            passwordConfirmInput.HorizontalPosition = System.Convert.ToInt32(passwordLabel.X + passwordLabel.Width + gap); 
            passwordConfirmInput.VerticalPosition = System.Convert.ToInt32(passwordConfirmLabel.Y); 
            passwordConfirmInput.Text = string.Empty;
            passwordConfirmInput.AnchorWindow = passwordConfirmLabel;
            passwordConfirmInput.AnchorDirection = AnchorDirection.AnchorLeft;
            passwordConfirmInput.AnchorGap = gap;
            passwordConfirmInput.TextMasked = true;
            passwordConfirmInput.AllowEmptyValue = false;
            passwordConfirmInput.DefaultText = string.Empty;

            WBMHyperLink errorLabel = new WBMHyperLink("Error");
            errorLabel.MetricsMode = MetricsMode.Absolute;
            errorLabel.Font = this.Font;
            // Spans the dialog width minus two gaps and is two lines tall, so longer messages
            // word-wrap. Starts empty, and CheckUserInput fills it.
            errorLabel.Size = new SizeF(System.Convert.ToInt32(this.Width - 2 * gap), System.Convert.ToInt32(2.0f * Font.LineSpacing));
            errorLabel.Text = string.Empty;
            errorLabel.HorizontalPosition = System.Convert.ToInt32(inputOffset);
            errorLabel.VerticalPosition = System.Convert.ToInt32(passwordConfirmInput.Y + 1.5f * Font.LineSpacing);
            errorLabel.NormalTextColor = Colour.RedColour;
            errorLabel.TextFormat = HorizontalTextFormat.WordWrapRightAligned;

            WBMHyperLink continueLabel = new WBMHyperLink("Continue");
            continueLabel.MetricsMode = MetricsMode.Absolute;
            continueLabel.Font = this.Font;
            continueLabel.Size = new SizeF(labelWidth, Font.LineSpacing);
            continueLabel.HyperLinkText = string.Format("<#0,0,0,<{0}>#>", "create DWS");
            // Right-aligned at one gap from the right edge, with its top one gap plus one line
            // above the bottom edge.
            continueLabel.HorizontalPosition = Width - gap;
            continueLabel.VerticalPosition = Height - gap - Font.LineSpacing;
            continueLabel.HorizontalAlignment = HorizontalAlignment.Right;
            continueLabel.Clicked += (x, y) => ContinueClicked();

            WBMHyperLink backLabel = new WBMHyperLink("Back");
            backLabel.MetricsMode = MetricsMode.Absolute;
            backLabel.Font = this.Font;
            backLabel.Size = new SizeF(labelWidth, Font.LineSpacing);
            backLabel.HyperLinkText = string.Format("<#0,0,0,<{0}>#>", "back");
            backLabel.VerticalPosition = continueLabel.VerticalPosition;
            // Placed by anchoring to the continue link at one gap. It shares that link's vertical
            // position.
            backLabel.AnchorWindow = continueLabel;
            backLabel.AnchorDirection = AnchorDirection.AnchorRight;
            backLabel.AnchorGap = gap;
            // Back closes the dialog without any validation.
            backLabel.Clicked += (x, y) => CloseDialog();

            this.AddChild(errorLabel);
            this.AddChild(backLabel);
            this.AddChild(continueLabel);
            this.AddChild(nameLabel);
            this.AddChild(input);
            this.AddChild(passwordLabel);
            this.AddChild(passwordInput);
            this.AddChild(passwordConfirmLabel);
            this.AddChild(passwordConfirmInput);
        }

        /// <summary>
        /// Clears the previous message first, then stops at the first failed check. The order is
        /// empty or whitespace name, then empty or whitespace password, then mismatch. Only the
        /// failure's message is shown. The match is ordinal, so case and every character count. A
        /// blank confirmation with a filled password fails as a mismatch.
        /// </summary>
        private bool CheckUserInput(string name, string password, string confirmPassword)
        {
            Window errorLabel = this.GetChild("Error");
            errorLabel.Text = string.Empty;

            if(string.IsNullOrWhiteSpace(name))
            {
                errorLabel.Text = "Name cannot be empty.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                errorLabel.Text = "Password cannot be empty.";
                return false;
            }
            if (!string.Equals(password, confirmPassword, StringComparison.Ordinal))
            {
                errorLabel.Text = "Password doesn't match.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the three inputs by their constant ids and validates them, then raises Register
        /// with the name and password. The dialog closes only if a handler set RegisterSuccessfull
        /// on the args during the synchronous raise.
        /// </summary>
        private void ContinueClicked()
        {
            var nameInput = this.GetChild(WBMConstants.NameInputId);
            var passwordInput = this.GetChild(WBMConstants.PasswordInputId);
            var confirmPasswordInput = this.GetChild(WBMConstants.ConfirmPasswordInputId);

            var name =nameInput.Text;
            var password = passwordInput.Text;
            var confirmPassword = confirmPasswordInput.Text;

            if(CheckUserInput(name, password, confirmPassword))
            {
                RegisterEventArgs args = new RegisterEventArgs(name, password);
                OnRegister(this, args);
                if(args.RegisterSuccessfull)
                    CloseDialog();
            }
        }

        /// <summary>
        /// Raises only when subscribers exist, so an unhandled close does nothing beyond what
        /// CloseDialog already did.
        /// </summary>
        private void OnDialogClosed(object sender, System.EventArgs e)
        {
            if (DialogClosed != null)
                DialogClosed(sender, e);
        }

        private void OnRegister(object sender, RegisterEventArgs e)
        {
            if (Register != null)
                Register(sender, e);
        }

        /// <summary>
        /// Releases modality before notifying, so that DialogClosed handlers see a non-modal
        /// dialog. Reached from the back link and after a successful register.
        /// </summary>
        internal void CloseDialog()
        {
            this.ModalState = false;
            OnDialogClosed(this, new System.EventArgs());
        }

        protected override void OnMouseClicked(MouseEventArgs e)
        {
            base.OnMouseClicked(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void DrawSelf(float z)
        {
            DrawOuterMessage(z);
        }


        /// <summary>
        /// Draws a nine-piece frame tinted with red 40/255, no green or blue, and full alpha.
        /// Corners keep their image size, and edges and centre stretch. For example, a 360 by 180
        /// inner rect with 16 pixel corners gives a 328 wide middle column and a 148 tall middle
        /// row.
        /// </summary>
        private void DrawOuterMessage(float z)
        {
            ColourRect colourRect = new ColourRect(new Sollano.Framework.UI.Colour(40.0f / 255.0f, 0 , 0, 1));

            Sollano.Framework.UI.Rect innerRect = InnerRect;

            // A negative Y moves innerRect's top up by that amount, for example Y of -30 raises it
            // by 30. Piece sizes still come from the unmodified InnerRect.
            if (Position.Y<0)
                innerRect.Top += Position.Y;

            float widthMiddle = InnerRect.Width - PopUpLeft.Width - PopUpRight.Width;
            float heightMiddle = InnerRect.Height - PopUpLeft.Height - PopUpRight.Height;
 
            Sollano.Framework.UI.Rect popUpLeft = new Sollano.Framework.UI.Rect();
            popUpLeft.Position = new PointF(innerRect.Left, innerRect.Top);
            popUpLeft.Size = PopUpLeft.Size;

            Sollano.Framework.UI.Rect popUpRight = new Sollano.Framework.UI.Rect();
            popUpRight.Position = new PointF(innerRect.Right - PopUpRight.Width, innerRect.Top);
            popUpRight.Size = PopUpRight.Size;

            Sollano.Framework.UI.Rect popUp = new Sollano.Framework.UI.Rect();
            popUp.Position = new PointF(popUpLeft.Right, innerRect.Top);
            popUp.Size = new SizeF(widthMiddle, PopUp.Height);

            PopUpLeft.Draw(popUpLeft, z, innerRect, colourRect);
            PopUp.Draw(popUp, z, innerRect, colourRect);
            PopUpRight.Draw(popUpRight, z, innerRect, colourRect);

            // Each row is shifted down by the height of the row above: first PopUp.Height, then
            // heightMiddle. The sizes are then reset to that row's pieces.
            popUpLeft.Offset(0, PopUp.Height);
            popUpLeft.Size = new SizeF(PopUpLeft.Width, heightMiddle);

            popUpRight.Offset(0, PopUp.Height);
            popUpRight.Size = new SizeF(PopUpRight.Width, heightMiddle);

            popUp.Offset(0, PopUp.Height);
            popUp.Size = new SizeF(widthMiddle, heightMiddle);

            PopMiddleLeft.Draw(popUpLeft, z, innerRect, colourRect);
            PopMiddle.Draw(popUp, z, innerRect, colourRect);
            PopMiddleRight.Draw(popUpRight, z, innerRect, colourRect);


            popUpLeft.Offset(0, heightMiddle);
            popUpRight.Offset(0, heightMiddle);
            popUp.Offset(0, heightMiddle);

            popUpLeft.Size = PopBottomLeft.Size;
            popUp.Size = new SizeF(widthMiddle, PopBottom.Height);
            popUpRight.Size = PopBottomRight.Size;

            PopBottomLeft.Draw(popUpLeft, z, innerRect, colourRect);
            PopBottom.Draw(popUp, z, innerRect, colourRect);
            PopBottomRight.Draw(popUpRight, z, innerRect, colourRect);
        }
    }
}
