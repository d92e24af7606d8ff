// The host's part of the example: what the game sets up before it makes any control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Sollano.Framework.Core;
using Sollano.Framework.IO;
using Sollano.Framework.UI;
using Sollano.WBM.Data.DB;

namespace Sollano.WBM.Controls.Example
{
	/// <summary>
	/// Sets up the GUI system with a root container, the shared colours and bar settings, Helper's
	/// alpha values, the localised texts and the database, as the game does before any control is
	/// made; and gives the mouse input the example and the tests click with.
	/// </summary>
	public static class Host
	{
		public static WBMRootContainer Root { get; private set; }

		/// <summary>
		/// The folder holding the SQL scripts, beside the program.
		/// </summary>
		public static string ScriptFolder
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		/// <summary>
		/// Starts the GUI system and a new database at databasePath, made from the schema and then
		/// from dataScript.
		/// </summary>
		public static void Start(string databasePath, string dataScript)
		{
			new GuiSystem(1024, 768);
			Root = new WBMRootContainer("Root");
			Root.MetricsMode = MetricsMode.Absolute;
			Root.Size = new SizeF(1024, 768);
			GuiSystem.Instance.GuiSheet = Root;

			WBMConstants.NormalColor = Helper.ColourFromColor(Color.White);
			WBMConstants.LinkColor = Helper.ColourFromColor(Color.Gold);
			WBMConstants.OverColor = Helper.ColourFromColor(Color.Orange);
			WBMConstants.ClickColor = Helper.ColourFromColor(Color.Red);
			WBMConstants.TitleColor = Helper.ColourFromColor(Color.LightBlue);
			WBMConstants.ShadowColor = Helper.ColourFromColor(Color.Black);
			WBMControlSettings settings = new WBMControlSettings();
			settings.NormalColor = WBMConstants.NormalColor;
			settings.LinkColor = WBMConstants.LinkColor;
			settings.HoverColor = WBMConstants.OverColor;
			settings.ClickColor = WBMConstants.ClickColor;
			settings.ShadowColor = WBMConstants.ShadowColor;
			settings.Font = FontManager.Instance.GetFont("Arial12");
			WBMConstants.TopBarSettings = settings;
			WBMConstants.ManagerBarSettings = settings;
			WBMConstants.ActionBarSettings = settings;
			WBMConstants.MenuLabelsSettings = settings;
			WBMConstants.Imageset = "WBM";
			WBMConstants.MatchAttendanceIncome = "{0} $";
			Helper.PopupAlpha = 0.8f;
			Helper.MessageBoxAlpha = 0.9f;
			Helper.ListAlpha = 0.7f;

			Dictionary<string, string> texts = new Dictionary<string, string>();
			texts.Add("MenuOK", "OK");
			texts.Add("MenuCancel", "Cancel");
			texts.Add("MenuYes", "Yes");
			texts.Add("MenuNo", "No");
			texts.Add("Retry", "Retry");
			texts.Add("Abort", "Abort");
			texts.Add("Ignore", "Ignore");
			ResourceStrings.Load(texts);
			IceFX.ServiceProvider.AddService<IVFSService>(new DiskVFSService());

			WBMDbGateway.Close();
			File.Delete(databasePath);
			WBMDbGateway.Open(databasePath);
			WBMDbGateway.RunScript(File.ReadAllText(Path.Combine(ScriptFolder, "schema.sql")));
			WBMDbGateway.RunScript(dataScript);
		}

		/// <summary>
		/// Moves the mouse to the middle of the window and clicks the left button there.
		/// </summary>
		public static void Click(Window window)
		{
			Rect area = window.PixelRect;
			GuiSystem.Instance.InjectMousePosition((area.Left + area.Right) / 2, (area.Top + area.Bottom) / 2);
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
		}
	}
}
