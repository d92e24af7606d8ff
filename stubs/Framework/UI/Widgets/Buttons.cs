// Stand-in for Sollano.Framework.UI.Widgets' buttons: ButtonBase (hover and pushed states and the
// Draw... member for each), PushButton (Clicked on a click), Checkbox (toggles on a click),
// TabButton (selects its tab on a click) and Thumb (a button dragged along a range).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sollano.Framework.UI.Widgets
{
	public class ButtonBase : Window
	{
		protected Colour normalColor = Colour.WhiteColour;
		protected Colour hoverColor = Colour.WhiteColour;
		protected Colour pushedColor = Colour.WhiteColour;
		protected Colour disabledColor = new Colour(0.5f, 0.5f, 0.5f);

		public ButtonBase(string type, string name) : base(type, name)
		{
		}

		public override Colour NormalTextColor
		{
			get { return normalColor; }
			set { normalColor = value; }
		}

		public Colour HoverTextColor
		{
			get { return hoverColor; }
			set { hoverColor = value; }
		}

		public Colour PushedTextColor
		{
			get { return pushedColor; }
			set { pushedColor = value; }
		}

		public Colour DisabledTextColor
		{
			get { return disabledColor; }
			set { disabledColor = value; }
		}

		/// <summary>
		/// True while the mouse is over the button.
		/// </summary>
		public bool IsHovering { get; private set; }

		/// <summary>
		/// True from a left button down on the button until the button is released or the mouse
		/// leaves.
		/// </summary>
		public bool IsPushed { get; private set; }

		protected override void OnMouseEnters(MouseEventArgs e)
		{
			base.OnMouseEnters(e);
			IsHovering = true;
		}

		protected override void OnMouseLeaves(MouseEventArgs e)
		{
			base.OnMouseLeaves(e);
			IsHovering = false;
			IsPushed = false;
		}

		protected override void OnMouseButtonDown(MouseEventArgs e)
		{
			base.OnMouseButtonDown(e);
			if (e.Button == MouseButtons.Left)
			{
				IsPushed = true;
				e.Handled = true;
			}
		}

		protected override void OnMouseButtonUp(MouseEventArgs e)
		{
			base.OnMouseButtonUp(e);
			if (e.Button == MouseButtons.Left)
			{
				IsPushed = false;
				e.Handled = true;
			}
		}

		protected override void DrawSelf(float z)
		{
			if (IsDisabled)
			{
				DrawDisabled(z);
			}
			else if (IsPushed && IsHovering)
			{
				DrawPushed(z);
			}
			else if (IsHovering)
			{
				DrawHover(z);
			}
			else
			{
				DrawNormal(z);
			}
		}

		/// <summary>
		/// The base look: the text centred in the window in the state's colour.
		/// </summary>
		protected virtual void DrawNormal(float z)
		{
			DrawLabel(z, normalColor);
		}

		protected virtual void DrawHover(float z)
		{
			DrawLabel(z, hoverColor);
		}

		protected virtual void DrawPushed(float z)
		{
			DrawLabel(z, pushedColor);
		}

		protected virtual void DrawDisabled(float z)
		{
			DrawLabel(z, disabledColor);
		}

		void DrawLabel(float z, Colour colour)
		{
			if (!string.IsNullOrEmpty(Text))
			{
				Font.DrawText(Text, UnclippedInnerRect, z, PixelRect, HorizontalTextFormat.Centre, new ColourRect(colour));
			}
		}
	}

	public class PushButton : ButtonBase
	{
		public PushButton(string type, string name) : base(type, name)
		{
		}

		public event GuiEventHandler Clicked;

		/// <summary>
		/// The image to show as the mouse cursor over the button.
		/// </summary>
		public Image MouseCursorImage { get; private set; }

		public void SetMouseCursor(Image image)
		{
			MouseCursorImage = image;
		}

		/// <summary>
		/// Raises Clicked and marks the click handled.
		/// </summary>
		protected override void OnMouseClicked(MouseEventArgs e)
		{
			base.OnMouseClicked(e);
			if (Clicked != null)
			{
				Clicked(this, new WindowEventArgs(this));
			}
			e.Handled = true;
		}
	}

	public class Checkbox : ButtonBase
	{
		public Checkbox(string type, string name) : base(type, name)
		{
		}

		public bool Checked { get; set; }

		protected override void OnMouseClicked(MouseEventArgs e)
		{
			base.OnMouseClicked(e);
			Checked = !Checked;
			e.Handled = true;
		}
	}

	public class TabButton : ButtonBase
	{
		public TabButton(string type, string name) : base(type, name)
		{
		}

		public bool Selected { get; internal set; }
		internal Action Select;

		/// <summary>
		/// Selects the tab, leaving the click unhandled so the tab control sees it too.
		/// </summary>
		protected override void OnMouseClicked(MouseEventArgs e)
		{
			base.OnMouseClicked(e);
			if (Select != null)
			{
				Select();
			}
		}

		protected override void DrawSelf(float z)
		{
			if (IsDisabled)
			{
				DrawDisabled(z);
			}
			else if (IsHovering)
			{
				DrawHover(z);
			}
			else if (Selected || IsPushed)
			{
				DrawPushed(z);
			}
			else
			{
				DrawNormal(z);
			}
		}
	}

	/// <summary>
	/// Dragged with the left button (the mouse stays with it until released) within the vertical
	/// range, raising PositionChanged as it moves.
	/// </summary>
	public class Thumb : PushButton
	{
		float rangeMin;
		float rangeMax;
		float dragOffset = -1;

		public Thumb(string type, string name) : base(type, name)
		{
			Vertical = true;
		}

		public bool Vertical { get; set; }
		public float AbsoluteY { get { return absArea.Top; } }

		public event WindowEventHandler PositionChanged;

		/// <summary>
		/// The lowest and highest Y of the thumb, in its metrics mode.
		/// </summary>
		public void SetVerticalRange(float min, float max)
		{
			rangeMin = min;
			rangeMax = max;
		}

		protected override void OnMouseButtonDown(MouseEventArgs e)
		{
			base.OnMouseButtonDown(e);
			if (e.Button == MouseButtons.Left && Vertical)
			{
				dragOffset = e.Position.Y - UnclippedPixelRect.Top;
				GuiSystem.Instance.CaptureWindow = this;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragOffset >= 0)
			{
				float top = AbsoluteY + e.Position.Y - dragOffset - UnclippedPixelRect.Top;
				float scale = MetricsMode == MetricsMode.Relative && parent != null ? parent.AbsoluteHeight : 1f;
				top = Math.Max(rangeMin * scale, Math.Min(rangeMax * scale, top));
				if (top != AbsoluteY)
				{
					AbsolutePosition = new PointF(absArea.Left, top);
					if (PositionChanged != null)
					{
						PositionChanged(this, new WindowEventArgs(this));
					}
				}
				e.Handled = true;
			}
		}

		protected override void OnMouseButtonUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && dragOffset >= 0)
			{
				dragOffset = -1;
				GuiSystem.Instance.CaptureWindow = null;
			}
			base.OnMouseButtonUp(e);
		}
	}
}
