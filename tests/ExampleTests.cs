/*
 * Runs the example program with standard output captured in a string, then checks the printout:
 * the list order after sorting by height, the events raised by the followed link and the OK
 * button, and the message box ending closed.
 */
using System;
using System.IO;
using Sollano.WBM.Controls.Example;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	public class ExampleTests
	{
		[Fact]
		public void TheExampleSortsTheListFollowsTheLinkAndClosesTheMessageBox()
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Main();
			}
			finally
			{
				// Restored in finally, so a throwing Main still gives the console back to later
				// tests.
				Console.SetOut(console);
			}
			string text = output.ToString();
			string sorted = text.Substring(text.IndexOf("sorted by height"));
			Assert.True(sorted.IndexOf("Di Park") < sorted.IndexOf("Bo Li") && sorted.IndexOf("Ann Smith") < sorted.IndexOf("Cy Moss"));
			Assert.Contains("event: HyperlinkClicked 'Club history' form type 2, param 1, form 30", text);
			Assert.Contains("event: OkClicked, parameter 10", text);
			Assert.Contains("message box open: False", text);
		}
	}
}
