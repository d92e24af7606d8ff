using System;
using System.Drawing;
using System.IO;
using System.Media;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
	/// <summary>
	/// A PushButton that uses an up-pointing hand when hovered over, and changes color when pushed.
	/// </summary>
	public class WBMHyperLink : PushButton, IChangeable
	{
		// images
		private static Image handCursor;
		private static Image defaultCursor;

		private HorizontalTextFormat format;
		private float mHorzPos;
		private float mVertPos;
		private AnchorDirection mAnchor;
		private float mAnchorGap;
		private Window mAnchorWindow;
		private int m_hyperLinkFormType;
		private int m_hyperLinkFormID;
		private int m_hyperLinkParam;
		private bool m_isHyperLink;
		private static PointF m_textOffsetSize = new PointF(0, 0);
		private string m_hyperLinkText;
		private bool m_mouseDown;
		private static SoundPlayer m_soundPlayer;
		private int m_calendarDay;

		private static Colour defaultNormalTextColor;
		private static Colour defaultHoverTextColor;
		private static Colour defaultPushedTextColor;
		private static Colour defaultDisabledTextColor;

		// the default text colours (not really colours per se, more like tints)
		static WBMHyperLink()
		{
			DefaultNormalTextColor = new Colour(System.Drawing.Color.White.ToArgb());
			DefaultHoverTextColor = new Colour(System.Drawing.Color.Orange.ToArgb());
			DefaultPushedTextColor = new Colour(System.Drawing.Color.Red.ToArgb());
			DefaultDisabledTextColor = new Colour(System.Drawing.Color.Gray.ToArgb());
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public WBMHyperLink(string name) : base("Sollano.WBM.HyperLink", name)
		{
			normalColor = DefaultNormalTextColor;
			hoverColor = DefaultHoverTextColor;
			pushedColor = DefaultPushedTextColor;
			disabledColor = DefaultDisabledTextColor;
		}

		/// <summary>
		/// gets or sets the image used by default as the mouse image when the  mouse is hovering over
		/// a hyperlink
		/// </summary>
		public static Image HandCursor
		{
			get { return handCursor;  }
			set { handCursor = value; }
		}

		/// <summary>
		/// gets or sets the image used as the mouse image when the mouse is moving around normally.
		/// </summary>
		public static Image DefaultCursor
		{
			get { return defaultCursor; }
			set { defaultCursor = value; }
		}

		/// <summary>
		/// Gets or sets the default colors for normal, hover, pushed and disabled (not that this exists) states.
		/// </summary>
		public static Colour DefaultNormalTextColor
		{
			get { return defaultNormalTextColor; }
			set { defaultNormalTextColor = value; }
		}
		public static Colour DefaultHoverTextColor
		{
			get { return defaultHoverTextColor; }
			set { defaultHoverTextColor = value; }
		}
		public static Colour DefaultPushedTextColor
		{
			get { return defaultPushedTextColor; }
			set { defaultPushedTextColor = value; }
		}
		public static Colour DefaultDisabledTextColor
		{
			get { return defaultDisabledTextColor; }
			set { defaultDisabledTextColor = value; }
		}

		/// <summary>
		/// Gets or sets the format of text for use when DrawText is called.
		/// </summary>
		public HorizontalTextFormat TextFormat
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// Sprite-alikes: Gets or sets the horizontal position of the button on screen.
		/// </summary>
		public float HorizontalPosition
		{
			get
			{
				return mHorzPos;
			}
			set
			{
				mHorzPos = value;
				ReSync();
			}
		}
		
		/// <summary>
		/// Sprite-alike: Gets or sets the vertical position of the button on screen.
		/// </summary>
		public float VerticalPosition
		{
			get
			{
				return mVertPos;
			}
			set
			{
				mVertPos = value;
				ReSync();
			}
		}
		
		/// <summary>
		/// anchors the textbox relative to the given window
		/// </summary>
		public AnchorDirection AnchorDirection
		{
			get
			{
				return mAnchor;
			}
			set
			{
				mAnchor = value;
				ReSync();
			}
		}
		
		/// <summary>
		/// Gets or sets the anchor gap, in virtual pixels.
		/// </summary>
		public float AnchorGap
		{
			get
			{
				return mAnchorGap;
			}
			set
			{
				mAnchorGap = value;
				ReSync();
			}
		}
		
		/// <summary>
		/// Gets or sets the window being anchored to.
		/// </summary>
		public Window AnchorWindow
		{
			get
			{
				return mAnchorWindow;
			}
			set
			{
				mAnchorWindow = value;
				ReSync();
			}
		}

		public int FormType { get { return m_hyperLinkFormType; } }
		public int FormID { get { return m_hyperLinkFormID; } }
		public int Param { get {return m_hyperLinkParam; } }
		/// <summary>
		/// Gets or sets the state of whether or not the text in the hyperlink is a hyperlink to
		/// another page.
		/// </summary>
		public bool IsHyperLink
		{
			get { return m_isHyperLink; }
			set { m_isHyperLink = value; }
		}

		/// <summary>
		/// Gets or sets the hyperlink text. Text enclosed in &lt;# ... #&gt; is parsed as a hyperlink.
		/// </summary>
		public string HyperLinkText
		{
			get { return m_hyperLinkText; }
			set
			{
				m_hyperLinkText = value;
				// Markup is "<#" + type,param,id,label + "#>". Example: "<#3,7,12,Team#>"
				// gives type 3, param 7, id 12 and text "Team".
				if (m_hyperLinkText.StartsWith("<#"))
				{
                    if (m_hyperLinkText.EndsWith("#>"))
                    {
                        int param = 0;
                        // The substring keeps everything between "<#" and "#>".
                        String innerText = m_hyperLinkText.Substring(2, m_hyperLinkText.Length - 4);
                        // At most four parts, so commas inside the label stay in the label.
                        String[] substr = innerText.Split(new char[] { ',' }, 4);
                        // Type and id must parse as integers or int.Parse throws; a param that
                        // does not parse falls back to 0.
                        m_hyperLinkFormType = int.Parse(substr[0]);
                        int.TryParse(substr[1],out param);
                        m_hyperLinkParam = param;
                        m_hyperLinkFormID = int.Parse(substr[2]);
                        // Trim drops spaces around the label.
                        base.Text = substr[3].Trim();
                        IsHyperLink = true;
                    }
                    else
                    {
                        IsHyperLink = false;
                        base.Text = value;
                    }
				}
				else
				{
					IsHyperLink = false;
					base.Text = value;
				}
			}
		}

		protected override void OnMouseEnters(MouseEventArgs e)
		{
			base.OnMouseEnters(e);
			if (m_isHyperLink)
			{
				MouseCursor.Instance.SystemCursorHand();
			}

            // A press that started outside this link counts as pushed from entry and is marked
            // handled.
            if ((e.SysKeys & SysKeys.SysKeyValueLeftMouseDown) == SysKeys.SysKeyValueLeftMouseDown)
            {
                //if mouse button still down from something else, ignore mouse up
                e.Handled = true;
                m_mouseDown = true;
                RequestRedraw();
            }
        }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeaves(MouseEventArgs e)
		{
			base.OnMouseLeaves(e);
			if (m_isHyperLink)
			{
				MouseCursor.Instance.SystemCusrorDefault();
			}

            // Leaving always clears the pressed state, so a release outside fires nothing.
            m_mouseDown = false;
            e.Handled = true;
            RequestRedraw();
		}

		/// <summary>
		/// Handles whenever the text displayed on the pushbutton has changed
		/// (sets the virtual size to the new text's size effectively
		/// </summary>
		/// <param name="e">Standard WindowEventArgs</param>
		protected override void OnTextChanged(WindowEventArgs e)
		{
			base.OnTextChanged(e);

			float textWidth = Font.GetTextExtent(Text);
			// The size follows the text, so positions from alignment have to be worked out again.
			this.AbsoluteSize = new SizeF(textWidth + m_textOffsetSize.X, Font.LineSpacing + m_textOffsetSize.Y);
			
			// do this because it adjusts the position of the text as it grows
			ReSync();
			RequestRedraw();
		}

		/// <summary>
		/// Position is taken from the stored coordinates and the alignment; an anchor window, when
		/// set, overrides it.
		/// </summary>
		private void ReSync()
		{
			// adjust to position respective to the alignment
			switch(this.HorizontalAlignment)
			{
				case HorizontalAlignment.Left:
					this.Position = new PointF(mHorzPos, mVertPos);
					break;
				case HorizontalAlignment.Centre:
					// Centring is truncated to a whole pixel.
					this.Position = new PointF((int)(mHorzPos - (this.Width / 2.0f)), mVertPos);
					break;
				case HorizontalAlignment.Right:
					this.Position = new PointF(mHorzPos - this.Width, mVertPos);
					break;
			}

			if(mAnchorWindow != null)
			{
				switch(mAnchor)
				{
					case AnchorDirection.AnchorLeft:
						// AnchorLeft puts the link past the anchor's right edge, plus the gap.
						this.Position = new PointF(mAnchorWindow.X + mAnchorWindow.Width + mAnchorGap, mAnchorWindow.Y);
						break;
					case AnchorDirection.AnchorRight:
						// AnchorRight puts the link's right edge one gap left of the anchor.
						this.Position = new PointF(mAnchorWindow.X - this.Width - mAnchorGap, mAnchorWindow.Y);
						break;
				}
			}

			RequestRedraw();
		}

		/// <summary>
		/// Handles when the alignment of the pushbutton has changed
		/// (resyncs it so it stays in the same place (its position))
		/// </summary>
		/// <param name="e">Standard GuiEventArgs</param>
		protected override void OnHorizontalAlignmentChanged(GuiEventArgs e)
		{
			base.OnHorizontalAlignmentChanged(e);

			ReSync();
		}
		
		protected override void DrawNormal(float z)
		{ 
			this.DrawText(z, new ColourRect(normalColor));
		}

		protected override void DrawHover(float z)
		{
			if (m_isHyperLink) // hover effects only when in hyper state
			{
				this.SetMouseCursor(handCursor);
				this.DrawText(z, new ColourRect(hoverColor));
			}
			else
			{
				DrawNormal(z);
			}
		}

		protected override void DrawPushed(float z)
		{
			if (m_isHyperLink) // push effect only when in hyper state
			{
				this.DrawText(z, new ColourRect(pushedColor));
			}
			else
            {
				DrawNormal(z);
            }
		}

		protected override void DrawDisabled(float z)
		{
			this.DrawText(z, new ColourRect(disabledColor));
		}

		protected override void OnMouseClicked(MouseEventArgs e)
		{
			// Clicks on plain text are swallowed and never reach the base handler.
			if (m_isHyperLink) // if not a hyper link then mouse clicks are not fired
			{
				base.OnMouseClicked(e);
				e.Handled = true;
			}
		}

		private void DrawText(float z, ColourRect col)
		{
			Rect destRect = this.UnclippedInnerRect;
			// While held down, a link draws its raw markup over a black plate, on top (z 0) and
			// clipped only to the whole screen.
			if (m_mouseDown && m_isHyperLink)
			{
				Image engraving = Helper.GetPlaceholderImage();

				Rect engravingRect = destRect;
				Rect engravingClipper = (Rect)new RectangleF(new PointF(0, 0), GuiSystem.Instance.Renderer.Size);

				z = 0.0f;

				// inflate the rectangle that defines the engraving image to fit over the text
				engravingRect.Inflate(GuiHelper.PixelAligned((this.Font.GetTextExtent(m_hyperLinkText) - destRect.Width) / 2.0f), 0);

				engraving.Draw(engravingRect, z, engravingClipper, ColourRect.Black);

				this.Font.DrawText(m_hyperLinkText, engravingRect, z, engravingClipper);

				return;
			}

			this.Font.DrawText(this.Text, destRect, z, this.TextFormat, col);
		}

		/// <summary>
		/// Plays a "mouse down" sound. Uses .NET's SoundPlayer, and will only play if
		/// there is a "Hyperlink.wav" file in the working directory.
		/// </summary>
		public static void PlayClick()
		{
			try
			{
				if (m_soundPlayer == null)
					m_soundPlayer = new SoundPlayer(Path.Combine(Environment.CurrentDirectory, "Hyperlink.wav"));
				// PlaySync blocks the caller until the sound ends. A missing file is only logged;
				// any other error is logged and rethrown.
				m_soundPlayer.PlaySync();
			}
			catch (FileNotFoundException fne)
			{
				LogManager.Exception(fne);
			}
			catch (Exception e)
			{
				LogManager.Exception(e);
				throw;
			}
		}

		public int CalendarDay
		{
			get { return m_calendarDay; }
			set { m_calendarDay = value; }
		}

		/// <summary>
		/// Changes the window caption to the specified string. If the hyperlink is set, only that part of the caption is changed.
		/// </summary>
		/// <param name="newCaption"></param>
		public virtual void ChangeCaption(string newCaption)
		{
			if (!IsHyperLink) // just a normal text field
			{
				this.text = newCaption;
			}
			else
			{
				if (newCaption.StartsWith("<#")) // changing the whole thing
				{
					this.HyperLinkText = newCaption;
				}
				else // just the hyperlink portion
				{
					// Everything after the last comma is replaced by the new label, keeping type,
					// param and id.
					int index = this.HyperLinkText.LastIndexOf(',');
                    this.HyperLinkText = string.Concat(this.HyperLinkText.Substring(0, index), ",", newCaption, "#>");
				}
			}
			// The link moves so its right edge stays where it was, then takes the text's width.
			this.Position = new PointF(this.Rect.Right - this.font.GetTextExtent(text), this.Position.Y);
			this.Size = new SizeF(this.font.GetTextExtent(text), this.Height);
		}

		/// <summary>
		/// Changes the window caption to the caption of the specificed window. Assumes that the specificed window is a WBMHyperLink.
		/// </summary>
		/// <param name="sender"></param>
		public virtual void ChangeCaption(Window sender)
		{
			// A sender that is not a WBMHyperLink makes the cast null and throws here.
			if (!(sender as WBMHyperLink).HyperLinkText.StartsWith("<#"))
			{
				throw (new Exception("Can not change hyperlink title between normal text and hyperlinks."));
			}
			else
			{
				int index = this.HyperLinkText.LastIndexOf(',');
                this.HyperLinkText = string.Concat(this.HyperLinkText.Substring(0, index), ",", sender.Text, "#>");
			}
			this.Size = new SizeF(this.font.GetTextExtent(text), this.Height);
			this.Position = new PointF(this.Rect.Right - this.Width, this.Position.Y);
		}
	}
}
