/*
 * Star rating bar: a caption link on the left, then an empty-star strip overdrawn by a full-star
 * strip clipped to the rating. The caption is only attached by Initialize. Level scales the full
 * strip, with 5 showing its whole width.
 */
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WBMStars : Window
    {
        /// <summary>
        /// Rating on a scale where 5 shows the full strip; DrawSelf sets the full-star clip width
        /// to the strip width times Level / 5.
        /// </summary>
        private float level;
        private Image emptyStar;
        private Image fullStar;
        /// <summary>
        /// Created in the constructor but only added as a child in Initialize.
        /// </summary>
        private WBMHyperLink caption;

        public WBMStars(string name)
            : base("WBMStars", name)
        {
            Imageset imageset = ImagesetManager.Instance.GetImageset("WBMBase");
            emptyStar = imageset.GetImage("WBMStars");
            fullStar = imageset.GetImage("WBMWideStars");
            caption = new WBMHyperLink(this.Name + ".Caption");
        }

        public float Level
        {
            get { return level; }
            set { level = value; }
        }

        public WBMHyperLink Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public float StarsHeight
        {
            get { return fullStar.Height; }
        }

        /// <summary>
        /// Gives the caption absolute metrics and this window's font before attaching it, so it
        /// measures its text with the same font DrawSelf uses.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            caption.MetricsMode = MetricsMode.Absolute;
            caption.Font = this.Font;
            AddChild(caption);
        }

        protected override void DrawSelf(float z)
        {
            // The stars start after the caption's width plus the width of one space in this
            // window's font.
            Rect starsRect = this.UnclippedInnerRect;

            if (caption != null)
            {
                starsRect.Left = starsRect.Left + caption.Width;
                starsRect.Left = starsRect.Left + Font.GetTextExtent(" ");
            }

            Rect clipRect = this.PixelRect.GetIntersection(starsRect);
            emptyStar.Draw(new Vector3(starsRect.Left, starsRect.Top, z), clipRect, Sollano.Framework.UI.ColourRect.White);

            // The full-star clip keeps its left edge, but its width is the rating's share: a
            // 100-pixel strip at Level 3 shows 60 pixels of full stars.
            clipRect.Width = emptyStar.Width * level / 5;
            fullStar.Draw(new Vector3(starsRect.Left, starsRect.Top, z), clipRect, Sollano.Framework.UI.ColourRect.White);
        }
    }
}
