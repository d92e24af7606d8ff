/*
 * Builds a match of two teams by hand and binds each team to a team board placed in absolute
 * pixels, then drives the board with clicks and checks the drawn texts, the jerseys, timeout
 * requests and the substitution table. A second group writes small text videos to the temp folder
 * and plays them in a video player, logging each drawn frame and each completion event in one
 * list. Match and Player both call Screen.Start first, so every test starts from a fresh screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Match;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	public class MatchTests
	{
		/// <summary>
		/// A match of the human Lions (seven players, Di fouled out, Gus injured) against the AI
		/// Bears (six players), filled as the game fills it.
		/// </summary>
		static MatchData Match()
		{
			Screen.Start();
			// PlayPositionString is static, so it is cleared before it is refilled; otherwise each
			// test would append another set. Its empty entry at index 0 lets slots 1 to 5 map to
			// PG through C.
			MatchData.PlayPositionString.Clear();
			MatchData.PlayPositionString.AddRange(new[] { "", "PG", "SG", "SF", "PF", "C" });
			MatchData match = new MatchData();
			match.Teams[0] = Team(0, true, "Lions", "Ann", "Bo", "Cy", "Di", "Ed", "Fay", "Gus");
			match.Teams[1] = Team(1, false, "Bears", "Hal", "Ida", "Jo", "Kim", "Lu", "Mo");
			// Team fills Players from slot 1, so Players[4] is Di and Players[7] is Gus; Di's 5
			// fouls equal MaxAllowedFoulsPerPlayer.
			match.HomeTeam.Players[4].Fouls = 5;
			match.HomeTeam.Players[7].Injured = true;
			return match;
		}

		static TeamData Team(int index, bool human, string name, params string[] players)
		{
			TeamData team = new TeamData();
			team.Index = index;
			team.IsHome = index == 0;
			team.IsHuman = human;
			team.Name = name;
			team.ManagerDisplayName = "Coach " + name;
			team.TimeOuts = 2;
			team.PeriodFouls = 3;
			team.MaxAllowedFoulsPerPlayer = 5;
			// Slots start at 1 to match the position list, and slot 0 stays unset.
			for (int slot = 1; slot <= players.Length; slot++)
			{
				PlayerData player = new PlayerData();
				player.Team = team;
				player.Index = slot;
				player.DisplayName = players[slot - 1];
				// Points are twice the slot, so Ann has 2, Bo 4 and Gus 14, the numbers read back
				// from the board's texts.
				player.TotalPoints = 2 * slot;
				team.Players[slot] = player;
			}
			return team;
		}

		static WBMMatchTeamBoard Board(TeamData team)
		{
			WBMMatchTeamBoard board = new WBMMatchTeamBoard("Board" + team.Index);
			board.MetricsMode = MetricsMode.Absolute;
			// The home board sits at x 10 and the away board at 510, so the two 330 pixel boards
			// do not overlap.
			board.Position = new PointF(10 + 500 * team.Index, 100);
			board.Size = new SizeF(330, 320);
			board.Font = FontManager.Instance.GetFont("LegacyFont");
			Host.Root.AddChild(board);
			board.Initialize();
			Imageset leds = ImagesetManager.Instance.GetImageset("WBM_MatchLeds");
			board.SetData(team, leds.GetImage("Unlit"), leds.GetImage("Lit"));
			return board;
		}

		/// <summary>
		/// Clicks the player's name, then the position in the menu that opens.
		/// </summary>
		static void Substitute(WBMMatchTeamBoard board, int slot, string position)
		{
			Host.Click(board.GetChild("hyperlnk" + slot));
			// The menu item is found by its text among the children of the root's PopUpMenu;
			// Single fails the test if that position is missing or listed twice.
			Host.Click(Host.Root.GetChild("PopUpMenu").children.Cast<Window>().Single(item => item.Text == position));
		}

		static List<string> Jerseys()
		{
			// Each jersey is given as its image name and top, so a row's state and its place are
			// checked together; the rows are 18 pixels apart (149, 167, 185 and so on).
			return Screen.Images().Where(d => d.Name.StartsWith("Jersey")).Select(d => d.Name + " " + d.Rect.Top).ToList();
		}

		[Fact]
		public void TeamBoardShowsTheRosterAndItsLinksRequestTimeoutsAndSubstitutions()
		{
			MatchData match = Match();
			WBMMatchTeamBoard board = Board(match.HomeTeam);

			List<string> texts = Screen.Texts();
			Assert.Equal(new[] { "Lions", "3", "PG", "2", "SG", "4", "SF", "6", "PF", "8", "C", "10", "12", "i", "14", "2" }, texts.Take(16));
			Assert.Equal(new[] { "Ann", "Bo", "Cy", "Di", "Ed", "Fay", "Gus", "Coach Lions" }, texts.Skip(16));

			// bound again, as on a rebind, one click still asks for one timeout
			Imageset leds = ImagesetManager.Instance.GetImageset("WBM_MatchLeds");
			board.SetData(match.HomeTeam, leds.GetImage("Unlit"), leds.GetImage("Lit"));
			Host.Click(board.GetChild("hyperlnkCoach"));
			Assert.True(match.HomeTeam.TimeOutRequest);
			GuiSystem.Instance.RenderGui();
			Assert.Contains(GuiSystem.Instance.Renderer.Drawn, d => d.Name == "Coach Lions" && d.Colours == new ColourRect(WBMHyperLink.DefaultPushedTextColor));
			Host.Click(board.GetChild("hyperlnkCoach"));
			Assert.False(match.HomeTeam.TimeOutRequest);

			// Bo takes the small forward's place, and Fay comes on for the point guard
			Substitute(board, 2, "SF");
			Assert.False(Host.Root.IsChild("PopUpMenu"));
			Substitute(board, 6, "PG");
			// Seven entries cover index 0 and slots 1 to 6 after both substitutions.
			Assert.Equal(new[] { 0, 6, 3, 2, 0, 0, 1 }, match.HomeTeam.SubstitutionTable.Take(7));
			Assert.Equal(new[] { "JerseyOutUsed 149", "JerseyNoneUsed 167", "JerseyNoneUsed 185", "JerseyInUsed 203", "JerseyInUsed 221", "JerseyPreviouslyUsed 239" }, Jerseys());
			Assert.Contains(GuiSystem.Instance.Renderer.Drawn, d => d.Name == "PG" && d.Rect.Top == 239);
		}

		[Fact]
		public void TeamBoardLeavesOutFouledInjuredAndComputerPlayersAndSpentTimeouts()
		{
			MatchData match = Match();
			WBMMatchTeamBoard home = Board(match.HomeTeam);
			WBMMatchTeamBoard away = Board(match.AwayTeam);

			// Di in slot 4 has fouled out, Gus in slot 7 is injured, and the away team is not
			// human; none of these clicks may open the menu.
			foreach (Window name in new[] { home.GetChild("hyperlnk4"), home.GetChild("hyperlnk7"), away.GetChild("hyperlnk1") })
			{
				Host.Click(name);
			}
			Assert.False(Host.Root.IsChild("PopUpMenu"));
			Host.Click(away.GetChild("hyperlnkCoach"));
			Assert.False(match.AwayTeam.TimeOutRequest);
			// While the match is in a timeout state the coach link requests nothing; after that,
			// with no timeouts left, UpdateBindings refreshes the board so it shows 0.
			match.HomeTeam.IsMatchInTimeoutState = true;
			Host.Click(home.GetChild("hyperlnkCoach"));
			Assert.False(match.HomeTeam.TimeOutRequest);
			match.HomeTeam.IsMatchInTimeoutState = false;
			match.HomeTeam.TimeOuts = 0;
			home.UpdateBindings();
			Host.Click(home.GetChild("hyperlnkCoach"));
			Assert.False(match.HomeTeam.TimeOutRequest);
			Assert.Contains("0", Screen.Texts());
		}

		/// <summary>
		/// Writes a video of the stand-in's kind: its size, then one line per frame.
		/// </summary>
		static string Video(string name, params string[] frames)
		{
			string folder = Path.Combine(Path.GetTempPath(), "MatchTests");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, name + ".vid");
			// The first line "64 48" gives the video's size, and each further line is one frame,
			// which Frame reports by its texture name.
			File.WriteAllLines(file, new[] { "64 48" }.Concat(frames));
			return file;
		}

		static WBMVideoPlayer Player(List<string> events)
		{
			Screen.Start();
			WBMVideoPlayer player = new WBMVideoPlayer("Intro");
			player.MetricsMode = MetricsMode.Absolute;
			player.Position = new PointF(100, 100);
			player.Size = new SizeF(200, 100);
			Host.Root.AddChild(player);
			// HasMoreVideos is read when the event fires, so the last video's completion logs
			// False.
			player.VideoCompleted += delegate { events.Add("completed, more " + player.HasMoreVideos); };
			return player;
		}

		static string Frame()
		{
			return string.Join(",", Screen.Images().Where(d => d.Imageset == "WBMVideoPlayerImage_Intro").Select(d => d.Texture.Name + " " + d.Rect));
		}

		[Fact]
		public void VideoPlayerPlaysThePlaylistIntoItsWindowAndSignalsItsEnd()
		{
			List<string> events = new List<string>();
			WBMVideoPlayer player = Player(events);
			player.OpenVideoFiles(new[] { Video("Tipoff", "T1", "T2"), Video("Dunk", "D1"), Video("Buzzer", "B1") });
			player.Play();
			// Frames and completion events share one list in order: T1, T2, a blank frame, D1, a
			// blank frame, B1, then the completion and an empty frame, which is eight entries from
			// seven updates.
			for (int i = 0; i < 7; i++)
			{
				player.Update();
				events.Add(Frame());
			}
			// the next video stands at a blank frame until its first update
			Assert.Equal(new[] { "T1 (100,100,300,200)", "T2 (100,100,300,200)", " (100,100,300,200)", "D1 (100,100,300,200)",
				" (100,100,300,200)", "B1 (100,100,300,200)", "completed, more False", "" }, events);
		}

		[Fact]
		public void VideoPlayerPausesStopsSkipsAndStartsANewPlaylistAtItsFirstVideo()
		{
			List<string> events = new List<string>();
			WBMVideoPlayer player = Player(events);
			player.DrawStretched = false;
			player.OpenVideoFiles(new[] { Video("Tipoff", "T1", "T2"), Video("Dunk", "D1", "D2") });
			player.Play();
			player.Update();
			player.Pause();
			player.Update();
			// With DrawStretched off, the 64 by 48 frame is centred in the 200 by 100 window: left
			// is 100 + (200 - 64) / 2 = 168, and top is 100 + (100 - 48) / 2 = 126.
			Assert.Equal("T1 (168,126,232,174)", Frame());
			player.Stop();
			Assert.Equal("", Frame());

			// Skipping past both videos of the list raises one completion, as the next assert
			// checks.
			player.SkipToNextVideo();
			player.SkipToNextVideo();
			Assert.Equal(new[] { "completed, more False" }, events);
			player.OpenVideoFiles(new[] { Video("Timeout", "O1"), Video("Buzzer", "B1") });
			player.Play();
			player.Update();
			Assert.Equal("O1 (168,126,232,174)", Frame());
			// Abort ends the second playlist with its own completion event and leaves no frame
			// drawn.
			player.Abort();
			player.Update();
			Assert.Equal(new[] { "completed, more False", "completed, more False" }, events);
			Assert.Equal("", Frame());
		}
	}
}
