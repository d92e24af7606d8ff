using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Sollano.Framework.UI;
using Font = System.Drawing.Font;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
	/// <summary>
	/// Graph drawn with System.Drawing: the title and the two axes here, the values by the
	/// subclass in BuildValues. The picture is built on the first draw after LoadData and shown
	/// as the window's image.
	/// </summary>
	public abstract class WBMBaseGraph : Window
	{
		// room for the Y labels on the left and the X labels below the axis
		private const int LeftMargin = 40;
		private const int RightMargin = 20;
		private const int Gap = 5;

		private Image graphImage;

		protected WBMBaseGraph(string name) : base("Sollano.WBM.Graph", name)
		{
			TextFont = new Font(FontFamily.GenericSansSerif, 11f, GraphicsUnit.Pixel);
			SmallFont = new Font(FontFamily.GenericSansSerif, 9f, GraphicsUnit.Pixel);
			// the no-data text is drawn in one line of the window's font, so the large font fits there
			LargeFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold, GraphicsUnit.Pixel);
			TextPen = new Pen(Color.White);
			GraphPen = new Pen(Color.Orange, 2f);
			TitleBrush = Brushes.White;
		}

		public string Title { get; set; }

		public int MinY { get; set; }

		public int MaxY { get; set; }

		protected Font TextFont { get; private set; }

		protected Font SmallFont { get; private set; }

		protected Font LargeFont { get; private set; }

		protected Pen TextPen { get; private set; }

		protected Pen GraphPen { get; private set; }

		protected Brush TitleBrush { get; private set; }

		/// <summary>
		/// Pixel X of the Y axis.
		/// </summary>
		protected int X0
		{
			get { return LeftMargin; }
		}

		/// <summary>
		/// Pixel Y of the X axis, above the X labels.
		/// </summary>
		protected int Y0
		{
			get { return (int)(Height - TextFont.GetHeight()) - Gap; }
		}

		protected int XAxisWidth
		{
			get { return (int)Width - LeftMargin - RightMargin; }
		}

		/// <summary>
		/// Height of the Y axis, from Y0 up to just under the title.
		/// </summary>
		protected int YAxisHeight
		{
			get { return Y0 - (int)LargeFont.GetHeight() - 2 * Gap; }
		}

		/// <summary>
		/// Takes the values from the reader; the subclass reads the rows first. The reader is
		/// closed and the picture rebuilt on the next draw.
		/// </summary>
		public virtual void LoadData(IDataReader reader, int xAxisField, int yAxisField)
		{
			reader.Close();
			graphImage = null;
			RequestRedraw();
		}

		protected abstract void BuildValues(Graphics g);

		protected override void DrawSelf(float z)
		{
			if (graphImage == null)
			{
				BuildGraph();
			}
			graphImage.Draw(UnclippedInnerRect, z, PixelRect, ColourRect.White);
		}

		private void BuildGraph()
		{
			int width = Math.Max(1, (int)Width);
			int height = Math.Max(1, (int)Height);
			// the window shows the picture through an imageset of its own, loaded from a file
			string setName = "WBMBaseGraph_" + Name;
			string file = Path.Combine(Path.GetTempPath(), setName + ".png");
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					StringFormat fmt = new StringFormat();
					fmt.Alignment = StringAlignment.Center;
					if (!string.IsNullOrEmpty(Title))
					{
						g.DrawString(Title, LargeFont, TitleBrush, new RectangleF(0, 0, width, LargeFont.GetHeight()), fmt);
					}
					fmt.Dispose();
					g.DrawLine(TextPen, X0, Y0 - YAxisHeight, X0, Y0);
					g.DrawLine(TextPen, X0, Y0, X0 + XAxisWidth, Y0);
					BuildValues(g);
				}
				bitmap.Save(file, ImageFormat.Png);
			}
			if (ImagesetManager.Instance.IsImagesetPresent(setName))
			{
				ImagesetManager.Instance.DestroyImageset(ImagesetManager.Instance.GetImageset(setName));
			}
			Imageset imageset = ImagesetManager.Instance.CreateImageset(setName, GuiSystem.Instance.Renderer.CreateTexture());
			imageset.Texture.LoadFromFile(file);
			imageset.DefineImage(setName, PointF.Empty, new SizeF(width, height), PointF.Empty);
			graphImage = imageset.GetImage(setName);
		}
	}
}
