// Stand-in for Sollano.Framework.UI.Widgets' ProgressBar (progress from 0 to 1, OnProgressDone
// when it reaches 1) and StaticText (text laid out in the window by its formats, over an optional
// background image).
namespace Sollano.Framework.UI.Widgets
{
	public class ProgressBar : Window
	{
		protected float progress;

		public ProgressBar(string type, string name) : base(type, name)
		{
		}

		/// <summary>
		/// Clamped to 0..1; reaching 1 from below raises OnProgressDone.
		/// </summary>
		public float Progress
		{
			get { return progress; }
			set
			{
				float clamped = System.Math.Max(0f, System.Math.Min(1f, value));
				if (clamped != progress)
				{
					progress = clamped;
					if (progress == 1f)
					{
						OnProgressDone(new WindowEventArgs(this));
					}
				}
			}
		}

		protected virtual void OnProgressDone(WindowEventArgs e)
		{
		}
	}

	public class StaticText : Window
	{
		public StaticText(string type, string name) : base(type, name)
		{
			TextColors = ColourRect.White;
		}

		public bool BackgroundEnabled { get; set; }
		public Image BackgroundImage { get; set; }
		public HorizontalTextFormat HorizontalFormat { get; set; }
		public VerticalTextFormat VerticalFormat { get; set; }
		public ColourRect TextColors { get; set; }

		protected override void DrawSelf(float z)
		{
			Rect area = UnclippedInnerRect;
			if (BackgroundEnabled && BackgroundImage != null)
			{
				BackgroundImage.Draw(area, z, PixelRect, ColourRect.White);
			}
			Font.DrawText(Text, area, z, PixelRect, HorizontalFormat, TextColors);
		}
	}
}
