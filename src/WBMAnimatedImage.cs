using System;
using System.Collections.Generic;

using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WBMAnimatedImage : Window
    {
        /// <summary>
        /// The currently active image.
        /// </summary>
        private Image                           image;
        /// <summary>
        /// Frames are looked up as ImageName plus a number: 0 for the reset frame, then 1 up to the
        /// total image count.
        /// </summary>
        private string                          imageName = "border";
        private int                             imageNumber = 1;
        private List<Imageset>                  animationImageSet;
        private float                           delay;
        private float                           elapsedTime;
        private int                             numImages;
        private bool customDraw;

        public WBMAnimatedImage(string name)
            : base("WBMWindows/WBMAnimatedImage", name)
        {
        
        }

        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        public List<Imageset> AnimationImageSet
        {
            // Assigning a different list restarts on frame 0; assigning the same list does
            // nothing.
            set { if (animationImageSet != value) { animationImageSet = value; numImages = 0; ResetAnimation(); } }
        }

        public float Delay
        {
            set { delay = value; }
        }

        public bool CustomDraw
        {
            get { return customDraw; }
            set { customDraw = value; }
        }

        /// <summary>
        /// Reset the current animation to its inital state.
        /// </summary>
        public void ResetAnimation()
        {
            if (animationImageSet != null)
            {
                elapsedTime = 0;
                imageNumber = 1;
                image = GetFirstImage(String.Format("{0}0", ImageName));
                this.RequestRedraw();
            }
        }

        private Image GetFirstImage(String imageName)
        {
            // Imagesets are searched in list order and the first one defining the name wins; if
            // none does, an exception is thrown.
            foreach (Imageset imgSet in animationImageSet)
            {
                if (imgSet.IsImageDefined(imageName))
                {
                    return imgSet.GetImage(imageName);
                }
            }

            throw new ArgumentNullException("Can not find imageName: " + imageName + " on inital state.");
        }
        
        /// <summary>
        /// Update the animation to reflect the amount of time that has elapsed.
        /// </summary>
        /// <param name="elapsedTime"></param>
        public void Update(float elapsedTime)
        {
            if (animationImageSet != null)
            {
                // Leftover time beyond the delay is discarded, so at most one frame advances per
                // call however large elapsedTime is.
                this.elapsedTime += elapsedTime;
                if (this.elapsedTime > delay)
                {
                    // Post-increment shows the current number, then moves on: with 4 images (the
                    // reset frame 0 and three more) the frames run 1, 2, 3, 1.
                    image = GetFirstImage(string.Format("{0}{1}", imageName, imageNumber++));
                    if (imageNumber >= GetNumImages()) 
                    { 
                        imageNumber = 1;
                    }
                    this.RequestRedraw();
                    this.elapsedTime = 0;
                }
            }
        }

        /// <summary>
        /// Trigger the widget to draw itself.
        /// </summary>
        /// <param name="z">Z value to be used when rendering objects of this
        /// type.</param>
        protected override void DrawSelf(float z)
        {
            // With CustomDraw set the owner must call Draw itself; this override then draws
            // nothing.
            if (image != null && !CustomDraw)
            {
                image.Draw(PixelRect, z, PixelRect, Sollano.Framework.UI.ColourRect.White);
            }
        }

        public void Draw(float z)
        {
            if (image != null)
            {
                image.Draw(PixelRect, z, PixelRect, Sollano.Framework.UI.ColourRect.White);
            }
        }

        private int GetNumImages()
        {
            // Summed over all imagesets on first use and kept once it is nonzero, until another
            // list is set.
            if (numImages == 0 && animationImageSet != null)
            {
                foreach (Imageset imageSet in animationImageSet)
                {
                    numImages += imageSet.ImageCount;
                }
            }

            return numImages;
        }
    }
}
