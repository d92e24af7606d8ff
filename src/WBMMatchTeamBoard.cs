/*
 * Draws one team's match board: the team name, period fouls, twelve player rows and a timeout
 * count, with the player rows and the manager name shown as clickable links. Initialize creates
 * the named child links, and SetData and UpdateBindings later look them up by name, so Initialize
 * must run before SetData. SetData stores the TeamData and the foul-strip images, refreshes the
 * links and wires the manager link to toggle the team's timeout request. Choosing an item in a
 * player's position popup rewrites teamData.Substitutions and has TeamData rebuild
 * SubstitutionTable, which DrawPlayers reads on every draw. DrawSelf reads teamData directly, so
 * SetData has to come before the first draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.WBM.Match;
using Font = Sollano.Framework.UI.Font;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{

    /// <summary>
    /// Player rows use slots 1 to 12, which index Players, SubstitutionTable and the child link
    /// names directly; slot 0 is never touched by the row loops, so those arrays need at least 13
    /// entries.
    /// </summary>
    public class WBMMatchTeamBoard : Window
    {
        /// <summary>
        /// Sized 13 so slot numbers 1 to 12 can be used as indexes without an offset.
        /// </summary>
        private Image[] jerseyImage = new Image[13];
        private Image jerseyNoneUsed;
        private Image jerseyInUse;
        private Image jerseyPreviouslyUsed;
        private Image jerseyOutUsed;
        /// <summary>
        /// Filled by the owner of the board; GetClickRegion maps a clicked link to the first entry
        /// whose rectangle overlaps it, and that key becomes the popup's ClickRegion.
        /// </summary>
        public Dictionary<WindowRegions, RectangleF> Regions = new Dictionary<WindowRegions, RectangleF>();
        private int selectedPos;
        private Image background;
        private TeamData teamData;
        private Font lcdFont;
        private Font headerFont;
        private Image unlitFoulsImage;
        private Image litFoulsImage;

        /// <summary>
        /// The four jersey images come from the "WBM_MatchSubstitutions" imageset and are drawn by
        /// DrawPlayers, so they must be loaded before the first draw.
        /// </summary>
        public WBMMatchTeamBoard(string name)
          : base("Sollano.WBM.Controls::WBMMatchTeamBoard", name)
        {
            Imageset imageset = ImagesetManager.Instance.GetImageset("WBM_MatchSubstitutions");
            this.jerseyInUse = imageset.GetImage("JerseyInUsed");
            this.jerseyOutUsed = imageset.GetImage("JerseyOutUsed");
            this.jerseyPreviouslyUsed = imageset.GetImage("JerseyPreviouslyUsed");
            this.jerseyNoneUsed = imageset.GetImage("JerseyNoneUsed");
        }

        public Image Background
        {
            get
            {
                return this.background;
            }
            set
            {
                // Assigning the same image again skips the redraw request.
                if (this.background == value)
                    return;
                this.background = value;
                this.RequestRedraw();
            }
        }

        /// <summary>
        /// Falls back to the window's own Font until a header font is assigned, so the team name
        /// and counters always have a font to draw with.
        /// </summary>
        public Font HeaderFont
        {
            get
            {
                if (this.headerFont == null)
                    return this.Font;
                return this.headerFont;
            }
            set
            {
                if (this.headerFont == value)
                    return;
                this.headerFont = value;
                this.RequestRedraw();
            }
        }

        /// <summary>
        /// Uses the same fallback to the window Font as HeaderFont when no font has been set.
        /// </summary>
        public Font LCDFont
        {
            get
            {
                if (this.lcdFont == null)
                    return this.Font;
                return this.lcdFont;
            }
            set
            {
                if (this.lcdFont == value)
                    return;
                this.lcdFont = value;
                this.RequestRedraw();
            }
        }

        /// <summary>
        /// Creates twelve row links named "hyperlnk1" to "hyperlnk12" and one named
        /// "hyperlnkCoach"; these exact names are what the other methods pass to GetChild before
        /// casting the result to WBMHyperLink.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            for (int index = 1; index < 13; ++index)
            {
                WBMHyperLink child = new WBMHyperLink(string.Format("hyperlnk{0}", index));
                child.MetricsMode = MetricsMode.Image;
                child.Font = this.Font;
                child.HyperLinkText = string.Empty;
                // Only a link whose IsHyperLink is true opens the position popup, so a row showing
                // a plain name does nothing when clicked.
                child.Clicked += (sender, args) =>
                {
                    WBMHyperLink whyperLink = sender as WBMHyperLink;
                    if (whyperLink == null || !whyperLink.IsHyperLink)
                        return;
                    this.CreateFormationChangePopup(whyperLink);
                };
                // Row 1 sits at y 49 and each later row is 18 lower, so row 12 sits at 49 + 11 ×
                // 18 = 247; DrawPlayers steps its jersey and points rectangles by the same 18 so
                // they line up with the links.
                child.Position = new PointF(46f, 49 + index * 18 - 18);
                child.Size = new SizeF(176f, 18f);
                this.AddChild(child);
            }
            // The manager link gets no click handler here; SetData attaches one only for a human
            // team.
            WBMHyperLink coachLink = new WBMHyperLink(string.Format("hyperlnk{0}", "Coach"));
            coachLink.MetricsMode = MetricsMode.Image;
            coachLink.Font = this.Font;
            coachLink.HyperLinkText = string.Empty;
            coachLink.Position = new PointF(46f, 283f);
            coachLink.Size = new SizeF(190f, 22f);
            this.AddChild(coachLink);
        }

        /// <summary>
        /// A newly built delegate for the same method on this object compares equal to the one
        /// SetData added, so this removes that handler.
        /// </summary>
        public void RemoveEvents()
        {
            GuiEventHandler eventHandler = new GuiEventHandler(this.RequestTimeoutEvent);
            ((WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", "Coach"))).Clicked -= eventHandler;
        }

        /// <summary>
        /// Stores the team and the two foul-strip images, refreshes the player rows, and then
        /// rebuilds the manager link's text and handler.
        /// </summary>
        public void SetData(TeamData teamData, Image unlitLeds, Image litLeds)
        {
            this.teamData = teamData;
            this.unlitFoulsImage = unlitLeds;
            this.litFoulsImage = litLeds;
            this.UpdateBindings();
            WBMHyperLink child = (WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", "Coach"));
            child.MetricsMode = MetricsMode.Image;
            child.Font = this.Font;
            // Delegates built from the same instance method on the same object compare equal, so
            // a rebind first drops the handler an earlier SetData added, and the link keeps at most
            // one. RemoveEvents drops it the same way.
            child.Clicked -= new GuiEventHandler(this.RequestTimeoutEvent);
            // A human team gets a markup link that carries the team Index and a click handler; any
            // other team gets plain text and no handler, so its manager name cannot request a
            // timeout.
            if (this.teamData.IsHuman)
            {
                child.HyperLinkText = string.Format("<#{0},1,0,{1}#>", this.teamData.Index, this.teamData.ManagerDisplayName);
                child.Clicked += new GuiEventHandler(this.RequestTimeoutEvent);
            }
            else
                child.HyperLinkText = this.teamData.ManagerDisplayName;
            // Position and size are set again to the same values Initialize used.
            child.Position = new PointF(46f, 283f);
            child.Size = new SizeF(190f, 22f);
        }

        /// <summary>
        /// Toggles the team's pending timeout request and shows it by switching the manager link
        /// between pushed and default colors.
        /// </summary>
        private void RequestTimeoutEvent(object sender, GuiEventArgs e)
        {
            WBMHyperLink managerHyperlink = sender as WBMHyperLink;
            // While the match is already in a timeout state, clicks change nothing, so a request
            // cannot be made or withdrawn then.
            if (managerHyperlink == null || this.teamData.IsMatchInTimeoutState)
            {
                return;
            }

            bool isTimeoutRequested = this.teamData.TimeOutRequest;

            // A second click withdraws a pending request and restores the default colors.
            if (isTimeoutRequested)
            {
                this.teamData.TimeOutRequest = false;
                this.ResetCoachHighlight(managerHyperlink.FormType);
                return;
            }

            this.teamData.TimeOutRequest = true;
            this.HighlightManager(managerHyperlink.FormType);
        }

        /// <summary>
        /// Reverses the Disable that UpdateBindings applies when no timeouts remain, and clears any
        /// pushed highlight.
        /// </summary>
        public void ResetManagerHyperlink()
        {
            WBMHyperLink child = (WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", "Coach"));
            child.Enable();
            child.NormalTextColor = WBMHyperLink.DefaultNormalTextColor;
            child.HoverTextColor = WBMHyperLink.DefaultHoverTextColor;
        }

        /// <summary>
        /// Uses the pushed color for both normal and hover text so the highlight stays visible
        /// under the mouse; the argument does not choose which link is colored.
        /// </summary>
        public void HighlightManager(int teamIndex)
        {
            WBMHyperLink child = (WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", "Coach"));
            child.NormalTextColor = WBMHyperLink.DefaultPushedTextColor;
            child.HoverTextColor = WBMHyperLink.DefaultPushedTextColor;
        }

        /// <summary>
        /// Restores the default normal and hover colors on this board's manager link.
        /// </summary>
        public void ResetCoachHighlight(int teamIndex)
        {
            WBMHyperLink child = (WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", "Coach"));
            child.NormalTextColor = WBMHyperLink.DefaultNormalTextColor;
            child.HoverTextColor = WBMHyperLink.DefaultHoverTextColor;
        }

        /// <summary>
        /// Both calls reset the same manager link, because the index does not select a link.
        /// </summary>
        public void UpdateForNewPeriod()
        {
            this.ResetCoachHighlight(0);
            this.ResetCoachHighlight(1);
        }

        /// <summary>
        /// Re-syncs the row links and the manager link with teamData; SetData calls it and it can
        /// be called again after the data changes.
        /// </summary>
        public void UpdateBindings()
        {
            for (int index = 1; index < 13; ++index)
            {
                this.jerseyImage[index] = index > 5 ? null : this.jerseyInUse;
                this.jerseyImage[index] = this.teamData.SubstitutionTable[index] > 5 ? this.jerseyOutUsed : this.jerseyImage[index];
                this.jerseyImage[index] = index > 5 && this.teamData.SubstitutionTable[index] > 0 ? this.jerseyPreviouslyUsed : this.jerseyImage[index];
                this.jerseyImage[index] = index < 6 && this.teamData.SubstitutionTable[index] > 0 && (this.teamData.SubstitutionTable[index] < 6 && this.teamData.SubstitutionTable[index] != index) ? this.jerseyNoneUsed : this.jerseyImage[index];
                // Players and SubstitutionTable are read at the same slot number as the link name,
                // so slot 3 drives "hyperlnk3".
                PlayerData player = this.teamData.Players[index];
                WBMHyperLink child = (WBMHyperLink)this.GetChild(string.Format("hyperlnk{0}", index));
                // An empty slot clears the link text but leaves its enabled state unchanged from
                // the last update.
                if (player != null)
                {
                    // A human team's uninjured players get markup text carrying team Index and
                    // slot; injured players and every player of a non-human team get plain names.
                    if (this.teamData.IsHuman && !player.Injured)
                    {
                        child.HyperLinkText = string.Format("<#{0},9,{1},{2}#>", this.teamData.Index, index, player.DisplayName);
                    }

                    else
                        child.HyperLinkText = player.DisplayName;
                    // A row is disabled when its player's fouls equal MaxAllowedFoulsPerPlayer or
                    // the player is injured, and enabled otherwise.
                    if (player.Fouls == this.teamData.MaxAllowedFoulsPerPlayer || player.Injured)
                        child.Disable();
                    else
                        child.Enable();
                }
                else
                    child.HyperLinkText = string.Empty;
                child.Position = new PointF(46f, 49 + index * 18 - 18);
                child.Size = new SizeF(176f, 18f);
            }

            // Reapplies the pushed color when a request is still pending, so a rebind keeps the
            // highlight on.
            if (this.teamData.TimeOutRequest)
            {
                this.HighlightManager(this.teamData.Index);
            }

            // Disables the manager link once timeouts reach zero; this method never enables it
            // again, and ResetManagerHyperlink does that.
            if (this.teamData.TimeOuts == 0)
            {
                WBMHyperLink child = (WBMHyperLink) this.GetChild(string.Format("hyperlnk{0}", "Coach"));
                child.Disable();
            }
        }

        private void OnFormationChangeClicked(object sender, GuiEventArgs e)
        {
            WBMHyperLink wbmHyperLink = sender as WBMHyperLink;
            if (wbmHyperLink != null)
            {
                int formId = wbmHyperLink.FormID;
                if (formId > 5 && this.selectedPos > 5)
                {
                    if (formId == this.selectedPos)
                    {
                        this.jerseyImage[this.selectedPos] = this.selectedPos > 5 ? null : this.jerseyInUse;
                        this.selectedPos = 0;
                    }
                    else
                    {
                        this.jerseyImage[this.selectedPos] = this.selectedPos > 5 ? null : this.jerseyInUse;
                        this.jerseyImage[formId] = formId > 5 ? this.jerseyPreviouslyUsed : this.jerseyOutUsed;
                        this.selectedPos = formId;
                    }
                }
                else if (formId == this.selectedPos)
                {
                    if (this.teamData.SubstitutionTable[formId] == 0)
                    {
                        this.jerseyImage[formId] = formId > 5 ? null : this.jerseyInUse;
                        this.selectedPos = 0;
                    }
                    else
                    {
                        int index = this.teamData.SubstitutionTable[formId];
                        this.jerseyImage[index] = index > 5 ? null : this.jerseyInUse;
                        this.jerseyImage[formId] = formId > 5 ? null : this.jerseyInUse;
                        this.teamData.SubstitutionTable[index] = 0;
                        this.teamData.SubstitutionTable[formId] = 0;
                    }
                }
                else if (this.selectedPos == 0)
                {
                    if (this.teamData.SubstitutionTable[formId] > 0)
                    {
                        int index = this.teamData.SubstitutionTable[formId];
                        this.jerseyImage[index] = index > 5 ? null : this.jerseyInUse;
                        this.teamData.SubstitutionTable[index] = 0;
                        this.jerseyImage[formId] = formId > 5 ? null : this.jerseyInUse;
                        this.teamData.SubstitutionTable[formId] = 0;
                    }
                    this.selectedPos = formId;
                    this.jerseyImage[formId] = formId > 5 ? this.jerseyPreviouslyUsed : this.jerseyOutUsed;
                }
                else
                {
                    if (this.teamData.SubstitutionTable[formId] != 0 || this.teamData.SubstitutionTable[this.selectedPos] != 0)
                    {
                        if (this.teamData.SubstitutionTable[formId] != 0 && this.teamData.SubstitutionTable[this.selectedPos] == 0)
                        {
                            this.teamData.SubstitutionTable[this.teamData.SubstitutionTable[formId]] = 0;
                            this.jerseyImage[this.teamData.SubstitutionTable[formId]] = this.teamData.SubstitutionTable[formId] > 5 ? null : this.jerseyInUse;
                        }
                        else if (this.teamData.SubstitutionTable[formId] == 0 && this.teamData.SubstitutionTable[this.selectedPos] != 0)
                        {
                            this.teamData.SubstitutionTable[this.teamData.SubstitutionTable[this.selectedPos]] = 0;
                            this.jerseyImage[this.teamData.SubstitutionTable[this.selectedPos]] = this.teamData.SubstitutionTable[this.selectedPos] > 5 ? null : this.jerseyInUse;
                        }
                        else
                        {
                            this.teamData.SubstitutionTable[this.teamData.SubstitutionTable[formId]] = 0;
                            this.jerseyImage[this.teamData.SubstitutionTable[formId]] = this.teamData.SubstitutionTable[formId] > 5 ? null : this.jerseyInUse;
                            this.teamData.SubstitutionTable[this.teamData.SubstitutionTable[this.selectedPos]] = 0;
                            this.jerseyImage[this.teamData.SubstitutionTable[this.selectedPos]] = this.teamData.SubstitutionTable[this.selectedPos] > 5 ? null : this.jerseyInUse;
                        }
                    }
                    this.teamData.SubstitutionTable[formId] = this.selectedPos;
                    this.teamData.SubstitutionTable[this.selectedPos] = formId;
                    this.jerseyImage[formId] = formId > 5 ? this.jerseyPreviouslyUsed : (this.teamData.SubstitutionTable[formId] > 5 ? this.jerseyOutUsed : this.jerseyNoneUsed);
                    this.jerseyImage[this.selectedPos] = this.selectedPos > 5 ? this.jerseyPreviouslyUsed : (this.teamData.SubstitutionTable[this.selectedPos] > 5 ? this.jerseyOutUsed : this.jerseyNoneUsed);
                    this.selectedPos = 0;
                }
            }
        }

        private void OnFormationChangeSelect(Image selectedImage, Image hoverImage)
        {
            this.unlitFoulsImage = selectedImage;
            this.litFoulsImage = hoverImage;
        }

        /// <summary>
        /// Builds the position menu for a clicked row and adds it to the parent window under the
        /// name "PopUpMenu", which is the name RemoveActivePopup looks up.
        /// </summary>
        private void CreateFormationChangePopup(WBMHyperLink whl)
        {
            List<string> playPositionString = MatchData.PlayPositionString;
            WBMPopUpMenu menu = new WBMPopUpMenu("PopUpMenu");
            menu.Font = FontManager.Instance.GetFont("LegacyFont");
            menu.ClickRegion = this.GetClickRegion(whl);
            List<string> hyperlinkTexts = new List<string>();
            // Empty entries in PlayPositionString are skipped, but each item keeps its original
            // list index in the markup, so a gap does not shift the index that is sent back.
            for (int index = 0; index < playPositionString.Count; ++index)
            {
                if (!(playPositionString[index] == string.Empty))
                    hyperlinkTexts.Add(string.Format("<#{0},9,{1},{2}#>", index, whl.FormID, playPositionString[index].ToUpper()));
            }
            PointF pointF = new PointF(whl.X + whl.Parent.X, whl.Y + whl.Parent.Y);
            menu.Populate(hyperlinkTexts, this, whl);
            // Populate sets the menu's layout; only the X is then moved to the mouse cursor, and
            // the Y it chose is kept.
            menu.Position = new PointF(MouseCursor.Instance.Position.X, menu.Y);
            menu.HyperlinkClicked += new GuiEventHandler(this.MenuItemClickEvent);
            this.parent.AddChild(menu);
        }

        /// <summary>
        /// Applies the chosen menu item to teamData.Substitutions, has TeamData rebuild its table
        /// from it, and then closes the popup even when the sender is not a link.
        /// </summary>
        private void MenuItemClickEvent(object sender, GuiEventArgs e)
        {
            WBMHyperLink wbmHyperLink = sender as WBMHyperLink;
            if (wbmHyperLink != null)
            {
                int formId = wbmHyperLink.FormID;
                int formType = wbmHyperLink.FormType;
                // Clears the first entry already holding formId; a match at index 0 is ignored
                // because of the > 0 test, and no match gives -1, which is skipped too.
                int index = Array.IndexOf<int>(this.teamData.Substitutions, formId);
                if (index > 0)
                    this.teamData.Substitutions[index] = 0;
                // Choosing the same value for formType clears its entry; otherwise the entry is
                // set to formId.
                if (formId != formType)
                {
                    // Breaks an existing pairing first: if formType holds a value from 1 to 5,
                    // both that value's entry and formType's entry are cleared. Example:
                    // Substitutions[2] = 3 clears Substitutions[3] and Substitutions[2].
                    if (this.teamData.Substitutions[formType] != 0 && this.teamData.Substitutions[formType] < 6)
                    {
                        this.teamData.Substitutions[this.teamData.Substitutions[formType]] = 0;
                        this.teamData.Substitutions[formType] = 0;
                    }
                    // Only when both numbers are 5 or less is a back link written, so formId 4
                    // with formType 2 gives Substitutions[4] = 2 and Substitutions[2] = 4, while
                    // formId 7 with formType 2 sets only Substitutions[2] = 7.
                    if (formType <= 5 && formId <= 5)
                        this.teamData.Substitutions[formId] = formType;
                    this.teamData.Substitutions[formType] = formId;
                }
                else
                    this.teamData.Substitutions[formType] = 0;
                // Must run after Substitutions changes, because DrawPlayers reads
                // SubstitutionTable, not Substitutions.
                this.teamData.UpdateSubsTable();
            }
            this.RemoveActivePopup();
        }

        /// <summary>
        /// Closes the popup unless nothing is active or the active child belongs to the popup
        /// itself, so clicks inside the menu leave it open.
        /// </summary>
        public void ClearPopup()
        {
            if (this.ActiveChild == null || this.ActiveChild != null && this.ActiveChild.Parent != null && this.ActiveChild.Parent.Name == "PopUpMenu")
                return;
            this.RemoveActivePopup();
        }

        /// <summary>
        /// The menu is a child of the parent window, not of this board, so it is looked up there; a
        /// missing parent or missing menu does nothing.
        /// </summary>
        private void RemoveActivePopup()
        {
            Window child;
            if (this.parent == null || !this.parent.TryGetChild("PopUpMenu", out child))
                return;
            this.parent.RemoveChild(child);
        }

        /// <summary>
        /// Returns WindowRegions.None when Regions is empty or no rectangle overlaps the window;
        /// otherwise the first overlapping entry in enumeration order wins.
        /// </summary>
        private WindowRegions GetClickRegion(Window window)
        {
            WindowRegions windowRegions = WindowRegions.None;
            foreach (KeyValuePair<WindowRegions, RectangleF> keyValuePair in this.Regions)
            {
                if (keyValuePair.Value.IntersectsWith((RectangleF)window.PixelRect))
                {
                    windowRegions = keyValuePair.Key;
                    break;
                }
            }
            return windowRegions;
        }

        /// <summary>
        /// Draws the background at the inner rectangle's top-left corner, clipped to the part of
        /// the window that is visible, and then draws the text and rows on top.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            Rect unclippedInnerRect = this.UnclippedInnerRect;
            Rect intersection = this.PixelRect.GetIntersection(unclippedInnerRect);
            if (this.Background != null)
                this.Background.Draw(new Vector3(unclippedInnerRect.Left, unclippedInnerRect.Top, z), intersection, ColourRect.White);
            this.DrawTeamName(unclippedInnerRect, z, intersection);
        }

        /// <summary>
        /// Positions are offsets from the board's inner rectangle: name at (15, 11), period fouls
        /// at (254, 13), and timeouts at (254, 287), just below the manager link at y 283.
        /// </summary>
        private void DrawTeamName(Rect baseRect, float z, Rect clipRect)
        {
            Rect nameRect = baseRect;
            nameRect.Offset(new PointF(15f, 11f));
            nameRect.Size = new SizeF(237f, 22f);
            this.HeaderFont.DrawText(this.teamData.Name, nameRect, z, clipRect, HorizontalTextFormat.Left, ColourRect.White);
            Rect periodFoulsRect = baseRect;
            periodFoulsRect.Offset(254f, 13f);
            periodFoulsRect.Size = new SizeF(18f, 18f);
            // The counters are drawn centred in an 18 × 18 box.
            this.HeaderFont.DrawText(this.teamData.PeriodFouls.ToString(), periodFoulsRect, z, HorizontalTextFormat.Center, ColourRect.Green);
            this.DrawPlayers(baseRect, z, clipRect);
            Rect timeOutsRect = baseRect;
            timeOutsRect.Offset(254f, 287f);
            timeOutsRect.Size = new SizeF(18f, 18f);
            this.HeaderFont.DrawText(this.teamData.TimeOuts.ToString(), timeOutsRect, z, HorizontalTextFormat.Center, ColourRect.Green);
        }

        /// <summary>
        /// Draws each of the 12 rows: jersey icon, position label, injury mark, points and foul
        /// strip, moving all three rectangles down 18 pixels per row.
        /// </summary>
        private void DrawPlayers(Rect baseRect, float z, Rect clipRect)
        {
            PointF jerseyOrigin = new PointF(15f, 49f);
            PointF pointsOrigin = new PointF(222f, 49f);
            PointF foulsOrigin = new PointF(243f, 51f);
            // The jersey box is 24 × 16, and the points box is 15 × 18, right-aligned just before
            // the foul strip.
            Rect jerseyRect = new Rect(baseRect.Left + jerseyOrigin.X, baseRect.Top + jerseyOrigin.Y, baseRect.Left + jerseyOrigin.X + 24f, baseRect.Top + jerseyOrigin.Y + 16f);
            Rect pointsRect = new Rect(baseRect.Left + pointsOrigin.X, baseRect.Top + pointsOrigin.Y, baseRect.Left + pointsOrigin.X + 15f, baseRect.Top + pointsOrigin.Y + 18f);
            // The foul strip is 72 wide, which is six 12-pixel steps, and starts 2 pixels lower
            // than the other boxes so it sits centred in the row.
            Rect foulsRect = new Rect(baseRect.Left + foulsOrigin.X, baseRect.Top + foulsOrigin.Y, baseRect.Left + foulsOrigin.X + 72f, baseRect.Top + foulsOrigin.Y + 12f);
            for (int index = 1; index < 13; ++index)
            {
                PlayerData player = this.teamData.Players[index];
                // The jersey icon depends on the slot and its SubstitutionTable value. Slots 1 to
                // 5 with 0 get the in-use jersey, with 6 or more the out jersey, and with 1 to 5
                // the none-used jersey. Slots 6 to 12 with 1 to 5 get the previously-used jersey;
                // any other case draws no jersey.
                if (this.teamData.SubstitutionTable[index] == 0 && index < 6)
                    this.jerseyInUse.Draw(jerseyRect, z, baseRect, ColourRect.White);
                else if (this.teamData.SubstitutionTable[index] > 5 && index < 6)
                    this.jerseyOutUsed.Draw(jerseyRect, z, baseRect, ColourRect.White);
                else if (this.teamData.SubstitutionTable[index] != 0 && this.teamData.SubstitutionTable[index] < 6 && index > 5)
                    this.jerseyPreviouslyUsed.Draw(jerseyRect, z, baseRect, ColourRect.White);
                else if (this.teamData.SubstitutionTable[index] != 0 && this.teamData.SubstitutionTable[index] < 6 && index < 6)
                    this.jerseyNoneUsed.Draw(jerseyRect, z, baseRect, ColourRect.White);
                // A slot from 6 to 12 paired with slot 1 to 5 shows that slot's position label, so
                // a slot 8 paired with 2 shows PlayPositionString[2].
                if (this.teamData.SubstitutionTable[index] > 0 && this.teamData.SubstitutionTable[index] < 6 && index > 5)
                    this.Font.DrawText(MatchData.PlayPositionString[this.teamData.SubstitutionTable[index]], jerseyRect, z, HorizontalTextFormat.Center, ColourRect.Black);
                // Slots 1 to 5 always show their own position label, whatever their pairing.
                if (index < 6)
                    this.Font.DrawText(MatchData.PlayPositionString[index], jerseyRect, z, HorizontalTextFormat.Center, ColourRect.Black);
                // The unlit strip is drawn at full width on every row, including empty ones, and
                // the lit strip is then drawn over it.
                if (this.unlitFoulsImage != null)
                    this.unlitFoulsImage.Draw(foulsRect, z, clipRect, ColourRect.White);
                if (player != null)
                {
                    if (player.Injured)
                        this.Font.DrawText("i", jerseyRect, z, HorizontalTextFormat.Center, ColourRect.Red);
                    this.Font.DrawText(player.TotalPoints.ToString(), pointsRect, z, HorizontalTextFormat.Right, ColourRect.Red);
                    Rect target = foulsRect;
                    // The lit image is limited to 12 pixels per foul, so 3 fouls light the left 36
                    // of the 72 pixels.
                    target.Right = target.Left + player.Fouls * 12f;
                    this.litFoulsImage.Draw(foulsRect, z, target, ColourRect.White);
                }
                // All three boxes move down together so that each row stays aligned with its link.
                jerseyRect.Offset(new PointF(0.0f, 18f));
                pointsRect.Offset(new PointF(0.0f, 18f));
                foulsRect.Offset(new PointF(0.0f, 18f));
            }
        }
    }
}
