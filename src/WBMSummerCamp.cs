/*
 * Selectable card for one camp in a grid. SetInfo stores the camp's figures and builds the name
 * and cost captions and three rows of dot ratings as child controls. It disables the card when the
 * team balance cannot cover the cost. DrawSelf picks one of three caller-supplied images by state:
 * disabled first, then selected or hovered, then normal. A left click asks the parent form to
 * toggle this card's selection.
 */
using System.Text;
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Sollano.Framework.Core;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMSummerCamp : Window
    {
        /// <summary>
        /// Set and cleared by the mouse enter and leave handlers; DrawSelf treats it the same as
        /// selection.
        /// </summary>
        private bool hover = false;
        /// <summary>
        /// Toggled by the parent form's SetActiveCamp.
        /// </summary>
        public bool IsSelected = false;

        /// <summary>
        /// Stays null when the imageset is absent; DrawSelf then skips it.
        /// </summary>
        private Image backgroundImage;

        /// <summary>
        /// Assigned by the parent form from per-country images. DrawSelf uses NormalImage whenever
        /// the state image for the current state is not drawn.
        /// </summary>
        public Image NormalImage;
        public Image ActiveImage;
        public Image DisableImage;

        private int _form;
        public int Form
        {
            get { return _form; }
            private set { _form = value; }
        }

        private int _cost;
        public int Cost
        {
            get { return _cost; }
            private set { _cost = value; }
        }

        private int _court;
        public int Court
        {
            get { return _court; }
            private set { _court = value; }
        }

        private int _facilities;
        public int Facilities
        {
            get { return _facilities; }
            private set { _facilities = value; }
        }

        private int _luxury;
        public int Luxury
        {
            get { return _luxury; }
            private set { _luxury = value; }
        }

        private int _teamBalance;
        public int TeamBalance
        {
            get { return _teamBalance; }
            private set { _teamBalance = value; }
        }

        private int _teamID;
        public int TeamID
        {
            get { return _teamID; }
            private set { _teamID = value; }
        }

        public WBMSummerCamp(string name)
            : base("WBMSummerCamp", name)
        {
            if (ImagesetManager.Instance.IsImagesetPresent("WBMSummerCamp"))
            {
                backgroundImage = ImagesetManager.Instance.GetImageset("WBMSummerCamp").GetImage("WBMSummerCamp");
            }
        }

        /// <summary>
        /// Each call adds a new set of child controls named after this card. Both captions start at
        /// x 220, one line apart.
        /// </summary>
        public void SetInfo(string centerName, int court, int facilities, int luxury, int form, int cost, int teamBalance, int teamID)
        {
            this.Court = court;
            this.Facilities = facilities;
            this.Luxury = luxury;
            this.Form = form;
            this.Cost = cost;
            this.TeamBalance = teamBalance;
            this.TeamID = teamID;

            WBMHyperLink caption = new WBMHyperLink("WBMSummerCamp.Caption." + this.name);
            caption.MetricsMode = MetricsMode.Absolute;
            caption.HorizontalPosition = 220;
            caption.VerticalPosition = 10;
            caption.HorizontalAlignment = HorizontalAlignment.Left;
            caption.Font = FontManager.Instance.GetFont("CFQCircular-13");
            caption.Size = new SizeF(237, caption.Font.LineSpacing);
            caption.HyperLinkText = centerName;

            WBMHyperLink costCaption = new WBMHyperLink("WBMSummerCamp.CaptionCost." + this.name);
            costCaption.MetricsMode = MetricsMode.Absolute;
            costCaption.Font = FontManager.Instance.GetFont("CFQCircular-13");
            costCaption.HorizontalPosition = 220;
            // Placed one line below the name caption.
            costCaption.VerticalPosition = caption.Y + caption.Font.LineSpacing;
            costCaption.HorizontalAlignment = HorizontalAlignment.Left;
            costCaption.Size = new SizeF(237, costCaption.Font.LineSpacing);
            // The localized label comes first, then the amount with a dollar sign: cost 1500 gives
            // the label followed by 1500$.
            costCaption.HyperLinkText = string.Format("{0} {1}$", ResourceStrings.GetString("S_COST"), Cost);

            this.AddChild(caption);
            this.AddChild(costCaption);

            // Three rating rows at y 59, 80 and 101, 21 pixels apart, each with its dots measured
            // from x 320.
            CreateCharacteristics("WBMSC.Court", ResourceStrings.GetString("S_Club_Characteristics_Court"), Court, 59, 320);
            CreateCharacteristics("WBMSC.Facilities", ResourceStrings.GetString("S_Club_Characteristics_Facilities"), Facilities, 80, 320);
            CreateCharacteristics("WBMSC.Luxury", ResourceStrings.GetString("S_Club_Characteristics_Luxe"), luxury, 101, 320);

            // Only a balance strictly below the cost disables the card; balance 500 with cost 500
            // stays enabled.
            if (TeamBalance < cost)
            {
                this.IsDisabled = true;
            }
        }

        /// <summary>
        /// Draws count dots in a row starting after x, plus a title at y; nothing is added
        /// when the dot image is missing, and zero or negative count gives a title with no dots.
        /// </summary>
        private void CreateCharacteristics(string imageNameSubStr, string title, int count, int y, int x)
        {
            if (ImagesetManager.Instance.IsImagesetPresent("WBMServerNewsIcone") &&
                ImagesetManager.Instance.GetImageset("WBMServerNewsIcone").IsImageDefined("dot_green_yellow"))
            {
                for (int i = 0; i < count; ++i)
                {
                    // Dot names append the index to the row prefix, so each row's dots get
                    // distinct names within the card.
                    WBMImage img = new WBMImage(string.Format("{0}Stars.{1}", imageNameSubStr, i));
                    img.MetricsMode = MetricsMode.Absolute;
                    img.Image = ImagesetManager.Instance.GetImageset("WBMServerNewsIcone").GetImage("dot_green_yellow");
                    img.Size = new System.Drawing.SizeF(img.Image.Width, img.Image.Height);
                    // Each dot is one width plus 3 pixels further right: with 10-pixel dots and x
                    // 320, dot 0 sits at 333 on the card and dot 1 at 346.
                    img.Position = new PointF(x + (i + 1) * (img.Width) + (i + 1) * 3, y);

                    this.AddChild(img);
                }

                WBMHyperLink caption = new WBMHyperLink("WBMSC.Title." + imageNameSubStr);
                caption.MetricsMode = MetricsMode.Absolute;
                caption.HorizontalPosition = 220;
                caption.VerticalPosition = y;
                caption.HorizontalAlignment = HorizontalAlignment.Left;
                caption.Font = FontManager.Instance.GetFont("CFQCircular-13");
                // Title width is x - 200, which is 120 for x 320.
                caption.Size = new SizeF((x - 200),caption.Font.LineSpacing);
                caption.HyperLinkText = title;
                caption.NormalTextColor = new Colour(System.Drawing.Color.Yellow.ToArgb());

                this.AddChild(caption);
            }
        }

        /// <summary>
        /// The background draws first, then one state image over it. Disabled wins over selected or
        /// hovered, and each branch returns, so only one overlay is drawn.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            if (backgroundImage != null)
            {
                backgroundImage.Draw(this.PixelRect, z, this.PixelRect, new ColourRect());
            }

            if (this.IsDisabled && DisableImage != null)
            {
                DisableImage.Draw(this.PixelRect, z, this.PixelRect, new ColourRect());
                return;
            }

            if ((this.IsSelected || this.hover) && ActiveImage != null)
            {
                ActiveImage.Draw(this.PixelRect, z, this.PixelRect, new ColourRect());
                return;
            }

            this.NormalImage.Draw(this.PixelRect, z, this.PixelRect, new ColourRect());
        }

        protected override void OnMouseEnters(MouseEventArgs e)
        {
            base.OnMouseEnters(e);
            this.hover = true;
        }

        protected override void OnMouseLeaves(MouseEventArgs e)
        {
            base.OnMouseLeaves(e);
            this.hover = false;
        }

        /// <summary>
        /// Calls the base handler first, then, for the left button only, asks a parent camps form
        /// to toggle this card; under any other parent the click changes nothing here.
        /// </summary>
        protected override void OnMouseButtonUp(MouseEventArgs e)
        {
            base.OnMouseButtonUp(e);

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.parent != null && this.parent is WBMSummerCampsForm)
                {
                    (this.parent as WBMSummerCampsForm).SetActiveCamp(this);
                }
            }
        }
    }
}
