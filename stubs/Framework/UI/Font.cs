// Stand-in for Sollano.Framework.UI's Font and FontManager. There are no glyphs: a font asked for
// by name takes its point size from the first run of digits in the name (12 when there is none),
// every character is half the point size wide, a line is 1.25 times the point size high, and
// drawing text adds one entry per laid-out, non-empty line to the renderer's record.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sollano.Framework.UI
{
	public class Font
	{
		internal Font(string name)
		{
			Name = name;
			Match digits = Regex.Match(name, "[0-9]+");
			PointSize = digits.Success ? int.Parse(digits.Value) : 12;
		}

		public string Name { get; private set; }
		public float PointSize { get; private set; }
		public float LineSpacing { get { return PointSize * 1.25f; } }

		public float GetHeight()
		{
			return PointSize;
		}

		public float GetCharWidth(char c)
		{
			return PointSize / 2f;
		}

		public float GetTextExtent(string text)
		{
			return string.IsNullOrEmpty(text) ? 0f : text.Length * PointSize / 2f;
		}

		/// <summary>
		/// Every character but control characters has a glyph.
		/// </summary>
		public bool IsCharacterAvailable(char c)
		{
			return !char.IsControl(c);
		}

		/// <summary>
		/// The index of the character under the pixel offset, or the text length past its end.
		/// </summary>
		public int GetCharAtPixel(string text, float pixel)
		{
			float x = 0f;
			for (int i = 0; i < text.Length; i++)
			{
				x += GetCharWidth(text[i]);
				if (pixel < x)
				{
					return i;
				}
			}
			return text.Length;
		}

		/// <summary>
		/// Splits the text at line breaks and, for the word-wrap formats, wraps it at spaces to the
		/// area's width (a word wider than the area keeps a line of its own).
		/// </summary>
		public string[] GetTextLines(string text, Rect area, HorizontalTextFormat format)
		{
			List<string> lines = new List<string>();
			bool wrap = format == HorizontalTextFormat.WordWrapLeftAligned || format == HorizontalTextFormat.WordWrapRightAligned
				|| format == HorizontalTextFormat.WordWrapJustified;
			foreach (string paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
			{
				if (!wrap)
				{
					lines.Add(paragraph);
					continue;
				}
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					string longer = line == null ? word : line + " " + word;
					if (line != null && GetTextExtent(longer) > area.Width)
					{
						lines.Add(line);
						longer = word;
					}
					line = longer;
				}
				lines.Add(line);
			}
			return lines.ToArray();
		}

		public int GetFormattedLineCount(string text, Rect area, HorizontalTextFormat format)
		{
			return GetTextLines(text, area, format).Length;
		}

		public int DrawText(string text, Rect drawArea, float z)
		{
			return DrawText(text, drawArea, z, drawArea, HorizontalTextFormat.LeftAligned, ColourRect.White);
		}

		public int DrawText(string text, Rect drawArea, float z, HorizontalTextFormat format)
		{
			return DrawText(text, drawArea, z, drawArea, format, ColourRect.White);
		}

		public int DrawText(string text, Rect drawArea, float z, Rect clip)
		{
			return DrawText(text, drawArea, z, clip, HorizontalTextFormat.LeftAligned, ColourRect.White);
		}

		public int DrawText(string text, Vector3 position, Rect clip, ColourRect colours)
		{
			Rect area = new Rect(position.x, position.y, position.x + GetTextExtent(text), position.y + LineSpacing);
			return DrawText(text, area, position.z, clip, HorizontalTextFormat.LeftAligned, colours);
		}

		public int DrawText(string text, Rect drawArea, float z, HorizontalTextFormat format, ColourRect colours)
		{
			return DrawText(text, drawArea, z, drawArea, format, colours);
		}

		/// <summary>
		/// Lays the text out in lines from the top of the area, each aligned by the format, and
		/// records each line with its own rect. Returns the number of lines.
		/// </summary>
		public int DrawText(string text, Rect drawArea, float z, Rect clip, HorizontalTextFormat format, ColourRect colours)
		{
			string[] lines = GetTextLines(text, drawArea, format);
			float y = drawArea.Top;
			foreach (string line in lines)
			{
				float width = GetTextExtent(line);
				float x = drawArea.Left;
				switch (format)
				{
					case HorizontalTextFormat.Right:
					case HorizontalTextFormat.WordWrapRightAligned:
						x = drawArea.Right - width;
						break;
					case HorizontalTextFormat.Centre:
						x = drawArea.Left + (drawArea.Width - width) / 2f;
						break;
				}
				if (line.Length > 0)
				{
					GuiSystem.Instance.Renderer.Add(new RenderedItem(RenderedKind.Text, line, null, null,
						new Rect(x, y, x + width, y + LineSpacing), clip, colours));
				}
				y += LineSpacing;
			}
			return lines.Length;
		}

		public void DrawTextLine(string text, Vector3 position, Rect clip, ColourRect colours)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			GuiSystem.Instance.Renderer.Add(new RenderedItem(RenderedKind.Text, text, null, null,
				new Rect(position.x, position.y, position.x + GetTextExtent(text), position.y + LineSpacing), clip, colours));
		}
	}

	public class FontManager
	{
		static FontManager instance;
		readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

		public static FontManager Instance
		{
			get { return instance ?? (instance = new FontManager()); }
			internal set { instance = value; }
		}

		/// <summary>
		/// Creates the font on first request; later requests get the same font.
		/// </summary>
		public Font GetFont(string name)
		{
			Font font;
			if (!fonts.TryGetValue(name, out font))
			{
				font = new Font(name);
				fonts.Add(name, font);
			}
			return font;
		}
	}
}
