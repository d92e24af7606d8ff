using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
	public class WBMImage : Window
	{
		private ColourRect bgColour;
		private Image image;

		public WBMImage(string name) : base("Sollano.WBM.Image", name)
		{
			// The default tint is white, which draws the image unchanged.
			this.BackgroundColor = ColourRect.White;
		}

		public ColourRect BackgroundColor
		{
			get { return bgColour; }
			set { bgColour = value; }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		protected override void DrawSelf(float z)
		{
			if (this.Image != null)
			{
				// The image is stretched over this window's own rect on the screen, clipped to its
				// visible part and tinted by BackgroundColor.
				this.Image.Draw(this.UnclippedPixelRect, z, this.PixelRect, this.BackgroundColor);
			}
		}
	}
}
