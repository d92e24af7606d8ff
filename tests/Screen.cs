using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Xunit;

// Every test drives the one GUI system and the one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sollano.WBM.Controls.Tests
{
	/// <summary>
	/// Starts the host as the example does, on a database made from the test's own SQL, and reads
	/// back what was drawn.
	/// </summary>
	static class Screen
	{
		public static void Start(string sql = "")
		{
			Host.Start(Path.Combine(Path.GetTempPath(), "wbm-tests-" + Process.GetCurrentProcess().Id + ".db"), sql);
		}

		/// <summary>
		/// Adds a full-screen browse window to the root, as the example does, and initialises it.
		/// </summary>
		public static WBMBrowse AddBrowse()
		{
			WBMBrowse browse = new WBMBrowse("Browse");
			browse.MetricsMode = MetricsMode.Absolute;
			browse.Size = new SizeF(1024, 768);
			Host.Root.AddChild(browse);
			browse.Initialize();
			return browse;
		}

		/// <summary>
		/// Types the text into the window with the input focus, a character at a time.
		/// </summary>
		public static void Type(string text)
		{
			foreach (char c in text)
			{
				GuiSystem.Instance.InjectChar(c);
			}
		}

		/// <summary>
		/// Presses and releases each key in turn, on the window with the input focus.
		/// </summary>
		public static void Press(params Keys[] keys)
		{
			foreach (Keys key in keys)
			{
				GuiSystem.Instance.InjectKeyDown(key);
				GuiSystem.Instance.InjectKeyUp(key);
			}
		}

		/// <summary>
		/// Draws the screen and gives the texts drawn, in drawing order.
		/// </summary>
		public static List<string> Texts()
		{
			GuiSystem.Instance.RenderGui();
			return GuiSystem.Instance.Renderer.Drawn.Where(d => d.Kind == RenderedKind.Text).Select(d => d.Name).ToList();
		}

		/// <summary>
		/// Draws the screen and gives the images drawn, in drawing order.
		/// </summary>
		public static List<RenderedItem> Images()
		{
			GuiSystem.Instance.RenderGui();
			return GuiSystem.Instance.Renderer.Drawn.Where(d => d.Kind == RenderedKind.Image).ToList();
		}
	}
}
