/*
 * Holds one facility for display, either as a single static image or as an animated window built
 * from a list of imagesets. Setting Image caches the image's bitmap and its on-screen rectangle
 * from the current Position. InitializeAnimation then builds the animated window from Position,
 * Level, Image and AnimationDelay. Update and Draw pick between the static image and the animation
 * on each frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sollano.Framework.Core;
using Sollano.Framework.Graphics;
using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    using Sollano.WBM.Data.DB;

    
    public class WBMFacility
    {       
        private Image imgImage;
        private WBMAnimatedImage animatedImage;
        private PointF position;

        public event EventHandler<UpgradeFacilityEventArgs> UpgradeFacility;

        public int OpenFormID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            private set;
        }

        public FacilityType FacilityType
        {
            get;
            private set;
        }

        public bool IsAnimatedFacility
        {
            get;
            set;
        }

        public float AnimationDelay
        {
            get;
            set;
        }

        /// <summary>
        /// Only a different image triggers work: the bitmap is re-read and Rect is rebuilt. Setting
        /// null would fail on the RealImage call.
        /// </summary>
        public Image Image
        {
            get
            {
                return this.imgImage;
            }
            set
            {
                if (this.imgImage != value)
                {
                    this.imgImage = value;
                    this.RealImage = this.imgImage.RealImage();
                    this.BuildRect();
                }
            }
        }

        public int Level
        {
            get;
            set;
        }

        public Bitmap RealImage
        {
            get;
            private set;
        }
        public List<Imageset> AnimationImageset = new List<Imageset>();
        public WBMAnimatedImage Animation
        {
            get
            {
                return this.animatedImage;
            }
        }

        /// <summary>
        /// Changing the position does not rebuild Rect, so a static image keeps its old rectangle
        /// until Image is set again. Set Position before Image.
        /// </summary>
        public PointF Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        public Rect Rect
        {
            get;
            private set;
        }

        public WBMFacility(string name, FacilityType facilityType)
        {
            this.Name = name;
            this.FacilityType = facilityType;
        }
               
        /// <summary>
        /// Returns null, and leaves the animation unset, when the list is null or empty. Otherwise
        /// Image must already be set, because its size becomes the animation's size. Level and
        /// AnimationDelay are read now, not later.
        /// </summary>
        public Window InitializeAnimation(List<Imageset> animationImagesets)
        {
            if(animationImagesets == null || (animationImagesets != null && animationImagesets.Count == 0))
            {
                return null;
            }

            this.AnimationImageset = animationImagesets;

            // The window name combines the lower-cased facility type and the level, for example
            // "gym_2_AnimatedImage" for a type named Gym at level 2.
            this.animatedImage = new WBMAnimatedImage(string.Format("{0}_{1}_AnimatedImage", this.FacilityType.ToString().ToLowerInvariant(), this.Level));
            
            this.animatedImage.MetricsMode = MetricsMode.Absolute;
            
            this.animatedImage.Position = this.Position;
            this.animatedImage.ImageName = string.Format("{0}_Level_{1}", FacilityType.ToString().ToLowerInvariant(), this.Level);
            this.animatedImage.Size = this.Image.Size;
            this.animatedImage.AnimationImageSet = this.AnimationImageset;
            this.animatedImage.Delay = this.AnimationDelay;
            
            this.animatedImage.Visible = true;
            this.animatedImage.AlwaysOnTop = true;
            this.animatedImage.CustomDraw = true;
            this.animatedImage.Font = FontManager.Instance.GetFont("WBM");
            

            return this.animatedImage;
        }


        /// <summary>
        /// Only advances the animation; a static facility needs no per-frame update.
        /// </summary>
        public void Update(float elapsedTime)
        {
            if(this.IsAnimatedFacility == true && this.animatedImage != null)
            {
                this.animatedImage.Update(elapsedTime);
            }
        }

        /// <summary>
        /// The static image is also used when animation is switched on but InitializeAnimation has
        /// not produced a window yet. In that second case, Image itself is not checked for null.
        /// </summary>
        public void Draw(float z)
        {
            if((this.Image != null && this.IsAnimatedFacility == false)
                ||
               (this.IsAnimatedFacility == true && this.animatedImage == null))
            {
                this.Image.Draw(this.Rect, z, this.Rect, new ColourRect());
            }
            else if(this.IsAnimatedFacility == true && this.animatedImage != null)
            {
                this.animatedImage.Draw(z);
            }

        }



        /// <summary>
        /// Leaves Rect unchanged when there is no image.
        /// </summary>
        private void BuildRect()
        {
            if (this.imgImage != null)
            {
                this.Rect = new Rect(this.Position.X, this.Position.Y, this.Position.X + this.imgImage.Width, this.Position.Y + this.imgImage.Height);
            }
        }
    }
}
