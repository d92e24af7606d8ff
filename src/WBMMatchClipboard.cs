/*
 * Builds and drives an in-match clipboard window with four top-level tabs in a fixed order: a
 * home-team pane, a log pane showing both teams side by side, an away-team pane, and a results tab
 * holding the match log list. Initialize builds the whole widget tree once. After that,
 * UpdateBindings finds each widget again by its child name, points it at the current MatchData and
 * rewrites its text. Clicking an order hyperlink opens a popup menu, and the chosen item writes
 * into MatchData and then rebinds everything. Initialize must run before MatchData is assigned,
 * because the setter rebinds through tabControl.
 */
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Sollano.WBM.Data.DB;
using Sollano.WBM.Match;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Sollano.WBM.Controls
{
    /// <summary>
    /// Top-level window whose state is the bound MatchData plus the remembered tab positions. Apart
    /// from tabControl, logList and currentSender, no widget is kept in a field; each one is looked
    /// up by name every time it is needed.
    /// </summary>
    public class WBMMatchClipboard : Window
    {
        #region Fields

        /// <summary>
        /// The match being shown and edited. Assign it through the MatchData property so the
        /// widgets are rebound; writing the field directly skips that step.
        /// </summary>
        private MatchData matchData;
        /// <summary>
        /// ID of the inner sheet last viewed in the selected top-level pane. The build methods set
        /// each sheet's ID equal to its tabNames index, so this is also a tabNames index. The click
        /// handler reopens this sheet when the user moves to another pane.
        /// </summary>
        private int curTabIndex;
        /// <summary>
        /// Top-level tab index seen on the previous click. It lets the click handler tell a click
        /// inside the same pane from a switch to another pane.
        /// </summary>
        private int oldTabControlSelectedIndex;
        /// <summary>
        /// Root tab control. Its tabs are added in the order home team, log, away team and results,
        /// giving them indices 0 to 3. The click handler's test for indices below 3 and the
        /// captions in localizedWindowHome for indices 1 and 3 rely on that order.
        /// </summary>
        private TeamTabControl tabControl;
        /// <summary>
        /// Row hyperlink whose popup menu is open. multiMenuClicked reads its Param as the player
        /// slot for marking and inside/outside choices, so those choices need showPopupMenu to have
        /// set it first.
        /// </summary>
        private WBMHyperLink currentSender;
        /// <summary>
        /// Match log list on the results tab. It is created in buildResultTabContent, so ClearLog,
        /// UpdateLogTab, SetLocalizedCaptions, SaveLogList and LoadLogList all need Initialize to
        /// have run.
        /// </summary>
        private WBMMatchLogList logList;
        /// <summary>
        /// Both images are taken from the utility imageset in Initialize.
        /// </summary>
        private Image lokImage;
        private Image plusImage;
        /// <summary>
        /// Eight sheet captions. A sheet's child name is a shared prefix plus its caption, and the
        /// array index also serves as the sheet ID. Entries 0 to 4 exist on every pane, while
        /// entries 5 to 7 exist only on the two team panes.
        /// </summary>
        private string[] tabNames = new string[]
        {
            ResourceStrings2.LoadString(-1332390442),
            ResourceStrings2.LoadString(-1332390455),
            ResourceStrings2.LoadString(-1332390602),
            ResourceStrings2.LoadString(-1332390619),
            ResourceStrings2.LoadString(-1332390635),
            ResourceStrings2.LoadString(-1332390651),
            ResourceStrings2.LoadString(-1332390537),
            ResourceStrings2.LoadString(-1332390551)
        };

        #endregion

        /// <summary>
        /// ClickRegion tests a link's pixel rectangle against these rectangles. When no entry
        /// intersects it, or the dictionary is empty, the region is WindowRegions.None.
        /// </summary>
        public Dictionary<WindowRegions, System.Drawing.RectangleF> Regions = new Dictionary<WindowRegions, System.Drawing.RectangleF>();

        /// <summary>
        /// Passes only a fixed type string and a fixed name string to the base window; no child
        /// widgets exist until Initialize runs.
        /// </summary>
        public WBMMatchClipboard()
            : base(ResourceStrings2.LoadString(-1332390569), ResourceStrings2.LoadString(-1332390221))
        {
        }

        public MatchData MatchData
        {
            get { return matchData; }
            // Rebinding on every assignment means tabControl must already exist. A null value
            // fails inside UpdateBindings, which reads HomeTeam at once.
            set
            {
                matchData = value;
                UpdateBindings();
            }
        }

        #region Class : MatchPlayerList
        /// <summary>
        /// 每一列数据在比赛过程中怎样更新
        /// </summary>
        /// <param name="index">从0开始，代表这一列第几行</param>
        /// <param name="player">PlayerData，是这一行的数据</param>
        /// <returns>在界面上要显示出来的字符串</returns>
        public delegate string PropertyGetter(int index, PlayerData player);

        /// <summary>
        /// Table widget that redraws one row per player of the bound TeamData on every draw,
        /// calling each column's getter, and can add an overall row. Plain columns are drawn
        /// straight as text. Link columns are real WBMHyperLink children, one per row, whose text
        /// renderPlayer overwrites on each draw.
        /// </summary>
        protected class MatchPlayerList : Window
        {
            public MatchPlayerList(string name)
                : base(ResourceStrings2.LoadString(-1332390779), name)
            {

            }

            /// <summary>
            /// One column: its anchor x relative to the row start, how text aligns to that anchor,
            /// the getter that turns a player into text, the caption that also forms the names of
            /// the column's widgets, and whether the cells are hyperlinks.
            /// </summary>
            internal struct ColumnInfo
            {
                public float positionX;
                public HorizontalAlignment alignment;
                public PropertyGetter getter;
                public string headerText;
                public bool isLink;
            }

            #region Properties
            /// <summary>
            /// Read only while columns are being added. It must be set before AddColumn or
            /// AddLinkColumn; changing it later neither adds nor removes header widgets.
            /// </summary>
            public bool DisplayHeader
            {
                get { return displayHeader; }
                set { displayHeader = value; }
            }
            /// <summary>
            /// When true, one empty row follows the players and then TeamData.OverallPlayer is
            /// drawn with row index 0.
            /// </summary>
            public bool DisplayOverallPlayer
            {
                get { return displayOverallPlayer; }
                set { displayOverallPlayer = value; }
            }
            /// <summary>
            /// Rows drawn are Players[1] to Players[NumberOfPlayers], so Players must have at least
            /// NumberOfPlayers + 1 slots. AddLinkColumn creates that many row widgets at once, so
            /// set this value before adding link columns.
            /// </summary>
            public int NumberOfPlayers
            {
                get { return numberOfPlayers; }
                set { numberOfPlayers = value; }
            }
            /// <summary>
            /// Vertical step between rows. The header sits on the top line and the first player
            /// sits one step below it.
            /// </summary>
            public float RowHeight
            {
                get { return rowHeight; }
                set { rowHeight = value; }
            }
            /// <summary>
            /// Read by DrawSelf on every draw, with nothing guarding against null, so it must be
            /// set before the list is first drawn.
            /// </summary>
            public TeamData TeamData
            {
                get { return teamData; }
                set { teamData = value; }
            }
            #endregion

            /// <summary>
            /// Registers a text column. A header hyperlink is created only when the caption is
            /// non-empty and DisplayHeader is already true. It is named list name + separator +
            /// caption, and the localized-caption methods later fetch the header by exactly that
            /// name.
            /// </summary>
            public void AddColumn(float horizontalPosition, HorizontalAlignment horizontalAlignment, string headerText, PropertyGetter propertyGetter)
            {
                ColumnInfo item = new ColumnInfo();
                item.positionX = horizontalPosition;
                item.alignment = horizontalAlignment;
                item.getter = propertyGetter;
                item.headerText = headerText;
                item.isLink = false;

                columns.Add(item);

                if (!string.IsNullOrEmpty(headerText) && displayHeader)
                {
                    WBMHyperLink header = new WBMHyperLink(this.Name + ResourceStrings2.LoadString(-1332390657) + headerText);

                    header.MetricsMode = MetricsMode.Absolute;
                    header.Font = this.Font;
                    header.HyperLinkText = headerText;
                    header.NormalTextColor = new Colour(0xFFFFCD05);
                    header.HorizontalPosition = item.positionX;
                    header.VerticalPosition = 0;
                    header.HorizontalAlignment = item.alignment;

                    AddChild(header);
                }
            }

            /// <summary>
            /// Registers a column of clickable cells. The header caption is wrapped in a format
            /// resource. One hyperlink per player row is named list name + separator + caption +
            /// separator + row number and gets the click handler. No widget is created for row 0,
            /// so a list with link columns must keep DisplayOverallPlayer false.
            /// </summary>
            public void AddLinkColumn(float horizontalPosition, HorizontalAlignment horizontalAlignment, string headerText, PropertyGetter propertyGetter, GuiEventHandler hyperlickClicked)
            {
                ColumnInfo item = new ColumnInfo();
                item.positionX = horizontalPosition;
                item.alignment = horizontalAlignment;
                item.getter = propertyGetter;
                item.headerText = headerText;
                item.isLink = true;

                columns.Add(item);
                WBMHyperLink header;
                if (!string.IsNullOrEmpty(headerText) && displayHeader)
                {
                    header = new WBMHyperLink(this.Name + ResourceStrings2.LoadString(-1332390657) + headerText);

                    header.MetricsMode = MetricsMode.Absolute;
                    header.Font = this.Font;
                    header.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332390682), headerText);
                    header.NormalTextColor = new Colour(0xFFFFCD05);
                    header.HorizontalPosition = item.positionX;
                    header.VerticalPosition = 0;
                    header.HorizontalAlignment = item.alignment;

                    AddChild(header);
                }
                // Row positions are fixed here from the list's current inner rectangle, so
                // Position, RowHeight, NumberOfPlayers and Font must be set first. With top T and
                // row height 18, rows 1 to 5 sit at T+18, T+36, T+54, T+72 and T+90.
                float top = UnclippedInnerRect.Top;
                for (int i = 1; i < numberOfPlayers + 1; i++)
                {
                    top += rowHeight;

                    header = new WBMHyperLink(this.Name + ResourceStrings2.LoadString(-1332390657) + headerText + ResourceStrings2.LoadString(-1332390690) + i.ToString());
                    header.Clicked += hyperlickClicked;
                    header.MetricsMode = MetricsMode.Absolute;
                    header.Font = this.Font;
                    // The starting text is the formatted caption; the getter's result replaces it
                    // on the first draw.
                    header.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332390682), headerText);
                    header.NormalTextColor = Helper.ColourFromOle(0xFF);
                    header.HorizontalPosition = item.positionX;
                    header.VerticalPosition = top;
                    header.HorizontalAlignment = item.alignment;

                    AddChild(header);
                }
            }

            /// <summary>
            /// Draws one row at startY. Plain columns call the getter and skip empty results. Link
            /// columns draw nothing here; instead they find the row's hyperlink child and set its
            /// text, so hyperlink cells follow data changes without being rebuilt.
            /// </summary>
            private void renderPlayer(float startX, float startY, PlayerData player, float z, int playerIndex)
            {
                string text;
                float textX;
                WBMHyperLink header;
                foreach (ColumnInfo column in columns)
                {
                    if (!column.isLink)
                    {
                        text = column.getter(playerIndex, player);

                        if (!string.IsNullOrEmpty(text))
                        {
                            // The column x is relative to startX; calculateTextStart moves it left
                            // for right or centre alignment.
                            textX = startX + calculateTextStart(column.positionX, text, column.alignment);
                            // The text is drawn white, clipped to the list's pixel rectangle, at
                            // depth z.
                            Font.DrawTextLine(text, new Vector3(textX, startY, z), PixelRect, ColourRect.White);
                        }
                    }
                    else
                    {
                        // This name must match the one built in AddLinkColumn, including the row
                        // number, or the lookup misses.
                        header = (WBMHyperLink)GetChild(this.Name + ResourceStrings2.LoadString(-1332390657) + column.headerText + ResourceStrings2.LoadString(-1332390690) + playerIndex.ToString());
                        header.HyperLinkText = column.getter(playerIndex, player);
                    }
                }
            }

            /// <summary>
            /// Draws the player rows, leaves one empty row, then draws the overall row. Example:
            /// with row height 18 and 12 players starting at Y, the players fill Y+18 to Y+216 and
            /// the overall row sits at Y+234.
            /// </summary>
            private void renderTeamData(float startX, float startY, TeamData teamData, float z, int numberOfPlayers)
            {
                startY = renderPlayers(startX, startY, teamData, z, numberOfPlayers);
                startY += rowHeight;
                renderOverall(startX, startY, teamData, z);
            }

            /// <summary>
            /// Starts one row below startY, leaving that line to the header, and returns the Y of
            /// the last player row. Slot 0 of Players is not read here.
            /// </summary>
            private float renderPlayers(float startX, float startY, TeamData teamData, float z, int numberOfPlayers)
            {
                for (int i = 1; i < numberOfPlayers + 1; i++)
                {
                    startY += rowHeight;

                    PlayerData player = teamData.Players[i];

                    // A null slot still advances startY, leaving a blank row so later rows keep
                    // their positions.
                    if (player != null)
                        renderPlayer(startX, startY, player, z, i);
                }

                return startY;
            }

            /// <summary>
            /// The overall row passes row index 0 to every getter.
            /// </summary>
            private void renderOverall(float startX, float startY, TeamData teamData, float z)
            {
                if (displayOverallPlayer)
                {
                    PlayerData player = teamData.OverallPlayer;

                    if (player != null)
                        renderPlayer(startX, startY, player, z, 0);
                }
            }

            /// <summary>
            /// Returns the left x for text anchored at x. Left alignment leaves x unchanged, right
            /// alignment subtracts the text width, and centre subtracts half the width and passes
            /// the result through GuiHelper.PixelAligned. Example: x 360 with a 20-pixel string
            /// gives 340 for right and 350 for centre.
            /// </summary>
            private float calculateTextStart(float x, string text, HorizontalAlignment horozontalAlignmet)
            {
                float result = x;
                float width;

                switch (horozontalAlignmet)
                {
                    case HorizontalAlignment.Right:
                        width = Font.GetTextExtent(text);
                        result = result - width;
                        break;
                    case HorizontalAlignment.Centre:
                        width = Font.GetTextExtent(text);
                        result = GuiHelper.PixelAligned(result - (width / 2));
                        break;
                    default:
                        break;
                }
                return result;
            }

            /// <summary>
            /// Rows are drawn from the top-left of the inner rectangle on every frame, so the table
            /// always shows the values currently held in TeamData.
            /// </summary>
            protected override void DrawSelf(float z)
            {
                float startX = UnclippedInnerRect.Left;
                float startY = UnclippedInnerRect.Top;

                renderTeamData(startX, startY, TeamData, z, numberOfPlayers);
            }

            #region Fields

            bool displayHeader;
            bool displayOverallPlayer;
            int numberOfPlayers;
            float rowHeight;
            /// <summary>
            /// Columns in the order they were added; drawing follows this order.
            /// </summary>
            List<ColumnInfo> columns = new List<ColumnInfo>();
            TeamData teamData;

            #endregion
        }

        #endregion

        #region Class : MatchTabControl
        /// <summary>
        /// Tab control used for each second-level pane. It adds lookups from a content sheet to its
        /// tab button, lays the content out below the tab strip, and draws no background of its
        /// own.
        /// </summary>
        private sealed class MatchTabControl : TabControl
        {
            public MatchTabControl(string name)
                : base(ResourceStrings2.LoadString(-1332389083), name)
            {

            }

            /// <summary>
            /// Throws UnknownObjectException when no content sheet has this name, so callers may
            /// pass only names already added with AddTab.
            /// </summary>
            internal TabButton FindTabButtonByName(string contentsName)
            {
                if (!_tabContentPane.IsChild(contentsName))
                    throw new UnknownObjectException(ResourceStrings2.LoadString(-1332389006), new object[0]);

                return GetButtonForTabContents(_tabContentPane.GetChild(contentsName));
            }

            /// <summary>
            /// Looks a sheet up by ID, which the build methods set equal to the tabNames index.
            /// Throws like FindTabButtonByName.
            /// </summary>
            internal TabButton FindTabButtonByIndex(int id)
            {
                if (!_tabContentPane.IsChild(id))
                    throw new UnknownObjectException(ResourceStrings2.LoadString(-1332389006), new object[0]);

                return GetButtonForTabContents(_tabContentPane.GetChild(id));
            }

            /// <summary>
            /// Non-throwing variant for IDs that may be missing on a pane. The log pane has only
            /// IDs 0 to 4, so IDs 5 to 7 give null there.
            /// </summary>
            internal TabButton FindTabButtonOrNull(int id)
            {
                if (_tabContentPane.IsChild(id))
                {
                    return GetButtonForTabContents(_tabContentPane.GetChild(id));
                }
                else
                    return null;
            }

            /// <summary>
            /// Puts the content pane directly under the tab strip and gives it the remaining
            /// height, both in relative units. Example: with a tab strip 0.1 of the height, the
            /// pane starts at 0.1 and is 0.9 high.
            /// </summary>
            public override void PerformChildWindowLayout()
            {
                if (_tabContentPane != null)
                {
                    _tabContentPane.RelativeSize = new System.Drawing.SizeF(1.0f, 1.0f - _relTabHeight);
                    _tabContentPane.RelativePosition = new System.Drawing.PointF(0, _relTabHeight);
                }
            }

            #region Protected Methods.

            /// <summary>
            /// Creates TeamTabButton buttons. buildTeamTabContent and buildClipboardLogs cast the
            /// buttons they find back to TeamTabButton, and those casts rely on this override.
            /// </summary>
            protected override TabButton CreateTabButton(string name)
            {
                TeamTabButton btn = new TeamTabButton(name);
                btn.MetricsMode = MetricsMode.Absolute;
                btn.NormalTextColor = Helper.ColourFromOle(0xFFFFFF);
                btn.PushedTextColor = Helper.ColourFromOle(0x000000);
                btn.HoverTextColor = Helper.ColourFromOle(0x00FFFF);
                btn.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
                return btn;
            }

            protected override TabPane CreateTabContentPane(string name)
            {
                return new TabPane(ResourceStrings2.LoadString(-1332392355), name);
            }

            /// <summary>
            /// Left empty so the control paints nothing itself.
            /// </summary>
            protected override void DrawSelf(float z)
            {

            }

            #endregion
        }
        #endregion

        #region Class : TeamTabButton

        /// <summary>
        /// Tab button drawn as centred text only, with the colour chosen by its state.
        /// </summary>
        private sealed class TeamTabButton : TabButton
        {
            public TeamTabButton(string name)
                : base(ResourceStrings2.LoadString(-1332388905), name) { }

            protected override void DrawNormal(float z)
            {
                drawTabButton(normalColor, z);
            }

            protected override void DrawPushed(float z)
            {
                drawTabButton(pushedColor, z);
            }

            /// <summary>
            /// A selected tab keeps its pushed colour under the mouse instead of switching to the
            /// hover colour.
            /// </summary>
            protected override void DrawHover(float z)
            {
                if (Selected)
                {
                    DrawPushed(z);
                }
                else
                {
                    drawTabButton(hoverColor, z);
                }
            }

            private void drawTabButton(Colour cour, float z)
            {
                // Text is centred in the inner rectangle, so the size the builders give the button
                // decides where the caption lands.
                Font.DrawText(Text, UnclippedInnerRect, z, HorizontalTextFormat.CENTRE, new ColourRect(cour));
            }
        }

        #endregion

        #region Caption
        /// <summary>
        /// Getters matching PropertyGetter, one per table column. index is the row number (0 for
        /// the overall row) and player is that row's data. Statistic getters return a placeholder
        /// resource when nothing has been recorded, and rating getters use shared format resources.
        /// </summary>
        private static class PlayerColumns
        {
            public static string GetTotalPoints(int index, PlayerData player)
            {
                // Points, assists, steals, blocks, rebounds and turnovers all go through
                // getValueOrEmpty, so a zero shows the placeholder instead of 0.
                return getValueOrEmpty(player.TotalPoints);
            }
            public static string GetTwoPointShooting(int index, PlayerData player)
            {
                // Gives the made and attempted counts joined by a separator, or a placeholder when
                // there were no attempts.
                return getTotalAndTriedValueOrEmpty(player.TwoPointShotsMade, player.TwoPointShotsTries);
            }
            public static string GetThreePointShooting(int index, PlayerData player)
            {
                // Three-point shooting reads made and attempted counts from Statistics slots 3 and
                // 4; free throws below read slots 5 and 6.
                return getTotalAndTriedValueOrEmpty(player.Statistics[3], player.Statistics[4]);
            }
            public static string GetFreeThrowShooting(int index, PlayerData player)
            {
                return getTotalAndTriedValueOrEmpty(player.Statistics[5], player.Statistics[6]);
            }
            public static string GetAssists(int index, PlayerData player)
            {
                return getValueOrEmpty(player.Assists);
            }
            public static string GetSteals(int index, PlayerData player)
            {
                return getValueOrEmpty(player.Steals);
            }
            public static string GetBlocks(int index, PlayerData player)
            {
                return getValueOrEmpty(player.Blocks);
            }
            public static string GetDefensiveRebounds(int index, PlayerData player)
            {
                return getValueOrEmpty(player.DefensiveRebounds);
            }
            public static string GetOffensiveRebounds(int index, PlayerData player)
            {
                return getValueOrEmpty(player.OffensiveRebounds);
            }
            public static string GetTurnovers(int index, PlayerData player)
            {
                return getValueOrEmpty(player.TurnOvers);
            }
            public static string GetTendex(int index, PlayerData player)
            {
                // Blank for a player whose own Index is 0. Otherwise Tendex is formatted with a
                // format resource in the invariant culture, so the decimal mark does not change
                // with the locale.
                if (player.Index == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return (player.Tendex).ToString(ResourceStrings2.LoadString(-1332390863), CultureInfo.InvariantCulture);
                }
            }
            public static string GetMinutesPlayed(int index, PlayerData player)
            {
                // Statistics slot 16 divided by 60000, so a stored 150000 becomes 2.5. It is
                // computed before the Index check but used only when Index is not 0.
                float mins = player.Statistics[16] / 60000.0f;
                if (player.Index == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format(ResourceStrings2.LoadString(-1332390856), mins.ToString(ResourceStrings2.LoadString(-1332390878), CultureInfo.InvariantCulture));
                }
            }
            public static string GetBaseHeight(int index, PlayerData player)
            {
                // Base height has its own format resource; the other base ratings share a single
                // format.
                return player.BaseHeight.ToString(ResourceStrings2.LoadString(-1332393811));
            }
            public static string GetBaseJump(int index, PlayerData player)
            {
                return player.BaseJump.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseQuickness(int index, PlayerData player)
            {
                return player.BaseQuickness.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseSpeed(int index, PlayerData player)
            {
                return player.BaseSpeed.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBasePower(int index, PlayerData player)
            {
                return player.BasePower.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseStamina(int index, PlayerData player)
            {
                return player.BaseStamina.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseForm(int index, PlayerData player)
            {
                return player.BaseForm.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetConditionText(int index, PlayerData player)
            {
                // Condition, morale and temperament are turned into text by MatchData helpers
                // instead of being formatted here.
                return MatchData.GetConditionString(player.Condition);
            }
            public static string GetExperience(int index, PlayerData player)
            {
                // Experience is cut to an integer before formatting, so 7.9 shows as 7.
                return ((int)(player.Experience)).ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetClutch(int index, PlayerData player)
            {
                // Clutch uses the default ToString with no format resource.
                return player.Clutch.ToString();
            }
            public static string GetMoraleText(int index, PlayerData player)
            {
                return MatchData.GetMoraleString(player.Morale);
            }
            public static string GetTemperamentText(int index, PlayerData player)
            {
                return MatchData.GetTemperamentString(player.Temperament);
            }
            public static string GetBaseThreePointScoring(int index, PlayerData player)
            {
                return player.BaseThreePointScoring.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseTwoPointScoring(int index, PlayerData player)
            {
                return player.BaseTwoPointScoring.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseInsideScoring(int index, PlayerData player)
            {
                return player.BaseInsideScoring.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseDriveScoring(int index, PlayerData player)
            {
                return player.BaseDriveScoring.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseFreeThrowScoring(int index, PlayerData player)
            {
                return player.BaseFreeThrowScoring.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseBallHandling(int index, PlayerData player)
            {
                return player.BaseBallHandling.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBasePassing(int index, PlayerData player)
            {
                return player.BasePassing.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseOffensiveRebounding(int index, PlayerData player)
            {
                return player.BaseOffensiveRebounding.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseMarking(int index, PlayerData player)
            {
                return player.BaseMarking.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseStealing(int index, PlayerData player)
            {
                return player.BaseStealing.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseBlocking(int index, PlayerData player)
            {
                return player.BaseBlocking.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetBaseDefensiveRebounding(int index, PlayerData player)
            {
                return player.BaseDefensiveRebounding.ToString(ResourceStrings2.LoadString(-1332390867));
            }
            public static string GetScoreAttemptText(int index, PlayerData player)
            {
                // The row index is passed into the format together with the localized order, so
                // each row's hyperlink text is built per slot.
                return string.Format(ResourceStrings2.LoadString(-1332390892), index, player.ScoreAttemptOrderLocalizedString);
            }

            public static string GetLeadRoleText(int index, PlayerData player)
            {
                // A pass-only player gets the first lead-role label as it is, without the row
                // index. Other players get label 1 when LeadRole is set and label 0 otherwise,
                // formatted with the row index.
                if (player.ScoreAttemptOrder == ScoreAttemptOrder.PassOnly)
                {
                    return MatchData.LeadRoleStrings[0];
                }
                else
                {
                    int labelIndex = player.LeadRole ? 1 : 0;
                    return string.Format(ResourceStrings2.LoadString(-1332390799), index, MatchData.LeadRoleStrings[labelIndex]);
                }
            }
            public static string GetDefenseIntensityText(int index, PlayerData player)
            {
                return string.Format(ResourceStrings2.LoadString(-1332390806), index, player.DefenseIntensityLocalizedString);
            }
            /// <summary>
            /// For man-to-man defence the text names the marked position from
            /// LongPlayPositionStrings, indexed by MarkingPlayer. For area defence the row falls
            /// into one of two groups. In D23, slots 1 to 3 get string 245 and the rest get 246; in
            /// D32, slots 1 to 2 get 245 and the rest get 246. So MarkingPlayer 3 gives 245 in D23
            /// but 246 in D32.
            /// </summary>
            public static string GetMarkingText(int index, PlayerData player)
            {
                if (!player.Team.IsAreaDefense)
                {
                    return string.Format(ResourceStrings2.LoadString(-1332390841), player.Team.Index, index, MatchData.LongPlayPositionStrings[(player.MarkingPlayer)]);
                }
                if (player.Team.DefenseSystem == DefenseSystemType.D23)
                {
                    if (player.MarkingPlayer >= 1 && player.MarkingPlayer <= 3)
                    {
                        return string.Format(ResourceStrings2.LoadString(-1332390489), player.Team.Index, index, MatchData.MatchLocalizedStrings[245]);
                    }
                    return string.Format(ResourceStrings2.LoadString(-1332390489), player.Team.Index, index, MatchData.MatchLocalizedStrings[246]);
                }
                else if (player.Team.DefenseSystem == DefenseSystemType.D32)
                {
                    if (player.MarkingPlayer >= 1 && player.MarkingPlayer <= 2)
                    {
                        return string.Format(ResourceStrings2.LoadString(-1332390489), player.Team.Index, index, MatchData.MatchLocalizedStrings[245]);
                    }
                    else
                    {
                        return string.Format(ResourceStrings2.LoadString(-1332390489), player.Team.Index, index, MatchData.MatchLocalizedStrings[246]);
                    }
                }

                // Any area defence system other than D23 and D32 returns one fixed resource
                // string.
                return ResourceStrings2.LoadString(-1332390521);
            }

            public static string GetPlayPosition(int index, PlayerData player)
            {
                // An injury overrides the position label. Otherwise rows 0 to 5 get
                // PlayPositionString[index] and rows 6 and above are blank.
                if (player.Injured)
                {
                    return ResourceStrings2.LoadString(-1332390412);
                }
                else
                {
                    if (index < 6)
                    {
                        return MatchData.PlayPositionString[index];
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            public static string GetDisplayName(int index, PlayerData player)
            {
                return player.DisplayName;
            }
            public static string GetPositionText(int index, PlayerData player)
            {
                return player.PositionString;
            }

            /// <summary>
            /// Zero and negative values show the placeholder; 12 shows as "12".
            /// </summary>
            private static string getValueOrEmpty(int value)
            {
                if (value > 0)
                {
                    return value.ToString();
                }
                return ResourceStrings2.LoadString(-1332390404);
            }
            /// <summary>
            /// Tests tried, not total, so 0 made from 4 tried still shows both counts around the
            /// separator.
            /// </summary>
            private static string getTotalAndTriedValueOrEmpty(int total, int tried)
            {
                if (tried > 0)
                {
                    return total.ToString() + ResourceStrings2.LoadString(-1332390428) + tried.ToString();
                }
                return ResourceStrings2.LoadString(-1332390420);
            }
        }

        #endregion

        /// <summary>
        /// Makes sheets 5 to 7 and their buttons visible on both team panes, then disables the
        /// timeout tab and returns both panes to sheet 0. If there is an AI team, it then hides
        /// those three sheets on that team's pane. Needs matchData and the widget tree built by
        /// Initialize.
        /// </summary>
        public void ConfigureTabs()
        {
            MatchTabControl teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[5]).Visible = true;
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[6]).Visible = true;
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Visible = true;

            teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[5]).Visible = true;
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[6]).Visible = true;
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Visible = true;
            teamTabPane.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Visible = true;

            // Runs after the visibility reset, so the timeout button ends up disabled even though
            // it was just made visible.
            DisableTimeoutTab();

            if (matchData.AITeam != null)
            {
                // The AI team's own pane is chosen by IsHome: the home pane when it plays at home,
                // the away pane otherwise.
                if (matchData.AITeam.IsHome)
                {
                    teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
                }
                else
                {
                    teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
                }
                teamTabPane.HideTab(ResourceStrings2.LoadString(-1332390251) + tabNames[5]);
                teamTabPane.HideTab(ResourceStrings2.LoadString(-1332390251) + tabNames[6]);
                teamTabPane.HideTab(ResourceStrings2.LoadString(-1332390251) + tabNames[7]);
            }
        }

        /// <summary>
        /// After this, tab index 0 (the home pane) counts as the last selected top-level tab, and
        /// sheet 0 is the remembered sheet.
        /// </summary>
        public void ClearFlags()
        {
            curTabIndex = 0;
            oldTabControlSelectedIndex = 0;
        }

        /// <summary>
        /// Delegates to logList, so Initialize must have run.
        /// </summary>
        public void ClearLog()
        {
            logList.ClearLog();
        }

        /// <summary>
        /// Builds the whole widget tree once. First comes the root tab control, 12 pixels in from
        /// the left and 25 pixels smaller than the window each way, with its click handler. Then
        /// come the four top-level tabs in the fixed order home, log, away, results. Reordering
        /// these calls changes the tab indices that the click handler and localizedWindowHome
        /// depend on.
        /// </summary>
        public override void Initialize()
        {
            Imageset wbm_UtilImageset = ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784));
            lokImage = wbm_UtilImageset.GetImage(ResourceStrings2.LoadString(-1332386633));
            plusImage = wbm_UtilImageset.GetImage(ResourceStrings2.LoadString(-1332386649));
            tabControl = new TeamTabControl(ResourceStrings2.LoadString(-1332386669));
            tabControl.Initialize();
            tabControl.MetricsMode = MetricsMode.Absolute;
            tabControl.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));
            tabControl.Position = new System.Drawing.PointF(12, 0);
            tabControl.Size = new System.Drawing.SizeF(AbsoluteWidth - 25, AbsoluteHeight - 25);
            tabControl.TabHeight = 35;
            tabControl.TabTextPadding = 0;
            // Runs on every click on the root control, for the three panes that hold sheets. It
            // remembers the sheet in view, records which team the pane shows, and, when the pane
            // has changed, reopens the remembered sheet there if its button exists and is visible,
            // or sheet 0 otherwise.
            tabControl.MouseClicked += new MouseEventHandler((sender, e) =>
            {
                TeamTabControl thisTabControl = sender as TeamTabControl;
                // Index 3 is the results tab, a GuiSheet rather than a MatchTabControl, so it is
                // excluded before the cast.
                if (thisTabControl != null && thisTabControl.SelectedTabIndex < 3)
                {
                    MatchTabControl thisTabPane = (MatchTabControl)thisTabControl.GetTabContentsAtIndex(thisTabControl.SelectedTabIndex);
                    if (thisTabPane != null)
                    {
                        // The remembered sheet is updated only by a click inside the pane already
                        // shown. On the first click after a switch, the earlier value is kept.
                        if (oldTabControlSelectedIndex == thisTabControl.SelectedTabIndex)
                        {
                            curTabIndex = thisTabPane.GetTabContentsAtIndex(thisTabPane.SelectedTabIndex).ID;
                        }
                        string paneName = thisTabPane.Name;
                        // The log pane matches neither name, so TabSelectedTeamIndex keeps its
                        // last value while the log pane is shown.
                        if (paneName == ResourceStrings2.LoadString(-1332390237))
                        {
                            matchData.TabSelectedTeamIndex = matchData.HomeTeam.Index;
                        }
                        else if (paneName == ResourceStrings2.LoadString(-1332390262))
                        {
                            matchData.TabSelectedTeamIndex = matchData.AwayTeam.Index;
                        }
                    }
                    if (oldTabControlSelectedIndex != thisTabControl.SelectedTabIndex)
                    {
                        // Example: after viewing sheet 6 on the home pane, switching to the log
                        // pane finds no button for ID 6 there and opens sheet 0, which also resets
                        // the memory to 0. Switching to the away pane instead reopens sheet 6 if
                        // its button is visible.
                        if (thisTabPane.FindTabButtonOrNull(curTabIndex) != null &&
                            thisTabPane.FindTabButtonOrNull(curTabIndex).Visible)
                        {
                            thisTabPane.SelectTab(curTabIndex);

                            // Recorded only after a sheet is chosen, so the next click on this
                            // pane counts as a click inside it.
                            oldTabControlSelectedIndex = thisTabControl.SelectedTabIndex;
                        }
                        else
                        {
                            curTabIndex = 0;
                            thisTabPane.SelectTab(curTabIndex);
                            oldTabControlSelectedIndex = thisTabControl.SelectedTabIndex;
                        }

                    }
                }
            });
            AddChild(tabControl);
            // The top-level buttons sit at x 37 for home, 241 for log, 446 for away and 650 for
            // results.
            buildTeamTabContent(tabControl, ResourceStrings2.LoadString(-1332390237), true, new System.Drawing.PointF(37.0f, 0));
            buildClipboardLogs(tabControl);
            buildTeamTabContent(tabControl, ResourceStrings2.LoadString(-1332390262), false, new System.Drawing.PointF(446.0f, 0));
            buildResultTabContent(tabControl);
        }

        /// <summary>
        /// Builds one team pane. It adds a MatchTabControl to the root, adds eight sheets in
        /// reverse tabNames order, places their buttons, and styles the pane's own image button on
        /// the root strip. It then fills each sheet and finally sets sheet IDs equal to their
        /// tabNames index. Tables on sheets 0 to 4 hold 12 rows; those on sheets 5 and 6 hold 5.
        /// </summary>
        private void buildTeamTabContent(TeamTabControl parentControl, string name, bool isHome, System.Drawing.PointF ctrlPos)
        {
            MatchTabControl tabContent = new MatchTabControl(name);
            tabContent.MetricsMode = MetricsMode.Absolute;
            tabContent.Position = new System.Drawing.PointF(0, 0);
            // The height excludes the root tab strip so the pane fits below it.
            tabContent.Size = new System.Drawing.SizeF(parentControl.Width, parentControl.Height - parentControl.TabHeight);
            tabContent.TabHeight = 29;
            tabContent.TabTextPadding = 0;
            tabContent.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            tabContent.Initialize();
            tabContent.Text = name;
            // Mouse clicks on the pane only write a verbose log message.
            tabContent.MouseClicked += new MouseEventHandler(noticefulClick);
            parentControl.AddTab(tabContent);

            // Sheets are added from tabNames[7] down to tabNames[0].
            for (int i = 0; i < 8; i++)
            {
                GuiSheet sheet = new GuiSheet(ResourceStrings2.LoadString(-1332384851), ResourceStrings2.LoadString(-1332390251) + tabNames[7 - i]);
                sheet.MetricsMode = MetricsMode.Absolute;
                sheet.Position = new System.Drawing.PointF(0, 10);
                // The sheet height leaves room for both tab strips and the 10-pixel top offset.
                sheet.Size = new System.Drawing.SizeF(parentControl.Width, parentControl.Height - parentControl.TabHeight - tabContent.TabHeight - 10);
                sheet.Text = tabNames[7 - i];
                tabContent.AddTab(sheet);

                TeamTabButton tabButton = (TeamTabButton)tabContent.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7 - i]);
                tabButton.MetricsMode = MetricsMode.Absolute;
                // Button x is 15 + 119 times the tabNames index, so tabNames[0] sits at 15 and
                // tabNames[7] at 848. Buttons are 136 wide, so neighbouring buttons overlap by 17
                // pixels.
                tabButton.Position = new System.Drawing.PointF(15 + 119 * (7 - i), 6);
                tabButton.Size = new System.Drawing.SizeF(136, 21);
            }
            tabContent.SeletTabAtIndex(7);

            // The root created this pane's button as an ImageTabButton. Here it is repositioned,
            // given images and colours, and sized to its normal image.
            ImageTabButton ctrlBox = (ImageTabButton)parentControl.FindTabButtonByName(name);
            ctrlBox.MetricsMode = MetricsMode.Absolute;
            ctrlBox.Position = ctrlPos;
            ctrlBox.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));
            ctrlBox.SetNormalImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384799)));
            ctrlBox.SetPushedImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384816)));
            ctrlBox.NormalTextColor = new Colour(0f, 0f, 0f, 1f);
            ctrlBox.PushedTextColor = new Colour(0f, 0f, 0f, 1f);
            ctrlBox.HoverTextColor = new Colour(1f, 1f, 1f, 1f);
            ctrlBox.Size = ctrlBox.GetNormalImage().Size;

            // Each sheet's content is offset 17 pixels to the left. Sheet 7 receives only the
            // timeout widgets and no table.
            buildMatchPlayerList(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]), isHome, 12, true, new System.Drawing.PointF(-17.0f, 0));
            buildUtilStrategyPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]), isHome, 12, true, new System.Drawing.PointF(-17.0f, 0));
            buildAthleticStrategyPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]), isHome, 12, true, new System.Drawing.PointF(-17.0f, 0));
            buildUtilMindPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]), isHome, 12, true, new System.Drawing.PointF(-17.0f, 0));
            buildAthleticPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]), isHome, 12, true, new System.Drawing.PointF(-17.0f, 0));
            buildMentalStrategyPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]), isHome, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildStrategyPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]), isHome, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildTimeoutPage(tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]), isHome, new System.Drawing.PointF(-17.0f, 0));

            // IDs equal the tabNames indices; curTabIndex, FindTabButtonOrNull and the click
            // handler all depend on this.
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).ID = 0;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).ID = 1;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).ID = 2;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).ID = 3;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).ID = 4;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]).ID = 5;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]).ID = 6;
            tabContent.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).ID = 7;
        }

        /// <summary>
        /// Click handler for team panes; it only writes a verbose log line.
        /// </summary>
        private void noticefulClick(object sender, MouseEventArgs e)
        {
            LogManager.Verbose(ResourceStrings2.LoadString(-1332384934));
        }

        /// <summary>
        /// Builds the log pane with five sheets that mirror sheets 0 to 4 of a team pane. Each
        /// sheet holds a home table at y 0 with headers and an away table at y 126 without headers,
        /// both with five rows. Because both tables share a sheet, their widget names differ only
        /// by the home or away suffix.
        /// </summary>
        private void buildClipboardLogs(TeamTabControl parent)
        {
            MatchTabControl tabLog = new MatchTabControl(ResourceStrings2.LoadString(-1332391052));
            tabLog.MetricsMode = MetricsMode.Absolute;
            tabLog.Position = new System.Drawing.PointF(0, 0);
            tabLog.Size = new System.Drawing.SizeF(parent.Width, parent.Height - parent.TabHeight);
            tabLog.TabHeight = 29;
            tabLog.TabTextPadding = 0;
            tabLog.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            tabLog.Initialize();
            parent.AddTab(tabLog);

            for (int i = 0; i < 5; i++)
            {
                GuiSheet sheet = new GuiSheet(ResourceStrings2.LoadString(-1332384851), ResourceStrings2.LoadString(-1332390251) + tabNames[4 - i]);
                sheet.MetricsMode = MetricsMode.Absolute;
                sheet.Position = new System.Drawing.PointF(0, 10);
                sheet.Size = new System.Drawing.SizeF(parent.Width, parent.Height - parent.TabHeight - tabLog.TabHeight - 10);
                sheet.Text = tabNames[4 - i];
                tabLog.AddTab(sheet);

                TeamTabButton tabButton = (TeamTabButton)tabLog.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[4 - i]);
                tabButton.MetricsMode = MetricsMode.Absolute;
                // Same spacing rule as the team pane, applied to five buttons: x runs from 15 to
                // 491.
                tabButton.Position = new System.Drawing.PointF(15 + 119 * (4 - i), 6);
                tabButton.Size = new System.Drawing.SizeF(136, 21);
            }
            tabLog.SeletTabAtIndex(4);

            ImageTabButton ctrlBox = (ImageTabButton)parent.FindTabButtonByName(ResourceStrings2.LoadString(-1332391052));
            ctrlBox.MetricsMode = MetricsMode.Absolute;
            ctrlBox.Position = new System.Drawing.PointF(241, 0);
            ctrlBox.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));
            ctrlBox.SetNormalImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384799)));
            ctrlBox.SetPushedImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384816)));
            ctrlBox.NormalTextColor = Colour.WhiteColour;
            ctrlBox.PushedTextColor = Colour.WhiteColour;
            ctrlBox.HoverTextColor = Colour.BlackColour;
            ctrlBox.SetTint(new ColourRect(Colour.WhiteColour));
            ctrlBox.Size = ctrlBox.GetNormalImage().Size;

            // The home tables carry headers. The away tables below pass false, so no header
            // widgets exist for them, which is why localizedMindTabHome stops early for the away
            // side of the log.
            buildMatchPlayerList(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]), true, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildUtilStrategyPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]), true, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildAthleticStrategyPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]), true, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildUtilMindPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]), true, 5, true, new System.Drawing.PointF(-17.0f, 0));
            buildAthleticPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]), true, 5, true, new System.Drawing.PointF(-17.0f, 0));

            // IDs are set before the away tables are added; they apply to the sheets, not to the
            // tables.
            tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).ID = 0;
            tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).ID = 1;
            tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).ID = 2;
            tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).ID = 3;
            tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).ID = 4;

            // With 18-pixel rows, the home table's overall row starts at 108, so an offset of 126
            // starts the away table just below it.
            buildMatchPlayerList(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]), false, 5, false, new System.Drawing.PointF(-17.0f, 126));
            buildUtilStrategyPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]), false, 5, false, new System.Drawing.PointF(-17.0f, 126));
            buildAthleticStrategyPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]), false, 5, false, new System.Drawing.PointF(-17.0f, 126));
            buildUtilMindPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]), false, 5, false, new System.Drawing.PointF(-17.0f, 126));
            buildAthleticPage(tabLog.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]), false, 5, false, new System.Drawing.PointF(-17.0f, 126));
        }

        /// <summary>
        /// Builds the results tab: a plain sheet the size of the root control, its image button at
        /// x 650, and the match log list 29 pixels from the top with three columns followed by
        /// template rows. logList is assigned here.
        /// </summary>
        private void buildResultTabContent(TeamTabControl parentControl)
        {
            GuiSheet tabContent = new GuiSheet(ResourceStrings2.LoadString(-1332384851), ResourceStrings2.LoadString(-1332384830));
            tabContent.MetricsMode = MetricsMode.Absolute;
            tabContent.Text = ResourceStrings2.LoadString(-1332384975);
            tabContent.Position = new System.Drawing.PointF(0, 0);
            tabContent.Size = parentControl.Size;
            parentControl.AddTab(tabContent);

            ImageTabButton ctrlBox = (ImageTabButton)parentControl.FindTabButtonByName(ResourceStrings2.LoadString(-1332384830));
            ctrlBox.MetricsMode = MetricsMode.Absolute;
            ctrlBox.Position = new System.Drawing.PointF(650, 0);
            ctrlBox.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));
            ctrlBox.SetNormalImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384965)));
            ctrlBox.SetPushedImage(ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332384784)).GetImage(ResourceStrings2.LoadString(-1332384980)));
            ctrlBox.NormalTextColor = Colour.WhiteColour;
            ctrlBox.PushedTextColor = Colour.WhiteColour;
            ctrlBox.HoverTextColor = Colour.BlackColour;
            ctrlBox.SetTint(new ColourRect(Colour.WhiteColour));
            ctrlBox.Size = ctrlBox.GetNormalImage().Size;

            System.Drawing.PointF vec = new System.Drawing.PointF(0, 29);
            logList = new WBMMatchLogList(ResourceStrings2.LoadString(-1332385021));
            logList.MetricsMode = MetricsMode.Absolute;
            logList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            logList.Position = vec;
            logList.Size = parentControl.Size;
            logList.Initialize();
            // Columns are anchored at 80 (centred), 180 and 280. SetLocalizedCaptions later sets
            // the text of three named children of logList.
            logList.AddColumn(80.0f, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332384908));
            logList.AddColumn(180.0f, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332384925));
            logList.AddColumn(280.0f, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332384916));

            logList.AddTemplateRows();
            tabContent.AddChild(logList);
        }

        /// <summary>
        /// Adds the statistics table: play position, name and position text, then points, shooting,
        /// assists, steals, blocks, rebounds, turnovers, Tendex and minutes. It is the only table
        /// built with DisplayOverallPlayer set, so the overall row appears only on this sheet.
        /// </summary>
        private void buildMatchPlayerList(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            // The suffix keeps home and away widget names apart when both tables sit on one log
            // sheet.
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332385501) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayOverallPlayer = true;
            playerList.DisplayHeader = displayHeader;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = parentWindow.Size;

            // The first column has no caption, so no header widget is made for it even when
            // headers are on.
            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(299, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            playerList.AddColumn(360, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386569), PlayerColumns.GetTotalPoints);
            playerList.AddColumn(419, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386591), PlayerColumns.GetTwoPointShooting);
            playerList.AddColumn(488, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386584), PlayerColumns.GetThreePointShooting);
            playerList.AddColumn(557, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386605), PlayerColumns.GetFreeThrowShooting);
            playerList.AddColumn(616, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386598), PlayerColumns.GetAssists);
            playerList.AddColumn(665, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386620), PlayerColumns.GetSteals);
            playerList.AddColumn(714, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386610), PlayerColumns.GetBlocks);
            playerList.AddColumn(764, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386760), PlayerColumns.GetDefensiveRebounds);
            playerList.AddColumn(813, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386782), PlayerColumns.GetOffensiveRebounds);
            playerList.AddColumn(862, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386772), PlayerColumns.GetTurnovers);
            playerList.AddColumn(921, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386794), PlayerColumns.GetTendex);
            playerList.AddColumn(986, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386816), PlayerColumns.GetMinutesPlayed);

            parentWindow.AddChild(playerList);
        }

        /// <summary>
        /// Table of base physical ratings and condition, with no overall row.
        /// </summary>
        private void buildUtilStrategyPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332385131) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayOverallPlayer = false;
            playerList.DisplayHeader = displayHeader;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = parentWindow.Size;

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            playerList.AddColumn(397, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386806), PlayerColumns.GetBaseHeight);
            playerList.AddColumn(475, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386700), PlayerColumns.GetBaseJump);
            playerList.AddColumn(552, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386690), PlayerColumns.GetBaseQuickness);
            playerList.AddColumn(630, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386712), PlayerColumns.GetBaseSpeed);
            playerList.AddColumn(707, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386734), PlayerColumns.GetBasePower);
            playerList.AddColumn(784, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386724), PlayerColumns.GetBaseStamina);
            playerList.AddColumn(849, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386746), PlayerColumns.GetBaseForm);
            playerList.AddColumn(936, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386384), PlayerColumns.GetConditionText);

            parentWindow.AddChild(playerList);
        }

        /// <summary>
        /// Table of experience, temperament and morale, followed by a cohesion star widget and two
        /// label/value pairs. All are placed relative to position.Y, so the log pane's away copy
        /// sits 126 pixels lower.
        /// </summary>
        private void buildAthleticStrategyPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332385295) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayOverallPlayer = false;
            playerList.DisplayHeader = displayHeader;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = parentWindow.Size;

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            playerList.AddColumn(411, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386400), PlayerColumns.GetExperience);
            playerList.AddColumn(508, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386390), PlayerColumns.GetTemperamentText);
            playerList.AddColumn(624, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386404), PlayerColumns.GetMoraleText);

            parentWindow.AddChild(playerList);

            // UpdateBindings later sets the Level of this widget from the team's cohesion.
            WBMStars stars = new WBMStars(ResourceStrings2.LoadString(-1332385698) + playerNamesString);
            stars.MetricsMode = MetricsMode.Absolute;
            stars.Position = new System.Drawing.PointF(710, 34 + position.Y);
            stars.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            stars.Size = new System.Drawing.SizeF(260, stars.StarsHeight);
            stars.Initialize();
            stars.Caption.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            parentWindow.AddChild(stars);

            //roundPlayed
            WBMHyperLink roundPlayedLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332385355) + playerNamesString);
            roundPlayedLabel.MetricsMode = MetricsMode.Absolute;
            // Labels are right-aligned ending at x 890, and their values are placed at x 896.
            roundPlayedLabel.HorizontalPosition = 890;
            roundPlayedLabel.VerticalPosition = 55 + position.Y;
            roundPlayedLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            roundPlayedLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            roundPlayedLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(roundPlayedLabel);

            WBMHyperLink roundPlayedText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386421) + playerNamesString);
            roundPlayedText.MetricsMode = MetricsMode.Absolute;
            roundPlayedText.HorizontalPosition = 896;
            roundPlayedText.VerticalPosition = 55 + position.Y;
            roundPlayedText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            roundPlayedText.NormalTextColor = Colour.BlackColour;
            parentWindow.AddChild(roundPlayedText);

            //roundContinue
            WBMHyperLink roundContinueLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332385392) + playerNamesString);
            roundContinueLabel.MetricsMode = MetricsMode.Absolute;
            roundContinueLabel.HorizontalPosition = 890;
            roundContinueLabel.VerticalPosition = 73 + position.Y;
            roundContinueLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            roundContinueLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            roundContinueLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(roundContinueLabel);

            WBMHyperLink roundContinueText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386323) + playerNamesString);
            roundContinueText.MetricsMode = MetricsMode.Absolute;
            roundContinueText.HorizontalPosition = 896;
            roundContinueText.VerticalPosition = 73 + position.Y;
            roundContinueText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            roundContinueText.NormalTextColor = Colour.BlackColour;
            parentWindow.AddChild(roundContinueText);
        }

        /// <summary>
        /// Table of base scoring and skill ratings, with the same column layout rules as the other
        /// plain tables.
        /// </summary>
        private void buildUtilMindPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332385250) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayHeader = displayHeader;
            playerList.DisplayOverallPlayer = false;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = parentWindow.Size;

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            playerList.AddColumn(410, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386511), PlayerColumns.GetBaseThreePointScoring);
            playerList.AddColumn(487, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386501), PlayerColumns.GetBaseTwoPointScoring);
            playerList.AddColumn(563, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386523), PlayerColumns.GetBaseInsideScoring);
            playerList.AddColumn(640, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386513), PlayerColumns.GetBaseDriveScoring);
            playerList.AddColumn(716, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386605), PlayerColumns.GetBaseFreeThrowScoring);
            playerList.AddColumn(793, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386535), PlayerColumns.GetBaseBallHandling);
            playerList.AddColumn(869, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386560), PlayerColumns.GetBasePassing);
            playerList.AddColumn(946, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386782), PlayerColumns.GetBaseOffensiveRebounding);

            parentWindow.AddChild(playerList);
        }

        /// <summary>
        /// Table of base defensive ratings.
        /// </summary>
        private void buildAthleticPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332383994) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayHeader = displayHeader;
            playerList.DisplayOverallPlayer = false;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = parentWindow.Size;

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            playerList.AddColumn(410, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386550), PlayerColumns.GetBaseMarking);
            playerList.AddColumn(487, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386620), PlayerColumns.GetBaseStealing);
            playerList.AddColumn(564, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386610), PlayerColumns.GetBaseBlocking);
            playerList.AddColumn(640, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386444), PlayerColumns.GetBaseDefensiveRebounding);

            parentWindow.AddChild(playerList);
        }

        /// <summary>
        /// Builds the editable-orders sheet: a five-row table whose score-attempt and lead-role
        /// columns are hyperlinks, plus three label/value pairs below it. The row hyperlinks open
        /// the team menu through onClickHomeHyperlink or onClickAwayHyperlink, and two of the value
        /// links open onClickHyperlinkOffense.
        /// </summary>
        private void buildMentalStrategyPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332384240) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayHeader = displayHeader;
            playerList.DisplayOverallPlayer = false;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            // The height covers the header and the player rows only: position.Y + 18 × (1 + 5) =
            // 108 when position.Y is 0.
            playerList.Size = new System.Drawing.SizeF(parentWindow.Size.Width, position.Y + playerList.RowHeight * (1 + playerList.NumberOfPlayers));

            // The handler is chosen by side, so a menu choice later writes to team 0 or team 1.
            GuiEventHandler hyperlickClicked = null;
            if (isHome)
            {
                hyperlickClicked = new GuiEventHandler(onClickHomeHyperlink);
            }
            else
            {
                hyperlickClicked = new GuiEventHandler(onClickAwayHyperlink);
            }

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);
            // The link columns come after NumberOfPlayers, RowHeight, Font and Position are set,
            // because their row widgets are created immediately.
            playerList.AddLinkColumn(419, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386434), PlayerColumns.GetScoreAttemptText, hyperlickClicked);
            playerList.AddLinkColumn(538, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386478), PlayerColumns.GetLeadRoleText, hyperlickClicked);

            parentWindow.AddChild(playerList);

            //Lifting
            WBMHyperLink liftingLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332383823) + playerNamesString);
            liftingLabel.MetricsMode = MetricsMode.Absolute;
            liftingLabel.HorizontalPosition = 512;
            // Offsets 145, 163 and 181 are 18 apart, matching the row height.
            liftingLabel.VerticalPosition = 145 + position.Y;
            liftingLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            liftingLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            liftingLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(liftingLabel);

            WBMHyperLink liftingText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386494) + playerNamesString);
            liftingText.MetricsMode = MetricsMode.Absolute;
            liftingText.HorizontalPosition = 519;
            liftingText.VerticalPosition = 145 + position.Y;
            liftingText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            liftingText.NormalTextColor = Helper.ColourFromOle(0xFF);
            liftingText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            liftingText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(liftingText);

            //DocourseRole
            WBMHyperLink docourseRoleLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332383831) + playerNamesString);
            docourseRoleLabel.MetricsMode = MetricsMode.Absolute;
            docourseRoleLabel.HorizontalPosition = 512;
            docourseRoleLabel.VerticalPosition = 163 + position.Y;
            docourseRoleLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            docourseRoleLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            docourseRoleLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(docourseRoleLabel);

            WBMHyperLink docourseRoleText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386143) + playerNamesString);
            docourseRoleText.MetricsMode = MetricsMode.Absolute;
            docourseRoleText.HorizontalPosition = 519;
            docourseRoleText.VerticalPosition = 163 + position.Y;
            docourseRoleText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            docourseRoleText.NormalTextColor = Helper.ColourFromOle(0xFF);
            docourseRoleText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            docourseRoleText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(docourseRoleText);

            //AgilityDefense
            WBMHyperLink agilityDefenseLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332383844) + playerNamesString);
            agilityDefenseLabel.MetricsMode = MetricsMode.Absolute;
            agilityDefenseLabel.HorizontalPosition = 512;
            agilityDefenseLabel.VerticalPosition = 181 + position.Y;
            agilityDefenseLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            agilityDefenseLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            agilityDefenseLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(agilityDefenseLabel);

            WBMHyperLink agilityDefenseText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386149) + playerNamesString);
            agilityDefenseText.MetricsMode = MetricsMode.Absolute;
            agilityDefenseText.HorizontalPosition = 519;
            agilityDefenseText.VerticalPosition = 181 + position.Y;
            agilityDefenseText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            // The third value gets no click handler, unlike the two above it.
            agilityDefenseText.NormalTextColor = Helper.ColourFromOle(0X000000);
            agilityDefenseText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(agilityDefenseText);
        }

        /// <summary>
        /// Builds sheet 6: a five-row table with defence intensity and marking as hyperlink
        /// columns, plus two value links that open onClickHyperlinkOffense.
        /// </summary>
        private void buildStrategyPage(Window parentWindow, bool isHome, int numplayers, bool displayHeader, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            MatchPlayerList playerList = new MatchPlayerList(ResourceStrings2.LoadString(-1332383756) + playerNamesString);
            playerList.MetricsMode = MetricsMode.Absolute;
            playerList.RowHeight = 18.0f;
            playerList.NumberOfPlayers = numplayers;
            playerList.DisplayHeader = displayHeader;
            playerList.DisplayOverallPlayer = false;
            playerList.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerList.Position = position;
            playerList.Size = new System.Drawing.SizeF(parentWindow.Size.Width, position.Y + playerList.RowHeight * (1 + playerList.NumberOfPlayers));

            playerList.AddColumn(41, HorizontalAlignment.Centre, string.Empty, PlayerColumns.GetPlayPosition);
            playerList.AddColumn(66, HorizontalAlignment.Left, ResourceStrings2.LoadString(-1332386688), PlayerColumns.GetDisplayName);
            playerList.AddColumn(324, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386675), PlayerColumns.GetPositionText);

            GuiEventHandler hyperlickClicked = null;
            if (isHome)
            {
                hyperlickClicked = new GuiEventHandler(onClickHomeHyperlink);
            }
            else
            {
                hyperlickClicked = new GuiEventHandler(onClickAwayHyperlink);
            }

            // Added after the three plain columns, so the link cells are drawn in the last two
            // positions of the row.
            playerList.AddLinkColumn(428, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386058), PlayerColumns.GetDefenseIntensityText, hyperlickClicked);
            playerList.AddLinkColumn(519, HorizontalAlignment.Centre, ResourceStrings2.LoadString(-1332386074), PlayerColumns.GetMarkingText, hyperlickClicked);

            parentWindow.AddChild(playerList);

            // The labels below use the same 145 and 163 offsets and 512/519 columns as the sheet 5
            // labels.
            WBMHyperLink offensePaceLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332383984) + playerNamesString);
            offensePaceLabel.MetricsMode = MetricsMode.Absolute;
            offensePaceLabel.HorizontalPosition = 512;
            offensePaceLabel.VerticalPosition = 145 + position.Y;
            offensePaceLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            offensePaceLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            offensePaceLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(offensePaceLabel);

            WBMHyperLink offensePaceText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386086) + playerNamesString);
            offensePaceText.MetricsMode = MetricsMode.Absolute;
            offensePaceText.HorizontalPosition = 519;
            offensePaceText.VerticalPosition = 145 + position.Y;
            offensePaceText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            offensePaceText.NormalTextColor = Helper.ColourFromOle(0xFF);
            offensePaceText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            offensePaceText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(offensePaceText);

            WBMHyperLink afterShotLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332383942) + playerNamesString);
            afterShotLabel.MetricsMode = MetricsMode.Absolute;
            afterShotLabel.HorizontalPosition = 512;
            afterShotLabel.VerticalPosition = 163 + position.Y;
            afterShotLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            afterShotLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            afterShotLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(afterShotLabel);

            WBMHyperLink afterShotText = new WBMHyperLink(ResourceStrings2.LoadString(-1332386249) + playerNamesString);
            afterShotText.MetricsMode = MetricsMode.Absolute;
            afterShotText.HorizontalPosition = 519;
            afterShotText.VerticalPosition = 163 + position.Y;
            afterShotText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            afterShotText.NormalTextColor = Helper.ColourFromOle(0xFF);
            afterShotText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            afterShotText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(afterShotText);
        }

        /// <summary>
        /// Builds the timeout sheet at fixed absolute coordinates. It holds label/value pairs for
        /// the timeout choice, the display leader's name, position and scoring order, a best-of
        /// choice and the opponent's defence. setTimeoutBegin toggles which of these are visible,
        /// and bindHomeHyperlinks fills in their text.
        /// </summary>
        private void buildTimeoutPage(Window parentWindow, bool isHome, System.Drawing.PointF position)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);

            WBMHyperLink timeOut = new WBMHyperLink(ResourceStrings2.LoadString(-1332385604) + playerNamesString);
            timeOut.MetricsMode = MetricsMode.Absolute;
            timeOut.HorizontalPosition = 512;
            timeOut.VerticalPosition = 0;
            timeOut.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            timeOut.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            timeOut.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(timeOut);

            // Clicking opens a menu through onClickHyperlinkOffense; setTimeoutBegin overwrites
            // this link's text with the chosen option.
            WBMHyperLink timeOutText = new WBMHyperLink(ResourceStrings2.LoadString(-1332384537) + playerNamesString);
            timeOutText.MetricsMode = MetricsMode.Absolute;
            timeOutText.HorizontalPosition = 520;
            timeOutText.VerticalPosition = 0;
            timeOutText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            timeOutText.NormalTextColor = Helper.ColourFromOle(0xFF);
            timeOutText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            timeOutText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(timeOutText);

            WBMHyperLink OverallBodyTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332385640) + playerNamesString);
            OverallBodyTextLabel.MetricsMode = MetricsMode.Absolute;
            OverallBodyTextLabel.HorizontalPosition = 375;
            OverallBodyTextLabel.VerticalPosition = 80;
            OverallBodyTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallBodyTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            OverallBodyTextLabel.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(OverallBodyTextLabel);

            // Filled with the display leader's name by bindHomeHyperlinks, and clickable.
            WBMHyperLink OverallPlayerNameTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332384765) + playerNamesString);
            OverallPlayerNameTextLabel.MetricsMode = MetricsMode.Absolute;
            OverallPlayerNameTextLabel.HorizontalPosition = 375;
            OverallPlayerNameTextLabel.VerticalPosition = 100;
            OverallPlayerNameTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallPlayerNameTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF);
            OverallPlayerNameTextLabel.HorizontalAlignment = HorizontalAlignment.Left;
            OverallPlayerNameTextLabel.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            parentWindow.AddChild(OverallPlayerNameTextLabel);

            // bindHomeHyperlinks writes the leader's PlayPosition here.
            WBMHyperLink OverallPositionT = new WBMHyperLink(ResourceStrings2.LoadString(-1332384679) + playerNamesString);
            OverallPositionT.MetricsMode = MetricsMode.Absolute;
            OverallPositionT.HorizontalPosition = 325;
            OverallPositionT.VerticalPosition = 100;
            OverallPositionT.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallPositionT.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            OverallPositionT.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(OverallPositionT);

            // bindHomeHyperlinks writes the leader's PositionString here.
            WBMHyperLink OverallPositionTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332384694) + playerNamesString);
            OverallPositionTextLabel.MetricsMode = MetricsMode.Absolute;
            OverallPositionTextLabel.HorizontalPosition = 555;
            OverallPositionTextLabel.VerticalPosition = 100;
            OverallPositionTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallPositionTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            OverallPositionTextLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(OverallPositionTextLabel);

            // Shows the leader's localized score-attempt order, and is clickable.
            WBMHyperLink OverallScoringTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332384350) + playerNamesString);
            OverallScoringTextLabel.MetricsMode = MetricsMode.Absolute;
            OverallScoringTextLabel.HorizontalPosition = 695;
            OverallScoringTextLabel.VerticalPosition = 100;
            OverallScoringTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallScoringTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF);
            OverallScoringTextLabel.HorizontalAlignment = HorizontalAlignment.Right;
            OverallScoringTextLabel.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            parentWindow.AddChild(OverallScoringTextLabel);

            WBMHyperLink OverallNameTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332385550) + playerNamesString);
            OverallNameTextLabel.MetricsMode = MetricsMode.Absolute;
            OverallNameTextLabel.HorizontalPosition = 555;
            OverallNameTextLabel.VerticalPosition = 80;
            OverallNameTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallNameTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            OverallNameTextLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(OverallNameTextLabel);

            WBMHyperLink OverallNameT = new WBMHyperLink(ResourceStrings2.LoadString(-1332385555) + playerNamesString);
            OverallNameT.MetricsMode = MetricsMode.Absolute;
            OverallNameT.HorizontalPosition = 695;
            OverallNameT.VerticalPosition = 80;
            OverallNameT.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            OverallNameT.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            OverallNameT.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(OverallNameT);

            //best of
            WBMHyperLink bestOfTextLabel = new WBMHyperLink(ResourceStrings2.LoadString(-1332385586) + playerNamesString);
            bestOfTextLabel.MetricsMode = MetricsMode.Absolute;
            bestOfTextLabel.HorizontalPosition = 512;
            bestOfTextLabel.VerticalPosition = 150;
            bestOfTextLabel.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            bestOfTextLabel.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            bestOfTextLabel.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(bestOfTextLabel);

            // bindHomeHyperlinks formats the team's offense pace into this link.
            WBMHyperLink bestOfPosText = new WBMHyperLink(ResourceStrings2.LoadString(-1332391068) + playerNamesString);
            bestOfPosText.MetricsMode = MetricsMode.Absolute;
            bestOfPosText.HorizontalPosition = 520;
            bestOfPosText.VerticalPosition = 150;
            bestOfPosText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            bestOfPosText.NormalTextColor = Helper.ColourFromOle(0xFF);
            bestOfPosText.HorizontalAlignment = HorizontalAlignment.Left;
            bestOfPosText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            parentWindow.AddChild(bestOfPosText);

            WBMHyperLink playerName = new WBMHyperLink(ResourceStrings2.LoadString(-1332385772) + playerNamesString);
            playerName.MetricsMode = MetricsMode.Absolute;
            playerName.HorizontalPosition = 512;
            playerName.VerticalPosition = 170;
            playerName.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerName.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            playerName.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(playerName);

            // bindHomeHyperlinks formats the team's after-attempt order into this link.
            WBMHyperLink playerNameText = new WBMHyperLink(ResourceStrings2.LoadString(-1332384602) + playerNamesString);
            playerNameText.MetricsMode = MetricsMode.Absolute;
            playerNameText.HorizontalPosition = 520;
            playerNameText.VerticalPosition = 170;
            playerNameText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            playerNameText.NormalTextColor = Helper.ColourFromOle(0xFF);
            playerNameText.HorizontalAlignment = HorizontalAlignment.Left;
            playerNameText.Clicked += new GuiEventHandler(onClickHyperlinkOffense);
            parentWindow.AddChild(playerNameText);

            WBMHyperLink scoreAttText = new WBMHyperLink(ResourceStrings2.LoadString(-1332385671) + playerNamesString);
            scoreAttText.MetricsMode = MetricsMode.Absolute;
            scoreAttText.HorizontalPosition = 512;
            scoreAttText.VerticalPosition = 190;
            scoreAttText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            scoreAttText.NormalTextColor = Helper.ColourFromOle(0xFF0000);
            scoreAttText.HorizontalAlignment = HorizontalAlignment.Right;
            parentWindow.AddChild(scoreAttText);

            // bindHomeHyperlinks shows the opponent's defence system here; the link has no click
            // handler.
            WBMHyperLink scoreAttParamText = new WBMHyperLink(ResourceStrings2.LoadString(-1332384707) + playerNamesString);
            scoreAttParamText.MetricsMode = MetricsMode.Absolute;
            scoreAttParamText.HorizontalPosition = 520;
            scoreAttParamText.VerticalPosition = 190;
            scoreAttParamText.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332390767));
            scoreAttParamText.NormalTextColor = Helper.ColourFromOle(0x000000);
            scoreAttParamText.HorizontalAlignment = HorizontalAlignment.Left;
            parentWindow.AddChild(scoreAttParamText);
        }

        /// <summary>
        /// Returns the key of the first Regions entry, in dictionary enumeration order, whose
        /// rectangle intersects the window's pixel rectangle. Returns WindowRegions.None when
        /// Regions is empty or nothing intersects.
        /// </summary>
        private WindowRegions ClickRegion(Window clickWindow)
        {
            WindowRegions result = WindowRegions.None;
            foreach (KeyValuePair<WindowRegions, System.Drawing.RectangleF> pair in this.Regions)
            {
                if (pair.Value.IntersectsWith((System.Drawing.RectangleF)clickWindow.PixelRect))
                {
                    result = pair.Key;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 清除Popup窗口
        /// </summary>
        public void ClearPopup()
        {
            // Does nothing when there is no active child, or when the active child's parent is the
            // popup menu, so clicks on menu items leave it open. Otherwise it removes the menu.
            if (this.ActiveChild == null || (this.ActiveChild != null && this.ActiveChild.Parent != null && this.ActiveChild.Parent.Name == ResourceStrings2.LoadString(-1332386288)))
                return;
            removePopMenu();
        }
        /// <summary>
        /// The menu is a child of this window's parent, so it is removed from there. Nothing
        /// happens when there is no parent or no menu.
        /// </summary>
        private void removePopMenu()
        {
            Window menu;
            if (parent != null && parent.TryGetChild(ResourceStrings2.LoadString(-1332386288), out menu))
            {
                parent.RemoveChild(menu);
            }
        }
        /// <summary>
        /// Opens the team-order menu for a row hyperlink. Labels come from MatchData for FormID 5,
        /// 6 and 7 and from the database gateway otherwise. Each label becomes a formatted item
        /// built from the link's Param, the label position and the FormID. Labels starting with a
        /// certain resource prefix are passed through unchanged.
        /// </summary>
        private void showPopupMenu(WBMHyperLink link, GuiEventHandler hyperlickClicked)
        {
            // Stored so multiMenuClicked can take the player slot from the link that opened the
            // menu.
            currentSender = link;
            List<string> lables = null;
            switch (link.FormID)
            {
                case 5:
                    lables = MatchData.ScoreAttemptStrings;
                    break;
                case 6:
                    lables = MatchData.LeadRoleStrings;
                    break;
                case 7:
                    lables = MatchData.DefenseIntesityStrings;
                    break;
                default:
                    lables = WBMMatchDbGateway.GetPopupMenuLabels(link.FormID);
                    break;
            }

            WBMPopUpMenu popMenu = new WBMPopUpMenu(ResourceStrings2.LoadString(-1332386288));
            popMenu.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));

            popMenu.HyperlinkClicked += hyperlickClicked;
            // Gives the menu the region of the screen the link falls in.
            popMenu.ClickRegion = ClickRegion(link);

            List<string> param = new List<string>();
            for (int i = 0; i < lables.Count; i++)
            {
                if (lables[i].StartsWith(ResourceStrings2.LoadString(-1332392820)))
                {
                    param.Add(lables[i]);
                }
                else
                {
                    // Labels are upper-cased in the current culture before formatting.
                    param.Add(string.Format(ResourceStrings2.LoadString(-1332386301), link.Param, i, link.FormID, lables[i].ToUpper()));
                }
            }
            // Populated against the grandparent and added to the parent, which is where
            // removePopMenu looks for it.
            popMenu.Populate(param, parent.Parent, link);
            parent.AddChild(popMenu);
        }
        /// <summary>
        /// Only links flagged IsHyperLink open a menu; the choices go to menuHomeClicked.
        /// </summary>
        void onClickHomeHyperlink(object sender, GuiEventArgs e)
        {

            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null && link.IsHyperLink)
            {
                showPopupMenu(link, menuHomeClicked);
            }

        }

        /// <summary>
        /// Same as the home handler, but choices go to menuAwayClicked.
        /// </summary>
        void onClickAwayHyperlink(object sender, GuiEventArgs e)
        {

            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null && link.IsHyperLink)
            {

                showPopupMenu(link, menuAwayClicked);
            }

        }
        /// <summary>
        /// Applies the choice to team index 0, then removes the menu, even when the sender is not a
        /// hyperlink.
        /// </summary>
        void menuHomeClicked(object sender, GuiEventArgs e)
        {

            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null)
            {
                onClickPopMenu(0, link);
            }
            removePopMenu();
        }

        /// <summary>
        /// Applies the choice to team index 1, then removes the menu.
        /// </summary>
        void menuAwayClicked(object sender, GuiEventArgs e)
        {

            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null)
            {
                onClickPopMenu(1, link);
            }
            removePopMenu();
        }

        /// <summary>
        /// Applies a team-order menu choice to Teams[teamIndex]. FormType names the player slot and
        /// Param the chosen value. Unknown FormIDs go on to multiMenuClicked, and UpdateBindings
        /// refreshes every widget afterwards.
        /// </summary>
        private void onClickPopMenu(int teamIndex, WBMHyperLink link)
        {
            switch (link.FormID)
            {
                case 5:
                    // Enum.ToObject accepts numbers with no named member, so only valid values
                    // should reach this point.
                    matchData.Teams[teamIndex].Players[link.FormType].ScoreAttemptOrder =
                        (ScoreAttemptOrder)Enum.ToObject(typeof(ScoreAttemptOrder), link.Param);
                    break;
                case 6:
                    // Leaders is a bit set holding bit k-1 for player slot k, so five slots fit
                    // within 0 to 31. A larger value means a higher bit is set, and the selected
                    // team's timeout orders are reset first.
                    if (matchData.Teams[matchData.TabSelectedTeamIndex].Leaders > 31)
                    {
                        matchData.ResetTimeOutOrders(matchData.TabSelectedTeamIndex);
                    }
                    if (link.Param == 1)
                    {
                        // Param 1 sets the slot's bit: slot 3 on Leaders 1 gives 1 | 4 = 5. Param
                        // 0 clears it, and any other Param leaves Leaders unchanged.
                        matchData.Teams[teamIndex].Leaders |= 1 << (link.FormType - 1);
                    }
                    else if (link.Param == 0)
                    {
                        matchData.Teams[teamIndex].Leaders &= ~(1 << (link.FormType - 1));
                    }
                    LogManager.Verbose(string.Format(ResourceStrings2.LoadString(-1332386207), matchData.Teams[teamIndex].Leaders));
                    break;
                case 7:
                    matchData.Teams[teamIndex].Players[link.FormType].DefenseIntensity =
                        (DefenseIntensity)Enum.ToObject(typeof(DefenseIntensity), link.Param);
                    break;
                default:
                    // multiMenuClicked ignores the event arguments. It also removes the menu and
                    // calls UpdateBindings itself, so both run twice on this path.
                    multiMenuClicked(link, new GuiEventArgs());
                    break;

            }
            UpdateBindings();
        }

        /// <summary>
        /// Opens the team-level order menu for a value link. Labels for FormID 1, 2 and 4 come from
        /// MatchData; other FormIDs come from the database gateway. Items carry the link's FormType
        /// where showPopupMenu uses Param, choices go to multiMenuClicked, and currentSender is not
        /// updated here.
        /// </summary>
        void onClickHyperlinkOffense(object sender, GuiEventArgs e)
        {
            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null && link.IsHyperLink)
            {

                List<string> lables = null;
                switch (link.FormID)
                {
                    case 1:
                        lables = MatchData.OffensePaceStrings;
                        break;
                    case 2:
                        lables = MatchData.AfterAttemptOrderStrings;
                        break;
                    case 4:
                        lables = MatchData.FoulOrderStrings;
                        break;
                    default:
                        lables = WBMMatchDbGateway.GetPopupMenuLabels(link.FormID);
                        break;
                }
                WBMPopUpMenu popMenu = new WBMPopUpMenu(ResourceStrings2.LoadString(-1332386288));
                popMenu.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332384895));
                popMenu.ClickRegion = ClickRegion(link);
                popMenu.HyperlinkClicked += new GuiEventHandler(multiMenuClicked);

                List<string> param = new List<string>();
                for (int i = 0; i < lables.Count; i++)
                {
                    if (lables[i].StartsWith(ResourceStrings2.LoadString(-1332392820)))
                    {
                        param.Add(lables[i]);
                    }
                    else
                    {
                        param.Add(string.Format(ResourceStrings2.LoadString(-1332386301), link.FormType, i, link.FormID, lables[i].ToUpper()));
                    }
                }
                popMenu.Populate(param, parent.Parent, link);
                parent.AddChild(popMenu);
            }
        }

        /// <summary>
        /// Applies a team-level menu choice. teamData is the team whose pane was last selected, but
        /// cases 1, 2, 4, 2052 and 2053 index Teams by the item's FormType instead. When the sender
        /// is a hyperlink, UpdateBindings runs even for an unrecognised FormID, and the menu is
        /// removed in every case.
        /// </summary>
        void multiMenuClicked(object sender, GuiEventArgs e)
        {
            TeamData teamData = matchData.Teams[matchData.TabSelectedTeamIndex];
            WBMHyperLink link = sender as WBMHyperLink;
            if (link != null)
            {
                switch (link.FormID)
                {
                    case 1:
                        MatchData.Teams[link.FormType].OffensePace = (OffensePace)Enum.ToObject(typeof(OffensePace), link.Param);
                        break;
                    case 2:
                        MatchData.Teams[link.FormType].AfterAttemptOrder = (AfterAttemptOrder)Enum.ToObject(typeof(AfterAttemptOrder), link.Param);
                        break;
                    case 4:
                        MatchData.Teams[link.FormType].ImmediateFoulOrder = (FoulOrder)Enum.ToObject(typeof(FoulOrder), link.Param);
                        break;
                    case 2004:
                    case 2005:
                    case 2006:
                    case 2007:
                        teamData.HasNextDefenseSystem = true;
                        // FormIDs 2004 to 2007 give defence system values 0 to 3, stored as the
                        // team's next system.
                        teamData.NextDefenseSystem = (DefenseSystemType)Enum.ToObject(typeof(DefenseSystemType), link.FormID - 2004);
                        break;
                    case 2011:
                    case 2012:
                    case 2013:
                    case 2014:
                    case 2015:
                        // FormIDs 2011 to 2015 set MarkingPlayer 1 to 5 for the player slot taken
                        // from currentSender.Param.
                        teamData.Players[currentSender.Param].MarkingPlayer = link.FormID - 2010;
                        break;
                    case 2020:
                        // FormIDs 2020 and 2021 move the currentSender player outside or inside.
                        teamData.PlayerSetOutside(currentSender.Param);
                        break;
                    case 2021:
                        teamData.PlayerSetInside(currentSender.Param);
                        break;
                    case 2052:
                        MatchData.Teams[link.FormType].OffensePace = (OffensePace)Enum.ToObject(typeof(OffensePace), link.Param);
                        break;
                    case 2053:
                        MatchData.Teams[link.FormType].AfterAttemptOrder = (AfterAttemptOrder)Enum.ToObject(typeof(AfterAttemptOrder), link.Param);
                        break;

                    case 3000:
                        // Boost time out
                        matchData.ResetTimeOutOrders(teamData.Index);
                        teamData.PlayerHasTimeOutOrders = false;
                        teamData.BoostTeamMorale = true;
                        setTimeoutBegin(TimeOutSelection.Window, link.HyperLinkText, matchData.TabSelectedTeamIndex);
                        break;
                    case 3001:
                        // Boost player
                        matchData.CaptureOrders(teamData.Index);
                        teamData.PlayerHasTimeOutOrders = true;
                        teamData.BoostTeamMorale = false;
                        setTimeoutBegin(TimeOutSelection.Body, link.HyperLinkText, matchData.TabSelectedTeamIndex);
                        break;

                    case 3011:
                    case 3012:
                    case 3013:
                    case 3014:
                    case 3015:
                        // The outgoing leader's ScoreAttemptOrder is restored from the buffer
                        // first. The new leader is FormID - 3010 (1 to 5), and BestOffenseOrder is
                        // reset to 0, so bindHomeHyperlinks picks a new best order on the next
                        // bind when morale is not being boosted.
                        teamData.Players[teamData.CurrentDisplayLeader].ScoreAttemptOrder = teamData.HumanOrdersBuffer.ScoreAttempt;
                        teamData.CurrentDisplayLeader = link.FormID - 3010;
                        teamData.HumanOrdersBuffer.LeaderID = teamData.CurrentDisplayLeader;
                        teamData.HumanOrdersActive.LeaderID = teamData.CurrentDisplayLeader;
                        teamData.BestOffenseOrder = 0;
                        break;
                    case 3021:
                    case 3022:
                    case 3023:
                    case 3024:
                        // FormIDs 3021 to 3024 give ScoreAttemptOrder values 8 to 11, applied to
                        // the current leader and recorded as BestOffenseOrder.
                        teamData.HumanOrdersActive.ScoreAttempt = (ScoreAttemptOrder)(link.FormID - 3013);
                        teamData.Players[teamData.CurrentDisplayLeader].ScoreAttemptOrder = teamData.HumanOrdersActive.ScoreAttempt;
                        teamData.BestOffenseOrder = (int)(teamData.HumanOrdersActive.ScoreAttempt);
                        break;

                    case 3030:
                    case 3031:
                    case 3032:
                        // The current pace goes into the buffer before the new value, FormID -
                        // 3030 (0 to 2), becomes active.
                        teamData.HumanOrdersBuffer.OffenseDuration = (int)(teamData.OffensePace);
                        teamData.HumanOrdersActive.OffenseDuration = link.FormID - 3030;
                        teamData.OffensePace = (OffensePace)(teamData.HumanOrdersActive.OffenseDuration);
                        break;

                    //change Shoot
                    case 3039:
                    case 3040:
                    case 3041:
                        // Same pattern for after-attempt orders: FormIDs 3039 to 3041 give values
                        // 0 to 2.
                        teamData.HumanOrdersBuffer.AfterAttemptOrders = (int)(teamData.AfterAttemptOrder);
                        teamData.HumanOrdersActive.AfterAttemptOrders = link.FormID - 3039;
                        teamData.AfterAttemptOrder = (AfterAttemptOrder)(teamData.HumanOrdersActive.AfterAttemptOrders);
                        break;
                }
                UpdateBindings();
            }
            removePopMenu();
        }

        /// <summary>
        /// Shows the chosen timeout option on a team's timeout sheet. victim -1 applies it to teams
        /// 0 and 1 in turn; otherwise the team's pane is found by IsHome and its timeout value link
        /// gets newText. Window hides every widget on the sheet except the timeout label and value,
        /// and Body shows them all. BoostTeamMorale is written to the team at TabSelectedTeamIndex,
        /// not to victim.
        /// </summary>
        private void setTimeoutBegin(TimeOutSelection option, string newText, int victim)
        {
            if (victim == -1)
            {
                setTimeoutBegin(option, newText, 0);
                setTimeoutBegin(option, newText, 1);
            }
            else
            {
                string teamID = matchData.Teams[victim].IsHome == true ? ResourceStrings2.LoadString(-1332390237) : ResourceStrings2.LoadString(-1332390262);
                string playerNamesString = matchData.Teams[victim].IsHome == true ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
                MatchTabControl tabBase = (MatchTabControl)tabControl.GetTabContents(teamID);
                // The timeout value link is found by its prefix plus the team suffix, the same
                // name buildTimeoutPage gave it.
                WBMHyperLink timeOutText = (WBMHyperLink)(tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).GetChild(ResourceStrings2.LoadString(-1332384537) + playerNamesString));
                timeOutText.HyperLinkText = newText;

                switch (option)
                {
                    case TimeOutSelection.Window:
                        // Every child of the timeout sheet is hidden first; the two timeout
                        // widgets are then shown again below.
                        for (int i = 0; i < tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).ChildCount; i++)
                        {
                            tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).GetChildAtIndex(i).Visible = false;
                        }

                        tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).GetChild(ResourceStrings2.LoadString(-1332385604) + playerNamesString).Visible = true;
                        tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).GetChild(ResourceStrings2.LoadString(-1332384537) + playerNamesString).Visible = true;

                        matchData.Teams[matchData.TabSelectedTeamIndex].BoostTeamMorale = true;
                        break;
                    case TimeOutSelection.Body:

                        for (int i = 0; i < tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).ChildCount; i++)
                        {
                            tabBase.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).GetChildAtIndex(i).Visible = true;
                        }

                        matchData.Teams[matchData.TabSelectedTeamIndex].BoostTeamMorale = false;
                        break;
                }
            }
            // Also runs inside each recursive call, so victim -1 requests three redraws.
            this.RequestRedraw();
        }

        /// <summary>
        /// Resets the timeout orders of each human team, then puts both teams' timeout sheets into
        /// the Window state, with text built from localized string 250.
        /// </summary>
        public void RefreshTimeOutTab()
        {
            if (matchData.Teams[0].IsHuman)
            {
                matchData.ResetTimeOutOrders(matchData.Teams[0].Index);
            }
            if (matchData.Teams[1].IsHuman)
            {
                matchData.ResetTimeOutOrders(matchData.Teams[1].Index);
            }
            setTimeoutBegin(TimeOutSelection.Window, string.Format(ResourceStrings2.LoadString(-1332384576), MatchData.MatchLocalizedStrings[250]), -1);
        }

        /// <summary>
        /// Disables the timeout button on both team panes and selects sheet 0 on each, so the
        /// selection moves off the timeout sheet.
        /// </summary>
        public void DisableTimeoutTab()
        {
            MatchTabControl tabHome = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
            tabHome.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Disable();
            tabHome.SelectTab(ResourceStrings2.LoadString(-1332390251) + tabNames[0]);
            MatchTabControl tabAway = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
            tabAway.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Disable();
            tabAway.SelectTab(ResourceStrings2.LoadString(-1332390251) + tabNames[0]);
        }
        /// <summary>
        /// Re-enables the timeout button only on the panes of human teams; an AI team's pane stays
        /// disabled.
        /// </summary>
        public void EnableTimeoutTab()
        {
            if (matchData.HomeTeam.IsHuman)
            {
                MatchTabControl tabHome = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
                tabHome.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Enable();
            }
            if (matchData.AwayTeam.IsHuman)
            {
                MatchTabControl tabAway = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
                tabAway.FindTabButtonByName(ResourceStrings2.LoadString(-1332390251) + tabNames[7]).Enable();
            }
        }

        /// <summary>
        /// Selects a top-level pane and then its timeout sheet. A human requesting team gets its
        /// own pane. An AI team gets the opponent's pane, so an AI home team leads to the away
        /// pane.
        /// </summary>
        public void SetFocusOnTimeOutTab(int requestTeam)
        {
            MatchTabControl teamTabPane;
            TeamData teamData = matchData.Teams[requestTeam];
            if (teamData.IsHuman)
            {
                if (teamData.IsHome)
                {
                    teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
                    tabControl.SelectTab(ResourceStrings2.LoadString(-1332390237));
                }
                else
                {
                    teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
                    tabControl.SelectTab(ResourceStrings2.LoadString(-1332390262));
                }
            }
            else if (teamData.IsHome)
            {
                teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
                tabControl.SelectTab(ResourceStrings2.LoadString(-1332390262));
            }
            else
            {
                teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
                tabControl.SelectTab(ResourceStrings2.LoadString(-1332390237));
            }
            teamTabPane.SelectTab(ResourceStrings2.LoadString(-1332390251) + tabNames[7]);
        }

        /// <summary>
        /// Pushes matchData into every widget: pane captions and button colours, each table's
        /// TeamData, cohesion stars, manager rating labels and order link texts. It does this for
        /// the home pane, the away pane and the log pane in that order, then requests a redraw.
        /// Widgets are found by name, so renaming one in a build method must be matched here.
        /// </summary>
        public void UpdateBindings()
        {
            #region Home Team Bindings
            MatchTabControl teamTabPane = (MatchTabControl)(tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237)));
            teamTabPane.Text = matchData.HomeTeam.Name;

            // Update Teams Colour
            ImageTabButton teamTabButton = (ImageTabButton)(tabControl.FindTabButtonByName(ResourceStrings2.LoadString(-1332390237)));
            // All three button states use the team's primary colour.
            teamTabButton.NormalTextColor = Helper.ColourFromColor(matchData.HomeTeam.PrimaryColor);
            teamTabButton.HoverTextColor = Helper.ColourFromColor(matchData.HomeTeam.PrimaryColor);
            teamTabButton.PushedTextColor = Helper.ColourFromColor(matchData.HomeTeam.PrimaryColor);

            // Update PlayerPage
            MatchPlayerList playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).GetChild(ResourceStrings2.LoadString(-1332390148));
            playerList.TeamData = matchData.HomeTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).GetChild(ResourceStrings2.LoadString(-1332390205));
            playerList.TeamData = matchData.HomeTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332390354));
            playerList.TeamData = matchData.HomeTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).GetChild(ResourceStrings2.LoadString(-1332390277));
            playerList.TeamData = matchData.HomeTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).GetChild(ResourceStrings2.LoadString(-1332390327));
            playerList.TeamData = matchData.HomeTeam;

            WBMStars stars = (WBMStars)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389993));
            // Cohesion / 10 / 2 equals Cohesion / 20, so cohesion 70 gives level 3.5.
            stars.Level = matchData.HomeTeam.Cohesion / 10.0f / 2.0f;

            WBMHyperLink mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389902));
            mindLabel.Text = matchData.HomeTeam.ManagerCoaching.ToString(ResourceStrings2.LoadString(-1332390867));

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389924));
            mindLabel.Text = matchData.HomeTeam.ManagerPsycological.ToString(ResourceStrings2.LoadString(-1332390867));

            Window gameStrategyTabPane = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]);
            WBMHyperLink link;

            playerList = (MatchPlayerList)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332390104)));
            playerList.TeamData = matchData.HomeTeam;
            //offense pace
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332390130)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332390059), matchData.HomeTeam.OffensePaceLocalizedString);
            //after shoot
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332390067)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391761), matchData.HomeTeam.AfterAttemptOrderLocalizedString);
            //defense system
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332391801)));
            // This link shows the opponent's defence system: the away team's on the home pane and
            // the home team's on the away pane.
            link.HyperLinkText = matchData.AwayTeam.DefenseSystemTypeLocalizedString;

            // A human team's game-strategy sheet is disabled while it has per-player timeout
            // orders, and is enabled again on any other bind.
            if (matchData.HomeTeam.IsHuman == true && matchData.HomeTeam.PlayerHasTimeOutOrders == true)
            {
                gameStrategyTabPane.Disable();
            }
            else
            {
                gameStrategyTabPane.Enable();
            }

            Window customTacticsTabPane = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]);
            playerList = (MatchPlayerList)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332391702)));
            playerList.TeamData = matchData.HomeTeam;

            link = (WBMHyperLink)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332391888)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391915), matchData.HomeTeam.NextDefenseSystemLocalizedString);
            link = (WBMHyperLink)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332391922)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391853), matchData.HomeTeam.ImmediateFoulOrderLocalizedString);

            // The timeout links are bound only during a timeout, and only for a human team.
            if (matchData.HomeTeam.IsHuman == true && matchData.TimeOutState == true)
            {
                bindHomeHyperlinks(teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]), matchData.HomeTeam, ResourceStrings2.LoadString(-1332391861));
            }

            #endregion

            #region Away Team Bindings
            teamTabPane = (MatchTabControl)(tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262)));

            teamTabPane.Text = matchData.AwayTeam.Name;
            // Update Teams Colour
            teamTabButton = (ImageTabButton)(tabControl.FindTabButtonByName(ResourceStrings2.LoadString(-1332390262)));

            teamTabButton.NormalTextColor = Helper.ColourFromColor(matchData.AwayTeam.PrimaryColor);
            teamTabButton.HoverTextColor = Helper.ColourFromColor(matchData.AwayTeam.PrimaryColor);
            teamTabButton.PushedTextColor = Helper.ColourFromColor(matchData.AwayTeam.PrimaryColor);

            // Update PlayerPage
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).GetChild(ResourceStrings2.LoadString(-1332391496));
            playerList.TeamData = matchData.AwayTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).GetChild(ResourceStrings2.LoadString(-1332391521));
            playerList.TeamData = matchData.AwayTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391446));
            playerList.TeamData = matchData.AwayTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).GetChild(ResourceStrings2.LoadString(-1332391625));
            playerList.TeamData = matchData.AwayTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).GetChild(ResourceStrings2.LoadString(-1332391675));
            playerList.TeamData = matchData.AwayTeam;

            stars = (WBMStars)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391597));
            stars.Level = matchData.AwayTeam.Cohesion / 10.0f / 2.0f;

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391602));
            mindLabel.Text = matchData.AwayTeam.ManagerCoaching.ToString(ResourceStrings2.LoadString(-1332390867));

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391272));
            mindLabel.Text = matchData.AwayTeam.ManagerPsycological.ToString(ResourceStrings2.LoadString(-1332390867));

            gameStrategyTabPane = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]);

            playerList = (MatchPlayerList)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332391196)));
            playerList.TeamData = matchData.AwayTeam;
            //offense pace
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332391222)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391407), matchData.AwayTeam.OffensePaceLocalizedString);
            //after shoot
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332391415)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391317), matchData.AwayTeam.AfterAttemptOrderLocalizedString);
            //defense system
            link = (WBMHyperLink)(gameStrategyTabPane.GetChild(ResourceStrings2.LoadString(-1332391357)));
            link.HyperLinkText = matchData.HomeTeam.DefenseSystemTypeLocalizedString;

            if (matchData.AwayTeam.IsHuman == true && matchData.AwayTeam.PlayerHasTimeOutOrders == true)
            {
                gameStrategyTabPane.Disable();
            }
            else
            {
                gameStrategyTabPane.Enable();
            }

            customTacticsTabPane = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]);
            playerList = (MatchPlayerList)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332391002)));
            playerList.TeamData = matchData.AwayTeam;

            link = (WBMHyperLink)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332391028)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332390959), matchData.AwayTeam.NextDefenseSystemLocalizedString);
            link = (WBMHyperLink)(customTacticsTabPane.GetChild(ResourceStrings2.LoadString(-1332390966)));
            link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391121), matchData.AwayTeam.ImmediateFoulOrderLocalizedString);

            if (matchData.AwayTeam.IsHuman == true && matchData.TimeOutState == true)
            {
                // The away side reuses bindHomeHyperlinks, passing the away suffix.
                bindHomeHyperlinks(teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]), matchData.AwayTeam, ResourceStrings2.LoadString(-1332391161));
            }
            #endregion

            #region Log
            // The log pane reuses the same child names as the team panes, so both teams' tables on
            // each log sheet are rebound here, along with both sides' star and rating widgets.
            teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332391052));

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).GetChild(ResourceStrings2.LoadString(-1332390148));
            playerList.TeamData = matchData.HomeTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).GetChild(ResourceStrings2.LoadString(-1332390205));
            playerList.TeamData = matchData.HomeTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332390354));
            playerList.TeamData = matchData.HomeTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).GetChild(ResourceStrings2.LoadString(-1332390277));
            playerList.TeamData = matchData.HomeTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).GetChild(ResourceStrings2.LoadString(-1332390327));
            playerList.TeamData = matchData.HomeTeam;

            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]).GetChild(ResourceStrings2.LoadString(-1332391496));
            playerList.TeamData = matchData.AwayTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]).GetChild(ResourceStrings2.LoadString(-1332391521));
            playerList.TeamData = matchData.AwayTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391446));
            playerList.TeamData = matchData.AwayTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]).GetChild(ResourceStrings2.LoadString(-1332391625));
            playerList.TeamData = matchData.AwayTeam;
            playerList = (MatchPlayerList)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]).GetChild(ResourceStrings2.LoadString(-1332391675));
            playerList.TeamData = matchData.AwayTeam;

            stars = (WBMStars)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391597));
            stars.Level = matchData.AwayTeam.Cohesion / 10.0f / 2.0f;

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391602));
            mindLabel.Text = matchData.AwayTeam.ManagerCoaching.ToString(ResourceStrings2.LoadString(-1332390867));

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332391272));
            mindLabel.Text = matchData.AwayTeam.ManagerPsycological.ToString(ResourceStrings2.LoadString(-1332390867));

            stars = (WBMStars)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389993));
            stars.Level = matchData.HomeTeam.Cohesion / 10.0f / 2.0f;

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389902));
            mindLabel.Text = matchData.HomeTeam.ManagerCoaching.ToString(ResourceStrings2.LoadString(-1332390867));

            mindLabel = (WBMHyperLink)teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]).GetChild(ResourceStrings2.LoadString(-1332389924));
            mindLabel.Text = matchData.HomeTeam.ManagerPsycological.ToString(ResourceStrings2.LoadString(-1332390867));
            #endregion

            this.RequestRedraw();
        }

        /// <summary>
        /// Fills the timeout sheet's links for a human team: pace, after-attempt order, the timeout
        /// choice picked by BoostTeamMorale, the opponent's defence, then the display leader's
        /// details. When none is set yet, it also picks a display leader and a best offense order
        /// and writes them into the team's order buffers, so a bind changes TeamData.
        /// </summary>
        private void bindHomeHyperlinks(Window teamTabContent, TeamData teamData, string name)
        {
            if (teamData.IsHuman)
            {
                WBMHyperLink link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332391068) + name));
                link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332391093), teamData.Index, teamData.OffensePaceLocalizedString);

                link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384602) + name));
                link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332384632), teamData.Index, teamData.AfterAttemptOrderLocalizedString);

                link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384537) + name));
                link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332384576), teamData.BoostTeamMorale ? MatchData.MatchLocalizedStrings[250] : MatchData.MatchLocalizedStrings[251]);

                link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384707) + name));
                link.HyperLinkText = teamData.OpponentTeam.DefenseSystemTypeLocalizedString;

                // With no display leader yet, the first slot from 1 to 5 with LeadRole is chosen,
                // or slot 1 when no slot leads. Example: if only slot 4 leads, the leader is 4.
                if (teamData.CurrentDisplayLeader == 0)
                {
                    for (int i = 1; i <= 5; i++)
                    {
                        if (teamData.Players[i].LeadRole == true)
                        {
                            teamData.CurrentDisplayLeader = i;
                            break;
                        }
                        teamData.CurrentDisplayLeader = 1;
                    }
                    // The buffer records the leader and its current order, which multiMenuClicked
                    // restores when the user switches leader.
                    teamData.HumanOrdersBuffer.LeaderID = teamData.CurrentDisplayLeader;
                    teamData.HumanOrdersBuffer.ScoreAttempt = teamData.Players[teamData.CurrentDisplayLeader].ScoreAttemptOrder;
                    teamData.HumanOrdersActive.LeaderID = teamData.CurrentDisplayLeader;

                }

                // In per-player mode with no best order set, the team's best order for the leader
                // is applied to that leader, after the previous order is saved in the buffer. If
                // the result is 0, it is computed again on the next bind.
                if (!teamData.BoostTeamMorale && teamData.BestOffenseOrder == 0)
                {
                    teamData.BestOffenseOrder = teamData.GetBestOffenseOrder(teamData.CurrentDisplayLeader);

                    teamData.HumanOrdersActive.ScoreAttempt = (ScoreAttemptOrder)teamData.BestOffenseOrder;
                    teamData.HumanOrdersBuffer.ScoreAttempt = teamData.Players[teamData.CurrentDisplayLeader].ScoreAttemptOrder;
                    teamData.Players[teamData.CurrentDisplayLeader].ScoreAttemptOrder = (ScoreAttemptOrder)teamData.BestOffenseOrder;

                }

                // Leader details are refreshed only in per-player mode; in Window mode
                // setTimeoutBegin hides these widgets.
                if (!teamData.BoostTeamMorale)
                {
                    link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384765) + name));
                    link.HyperLinkText =
                        string.Format(ResourceStrings2.LoadString(-1332384646), teamData.Index,
                                      teamData.Players[teamData.CurrentDisplayLeader].DisplayName);
                    teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384679) + name).Text =
                        teamData.Players[teamData.CurrentDisplayLeader].PlayPosition.ToString();
                    teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384694) + name).Text =
                        teamData.Players[teamData.CurrentDisplayLeader].PositionString;
                    link = (WBMHyperLink)(teamTabContent.GetChild(ResourceStrings2.LoadString(-1332384350) + name));
                    link.HyperLinkText = string.Format(ResourceStrings2.LoadString(-1332384380), teamData.Index,
                                                          teamData.Players[teamData.CurrentDisplayLeader].
                                                              ScoreAttemptOrderLocalizedString);
                }
            }
        }
        /// <summary>
        /// Splits the comment on Environment.NewLine, dropping empty pieces, and adds each line as
        /// its own log row with the same period and time. "A", two newlines, "B" gives two rows; an
        /// empty comment adds none; a null comment throws at Split.
        /// </summary>
        public void UpdateLogTab(int period, string time, string newComment)
        {
            string[] lines = newComment.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                logList.AddComment(period, time, line);
            }
        }

        /// <summary>
        /// Sets captions from the MatchData string tables: the log list's three named children,
        /// then each team pane's sheets and tables, then the log pane. The log pane has only sheets
        /// 0 to 4, so the game, bench and timeout methods are skipped for it. Needs Initialize to
        /// have run.
        /// </summary>
        public void SetLocalizedCaptions()
        {
            ((WBMHyperLink)logList.GetChild(ResourceStrings2.LoadString(-1332384285))).HyperLinkText = MatchData.MatchLogStrings[0];
            ((WBMHyperLink)logList.GetChild(ResourceStrings2.LoadString(-1332384292))).HyperLinkText = MatchData.MatchLogStrings[1];
            ((WBMHyperLink)logList.GetChild(ResourceStrings2.LoadString(-1332384457))).HyperLinkText = MatchData.MatchLogStrings[2];

            #region Home
            MatchTabControl teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390237));
            localizedWindowHome(teamTabPane, true, false);
            localizedGameTabHome(teamTabPane, true);
            localizedBenchTabHome(teamTabPane, true);
            localizedMindTabHome(teamTabPane, true, false);
            localizedActionTabHome(teamTabPane, true);
            localizedGeneralPanel(teamTabPane, true);
            localizedStrategyTabHome(teamTabPane, true);
            localizedAthleticPage(teamTabPane, true);
            localizedStrategyTimeoutTabHome(teamTabPane, true);
            #endregion

            #region Away
            teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332390262));
            localizedWindowHome(teamTabPane, false, false);
            localizedGameTabHome(teamTabPane, false);
            localizedBenchTabHome(teamTabPane, false);
            localizedMindTabHome(teamTabPane, false, false);
            localizedActionTabHome(teamTabPane, false);
            localizedGeneralPanel(teamTabPane, false);
            localizedStrategyTabHome(teamTabPane, false);
            localizedAthleticPage(teamTabPane, false);
            localizedStrategyTimeoutTabHome(teamTabPane, false);
            #endregion

            #region Log
            teamTabPane = (MatchTabControl)tabControl.GetTabContents(ResourceStrings2.LoadString(-1332391052));
            // Both sides' mind sheets on the log pane get their star and round labels.
            // localizedMindTabHome then stops for the away side, whose table has no headers.
            localizedMindTabHome(teamTabPane, true, true);
            localizedMindTabHome(teamTabPane, false, true);
            localizedWindowHome(teamTabPane, true, true);
            localizedActionTabHome(teamTabPane, true);
            localizedGeneralPanel(teamTabPane, true);
            localizedStrategyTabHome(teamTabPane, true);
            localizedAthleticPage(teamTabPane, true);
            #endregion
        }

        /// <summary>
        /// Sets five sheet captions from TabStrings 10 to 14. Outside the log pane it also sets
        /// three more from TabStrings 15 to 17, which only team panes have, plus the captions of
        /// top-level tabs 1 and 3.
        /// </summary>
        void localizedWindowHome(MatchTabControl teamTabPane, bool isHome, bool isLog)
        {
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384493)).Text = MatchData.TabStrings[10];
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384398)).Text = MatchData.TabStrings[11];
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384429)).Text = MatchData.TabStrings[12];
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384434)).Text = MatchData.TabStrings[13];
            teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384082)).Text = MatchData.TabStrings[14];

            if (!isLog)
            {
                teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384114)).Text = MatchData.TabStrings[15];
                teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384048)).Text = MatchData.TabStrings[16];
                teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332384206)).Text = MatchData.TabStrings[17];

                tabControl.GetTabContentsAtIndex(1).Text = MatchData.TabStrings[1];
                tabControl.GetTabContentsAtIndex(3).Text = MatchData.TabStrings[9];
            }
        }

        /// <summary>
        /// Renames the headers of the sheet 5 table and its three labels. Header children are found
        /// as list name plus suffix, matching the names built in AddColumn and AddLinkColumn.
        /// </summary>
        void localizedGameTabHome(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window gamePanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[5]);
            string listName = ResourceStrings2.LoadString(-1332384240) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)gamePanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384151)).Text = MatchData.MatchLocalizedStrings[228];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384161)).Text = MatchData.MatchLocalizedStrings[229];
            ((WBMHyperLink)gamePanel.GetChild(ResourceStrings2.LoadString(-1332383823) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[230];
            ((WBMHyperLink)gamePanel.GetChild(ResourceStrings2.LoadString(-1332383831) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[231];
            ((WBMHyperLink)gamePanel.GetChild(ResourceStrings2.LoadString(-1332383844) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[232];
        }
        /// <summary>
        /// Renames the headers of the sheet 6 table and its two value labels.
        /// </summary>
        void localizedBenchTabHome(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window benchTabPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[6]);
            string listName = ResourceStrings2.LoadString(-1332383756) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)benchTabPanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383790)).Text = MatchData.MatchLocalizedStrings[240];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383804)).Text = MatchData.MatchLocalizedStrings[241];
            ((WBMHyperLink)benchTabPanel.GetChild(ResourceStrings2.LoadString(-1332383942) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[244];
            ((WBMHyperLink)benchTabPanel.GetChild(ResourceStrings2.LoadString(-1332383984) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[243];
        }
        /// <summary>
        /// Renames the headers of the sheet 4 table of defensive ratings.
        /// </summary>
        void localizedAthleticPage(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window athleticPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[4]);
            string listName = ResourceStrings2.LoadString(-1332383994) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)athleticPanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383892)).Text = MatchData.MatchLocalizedStrings[203];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383912)).Text = MatchData.MatchLocalizedStrings[204];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383932)).Text = MatchData.MatchLocalizedStrings[205];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385616)).Text = MatchData.MatchLocalizedStrings[206];
        }

        /// <summary>
        /// Renames the labels on the timeout sheet; these widgets are plain children of the sheet,
        /// not table headers.
        /// </summary>
        void localizedStrategyTimeoutTabHome(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window timeoutPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[7]);
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385604) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[248];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385640) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[201];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385550) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[202];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385555) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[228];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385586) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[230];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385772) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[231];
            ((WBMHyperLink)timeoutPanel.GetChild(ResourceStrings2.LoadString(-1332385671) + playerNamesString)).Text = MatchData.MatchLocalizedStrings[232];
        }

        /// <summary>
        /// Renames the star caption and the two round labels on sheet 2, then that sheet's table
        /// headers.
        /// </summary>
        void localizedMindTabHome(MatchTabControl teamTabPane, bool isHome, bool isLog)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window mindPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[2]);
            ((WBMStars)mindPanel.GetChild(ResourceStrings2.LoadString(-1332385698) + playerNamesString)).Caption.Text = MatchData.MentalStrings[9];
            ((WBMHyperLink)mindPanel.GetChild(ResourceStrings2.LoadString(-1332385355) + playerNamesString)).Text = MatchData.MentalStrings[10];
            ((WBMHyperLink)mindPanel.GetChild(ResourceStrings2.LoadString(-1332385392) + playerNamesString)).Text = MatchData.MentalStrings[11];
            // The away table on the log pane was built without headers, so its header lookups are
            // skipped.
            if (isLog && !isHome) return;
            string listName = ResourceStrings2.LoadString(-1332385295) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)mindPanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MentalStrings[0];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MentalStrings[1];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385326)).Text = MatchData.MentalStrings[6];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385314)).Text = MatchData.MentalStrings[7];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385486)).Text = MatchData.MentalStrings[8];
        }

        /// <summary>
        /// Renames the headers of the sheet 0 statistics table.
        /// </summary>
        void localizedActionTabHome(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window gamePanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[0]);
            string listName = ResourceStrings2.LoadString(-1332385501) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)gamePanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385506)).Text = MatchData.MatchLocalizedStrings[233];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385526)).Text = MatchData.MatchLocalizedStrings[234];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385417)).Text = MatchData.MatchLocalizedStrings[235];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385440)).Text = MatchData.MatchLocalizedStrings[217];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385427)).Text = MatchData.MatchLocalizedStrings[236];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383912)).Text = MatchData.MatchLocalizedStrings[204];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332383932)).Text = MatchData.MatchLocalizedStrings[205];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385447)).Text = MatchData.MatchLocalizedStrings[206];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385467)).Text = MatchData.MatchLocalizedStrings[220];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385103)).Text = MatchData.MatchLocalizedStrings[237];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385091)).Text = MatchData.MatchLocalizedStrings[238];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385111)).Text = MatchData.MatchLocalizedStrings[239];
        }

        /// <summary>
        /// Renames the headers of the sheet 1 table of physical ratings.
        /// </summary>
        void localizedGeneralPanel(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window generalPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[1]);
            string listName = ResourceStrings2.LoadString(-1332385131) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)generalPanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385032)).Text = MatchData.MatchLocalizedStrings[221];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385052)).Text = MatchData.MatchLocalizedStrings[222];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385072)).Text = MatchData.MatchLocalizedStrings[223];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385060)).Text = MatchData.MatchLocalizedStrings[224];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385080)).Text = MatchData.MatchLocalizedStrings[225];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385228)).Text = MatchData.MatchLocalizedStrings[226];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385248)).Text = MatchData.MatchLocalizedStrings[263];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385236)).Text = MatchData.MatchLocalizedStrings[227];
        }

        /// <summary>
        /// Renames the headers of the sheet 3 table of scoring ratings.
        /// </summary>
        void localizedStrategyTabHome(MatchTabControl teamTabPane, bool isHome)
        {
            string playerNamesString = isHome ? ResourceStrings2.LoadString(-1332391861) : ResourceStrings2.LoadString(-1332391161);
            Window strategyPanel = teamTabPane.GetTabContents(ResourceStrings2.LoadString(-1332390251) + tabNames[3]);
            string listName = ResourceStrings2.LoadString(-1332385250) + playerNamesString;
            MatchPlayerList playerList = (MatchPlayerList)strategyPanel.GetChild(listName);
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384242)).Text = MatchData.MatchLocalizedStrings[201];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384131)).Text = MatchData.MatchLocalizedStrings[202];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385180)).Text = MatchData.MatchLocalizedStrings[213];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385200)).Text = MatchData.MatchLocalizedStrings[214];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385188)).Text = MatchData.MatchLocalizedStrings[215];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385208)).Text = MatchData.MatchLocalizedStrings[216];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385440)).Text = MatchData.MatchLocalizedStrings[217];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384844)).Text = MatchData.MatchLocalizedStrings[218];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332384863)).Text = MatchData.MatchLocalizedStrings[219];
            playerList.GetChild(listName + ResourceStrings2.LoadString(-1332385467)).Text = MatchData.MatchLocalizedStrings[220];
        }

        /// <summary>
        /// Delegates to logList, so Initialize must have run; the stream layout is whatever
        /// WBMMatchLogList writes.
        /// </summary>
        public void SaveLogList(BinaryWriter bw)
        {
            logList.SaveLogList(bw);
        }

        /// <summary>
        /// Delegates to logList, which must read the layout SaveLogList wrote.
        /// </summary>
        public void LoadLogList(BinaryReader br)
        {
            logList.LoadLogList(br);
        }

        /// <summary>
        /// Issues no draw calls of its own.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            Rect clipRect = UnclippedInnerRect;
            PixelRect.GetIntersection(clipRect);
        }
    }
}
