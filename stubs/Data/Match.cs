// Stand-in for Sollano.WBM.Match: the match state (MatchData, TeamData, PlayerData, their order enums) as plain data
// classes a host fills, the localised string lists it fills, and WBMMatchDbGateway. Members marked compile-only are
// used only by WBMMatchClipboard, whose strings are hidden.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Sollano.Framework.Core;

namespace Sollano.WBM.Match
{
	public enum TimeOutSelection
	{
		Window,
		Body
	}

	public enum ScoreAttemptOrder
	{
		PassOnly
	}

	public enum DefenseSystemType
	{
		D23,
		D32
	}

	public enum DefenseIntensity
	{
	}

	public enum OffensePace
	{
	}

	public enum AfterAttemptOrder
	{
	}

	public enum FoulOrder
	{
	}

	public class MatchData
	{
		// Localised strings, filled by the host; enum-valued members are shown through them by value.
		public static readonly List<string> PlayPositionString = new List<string>();
		public static readonly List<string> LongPlayPositionStrings = new List<string>();
		public static readonly List<string> MatchLocalizedStrings = new List<string>();
		public static readonly List<string> TabStrings = new List<string>();
		public static readonly List<string> MatchLogStrings = new List<string>();
		public static readonly List<string> MentalStrings = new List<string>();
		public static readonly List<string> LeadRoleStrings = new List<string>();
		public static readonly List<string> ScoreAttemptStrings = new List<string>();
		public static readonly List<string> DefenseIntesityStrings = new List<string>();
		public static readonly List<string> DefenseSystemStrings = new List<string>();
		public static readonly List<string> OffensePaceStrings = new List<string>();
		public static readonly List<string> AfterAttemptOrderStrings = new List<string>();
		public static readonly List<string> FoulOrderStrings = new List<string>();

		public MatchData()
		{
			Teams = new TeamData[2];
		}

		public TeamData[] Teams { get; set; }
		public int TabSelectedTeamIndex { get; set; }
		public bool TimeOutState { get; set; }

		public TeamData HomeTeam
		{
			get { return Array.Find(Teams, t => t.IsHome); }
		}

		public TeamData AwayTeam
		{
			get { return Array.Find(Teams, t => !t.IsHome); }
		}

		/// <summary>
		/// The team no human manages, or null when both are human.
		/// </summary>
		public TeamData AITeam
		{
			get { return Array.Find(Teams, t => !t.IsHuman); }
		}

		// Compile-only.
		public static string GetConditionString(int condition)
		{
			return condition.ToString();
		}

		// Compile-only.
		public static string GetMoraleString(int morale)
		{
			return morale.ToString();
		}

		// Compile-only.
		public static string GetTemperamentString(int temperament)
		{
			return temperament.ToString();
		}

		// Compile-only.
		public void ResetTimeOutOrders(int teamIndex)
		{
		}

		// Compile-only.
		public void CaptureOrders(int teamIndex)
		{
		}
	}

	/// <summary>
	/// A human manager's orders (active and buffered while a timeout is set up).
	/// </summary>
	public class TeamOrders
	{
		public int LeaderID { get; set; }
		public ScoreAttemptOrder ScoreAttempt { get; set; }
		public int OffenseDuration { get; set; }
		public int AfterAttemptOrders { get; set; }
	}

	/// <summary>
	/// One team of a match. Player slots are 1..12 (1-5 on court, 6-12 on the bench); slot 0 is unused.
	/// </summary>
	public class TeamData
	{
		public TeamData()
		{
			Players = new PlayerData[13];
			Substitutions = new int[13];
			SubstitutionTable = new int[13];
			HumanOrdersActive = new TeamOrders();
			HumanOrdersBuffer = new TeamOrders();
		}

		public string Name { get; set; }
		public int Index { get; set; }
		public bool IsHome { get; set; }
		public bool IsHuman { get; set; }
		public string ManagerDisplayName { get; set; }
		public PlayerData[] Players { get; set; }
		public PlayerData OverallPlayer { get; set; }
		public TeamData OpponentTeam { get; set; }
		public Color PrimaryColor { get; set; }
		public int TimeOuts { get; set; }
		public bool TimeOutRequest { get; set; }
		public bool IsMatchInTimeoutState { get; set; }
		public int PeriodFouls { get; set; }
		public int MaxAllowedFoulsPerPlayer { get; set; }

		/// <summary>
		/// Chosen substitutions: Substitutions[a] = b sends slot b to slot a's place.
		/// </summary>
		public int[] Substitutions { get; set; }

		/// <summary>
		/// The pairs of Substitutions both ways: SubstitutionTable[a] == b and SubstitutionTable[b] == a, 0 for none.
		/// </summary>
		public int[] SubstitutionTable { get; set; }

		public void UpdateSubsTable()
		{
			Array.Clear(SubstitutionTable, 0, SubstitutionTable.Length);
			for (int slot = 1; slot < Substitutions.Length; slot++)
			{
				int other = Substitutions[slot];
				if (other > 0 && other != slot)
				{
					SubstitutionTable[slot] = other;
					SubstitutionTable[other] = slot;
				}
			}
		}

		public float Cohesion { get; set; }
		public float ManagerCoaching { get; set; }
		public float ManagerPsycological { get; set; }
		public bool IsAreaDefense { get; set; }
		public DefenseSystemType DefenseSystem { get; set; }
		public bool HasNextDefenseSystem { get; set; }
		public DefenseSystemType NextDefenseSystem { get; set; }
		public OffensePace OffensePace { get; set; }
		public AfterAttemptOrder AfterAttemptOrder { get; set; }
		public FoulOrder ImmediateFoulOrder { get; set; }
		public int Leaders { get; set; }
		public int CurrentDisplayLeader { get; set; }
		public int BestOffenseOrder { get; set; }
		public bool BoostTeamMorale { get; set; }
		public bool PlayerHasTimeOutOrders { get; set; }
		public TeamOrders HumanOrdersActive { get; set; }
		public TeamOrders HumanOrdersBuffer { get; set; }

		public string DefenseSystemTypeLocalizedString
		{
			get { return MatchData.DefenseSystemStrings[(int)DefenseSystem]; }
		}

		public string NextDefenseSystemLocalizedString
		{
			get { return MatchData.DefenseSystemStrings[(int)NextDefenseSystem]; }
		}

		public string OffensePaceLocalizedString
		{
			get { return MatchData.OffensePaceStrings[(int)OffensePace]; }
		}

		public string AfterAttemptOrderLocalizedString
		{
			get { return MatchData.AfterAttemptOrderStrings[(int)AfterAttemptOrder]; }
		}

		public string ImmediateFoulOrderLocalizedString
		{
			get { return MatchData.FoulOrderStrings[(int)ImmediateFoulOrder]; }
		}

		// Compile-only.
		public int GetBestOffenseOrder(int slot)
		{
			return (int)Players[slot].ScoreAttemptOrder;
		}

		// Compile-only.
		public void PlayerSetOutside(int slot)
		{
		}

		// Compile-only.
		public void PlayerSetInside(int slot)
		{
		}
	}

	public class PlayerData
	{
		public PlayerData()
		{
			Statistics = new int[17];
		}

		public TeamData Team { get; set; }
		public int Index { get; set; }
		public string DisplayName { get; set; }
		public string PositionString { get; set; }
		public int PlayPosition { get; set; }
		public bool Injured { get; set; }
		public int Fouls { get; set; }
		public int TotalPoints { get; set; }

		/// <summary>
		/// Counters by index: 3/4 three-pointers made/tried, 5/6 free throws made/tried, 16 milliseconds played.
		/// </summary>
		public int[] Statistics { get; set; }
		public int TwoPointShotsMade { get; set; }
		public int TwoPointShotsTries { get; set; }
		public int Assists { get; set; }
		public int Steals { get; set; }
		public int Blocks { get; set; }
		public int DefensiveRebounds { get; set; }
		public int OffensiveRebounds { get; set; }
		public int TurnOvers { get; set; }
		public float Tendex { get; set; }
		public int Condition { get; set; }
		public int Morale { get; set; }
		public int Temperament { get; set; }
		public float Experience { get; set; }
		public float Clutch { get; set; }
		public float BaseHeight { get; set; }
		public float BaseJump { get; set; }
		public float BaseQuickness { get; set; }
		public float BaseSpeed { get; set; }
		public float BasePower { get; set; }
		public float BaseStamina { get; set; }
		public float BaseForm { get; set; }
		public float BaseThreePointScoring { get; set; }
		public float BaseTwoPointScoring { get; set; }
		public float BaseInsideScoring { get; set; }
		public float BaseDriveScoring { get; set; }
		public float BaseFreeThrowScoring { get; set; }
		public float BaseBallHandling { get; set; }
		public float BasePassing { get; set; }
		public float BaseOffensiveRebounding { get; set; }
		public float BaseMarking { get; set; }
		public float BaseStealing { get; set; }
		public float BaseBlocking { get; set; }
		public float BaseDefensiveRebounding { get; set; }
		public bool LeadRole { get; set; }
		public int MarkingPlayer { get; set; }
		public ScoreAttemptOrder ScoreAttemptOrder { get; set; }
		public DefenseIntensity DefenseIntensity { get; set; }

		public string ScoreAttemptOrderLocalizedString
		{
			get { return MatchData.ScoreAttemptStrings[(int)ScoreAttemptOrder]; }
		}

		public string DefenseIntensityLocalizedString
		{
			get { return MatchData.DefenseIntesityStrings[(int)DefenseIntensity]; }
		}
	}

	public static class WBMMatchDbGateway
	{
		/// <summary>
		/// The popup menu entries of a match link's form ID (table PopupMenuLabels), in order.
		/// </summary>
		public static List<string> GetPopupMenuLabels(int formID)
		{
			List<string> labels = new List<string>();
			foreach (DataRow row in DbHelper.Fill("SELECT Label FROM PopupMenuLabels WHERE FormID = @p0 ORDER BY rowid", CommandType.Text, formID).Rows)
			{
				labels.Add((string)row[0]);
			}
			return labels;
		}
	}
}
