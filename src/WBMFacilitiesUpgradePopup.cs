/*
 * Shows a modal popup that offers the purchasable levels of one facility, one tile per level.
 * ShowUpgrades is the only way to create it. It reads one upgrade row at a time, works out whether
 * that level is already bought or can be bought, and adds a WBMFacilityUpgrade tile for it. It
 * then sizes the frame, centres it, adds it to the GUI sheet and makes it modal. When a tile is
 * clicked, its upgrade event is forwarded to the subscriber passed to ShowUpgrades, and the popup
 * is closed through CloseDialog, which raises DialogClosed last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

// This class implements a popup listing the upgrade levels of a facility that can be bought
namespace Sollano.WBM.Controls
{
    using Sollano.WBM.Data.DB;

    /// <summary>
    /// The frame is always sized for a row of five tiles, whatever the number of rows read, and it
    /// is drawn as a nine-piece frame under a title line.
    /// </summary>
    public class WBMFacilitiesUpgradePopup : Window
    {
        // The close button image and where it is drawn
        private Image closeImage;
        /// <summary>
        /// Rebuilt on every DrawSelf call, so a click is tested against the close button as it was
        /// last drawn.
        /// </summary>
        private Rect closeRect;

        // PopUpLeft is the Top Left Hand Corner of the PopUp Window
        private Image m_PopUpLeft;
        /// <summary>
        /// The nine frame images below are loaded once in the constructor and only read afterwards;
        /// their private setters keep them fixed from outside.
        /// </summary>
        public Image PopUpLeft
        {
            get{ return m_PopUpLeft; }
            private set{ m_PopUpLeft = value; }
        }
        
        // PopUp is the Top area across the PopUp minus the left corner and right corner of the PopUp Window
        private Image m_PopUp;
        public Image PopUp
        {
            get{ return m_PopUp; }
            private set{ m_PopUp = value; }
        }
        
        // PopUpRight is the Top right hand corner of the PopUp Window
        private Image m_PopUpRight;
        public Image PopUpRight
        {
            get{ return m_PopUpRight; }
            private set{ m_PopUpRight = value; }
        }
        
        // PopMiddleLeft is the left center area of the PopUp window
        private Image m_PopMiddleLeft;
        public Image PopMiddleLeft
        {
            get{ return m_PopMiddleLeft; }
            private set{ m_PopMiddleLeft = value; }
        }
        
        // PopMiddle is the Middle area across the PopUp minus the left corner and right corner of the PopUp Window
        private Image m_PopMiddle;
        public Image PopMiddle
        {
            get{ return m_PopMiddle; }
            private set{ m_PopMiddle = value; }
        }
        
        // PopMiddleRight is the right center area of the PopUp window
        private Image m_PopMiddleRight;
        public Image PopMiddleRight
        {
            get{ return m_PopMiddleRight; }
            private set{ m_PopMiddleRight = value; }
        }
        
        // PopBottomLeft is the bottom left area of the PopUp window
        private Image m_PopBottomLeft;
        public Image PopBottomLeft
        {
            get{ return m_PopBottomLeft; }
            private set{ m_PopBottomLeft = value; }
        }
        
        // PopBottom is the center bottom area of the PopUp window
        private Image m_PopBottom;
        public Image PopBottom
        {
            get{ return m_PopBottom; }
            private set{ m_PopBottom = value; }
        }
        
        // PopBottomRight is the bottom right area of the PopUp window
        private Image m_PopBottomRight;
        public Image PopBottomRight
        {
            get{ return m_PopBottomRight; }
            private set{ m_PopBottomRight = value; }
        }
        
        // The Default Constructor for the WBMFacilitiesUpgradePopup Window
        private WBMFacilitiesUpgradePopup(FacilityType facilityType) : base("WBM.Facilities.Upgrade", "_root")
        {
            // Get the imageset for the DialogBox
            this.PopUpLeft = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("TopLeftCorner");
            this.PopUp = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("Top");
            this.PopUpRight = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("TopRightCorner");
            this.PopMiddleLeft = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("Left");
            this.PopMiddle = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("Background");
            this.PopMiddleRight = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("Right");
            this.PopBottomLeft = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("BottomLeftCorner");
            this.PopBottom = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("Bottom");
            this.PopBottomRight = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("BottomRightCorner");
            this.closeImage = ImagesetManager.Instance.GetImageset("DialogBox").GetImage("CloseButton");

            // FacilityType is kept for the title text and is read back by each tile through its
            // Parent.
            this.FacilityType = facilityType;
        }
        
        public static bool DrawOverlay { get; set; }
        public float OverlayAlpha { get; set; }
        
        public FacilityType FacilityType { get; private set; }

        public bool InUpgradeStatus { get; set; }
        public event EventHandler<UpgradeFacilityEventArgs> UpgradeFacility;
        public event EventHandler<EventArgs> DialogClosed;

        public override void Initialize()
        {
            base.Initialize();

            // ShowUpgrades calls Initialize after setting the default font, so the "WBM" font
            // chosen here is the one used for the text and the layout measurements.
            this.OverlayAlpha = Helper.MessageBoxAlpha;

            this.Font = FontManager.Instance.GetFont("WBM");
        }

        /// <summary>
        /// Callers must pass a reader positioned before its first row; it is consumed to the end.
        /// The handlers are attached before any tile exists, so every forwarded upgrade click and
        /// the final close reach them.
        /// </summary>
        public static void ShowUpgrades(FacilityType facilityType, bool inUpgradeStatus, int inProgressToUpdateTo, IDataReader upgrades, EventHandler<UpgradeFacilityEventArgs> upgradeFacilities, EventHandler<EventArgs> dialogClosed)
        {
            // Create the Facilities Upgrade window
            WBMFacilitiesUpgradePopup messageBoxWindow = new WBMFacilitiesUpgradePopup(facilityType);
            
            messageBoxWindow.MetricsMode = MetricsMode.Absolute;

            // Replaced by the "WBM" font during Initialize on the next line.
            messageBoxWindow.Font = GuiSystem.Instance.DefaultFont;
            messageBoxWindow.Initialize();
            
            messageBoxWindow.UpgradeFacility += upgradeFacilities;
            messageBoxWindow.DialogClosed += dialogClosed;

            messageBoxWindow.InUpgradeStatus = inUpgradeStatus;
            // Each row of the reader becomes one level tile. An empty reader leaves no children,
            // and the resize below then sizes the frame and title alone.
            while (upgrades.Read())
            {
                bool buy = false;
                if(inUpgradeStatus == false)
                {
                    // Only worked out outside upgrade status. While an upgrade is running, buy
                    // stays false, so each unbought tile is drawn with its unavailable image and
                    // ignores clicks.
                    buy = (Convert.ToInt32(upgrades["Priority"]) >= Convert.ToDouble(upgrades["Cost"]));
                }
                
                // A level counts as bought up to the larger of the row's InProgressToLevel and
                // inProgressToUpdateTo. For example, 2 and 3 give a limit of 3, so levels 1 to 3
                // show as bought.
                bool bought = (Convert.ToInt32(upgrades["Level"]) <= ((Convert.ToInt32(upgrades["InProgressToLevel"]) <= inProgressToUpdateTo) ? inProgressToUpdateTo : Convert.ToInt32(upgrades["InProgressToLevel"])));
                // The facility type's name doubles as the imageset name and the image-name prefix
                // for the tile.
                messageBoxWindow.AddUpgradeImage(facilityType.ToString(), Convert.ToInt32(upgrades["Level"]), Convert.ToInt32(upgrades["DaysToUpgrade"]), Convert.ToDouble(upgrades["Cost"]), buy, bought);

            }
            // Resize the messagebox
            SizeF tileSize = messageBoxWindow.children.Count > 0 ? messageBoxWindow.children[0].Size : SizeF.Empty;
            // Width is five tile widths plus the left and right borders. Height is one tile, the
            // top and bottom borders, and 2.2 line spacings truncated. For example, 100×80 tiles,
            // 16-pixel borders and a line spacing of 20 give 532 by 80+16+16+44=156.
            messageBoxWindow.Size = new System.Drawing.SizeF(((tileSize.Width * 5) + messageBoxWindow.PopMiddleLeft.Width + messageBoxWindow.PopMiddleRight.Width), (tileSize.Height + messageBoxWindow.PopUp.Height + messageBoxWindow.PopBottom.Height + ((int)(messageBoxWindow.Font.LineSpacing * 2.2f))));
            
            // Centre the messagebox
            messageBoxWindow.Position = new System.Drawing.PointF(Convert.ToSingle(Math.Floor((1024f - messageBoxWindow.Size.Width) / 2)), Convert.ToSingle(Math.Floor((768f - messageBoxWindow.Size.Height) / 2)));

            // Centred against a fixed 1024×768 area. For example, a width of 532 gives x =
            // floor(492/2) = 246.
            GuiSystem.Instance.GuiSheet.AddChild(messageBoxWindow);
            
            // set the modal state, activate and request redraw 
            messageBoxWindow.ModalState = true;
            // Modal state is set before activation, so the popup holds input from the moment it
            // becomes active.
            messageBoxWindow.Activate();

            messageBoxWindow.RequestRedraw();
        }
        
        /// <summary>
        /// Builds one tile, places it in the level's slot and relays the tile's upgrade event
        /// through this popup.
        /// </summary>
        private void AddUpgradeImage(string name, int level, int daysToUpgrade, double cost, bool allowUpgrade, bool alreadyBought)
        {
            WBMFacilityUpgrade itemWindow = new WBMFacilityUpgrade(string.Format("{0}_Level_{1}", name, level));
            
            itemWindow.MetricsMode = MetricsMode.Absolute;
            
            itemWindow.InitializeUpgrade(name, level, cost, daysToUpgrade, allowUpgrade, alreadyBought);
            
            // The original tile is passed on as the sender, so subscribers can tell which tile
            // raised the event.
            itemWindow.UpgradeFacility += new EventHandler<UpgradeFacilityEventArgs>((s, e) => {
                OnUpgradeFacility(s, e);               
            });


            // Tiles sit side by side by level number, starting just inside the left border, and
            // two line spacings down to leave room for the title. For example, level 3 with
            // 100-pixel tiles and a 16-pixel border lands at x = 216.
            itemWindow.Position = new System.Drawing.PointF((level - 1) * itemWindow.Width + PopMiddleLeft.Width, 2f * this.Font.LineSpacing);

            this.AddChild(itemWindow);
        }

        // If the user clicks on the close button
        protected override void OnMouseClicked(MouseEventArgs e)
        {
            base.OnMouseClicked(e);
            // Until the first draw, closeRect is still its default value.
            if(closeRect.IsPointInRect(e.Position))
            {
                CloseDialog();
            }
        }
        
        protected override void DrawSelf(float z)
        {
            // Places the close button six pixels in from the top-right corner of the inner area.
            this.closeRect = new Rect(this.InnerRect.Right - this.closeImage.Width - 6, this.InnerRect.Top+6, this.InnerRect.Right - 6, this.InnerRect.Top + this.closeImage.Height + 6);

            DrawBackGround(z);

            // The title band runs from half a line spacing to two line spacings below the top,
            // which is above the tile row placed at two line spacings.
            Rect topRect = new Rect(this.InnerRect.Left, this.InnerRect.Top + (int)(this.Font.LineSpacing / 2f), 
                                     this.InnerRect.Right , this.InnerRect.Top + (2*this.Font.LineSpacing));


            // During an upgrade the facility description comes first; otherwise the upgrade
            // message comes first.
            if (this.InUpgradeStatus == true)
            {
                this.Font.DrawText(string.Format("{0} {1}", DescribeFacility(), ResourceStrings.GetString("str_WBMF_UpgradesInProgress")), 
                                   topRect, z, HorizontalTextFormat.Centre);
            }
            else
            {
                this.Font.DrawText(string.Format("{0} {1}", ResourceStrings.GetString("str_WBMF_UpgradeMessage"), DescribeFacility()), 
                                   topRect, z, HorizontalTextFormat.Centre);
            }
            this.closeImage.Draw(this.closeRect, z, closeRect, new ColourRect());

        }

        /// <summary>
        /// Looks up the display text for the facility type by its integer value. If the enum yields
        /// no descriptions at all, it falls back to the upper-cased enum name.
        /// </summary>
        private string DescribeFacility()
        {
            Dictionary<int, string> description = EnumHelper.ParseDescriptions(typeof(FacilityType));
            
            if(description.Count > 0)
            {
                return description[(int)this.FacilityType];
            }
            else
            {
                return this.FacilityType.ToString().ToUpperInvariant();
                
            }

        }

        // Draw's the background
        private void DrawBackGround(float z)
        {
            // One colour is shared by all nine frame pieces.
            ColourRect background_Colour = new ColourRect(new Colour(0.15686275f, 0, 0, 0.6f));
            
            Rect drawingRect = this.InnerRect;

            // Use this to ensure that the popup is not offscreen
            if(this.Position.Y < 0.0f)
            {
                drawingRect.Top += this.Position.Y;
            }

            // The width is what is left between the two top corners; the centre pieces of all
            // three rows are stretched to it.
            float width = this.InnerRect.Width - this.PopUpLeft.Width - this.PopUpRight.Width;
            float height = this.InnerRect.Height - this.PopUpLeft.Height - this.PopUpRight.Height;

            Rect left_Dest = new Rect();
            left_Dest.Position = new PointF(drawingRect.Left, drawingRect.Top);
            left_Dest.Size = this.PopUpLeft.Size;

            Rect right_Dest = new Rect();
            right_Dest.Position = new PointF(drawingRect.Right - this.PopUpRight.Width, drawingRect.Top);
            right_Dest.Size = this.PopUpRight.Size;

            Rect popup_Dest = new Rect();
            popup_Dest.Position = new PointF(left_Dest.Right, drawingRect.Top);
            popup_Dest.Size = new SizeF(width, this.PopUp.Height);
            this.PopUpLeft.Draw(left_Dest, z, drawingRect, background_Colour);
            this.PopUp.Draw(popup_Dest, z, drawingRect, background_Colour);
            this.PopUpRight.Draw(right_Dest, z, drawingRect, background_Colour);

            // Moves all three destinations down past the top row, then stretches them to the
            // middle height.
            left_Dest.Offset(0.0f, this.PopUp.Height);
            left_Dest.Size = new SizeF(this.PopUpLeft.Width, height);
            right_Dest.Offset(0.0f, this.PopUp.Height);
            right_Dest.Size = new SizeF(this.PopUpRight.Width, height);
            popup_Dest.Offset(0.0f, this.PopUp.Height);
            popup_Dest.Size = new SizeF(width, height);
            this.PopMiddleLeft.Draw(left_Dest, z, drawingRect, background_Colour);
            this.PopMiddle.Draw(popup_Dest, z, drawingRect, background_Colour);
            this.PopMiddleRight.Draw(right_Dest, z, drawingRect, background_Colour);

            // Moves down past the middle row, then restores each bottom piece's own size, with the
            // centre strip kept at the shared width.
            left_Dest.Offset(0.0f, height);
            right_Dest.Offset(0.0f, height);
            popup_Dest.Offset(0.0f, height);
            left_Dest.Size = this.PopBottomLeft.Size;
            popup_Dest.Size = new SizeF(width, this.PopBottom.Height);
            right_Dest.Size = this.PopBottomRight.Size;
            this.PopBottomLeft.Draw(left_Dest, z, drawingRect, background_Colour);
            this.PopBottom.Draw(popup_Dest, z, drawingRect, background_Colour);
            this.PopBottomRight.Draw(right_Dest, z, drawingRect, background_Colour);


        }
        
        /// <summary>
        /// The modal state is cleared and the popup removed from the sheet before DialogClosed is
        /// raised, so handlers see the GUI without it. Tiles call this right after raising their
        /// upgrade event.
        /// </summary>
        internal void CloseDialog()
        {
            this.ModalState = false;
            GuiSystem.Instance.GuiSheet.RemoveChild(this);

            this.OnDialogClosed(this, new EventArgs());
        }
        private void OnDialogClosed(object sender, EventArgs e)
        {
            if (this.DialogClosed != null)
            {
                this.DialogClosed(sender, e);
                
            }

        }

        /// <summary>
        /// Re-raises a tile's event to the handler supplied to ShowUpgrades; with no subscriber,
        /// the click is dropped.
        /// </summary>
        private void OnUpgradeFacility(object sender, UpgradeFacilityEventArgs e)
        {
            if (this.UpgradeFacility != null)
            {
                this.UpgradeFacility(sender, e);
            }   
            
        }
    }
    }
