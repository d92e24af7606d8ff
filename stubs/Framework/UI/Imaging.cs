// Stand-in for Sollano.Framework.UI's Texture, Image, Imageset and ImagesetManager. There is no
// device and no art: a texture only remembers its file name, an imageset asked for by a name that
// was never created is a blank placeholder that defines any image asked of it at DefaultImageSize,
// drawing an image adds an entry to the renderer's record, and an image's pixels (RealImage) are
// read from its texture's file only when that file exists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Sollano.Framework.UI
{
	public class Texture
	{
		/// <summary>
		/// The file loaded into the texture, or the frame a video texture handed out.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Remembers the file name; no file is read, so missing art gives a blank texture.
		/// </summary>
		public void LoadFromFile(string fileName)
		{
			Name = fileName;
		}
	}

	public class Image
	{
		internal Image(Imageset imageset, string name, PointF position, SizeF size, PointF offset)
		{
			Imageset = imageset;
			Name = name;
			Position = position;
			Size = size;
			Offset = offset;
		}

		public Imageset Imageset { get; private set; }
		public string Name { get; private set; }
		public PointF Position { get; private set; }
		public PointF Offset { get; private set; }
		public SizeF Size { get; private set; }
		public int Width { get { return (int)Size.Width; } }
		public int Height { get { return (int)Size.Height; } }

		/// <summary>
		/// Draws the image at its own size with its top-left corner at the position.
		/// </summary>
		public void Draw(Vector3 position, Rect clip, ColourRect colours)
		{
			Draw(new Rect(position.x, position.y, position.x + Size.Width, position.y + Size.Height), position.z, clip, colours);
		}

		public void Draw(Rect dest, float z, Rect clip, ColourRect colours)
		{
			GuiSystem.Instance.Renderer.Add(new RenderedItem(RenderedKind.Image, Name, Imageset.Name, Imageset.Texture, dest, clip, colours));
		}

		/// <summary>
		/// A bitmap of the image's size (at least 1x1): its area of the texture's file when the
		/// texture was loaded from a file that exists, else fully transparent.
		/// </summary>
		public Bitmap RealImage()
		{
			Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
			string file = Imageset.Texture == null ? null : Imageset.Texture.Name;
			if (File.Exists(file))
			{
				using (System.Drawing.Image source = System.Drawing.Image.FromFile(file))
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					graphics.DrawImage(source, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new RectangleF(Position, Size), GraphicsUnit.Pixel);
				}
			}
			return bitmap;
		}
	}

	public class Imageset
	{
		/// <summary>
		/// The size of the blank images a placeholder imageset defines on demand.
		/// </summary>
		public static readonly SizeF DefaultImageSize = new SizeF(8, 8);

		readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

		internal Imageset(string name, Texture texture, bool placeholder)
		{
			Name = name;
			Texture = texture;
			IsPlaceholder = placeholder;
		}

		public string Name { get; private set; }
		public Texture Texture { get; set; }

		/// <summary>
		/// True when the imageset was made up because it was asked for before being created.
		/// </summary>
		public bool IsPlaceholder { get; private set; }

		public int ImageCount { get { return images.Count; } }

		public void DefineImage(string name, PointF position, SizeF size, PointF offset)
		{
			images[name] = new Image(this, name, position, size, offset);
		}

		public void UndefineImage(string name)
		{
			images.Remove(name);
		}

		public bool IsImageDefined(string name)
		{
			return images.ContainsKey(name);
		}

		/// <summary>
		/// A placeholder imageset defines a blank DefaultImageSize image for a name it lacks; a
		/// created imageset throws UnknownObjectException.
		/// </summary>
		public Image GetImage(string name)
		{
			Image image;
			if (!images.TryGetValue(name, out image))
			{
				if (!IsPlaceholder)
				{
					throw new UnknownObjectException("The image '{0}' is not defined in imageset '{1}'.", new object[] { name, Name });
				}
				DefineImage(name, PointF.Empty, DefaultImageSize, PointF.Empty);
				image = images[name];
			}
			return image;
		}
	}

	public class ImagesetManager
	{
		static ImagesetManager instance;
		readonly Dictionary<string, Imageset> imagesets = new Dictionary<string, Imageset>();

		public static ImagesetManager Instance
		{
			get { return instance ?? (instance = new ImagesetManager()); }
			internal set { instance = value; }
		}

		/// <summary>
		/// Throws InvalidOperationException when an imageset of that name exists.
		/// </summary>
		public Imageset CreateImageset(string name, Texture texture)
		{
			if (imagesets.ContainsKey(name))
			{
				throw new InvalidOperationException(string.Format("The imageset '{0}' already exists.", name));
			}
			Imageset imageset = new Imageset(name, texture, false);
			imagesets.Add(name, imageset);
			return imageset;
		}

		/// <summary>
		/// A name never created gives a blank placeholder imageset, which is kept from then on.
		/// </summary>
		public Imageset GetImageset(string name)
		{
			Imageset imageset;
			if (!imagesets.TryGetValue(name, out imageset))
			{
				imageset = new Imageset(name, new Texture(), true);
				imagesets.Add(name, imageset);
			}
			return imageset;
		}

		public bool IsImagesetPresent(string name)
		{
			return imagesets.ContainsKey(name);
		}

		public void DestroyImageset(Imageset imageset)
		{
			Imageset held;
			if (imagesets.TryGetValue(imageset.Name, out held) && held == imageset)
			{
				imagesets.Remove(imageset.Name);
			}
		}

		/// <summary>
		/// Makes (or reuses) the imageset called name, loads the file into its texture and defines
		/// one image called name over the whole texture, of DefaultImageSize as there is no art.
		/// </summary>
		public Image LoadImageFromFile(string name, string fileName)
		{
			Imageset imageset;
			if (!imagesets.TryGetValue(name, out imageset))
			{
				imageset = CreateImageset(name, new Texture());
			}
			imageset.Texture.LoadFromFile(fileName);
			imageset.DefineImage(name, PointF.Empty, Imageset.DefaultImageSize, PointF.Empty);
			return imageset.GetImage(name);
		}
	}
}
