// The example: starts the library as the game would, shows a screen from the database, clicks
// on it and prints what the controls drew and which events they raised.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.UI;
using Sollano.WBM.Data.DB;

namespace Sollano.WBM.Controls.Example
{
	public static class Program
	{
		public static void Main()
		{
			Host.Start(Path.Combine(Path.GetTempPath(), "wbm-example.db"), File.ReadAllText(Path.Combine(Host.ScriptFolder, "example.sql")));

			WBMBrowse browse = new WBMBrowse("Browse");
			browse.MetricsMode = MetricsMode.Absolute;
			browse.Size = new SizeF(1024, 768);
			Host.Root.AddChild(browse);
			browse.Initialize();
			browse.HyperlinkClicked += delegate(object sender, GuiEventArgs e)
			{
				WBMHyperLink link = (WBMHyperLink)sender;
				Console.WriteLine("event: HyperlinkClicked '{0}' form type {1}, param {2}, form {3}", link.Text, link.FormType, link.Param, link.FormID);
			};
			browse.ShowForm(10, 1, WBMMainDbGateway.FormQueries(10));
			PrintDrawn("The team screen");

			WBMList list = (WBMList)browse.GetChild("List1");
			Console.WriteLine("click: the Height header of the list");
			Host.Click(list[0][1]);
			PrintDrawn("The list, sorted by height");

			Console.WriteLine("click: the Club history link");
			Host.Click(browse.GetChild("Label3"));

			WBMMessageBox.ShowOkDialog("The squad is saved.", "Squad", 10, delegate(object sender, MessageBoxEventArgs e)
			{
				Console.WriteLine("event: OkClicked, parameter {0}", e.Parameter);
			}, MessageBoxIcon.Information);
			WBMMessageBox box = Host.Root.children.OfType<WBMMessageBox>().Single();
			PrintDrawn("The message box");
			Console.WriteLine("click: OK");
			Host.Click(box.GetChild("btnOK"));
			Console.WriteLine("message box open: {0}", Host.Root.IsChild(box.Name));
		}

		/// <summary>
		/// Draws the screen and prints the texts drawn, from the top left, one line each with its
		/// place.
		/// </summary>
		static void PrintDrawn(string title)
		{
			GuiSystem.Instance.RenderGui();
			Console.WriteLine("drawn: {0}", title);
			foreach (RenderedItem item in GuiSystem.Instance.Renderer.Drawn.Where(d => d.Kind == RenderedKind.Text).OrderBy(d => d.Rect.Top).ThenBy(d => d.Rect.Left))
			{
				Console.WriteLine("  {0,-30} at {1},{2}", item.Name, item.Rect.Left, item.Rect.Top);
			}
			Console.WriteLine("  and {0} images", GuiSystem.Instance.Renderer.Drawn.Count(d => d.Kind == RenderedKind.Image));
		}
	}
}
