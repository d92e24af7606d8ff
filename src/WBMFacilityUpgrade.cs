/*
 * Draws one purchasable level of a facility as a clickable tile inside the upgrade popup.
 * InitializeUpgrade must be called first: it stores the level's cost, duration and flags, loads
 * four state images from the imageset named after the facility, and sizes the tile to the normal
 * image. Mouse events move the tile between normal, hover and pressed states. A button release
 * raises UpgradeFacility when the level is allowed and not yet bought, and then closes the parent
 * popup either way.
 */
using System;
using System.Drawing;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

// Class that represents a single upgrade level of a facility
namespace Sollano.WBM.Controls
{
    using Sollano.WBM.Data.DB;


    public class WBMFacilityUpgrade : Window
    {
        // The EventHandler for when the user wants to Upgrade a Facility or Area
        public event EventHandler<UpgradeFacilityEventArgs> UpgradeFacility;
        private Image imageOff;
        private Image imageHover;
        private Image imagePressed;
        private Image imageOffUnavailable;

        // Our Current Facility Image State
        private ImageState facilityImageState;
        
        private bool allowUpgrade;
        private bool alreadyBought;
        private double cost;
        private int level;
        private int daysToUpgrade;

        public WBMFacilityUpgrade(string name) : base("WBM.FacilityUpgrade", name) 
        {
            // Blank constructor for a efault skin
        }

        /// <summary>
        /// Empty until InitializeUpgrade has loaded the normal image.
        /// </summary>
        public SizeF ImageSize
        {
            get
            {
                if (this.imageOff != null)
                {
                    return this.imageOff.Size;
                }               

                return SizeF.Empty;
            }
        }
        
        // Property to get and set the image state for our Facility Image
        private ImageState ImageState
        {
            get
            {
                return this.facilityImageState;
            }
            set
            {
                if (this.facilityImageState != value)
                {
                    this.facilityImageState = value;
                }
            }
        }
        
        /// <summary>
        /// Taken from the parent popup. The cast value 999 is returned when the tile has no such
        /// parent, and OnUpgradeFacility refuses to raise the event in that case.
        /// </summary>
        public FacilityType FacilityType
        {
            get
            {
                Window parentWindow = this.Parent as Window;

                if(parentWindow != null && parentWindow is WBMFacilitiesUpgradePopup)
                {
                    return (parentWindow as WBMFacilitiesUpgradePopup).FacilityType; 
                }

                return (FacilityType)999;
            }
        }
        
        // Sets up the various images depending on the image state we are in when drawing themselves
        public void InitializeUpgrade(string name, int level, double cost, int daysToUpgrade, bool allowUpgrade, bool alreadyBought)
        {
            this.level = level;
            this.allowUpgrade = allowUpgrade;
            this.alreadyBought = alreadyBought;
            this.cost = cost;
            this.daysToUpgrade = daysToUpgrade;

            // For name "Gym" and level 2, these give "Icon_Gym_Level_2",
            // "ButtonHover_Icon_Gym_Level_2", "ButtonOffUnavailable_Icon_Gym_Level_2" and
            // "ButtonPressed_Icon_Gym_Level_2".
            string off = string.Format("Icon_{0}_Level_{1}", name, level);
            string hoverString = string.Format("ButtonHover_Icon_{0}_Level_{1}", name, level);
            string offUnavailString = string.Format("ButtonOffUnavailable_Icon_{0}_Level_{1}", name, level);
            string pressedString = string.Format("ButtonPressed_Icon_{0}_Level_{1}", name, level);
            
            this.imageOff = ImagesetManager.Instance.GetImageset(name).GetImage(off);
            this.imageHover = ImagesetManager.Instance.GetImageset(name).GetImage(hoverString);
            this.imageOffUnavailable = ImagesetManager.Instance.GetImageset(name).GetImage(offUnavailString);
            this.imagePressed = ImagesetManager.Instance.GetImageset(name).GetImage(pressedString);

            // The tile takes the size of its normal image; the popup lays out its row and frame
            // from this.
            this.Size = this.ImageSize;
        }
        
        protected override void DrawSelf(float z)
        {
            // The label band lies directly below the tile, one line spacing tall, outside its
            // inner area. The popup's extra 0.2 line spacing in height leaves room for it.
            Rect titleButtonRect = new Rect(this.InnerRect.Left, this.InnerRect.Bottom, 
                                            this.InnerRect.Right, this.InnerRect.Bottom + this.Font.LineSpacing);
            
            if (this.alreadyBought)
            {
                this.Font.DrawText(string.Format("{0}", ResourceStrings.GetString("str_WBMF_Bought")), titleButtonRect, 
                                   z, HorizontalTextFormat.Centre);
            }
            else
            {                
                this.Font.DrawText(this.cost.ToString() + " dollars", titleButtonRect, 
                                   z, HorizontalTextFormat.Centre);
            }
            
            // Bought outranks everything and shows the normal image. Next, a level that cannot be
            // bought shows the unavailable image whatever the mouse does. Only then do hover and
            // pressed apply.
            if (this.alreadyBought)
            {
                this.imageOff.Draw(this.InnerRect, z, this.InnerRect, ColourRect.White);
            }
            else if(!this.allowUpgrade)
            {
                this.imageOffUnavailable.Draw(this.InnerRect, z, this.InnerRect, ColourRect.White);                
            }
            else if(this.ImageState == ImageState.Hover && this.allowUpgrade)
            {
                this.imageHover.Draw(this.InnerRect, z, this.InnerRect, ColourRect.White);
            }
            else if (this.ImageState == ImageState.Pressed && this.allowUpgrade && !this.alreadyBought)
            {
                this.imagePressed.Draw(this.InnerRect, z, this.InnerRect, ColourRect.White);
            }
            else
            {
                this.imageOff.Draw(this.InnerRect, z, this.InnerRect, ColourRect.White);
            }
        }

        protected override void OnMouseClicked(MouseEventArgs e)
        {
            base.OnMouseClicked(e);
            // Marking the click handled keeps the tile's click from being treated as another click
            // on the popup.
            e.Handled = true;
        }

        protected override void OnMouseButtonDown(MouseEventArgs e)
        {
            base.OnMouseButtonDown(e);
  
            // A bought level never shows a pressed state.
            if(!this.alreadyBought)
            {
                this.ImageState = ImageState.Pressed;
            }
        }

        /// <summary>
        /// Any release over the tile closes the popup, even when no upgrade event is raised.
        /// </summary>
        protected override void OnMouseButtonUp(MouseEventArgs e)
        {
            base.OnMouseButtonUp(e);

            this.ImageState = ImageState.Hover;
            this.OnUpgradeFacility();
        }
        
        protected override void OnMouseEnters(MouseEventArgs e)
        {
            base.OnMouseEnters(e);
						
            // Only entering asks for a redraw; leaving changes the state without one.
            this.ImageState = ImageState.Hover;
            this.RequestRedraw();            
        }

        protected override void OnMouseLeaves(MouseEventArgs e)
        {
            base.OnMouseLeaves(e);
						
            this.ImageState = ImageState.Normal;
        }

        private void OnUpgradeFacility()
        {
            // All three checks must pass. Cost, level and days come from InitializeUpgrade, and
            // the type comes from the parent popup.
            if(this.allowUpgrade && !this.alreadyBought && this.FacilityType != (FacilityType)999)
            {
                this.RaiseUpgradeFacility(this, new UpgradeFacilityEventArgs((int)this.FacilityType, this.cost, this.level, this.daysToUpgrade));                
            }

            // Close the popup holding this upgrade, when there is one
            if (this.Parent is WBMFacilitiesUpgradePopup)
            {
                (this.Parent as WBMFacilitiesUpgradePopup).CloseDialog();
            }
            
        }

        private void RaiseUpgradeFacility(object sender, UpgradeFacilityEventArgs e)
        {
            if (this.UpgradeFacility != null)
            {
                this.UpgradeFacility(sender, e);
            }
        }
    }
}
