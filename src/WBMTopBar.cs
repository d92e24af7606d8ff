/*
 * Top bar holding back and forward screen buttons and two text links, with an event for each.
 * Initialize loads the button images and sizes and positions all four children from the bar's
 * size. It then attaches them, starts both buttons disabled and loads the background. Pressing one
 * arrow enables the other before its event is raised, so navigation state follows the clicks. The
 * links relay clicks through HyperlinkClicked, and UpdateDate and UpdateOptions reset their text
 * and position.
 */
using Sollano.Framework.UI;
using System.Drawing;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMTopBar : Window
    {
        #region Gui Event Handlers

        /// <summary>
        /// Backing delegates for the public events below, whose add and remove accessors change
        /// them directly.
        /// </summary>
        private GuiEventHandler onScreenForwardClicked;
        private GuiEventHandler onScreenBackwardClicked;
        private GuiEventHandler onScreenHyperlinkClicked;

        #endregion

        #region Private Fields

        private Image background;
        
        private WBMHyperLink infoHref;
        private WBMHyperLink optionsHref;

        /// <summary>
        /// Mirror each arrow button's enabled state; the BackwardState and ForwardState setters
        /// keep field and button in step.
        /// </summary>
        private ButtonState backwardState;
        private ButtonState forwardState;

        private WBMPushButton previousScreenButton;
        private WBMPushButton nextScreenButton;

        private string description;
        private string caption;
        private Colour normalColor;
        private Colour linkColor;
        private Colour hoverColor;
        private Colour clickColor;
        private Colour shadowColor;
        private int shadowOffset;
        private bool autoSize;
        private string fontName;
        private int fontSize;
        private bool fontBold;
        private bool fontItalic;

        #endregion

        #region Public Events

        public event GuiEventHandler BackwardClicked
        {
            add { onScreenBackwardClicked += value; }
            remove { onScreenBackwardClicked -= value; }
        }

        public event GuiEventHandler ForwardClicked
        {
            add { onScreenForwardClicked += value; }
            remove { onScreenForwardClicked -= value; }
        }

        public event GuiEventHandler HyperlinkClicked
        {
            add { onScreenHyperlinkClicked += value; }
            remove { onScreenHyperlinkClicked -= value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only creates the four children; Initialize sets their images, positions and handlers and
        /// adds them to the bar.
        /// </summary>
        public WBMTopBar(string name)
            : base("WBMTopBar", name)
        {
            previousScreenButton = new WBMPushButton("WBMTopBar.PreviousScreenButton");
            nextScreenButton = new WBMPushButton("WBMTopBar.NextScreenButton");
            infoHref = new WBMHyperLink("WBMTopBar.InfoHref");
            optionsHref = new WBMHyperLink("WBMTopBar.OptionHref");
        }

        #endregion

        #region Public Methods

        #region Draw Methods

        /// <summary>
        /// background stays null until SetBrowseTopbar runs at the end of Initialize, hence the
        /// check.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            if (background != null)
            {
                Rect tempRect = this.PixelRect;
                this.background.Draw(tempRect, z, tempRect, new ColourRect());
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Positions come from the bar's current Width and Height, so the bar should be sized
        /// before this runs.
        /// </summary>
        public override void Initialize()
        {
            Imageset imageset = ImagesetManager.Instance.GetImageset("WBMBase");

            previousScreenButton.MetricsMode = MetricsMode.Absolute;
            previousScreenButton.NormalImage = imageset.GetImage("WBMPreviousScreenButtonNormal");
            previousScreenButton.HoverImage = imageset.GetImage("WBMPreviousScreenButtonHover");
            previousScreenButton.PushedImage = imageset.GetImage("WBMPreviousScreenButtonPushed");
            previousScreenButton.DisabledImage = imageset.GetImage("WBMPreviousScreenButtonDisabled");

            previousScreenButton.Size = previousScreenButton.NormalImage.Size;
            // Vertically centred and truncated to whole pixels: a 40-pixel bar and a 17-pixel
            // button give y 11.
            previousScreenButton.Position = new PointF(10, (int)((this.Height - previousScreenButton.Height) / 2));
            // Both arrows start disabled. The field is set and the button disabled directly, which
            // matches what the BackwardState setter would do.
            this.backwardState = ButtonState.Disabled;
            this.previousScreenButton.Disable();
            this.previousScreenButton.Clicked += new GuiEventHandler(DoOnScreenBackwardClicked);
            this.AddChild(previousScreenButton);

            nextScreenButton.MetricsMode = MetricsMode.Absolute;
            nextScreenButton.NormalImage = imageset.GetImage("WBMNextScreenButtonNormal");
            nextScreenButton.HoverImage = imageset.GetImage("WBMNextScreenButtonHover");
            nextScreenButton.PushedImage = imageset.GetImage("WBMNextScreenButtonPushed");
            nextScreenButton.DisabledImage = imageset.GetImage("WBMNextScreenButtonDisabled");

            nextScreenButton.Size = new Size(nextScreenButton.NormalImage.Width, nextScreenButton.NormalImage.Height);
            // Sits at x 29, to the right of the back button at x 10.
            nextScreenButton.Position = new PointF(29, (int)((this.Height - nextScreenButton.Height) / 2));
            this.forwardState = ButtonState.Disabled;
            this.nextScreenButton.Disable();
            // Clicking forward first enables the back button, then raises ForwardClicked.
            this.nextScreenButton.Clicked += delegate(object sender, GuiEventArgs args)
            {
                this.BackwardState = ButtonState.Enabled;
                onScreenForwardClicked(sender, args);
            };
            this.AddChild(nextScreenButton);

            infoHref.MetricsMode = MetricsMode.Absolute;
            infoHref.Font = this.Font;
            infoHref.HyperLinkText = string.Empty;
            infoHref.Clicked += new GuiEventHandler(DoTopBarHyperLinkClicked);
            // Centred on the bar's horizontal midpoint through centre alignment, snapped to a
            // whole pixel.
            infoHref.HorizontalPosition = GuiHelper.PixelAligned(this.Width / 2);
            infoHref.VerticalPosition = (int)((this.Height - infoHref.Height) / 2);
            infoHref.HorizontalAlignment = HorizontalAlignment.Center;
            infoHref.NormalTextColor = WBMConstants.LinkColor;
            infoHref.HoverTextColor = WBMConstants.OverColor;
            infoHref.PushedTextColor = WBMConstants.ClickColor;

            this.infoHref.TextChanged += delegate(object sender, WindowEventArgs args)
            {
            };
            this.AddChild(infoHref);

            optionsHref.MetricsMode = MetricsMode.Absolute;
            optionsHref.Font = this.Font;
            optionsHref.HyperLinkText = string.Empty;
            optionsHref.Clicked += new GuiEventHandler(DoTopBarHyperLinkClicked);
            // Puts the link's right edge at the bar's Rect.Right. The text is still empty here, so
            // UpdateOptions recomputes this once text is set.
            optionsHref.HorizontalPosition = (this.Rect.Right - optionsHref.Width);
            optionsHref.VerticalPosition = (int)((this.Height - optionsHref.Height) / 2);
            optionsHref.HorizontalAlignment = HorizontalAlignment.Center;
            optionsHref.NormalTextColor = WBMConstants.LinkColor;
            optionsHref.HoverTextColor = WBMConstants.OverColor;
            optionsHref.PushedTextColor = WBMConstants.ClickColor;

            this.AddChild(optionsHref);

            // Loads the background last, after the children are in place.
            this.SetBrowseTopbar();
        }

        #endregion Initialize

        /// <summary>
        /// Sets the centre link's text and re-centres it on the bar's midpoint.
        /// </summary>
        public void UpdateDate(string text)
        {
            this.infoHref.HyperLinkText = text;
            this.infoHref.HorizontalPosition = GuiHelper.PixelAligned(this.Width / 2);
            this.infoHref.HorizontalAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Recomputes the position from the link's Width after the text changes, keeping its right
        /// edge at the bar's right edge.
        /// </summary>
        public void UpdateOptions(string text)
        {
            this.optionsHref.HyperLinkText = text;
            this.optionsHref.HorizontalPosition = (this.Rect.Right - optionsHref.Width);
            this.optionsHref.HorizontalAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Looks the link up by the name given in the constructor, so it returns the same object as
        /// infoHref while that child is attached.
        /// </summary>
        public WBMHyperLink GetDateControl()
        {
            return (this.children["WBMTopBar.InfoHref"] as WBMHyperLink);
        }

        public WBMHyperLink GetOptionsControl()
        {
            return (this.children["WBMTopBar.OptionHref"] as WBMHyperLink);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Back-button handler: enables the forward button before raising BackwardClicked.
        /// </summary>
        private void DoOnScreenBackwardClicked(object sender, GuiEventArgs args)
        {
            this.ForwardState = ButtonState.Enabled;
            onScreenBackwardClicked(sender, args);
        }

        private void DoTopBarHyperLinkClicked(object sender, GuiEventArgs args)
        {
            // Raised only when a handler is subscribed.
            if (onScreenHyperlinkClicked != null)
            {
                onScreenHyperlinkClicked(sender, args);
            }
        }

        /// <summary>
        /// Can be called again at any time to reload the browse background image.
        /// </summary>
        public void SetBrowseTopbar()
        {
            Imageset imageset = ImagesetManager.Instance.GetImageset("WBMBase");
            this.background = imageset.GetImage("WBMBrowseTopbarExtend");
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Setting either state records it and enables or disables the matching button through
        /// SetButtonState.
        /// </summary>
        public ButtonState BackwardState
        {
            get { return this.backwardState; }
            set 
            { 
                this.backwardState = value;
                SetButtonState(previousScreenButton, value);
            }
        }

        public ButtonState ForwardState
        {
            get { return this.forwardState; }
            set 
            { 
                this.forwardState = value;
                SetButtonState(nextScreenButton, value);
            }
        }

        /// <summary>
        /// Any state other than Enabled disables the control.
        /// </summary>
        private void SetButtonState(Window control, ButtonState state)
        {
            if (state == ButtonState.Enabled)
            {
                control.Enable();
            }
            else
            {
                control.Disable();
            }
        }

        /// <summary>
        /// Expose the arrow buttons themselves, so callers can change them beyond their enabled
        /// state.
        /// </summary>
        public WBMPushButton Back
        {
            get { return this.previousScreenButton; }
        }

        public WBMPushButton Forward
        {
            get { return this.nextScreenButton; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        public Colour NormalColor
        {
            get { return this.normalColor; }
            set { this.normalColor = value; }
        }

        public Colour LinkColor
        {
            get { return this.linkColor; }
            set { this.linkColor = value; }
        }

        public Colour HoverColor
        {
            get { return this.hoverColor; }
            set { this.hoverColor = value; }
        }

        public Colour ClickColor
        {
            get { return this.clickColor; }
            set { this.clickColor = value; }
        }

        public Colour ShadowColor
        {
            get { return this.shadowColor; }
            set { this.shadowColor = value; }
        }

        public int ShadowOffset
        {
            get { return this.shadowOffset; }
            set { this.shadowOffset = value; }
        }

        public bool AutoSize
        {
            get { return this.autoSize; }
            set { this.autoSize = value; }
        }

        public string FontName
        {
            get { return this.fontName; }
            set { this.fontName = value; }
        }

        public int FontSize
        {
            get { return this.fontSize; }
            set { this.fontSize = value; }
        }

        public bool FontBold
        {
            get { return this.fontBold; }
            set { this.fontBold = value; }
        }

        public bool FontItalic
        {
            get { return this.fontItalic; }
            set { this.fontItalic = value; }
        }

        #endregion
    }
}
