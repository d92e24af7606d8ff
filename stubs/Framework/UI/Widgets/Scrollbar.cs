// Stand-in for Sollano.Framework.UI.Widgets' Scrollbar: a vertical scrollbar whose position stays
// between 0 and DocumentSize - PageSize, moved a step by its decrease (top) and increase (bottom)
// buttons, a page by a left click beside the thumb, a step per wheel notch, or by dragging the
// thumb. Initialize creates the buttons and the thumb through the Create... members.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sollano.Framework.UI.Widgets
{
	public class Scrollbar : Window
	{
		protected float documentSize = 1f;
		protected float pageSize;
		protected float stepSize = 1f;
		protected float position;
		protected PushButton increaseButton;
		protected PushButton decreaseButton;
		protected Thumb thumb;

		public Scrollbar(string type, string name) : base(type, name)
		{
		}

		public event WindowEventHandler ScrollPositionChanged;

		public float DocumentSize
		{
			get { return documentSize; }
			set
			{
				if (documentSize != value)
				{
					documentSize = value;
					UpdateThumb();
				}
			}
		}

		public float PageSize
		{
			get { return pageSize; }
			set
			{
				if (pageSize != value)
				{
					pageSize = value;
					UpdateThumb();
				}
			}
		}

		public float StepSize
		{
			get { return stepSize; }
			set { stepSize = value; }
		}

		/// <summary>
		/// Clamped to 0..DocumentSize - PageSize. The thumb follows; ScrollPositionChanged is raised
		/// when the value changes.
		/// </summary>
		public float ScrollPosition
		{
			get { return position; }
			set
			{
				float old = position;
				position = Math.Max(0f, Math.Min(Math.Max(documentSize - pageSize, 0f), value));
				UpdateThumb();
				if (position != old && ScrollPositionChanged != null)
				{
					ScrollPositionChanged(this, new WindowEventArgs(this));
				}
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			decreaseButton = CreateDecreaseButton();
			increaseButton = CreateIncreaseButton();
			thumb = CreateThumb();
			AddChild(decreaseButton);
			AddChild(increaseButton);
			AddChild(thumb);
			decreaseButton.Clicked += decreaseButton_Clicked;
			increaseButton.Clicked += increaseButton_Clicked;
			thumb.PositionChanged += thumb_PositionChanged;
			LayoutComponentWidgets();
		}

		protected virtual PushButton CreateDecreaseButton()
		{
			return new PushButton(Type + "/DecreaseButton", Name + "__auto_decbtn__");
		}

		protected virtual PushButton CreateIncreaseButton()
		{
			return new PushButton(Type + "/IncreaseButton", Name + "__auto_incbtn__");
		}

		protected virtual Thumb CreateThumb()
		{
			return new Thumb(Type + "/Thumb", Name + "__auto_thumb__");
		}

		protected virtual void increaseButton_Clicked(object sender, GuiEventArgs e)
		{
			ScrollPosition = position + stepSize;
		}

		protected virtual void decreaseButton_Clicked(object sender, GuiEventArgs e)
		{
			ScrollPosition = position - stepSize;
		}

		protected virtual void thumb_PositionChanged(object sender, WindowEventArgs e)
		{
			ScrollPosition = GetPositionFromThumb();
		}

		/// <summary>
		/// -1 above the thumb, 1 below it, 0 on it.
		/// </summary>
		protected virtual float GetAdjustDirectionFromPoint(PointF point)
		{
			Rect r = thumb.PixelRect;
			return point.Y < r.Top ? -1f : point.Y >= r.Bottom ? 1f : 0f;
		}

		/// <summary>
		/// Square buttons at the top and bottom, as wide as the scrollbar.
		/// </summary>
		protected virtual void LayoutComponentWidgets()
		{
			float side = AbsoluteWidth;
			decreaseButton.AbsolutePosition = new PointF(0, 0);
			decreaseButton.AbsoluteSize = new SizeF(side, side);
			increaseButton.AbsolutePosition = new PointF(0, AbsoluteHeight - side);
			increaseButton.AbsoluteSize = new SizeF(side, side);
			UpdateThumb();
		}

		float TrackSpace
		{
			get { return Math.Max(0f, AbsoluteHeight - 2 * decreaseButton.AbsoluteHeight - thumb.AbsoluteHeight); }
		}

		/// <summary>
		/// Sizes the thumb to the page's share of the track and places it for the position.
		/// </summary>
		protected virtual void UpdateThumb()
		{
			if (thumb == null)
			{
				return;
			}
			float button = decreaseButton.AbsoluteHeight;
			float track = Math.Max(0f, AbsoluteHeight - 2 * button);
			float height = documentSize <= pageSize ? track : Math.Max(1f, track * pageSize / documentSize);
			thumb.AbsoluteSize = new SizeF(AbsoluteWidth, height);
			float range = Math.Max(documentSize - pageSize, 0f);
			float top = button + (range == 0 ? 0 : position / range * TrackSpace);
			thumb.AbsolutePosition = new PointF(0, top);
			float scale = thumb.MetricsMode == MetricsMode.Relative ? AbsoluteToRelativeY(1f) : 1f;
			thumb.SetVerticalRange(button * scale, (button + TrackSpace) * scale);
		}

		protected virtual float GetPositionFromThumb()
		{
			float space = TrackSpace;
			return space == 0 ? 0 : (thumb.AbsoluteY - decreaseButton.AbsoluteHeight) / space * Math.Max(documentSize - pageSize, 0f);
		}

		/// <summary>
		/// A left button down beside the thumb moves a page towards the click.
		/// </summary>
		protected override void OnMouseButtonDown(MouseEventArgs e)
		{
			base.OnMouseButtonDown(e);
			if (e.Button == MouseButtons.Left)
			{
				float direction = GetAdjustDirectionFromPoint(e.Position);
				if (direction != 0)
				{
					ScrollPosition = position + direction * pageSize;
				}
				e.Handled = true;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ScrollPosition = position - Math.Sign(e.WheelDelta) * stepSize;
			e.Handled = true;
		}

		protected override void OnSized(GuiEventArgs e)
		{
			base.OnSized(e);
			if (thumb != null)
			{
				LayoutComponentWidgets();
			}
		}
	}
}
