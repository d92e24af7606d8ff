using System.Drawing;
using System.Windows.Forms;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
	/// <summary>
	/// File dialog for WBM.
	/// </summary>
	public class WBMFileDialog : Window
	{
		Image background;
		Image captionBackground;
		Image icon;

		MessageBoxButtons msgBoxButton = MessageBoxButtons.OK;
		MessageBoxIcon msgBoxIcon = MessageBoxIcon.None;
		string title;
		object parameter;
		FileDialogEventHandler FileOkClicked;
		FileDialogEventHandler FileCancelClicked;

		static bool drawOverlay = false;
		float overlayAlpha;

		private WBMFileDialog() : base("Sollano.WBM.FileDialog", "FileDialog")
		{
			background = ImagesetManager.Instance.GetImageset("FileDialog").GetImage("bg");
			captionBackground = ImagesetManager.Instance.GetImageset("FileDialog").GetImage("caption-background");
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public WBMFileDialog(string name, string caption)
			: base("Sollano.Width.FileDialog", name)
		{
			background = ImagesetManager.Instance.GetImageset("FileDialog").GetImage("bg");
			captionBackground = ImagesetManager.Instance.GetImageset("FileDialog").GetImage("caption-background");
			title = caption;
		}

		/// <summary>
		/// Gets or sets DrawOverlay.
		/// </summary>
		public static bool DrawOverlay
		{
			get { return drawOverlay; }
			set { drawOverlay = value; }
		}

		/// <summary>
		/// Gets or sets OverlayAlpha.
		/// </summary>
		public float OverlayAlpha
		{
			get { return overlayAlpha; }
			set { overlayAlpha = value; }
		}

		/// <summary>
		/// Gets or sets MessageBoxButtons.
		/// </summary>
		public MessageBoxButtons MessageBoxButtons
		{
			get { return msgBoxButton; }
			set { msgBoxButton = value; }
		}

		/// <summary>
		/// Gets or sets MessageBoxIcon.
		/// </summary>
		public MessageBoxIcon MessageBoxIcon
		{
			get { return msgBoxIcon; }
			set { msgBoxIcon = value; }
		}

		/// <summary>
		/// Gets CaptionHeight
		/// </summary>
		public float CaptionHeight
		{
			get { return Font.LineSpacing; }
		}

		/// <summary>
		/// Gets or sets Title.
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Gets or sets Parameter.
		/// </summary>
		public object Parameter
		{
			get { return parameter; }
			set { parameter = value; }
		}

		/// <summary>
		/// Initializes widget members.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			OverlayAlpha = Helper.MessageBoxAlpha;

			// The dialog is always 512 wide; only the height follows the text.
			float ideal_width = 512;
			Rect r = GuiSystem.Instance.Renderer.Rect;
			r.Width = ideal_width - 60;
			// Line count is the number of lines the text wraps to in its own area (see below),
			// plus 1, then one more for the caption. Example: text wrapped to 3 lines gives 4,
			// then 5.
			int lineCount = Font.GetFormattedLineCount(this.Text, r, HorizontalTextFormat.WordWrapRightAligned) + 1;
			lineCount++;
			// Height is one line more than the count plus half a line of margin. Example: 5 lines
			// at spacing 20 gives 6*20 + 10 = 130.
			float ideal_height = (lineCount + 1) * Font.LineSpacing + Font.LineSpacing / 2.0f;
			
			Rect parentRect = GuiSystem.Instance.Renderer.Rect;
			this.Size = new SizeF(ideal_width, ideal_height);
			// The horizontal centre goes through PixelAligned and the vertical through an int
			// cast, so both edges land on whole pixels.
			this.Position = new PointF(GuiHelper.PixelAligned((parentRect.Width - Width) / 2), (int)((parentRect.Height - Height) / 2));

			StaticText text = new StaticText("Sollano.Width.FileDialog", "TextDisplay");
			text.MetricsMode = MetricsMode.Absolute;
			// The text starts 60 to the right and one caption height down, below the caption
			// strip.
			text.Position = new PointF(60, CaptionHeight);
			text.Size = new SizeF(ideal_width - 60, Height - 2 * Font.LineSpacing);
			text.Text = this.Text;
			text.VerticalFormat = VerticalTextFormat.Top;
			text.HorizontalFormat = HorizontalTextFormat.WordWrapRightAligned;

			this.AddChild(text);

			// A caption is added only when a title was given, so the text then has no strip above
			// it.
			if (this.title != null)
			{
				StaticText caption = new StaticText("Sollano.Width.FileDialog", "CaptionText");
				caption.MetricsMode = MetricsMode.Absolute;
				caption.Position = new PointF(0, 0);
				caption.Size = new SizeF(ideal_width, CaptionHeight);
				caption.Text = this.Title;
				caption.VerticalFormat = VerticalTextFormat.Top;
				caption.BackgroundEnabled = true;
				// With the overlay on, the rounded rect from DrawSelf is the backdrop, so the
				// caption image is left off.
				if (!DrawOverlay)
					caption.BackgroundImage = captionBackground;
				caption.TextColors = ColourRect.White;
				
				this.AddChild(caption);
			}

			// OK sits at the centre, or at a quarter of the width with Cancel at three quarters.
			bool withCancel = msgBoxButton == MessageBoxButtons.OKCancel;
			PushButton okButton = CreateButton("btnOK", ResourceStrings.GetString("MenuOK"));
			okButton.Position = new PointF(GuiHelper.PixelAligned(ideal_width / (withCancel ? 4 : 2) - okButton.AbsoluteWidth / 2), GuiHelper.PixelAligned(Height - okButton.AbsoluteHeight));
			okButton.Clicked += new GuiEventHandler(handleOkClick);
			this.AddChild(okButton);
			if (withCancel)
			{
				PushButton cancelButton = CreateButton("btnCancel", ResourceStrings.GetString("MenuCancel"));
				cancelButton.Position = new PointF(GuiHelper.PixelAligned(ideal_width * 3 / 4 - cancelButton.AbsoluteWidth / 2), GuiHelper.PixelAligned(Height - cancelButton.AbsoluteHeight));
				cancelButton.Clicked += new GuiEventHandler(handleCancelClick);
				this.AddChild(cancelButton);
			}
		}

		/// <summary>
		/// Shows the dialog box with the specified text.
		/// </summary>
		/// <param name="text"></param>
		public void ShowDialog(string text)
		{
			// Font and Text must be set before Initialize, because the size is measured from them.
			this.MetricsMode = MetricsMode.Absolute;
			this.Font = GuiSystem.Instance.DefaultFont;
			this.Text = text;
			this.Initialize();
			// The dialog is made modal before it joins the sheet and is activated.
			this.ModalState = true;
			GuiSystem.Instance.GuiSheet.AddChild(this);
			this.Activate();
		}

		protected override void DrawSelf(float z)
		{
			if (DrawOverlay)
			{
				Helper.DrawRoundedRect(this.InnerRect, true, Helper.MessageBoxAlpha, z);
			}
			else
			{
				background.Draw(PixelRect, z, PixelRect, new ColourRect());
			}

			// draw icon
			if (icon != null)
			{
				Rect r = PixelRect;
				r.Size = icon.Size;
				// Top and Bottom move by the same amount, so the icon shifts down 5 below the
				// caption and keeps its size.
				r.Top += CaptionHeight + 5;
				r.Bottom += CaptionHeight + 5;
				// Left and Right likewise move by 20 together, an indent without resizing.
				r.Left += 20;
				r.Right += 20;
				icon.Draw(r, z, PixelRect, new ColourRect());
			}
		}

		protected virtual PushButton CreateButton(string name, string text)
		{
			WBMHyperLink hl = new WBMHyperLink(name);
			hl.MetricsMode = MetricsMode.Absolute;
			// The caption text is wrapped in link markup, so a click raises Clicked.
			hl.HyperLinkText = string.Format("<#0,0,0,{0}#>", text);
			return hl;
		}

		public event FileDialogEventHandler OkClicked
		{
			add { FileOkClicked += value; }
			remove { FileOkClicked -= value; }
		}

		public event FileDialogEventHandler CancelClicked
		{
			add { FileCancelClicked += value; }
			remove { FileCancelClicked -= value; }
		}

		private void handleCancelClick(object sender, GuiEventArgs e)
		{
			// Cancel has no veto: the dialog closes whether or not a handler is attached.
			if(FileCancelClicked != null)
				FileCancelClicked(this, new FileDialogEventArgs(Parameter));

			CloseFileDialog();
		}

		private void handleOkClick(object sender, GuiEventArgs e)
		{
			// The same args instance is handed to every OK handler, so any of them can set
			// CancelClose.
			FileDialogEventArgs args = new FileDialogEventArgs(Parameter);
			if (FileOkClicked != null)
				FileOkClicked(this, args);

			// close the dialog, but not if the event handler modified args.CancelClose.
			if (!args.CancelClose)
				CloseFileDialog();
		}

		protected void CloseFileDialog()
		{
			// Modal state is dropped before removal from the sheet, as the reverse of ShowDialog.
			this.ModalState = false;
			GuiSystem.Instance.GuiSheet.RemoveChild(this);
		}
	}
}
