/*
 * Shows a modal message box on the GUI sheet with a title strip, an optional icon, word-wrapped
 * text and a row of one to three clickable buttons, chosen by a MessageBoxButtons value. Callers
 * either build one with a public constructor and call ShowDialog, or use one of the static
 * Show...Dialog helpers, which set the font, text, title, buttons, icon and handlers before
 * calling Initialize. Initialize measures the text with the current Font to size and centre the
 * window, then creates the child controls and picks the icon image. DrawSelf later paints the
 * background and that icon. Each button click raises the matching event with the stored Parameter
 * and then removes the box from the sheet, unless an OK handler sets CancelClose.
 */
using System.Windows.Forms;


namespace Sollano.WBM.Controls
{
    using Sollano.Framework.UI;
    using Sollano.Framework.UI.Widgets;
    using ResourceStrings = Sollano.Framework.Core.ResourceStrings;

    /// <summary>
    /// Text, title, buttons, icon and font must be set before Initialize runs, because Initialize
    /// reads them once to build its children; changing them afterwards does not rebuild the layout.
    /// </summary>
    public class WBMMessageBox : Sollano.Framework.UI.Window
    {
        /// <summary>
        /// Both background images are looked up from the "WBM" imageset for each new instance;
        /// titleBackground is used only when DrawOverlay is false.
        /// </summary>
        private Image messageBoxBackground = ImagesetManager.Instance.GetImageset("WBM").GetImage("MessageBoxBackground");
        private Image titleBackground = ImagesetManager.Instance.GetImageset("WBM").GetImage("OverlayBackground");
        /// <summary>
        /// Stays null until Initialize maps the icon; with MessageBoxIcon.None it stays null and
        /// DrawSelf draws no icon.
        /// </summary>
        private Image messageBoxIconImage;
        private MessageBoxButtons messageBoxButton;
        private MessageBoxIcon icon;
        /// <summary>
        /// A null title means Initialize adds no title strip.
        /// </summary>
        private string title;
        /// <summary>
        /// Handed to every click event through MessageBoxEventArgs. Handlers read it at click time,
        /// so it may still be set after Initialize.
        /// </summary>
        private object parameter;

        /// <summary>
        /// Each event is raised only by the button of the same kind, and only if the current layout
        /// creates that button.
        /// </summary>
        public event MessageBoxEventHandler OkClicked;
        public event MessageBoxEventHandler YesClicked;
        public event MessageBoxEventHandler NoClicked;
        public event MessageBoxEventHandler CancelClicked;
        public event MessageBoxEventHandler AbortClicked;
        public event MessageBoxEventHandler IgnoreClicked;
        public event MessageBoxEventHandler RetryClicked;        

        /// <summary>
        /// Used by the static helpers. The window name is fixed, the title starts null, and the
        /// buttons and icon start at their enum defaults, OK and None, so ShowOkDialog needs to set
        /// only the icon.
        /// </summary>
        private WBMMessageBox() : base("SollanoSkin/StaticText","SollanoSkin/MessageBox")
        {           
        }

        /// <summary>
        /// Defaults to the title "Title", a single OK button and the Asterisk icon.
        /// </summary>
        public WBMMessageBox(string name) : this(name, "Title", MessageBoxButtons.OK, MessageBoxIcon.Asterisk)
        {           
        }
        public WBMMessageBox(string name, string caption): this(name, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk)
        {           
        }
        /// <summary>
        /// Unlike the shorter overloads, this one defaults to no icon.
        /// </summary>
        public WBMMessageBox(string name, string caption, MessageBoxButtons buttons) : this(name, caption, buttons, MessageBoxIcon.None)
        {            
        }

        /// <summary>
        /// Stores the settings only; nothing is measured or created until Initialize.
        /// </summary>
        public WBMMessageBox(string name, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            : base("SollanoSkin/StaticText", name)
        {
            this.title = caption;
            this.messageBoxButton = buttons;
            this.icon = icon;
        }

        /// <summary>
        /// Static, so it switches the background style of every message box at once, both in
        /// DrawSelf and for the title strip built in Initialize.
        /// </summary>
        static bool drawOverlay;
        public static bool DrawOverlay { get { return drawOverlay; } set { drawOverlay = value; } }
        /// <summary>
        /// Overwritten by Initialize with Helper.MessageBoxAlpha, so a value set before Initialize
        /// does not last.
        /// </summary>
        private float alpha;
        public float OverlayAlpha { get { return alpha; } set { alpha = value; } }

        public MessageBoxButtons MessageBoxButtons { get { return messageBoxButton; } set { messageBoxButton = value; } }
        public MessageBoxIcon MessageBoxIcon { get { return icon; } set { icon = value; } }

        /// <summary>
        /// Used as the height of the title strip and as the top offset of both the message text and
        /// the icon. It reads Font, so Font must be set before Initialize or DrawSelf use it.
        /// </summary>
        public float CaptionHeight { get { return Font.LineSpacing; } }

        public string Title { get { return title; } set { title = value; } }
        public object Parameter { get { return parameter; } set { parameter = value; } }

        /// <summary>
        /// Each call creates and adds a new set of buttons and texts as children, so it runs once
        /// per box, after Font and Text are set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Initialize some data
            this.OverlayAlpha = Helper.MessageBoxAlpha;            

            // Calculate size, resize test rect to proper width.
            float messageboxWidth = 512.0f;
            // Only the renderer rectangle's shape is needed here; its width is narrowed next so
            // that line counting matches the message area.
            Rect areaRect = GuiSystem.Instance.Renderer.Rect;
            
            // 512 - 60 = 452, the same width given to the message text below, whose left edge sits
            // 60 pixels in to leave room for the icon.
            areaRect.Width = messageboxWidth - 60;
            
            // Counts the lines the text wraps to in the message area (see below), plus one line.
            // For example, text wrapped to 3 lines gives 3 + 1 = 4 lines, and the next line raises
            // it to 5.
            int numLines = Font.GetFormattedLineCount(Text, areaRect, HorizontalTextFormat.WordWrapLeftAligned) + 1;
            numLines += 1;
            // The height adds one more line and half a line to the count. With 5 lines and a
            // line spacing of 20 this is 6 * 20 + 10 = 130 pixels.
            float messageboxHeight = (numLines + 1)*Font.LineSpacing + Font.LineSpacing/2;
            // Requires resizing!
            Rect screenArea = GuiSystem.Instance.Renderer.Rect;

            // The width is fixed at 512 pixels; only the height grows with the text.
            Size = new System.Drawing.SizeF(messageboxWidth, messageboxHeight);
            // Centres the box on the renderer area; the horizontal position goes through
            // PixelAligned while the vertical one is truncated to an int. For a 1024 by 768 screen
            // and a 130 pixel high box this gives (256, 319).
            Position = new System.Drawing.PointF(GuiHelper.PixelAligned((screenArea.Width-Width)/2.0f),
                (int)((screenArea.Height-Height) / 2.0f));

            // Set up the messagebutton.
            switch (messageBoxButton)
            {
                case MessageBoxButtons.OK:
                    {
                        PushButton okButton = CreateButton("btnOK",ResourceStrings.GetString("MenuOK"));
                        // The single OK button is centred on half the width and, like the other
                        // layouts, shifted right by 30 pixels.
                        okButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned((AbsoluteWidth + 60.0f - okButton.AbsoluteWidth) / 2f),
                            GuiHelper.PixelAligned(Height - okButton.AbsoluteHeight)
                            );
                        okButton.Clicked += new GuiEventHandler(OkButton_Clicked);
                        AddChild(okButton);
                    }
                    break;
                case MessageBoxButtons.OKCancel:
                    {
                        PushButton okButton = CreateButton("btnOK", ResourceStrings.GetString("MenuOK"));
                        // In two-button layouts the buttons are centred on the quarter and
                        // three-quarter marks, plus the same 30 pixel shift as the single OK
                        // button: W/4 - (w - 60)/2 equals W/4 - w/2 + 30. With W = 512 and a 100
                        // pixel button the left edge is 128 - 20 = 108, which puts its centre at
                        // 158.
                        okButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(AbsoluteWidth / 4f - (okButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - okButton.AbsoluteHeight)
                            );
                        okButton.Clicked += new GuiEventHandler(OkButton_Clicked);
                        AddChild(okButton);

                        PushButton cancelButton = CreateButton("btnCancel", ResourceStrings.GetString("MenuCancel"));
                        // Same formula around three quarters of the width; with W = 512 and a 100
                        // pixel button the left edge is 384 - 20 = 364.
                        cancelButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(3f * (AbsoluteWidth / 4f) - (cancelButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - cancelButton.Height)
                            );
                        cancelButton.Clicked += new GuiEventHandler(CancelButton_Clicked);
                        AddChild(cancelButton);
                    }                    
                    break;
                // Retry uses the shared retryButton_Clicked handler, which the AbortRetryIgnore
                // layout also uses.
                case MessageBoxButtons.RetryCancel:
                    {
                        PushButton retryButton = CreateButton("btnRetry", ResourceStrings.GetString("Retry"));
                        retryButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(AbsoluteWidth / 4f - (retryButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - retryButton.AbsoluteHeight)
                            );
                        retryButton.Clicked += new GuiEventHandler(retryButton_Clicked);
                        AddChild(retryButton);

                        PushButton cancelButton = CreateButton("btnCancel", ResourceStrings.GetString("MenuCancel"));
                        cancelButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(3f * (AbsoluteWidth / 4f) - (cancelButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - cancelButton.Height)
                            );
                        cancelButton.Clicked += new GuiEventHandler(CancelButton_Clicked);
                        AddChild(cancelButton);
                    }
                    break;
                // Yes and No both close the box after their handlers run; unlike OK, a handler
                // cannot keep it open.
                case MessageBoxButtons.YesNo:
                    {
                        PushButton yesButton = CreateButton("btnYes", ResourceStrings.GetString("MenuYes"));
                        yesButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(AbsoluteWidth / 4f - (yesButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - yesButton.AbsoluteHeight)
                            );
                        yesButton.Clicked += new GuiEventHandler(YesButton_Clicked);
                        AddChild(yesButton);

                        PushButton noButton = CreateButton("btnNo", ResourceStrings.GetString("MenuNo"));
                        noButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(3f * (AbsoluteWidth / 4f) - (noButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - noButton.Height)
                            );
                        noButton.Clicked += new GuiEventHandler(NoButton_Clicked);
                        AddChild(noButton);
                    }                    
                    break;
                // Three buttons sit at the one-, two- and three-quarter marks, each with the 30
                // pixel shift, so the middle button is centred at W/2 + 30.
                case MessageBoxButtons.YesNoCancel:
                    {
                        PushButton yesButton = CreateButton("btnYes", ResourceStrings.GetString("MenuYes"));
                        yesButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(AbsoluteWidth / 4f - (yesButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - yesButton.AbsoluteHeight)
                            );
                        yesButton.Clicked += new GuiEventHandler(YesButton_Clicked);
                        AddChild(yesButton);

                        PushButton noButton = CreateButton("btnNo", ResourceStrings.GetString("MenuNo"));
                        noButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(2f * (AbsoluteWidth / 4f) - (noButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - noButton.Height)
                            );
                        noButton.Clicked += new GuiEventHandler(NoButton_Clicked);
                        AddChild(noButton);

                        PushButton cancelButton = CreateButton("btnCancel", ResourceStrings.GetString("MenuCancel"));
                        cancelButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(3f * (AbsoluteWidth / 4f) - (cancelButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - cancelButton.Height)
                            );
                        cancelButton.Clicked += new GuiEventHandler(CancelButton_Clicked);
                        AddChild(cancelButton);
                    }
                    break;
                // Abort and Ignore have no named handlers; the inline delegates below raise their
                // events and close the box in the same way the named handlers do.
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        PushButton abortButton = CreateButton("btnAbort", ResourceStrings.GetString("Abort"));
                        abortButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(AbsoluteWidth / 4f - (abortButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - abortButton.AbsoluteHeight)
                            );
                        // The delegate captures this instance, so the event is raised for the box
                        // that owns the button.
                        abortButton.Clicked += new GuiEventHandler(delegate(object sender, GuiEventArgs e) {
                            if (AbortClicked != null) AbortClicked(this, new MessageBoxEventArgs(Parameter));
                            CloseMessageBox(); 
                        });
                        AddChild(abortButton);

                        PushButton retryButton = CreateButton("btnRetry", ResourceStrings.GetString("Retry"));
                        retryButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(2f * (AbsoluteWidth / 4f) - (retryButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - retryButton.Height)
                            );
                        retryButton.Clicked += new GuiEventHandler(retryButton_Clicked);
                        AddChild(retryButton);

                        PushButton ignoreButton = CreateButton("btnIgnore", ResourceStrings.GetString("Ignore"));
                        ignoreButton.Position = new System.Drawing.PointF(
                            GuiHelper.PixelAligned(3f * (AbsoluteWidth / 4f) - (ignoreButton.AbsoluteWidth - 60.0f) / 2f),
                            GuiHelper.PixelAligned(Height - ignoreButton.Height)
                            );
                        ignoreButton.Clicked += new GuiEventHandler(delegate(object sender, GuiEventArgs e) {
                            if (IgnoreClicked != null) IgnoreClicked(this, new MessageBoxEventArgs(Parameter));
                            CloseMessageBox(); });
                        AddChild(ignoreButton);
                    }
                    break;
            }

            // The message area starts 60 pixels from the left and one caption height down, below
            // the title strip, and is two line spacings shorter than the box.
            StaticText messageText = new StaticText("Message", "Message[512]");
            messageText.MetricsMode = MetricsMode.Pixels;
            messageText.Position = new System.Drawing.PointF(60.0f, CaptionHeight);
            messageText.Size = new System.Drawing.SizeF(messageboxWidth-60, Height - 2*Font.LineSpacing);
            // The text is measured with WordWrapLeftAligned but drawn WordWrapJustified; both wrap
            // at the same 452 pixel width.
            messageText.Text = Text;
            messageText.VerticalFormat = VerticalTextFormat.Top;
            messageText.HorizontalFormat = HorizontalTextFormat.WordWrapJustified;
            AddChild(messageText);

            // We need a title.
            if (title != null)
            {
                // Added only for a non-null title; it spans the full 512 pixel width and one
                // caption height at the top.
                StaticText titleText = new StaticText("Message", "MessageTitle[512]");
                titleText.MetricsMode = MetricsMode.Pixels;
                titleText.Position = new System.Drawing.PointF(0f, 0f);
                titleText.Size = new System.Drawing.SizeF(messageboxWidth, CaptionHeight);                
                titleText.Text = this.Title;                
                titleText.VerticalFormat = VerticalTextFormat.Top;
                titleText.BackgroundEnabled = true;
                // With the overlay style the title has no image behind it, and DrawSelf draws the
                // rounded overlay instead.
                if (!DrawOverlay)
                    titleText.BackgroundImage = titleBackground;
                titleText.TextColors = ColourRect.White;
                AddChild(titleText);
            }

            // In WinForms, Hand and Error share Stop's value, Warning shares Exclamation's and
            // Information shares Asterisk's, so those names also get images. None and any other
            // value leave messageBoxIconImage unchanged.
            switch (icon)
            {
                case MessageBoxIcon.Question:                    
                        messageBoxIconImage = ImagesetManager.Instance.GetImageset("WBM").GetImage("MessageBoxQuestion");
                    break;
                case MessageBoxIcon.Stop:                    
                        messageBoxIconImage = ImagesetManager.Instance.GetImageset("WBM").GetImage("MessageBoxStop");
                    break;
                case MessageBoxIcon.Asterisk:                    
                        messageBoxIconImage = ImagesetManager.Instance.GetImageset("WBM").GetImage("MessageBoxInformation");
                    break;
                case MessageBoxIcon.Exclamation:                    
                    messageBoxIconImage = ImagesetManager.Instance.GetImageset("WBM").GetImage("MessageBoxWarning");
                    break;
            }
        }

        /// <summary>
        /// Shows a box built with a public constructor. The font and metrics are set first because
        /// Initialize measures the text with them; then the box is made modal, added to the GUI
        /// sheet and activated.
        /// </summary>
        public void ShowDialog(string text)
        {
            
            MetricsMode = MetricsMode.Pixels;
            Font = GuiSystem.Instance.DefaultFont;

            Text = text;
            Initialize();

            ModalState = true;
            GuiSystem.Instance.GuiSheet.AddChild(this);
            Activate();
        }
        /// <summary>
        /// Builds a one-button box through the private constructor, whose default layout is OK, so
        /// only the icon is set here. The handler is attached before Initialize, and Parameter is
        /// set just after it; that still reaches the handler, because Parameter is read at click
        /// time.
        /// </summary>
        public static void ShowOkDialog(string text, string title, object parameter, MessageBoxEventHandler okEventHandler, MessageBoxIcon icon)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.OkClicked += okEventHandler;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxIcon = icon;
            messageBox.Initialize();
            messageBox.Parameter = parameter;
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }
        /// <summary>
        /// Same sequence as the other helpers, with a YesNo layout and the Question icon; a null
        /// title leaves out the title strip.
        /// </summary>
        public static void ShowYesNoDialog(string text, string title, object parameter, MessageBoxEventHandler yesEventHandler, MessageBoxEventHandler noEventHandler)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxButtons = MessageBoxButtons.YesNo;
            messageBox.YesClicked += yesEventHandler;
            messageBox.NoClicked += noEventHandler;
            messageBox.Parameter = parameter;
            messageBox.MessageBoxIcon = MessageBoxIcon.Question;
            messageBox.Initialize();
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }
        /// <summary>
        /// Uses the RetryCancel layout with the Question icon; Retry and Cancel both close the box
        /// after their handler runs.
        /// </summary>
        public static void ShowRetryCancelDialog(string text, string title, object parameter, MessageBoxEventHandler retryEventHandler, MessageBoxEventHandler cancelEventHandler)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxButtons = MessageBoxButtons.RetryCancel;
            messageBox.RetryClicked += retryEventHandler;
            messageBox.CancelClicked += cancelEventHandler;
            messageBox.Parameter = parameter;
            messageBox.MessageBoxIcon = MessageBoxIcon.Question;
            messageBox.Initialize();
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }
        /// <summary>
        /// YesNoCancel layout with three buttons and the Question icon.
        /// </summary>
        public static void ShowYesNoCancelDialog(string text, string title, object parameter, MessageBoxEventHandler yesEventHandler, MessageBoxEventHandler noEventHandler, MessageBoxEventHandler cancelEventHandler)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxButtons = MessageBoxButtons.YesNoCancel;
            messageBox.YesClicked += yesEventHandler;
            messageBox.NoClicked += noEventHandler;
            messageBox.CancelClicked += cancelEventHandler;
            messageBox.Parameter = parameter;
            messageBox.MessageBoxIcon = MessageBoxIcon.Question;
            messageBox.Initialize();
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }
        /// <summary>
        /// OKCancel layout with the Asterisk icon; an OK handler may set CancelClose to keep the
        /// box open, but Cancel always closes it.
        /// </summary>
        public static void ShowOkCancelDialog(string text, string title, object parameter, MessageBoxEventHandler okEventHandler, MessageBoxEventHandler cancelEventHandler)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxButtons = MessageBoxButtons.OKCancel;
            messageBox.OkClicked += okEventHandler;
            messageBox.CancelClicked += cancelEventHandler;
            messageBox.Parameter = parameter;
            messageBox.MessageBoxIcon = MessageBoxIcon.Asterisk;
            messageBox.Initialize();
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }
        /// <summary>
        /// AbortRetryIgnore layout with the Exclamation icon; Abort and Ignore are wired through
        /// the inline delegates in Initialize.
        /// </summary>
        public static void ShowAbortRetryIgnoreDialog(string text, string title, object parameter, MessageBoxEventHandler abortEventHandler, MessageBoxEventHandler retryEventHandler, MessageBoxEventHandler ignoreEventHandler)
        {
            WBMMessageBox messageBox = new WBMMessageBox();
            messageBox.MetricsMode = MetricsMode.Pixels;
            messageBox.Font = GuiSystem.Instance.DefaultFont;
            messageBox.Text = text;
            messageBox.Title = title;
            messageBox.MessageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
            messageBox.AbortClicked += abortEventHandler;
            messageBox.RetryClicked += retryEventHandler;
            messageBox.IgnoreClicked += ignoreEventHandler;
            messageBox.Parameter = parameter;
            messageBox.MessageBoxIcon = MessageBoxIcon.Exclamation;
            messageBox.Initialize();
            GuiSystem.Instance.GuiSheet.AddChild(messageBox);
            messageBox.ModalState = true;
            messageBox.Activate();
        }       

        /// <summary>
        /// Draws only the box background and the icon; the title, message text and buttons are
        /// child controls and are not drawn here.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            // Draw the window background.
            if (DrawOverlay)
            {                
                // The overlay style draws a rounded rectangle over InnerRect, with the alpha taken
                // straight from Helper.MessageBoxAlpha.
                Helper.DrawRoundedRect(InnerRect,true, Helper.MessageBoxAlpha, z);
            }
            else
            {
                // Otherwise the background image is drawn into the whole pixel rectangle and
                // clipped to it.
                messageBoxBackground.Draw(PixelRect, z, PixelRect, new ColourRect());
            }

            // Draw the icon
            if (messageBoxIconImage != null)
            {
                Rect iconRect = PixelRect;
                // The size is set first, and then both opposite edges move by the same amount, so
                // the icon keeps its own size. It lands 20 pixels in from the left and 5 pixels
                // below the title strip.
                iconRect.Size = messageBoxIconImage.Size;
                iconRect.Top += CaptionHeight + 5;
                iconRect.Bottom += CaptionHeight + 5;
                iconRect.Left += 20;
                iconRect.Right += 20;
                // The clip rectangle is the whole box, so any part of the icon past the box edge
                // is cut off.
                messageBoxIconImage.Draw(iconRect, z, PixelRect, new ColourRect());
            }
        }

        /// <summary>
        /// Buttons are hyperlinks whose label is the text, so a click raises Clicked.
        /// Subclasses can override this to change the button style.
        /// </summary>
        protected virtual PushButton CreateButton(string name, string text)
        {
            // Returned as a PushButton, so WBMHyperLink derives from it; the label goes into
            // HyperLinkText through a format string rather than into plain Text.
            WBMHyperLink button = new WBMHyperLink(name);
            button.MetricsMode = MetricsMode.Pixels;
            button.HyperLinkText = string.Format("<#0,0,0,{0}#>", text);
            return button;
        }

        /// <summary>
        /// OK is the only button whose handlers can keep the box open. All OkClicked handlers share
        /// one args object, and if CancelClose is true once they have all run, the box stays modal
        /// on the sheet.
        /// </summary>
        void OkButton_Clicked(object sender, Sollano.Framework.UI.GuiEventArgs e)
        {
            MessageBoxEventArgs args = new MessageBoxEventArgs(Parameter);
            
            if (OkClicked != null)
                OkClicked(this, args);
            if (!args.CancelClose)
                CloseMessageBox();            
        }

        /// <summary>
        /// Raises YesClicked with a fresh args object and closes unconditionally, so a CancelClose
        /// set by a handler has no effect here.
        /// </summary>
        void YesButton_Clicked(object sender, Sollano.Framework.UI.GuiEventArgs e)
        {
            if (YesClicked != null) YesClicked(this, new MessageBoxEventArgs(Parameter));
            CloseMessageBox();
        }

        void NoButton_Clicked(object sender, Sollano.Framework.UI.GuiEventArgs e)
        {
            if (NoClicked != null) NoClicked(this, new MessageBoxEventArgs(Parameter));
            CloseMessageBox();
        }

        /// <summary>
        /// Shared by the OKCancel, RetryCancel and YesNoCancel layouts.
        /// </summary>
        void CancelButton_Clicked(object sender, Sollano.Framework.UI.GuiEventArgs e)
        {
            if (CancelClicked != null) CancelClicked(this, new MessageBoxEventArgs(Parameter));
            CloseMessageBox();
        }

        /// <summary>
        /// Shared by the RetryCancel and AbortRetryIgnore layouts.
        /// </summary>
        void retryButton_Clicked(object sender, Sollano.Framework.UI.GuiEventArgs e)
        {
            if (RetryClicked != null) RetryClicked(this, new MessageBoxEventArgs(Parameter));
            CloseMessageBox();
        }

        /// <summary>
        /// Clears the modal state before removing the box from the GUI sheet; this method does not
        /// dispose the box.
        /// </summary>
        protected void CloseMessageBox()
        {
            this.ModalState = false;
            GuiSystem.Instance.GuiSheet.RemoveChild(this);
        }
        
    }
}
