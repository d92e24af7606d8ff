/*
 * Lays out camp cards from a data table in a two-column grid and tracks which card is selected.
 * PopulateCamps builds each card, feeds it one row through SetInfo and attaches per-country
 * images. The cards call SetActiveCamp on click, and CreateNewsPanel adds a one-line news strip
 * near the top. The form draws nothing itself.
 */
using System;
using System.Collections.Generic;
using Sollano.Framework.UI;
using System.Data;
using System.Drawing;
using Sollano.Framework.Core;

namespace Sollano.WBM.Controls
{
    public class WBMSummerCampsForm : Window
    {
        private WBMNews newsControl;
        /// <summary>
        /// Card currently marked selected, or null; SetActiveCamp keeps it in step with the cards'
        /// IsSelected flags.
        /// </summary>
        private WBMSummerCamp selectedCamp;

        public WBMSummerCampsForm(string name)
            : base("WBMStaff", name)
        {
        }

        public WBMSummerCamp SelectedCamp
        {
            get { return selectedCamp; }
        }

        /// <summary>
        /// Draws nothing of its own; only the children appear.
        /// </summary>
        protected override void DrawSelf(float z)
        {
        }

        /// <summary>
        /// Rows fill left to right in two columns at x 45 and 529. Each row is 160 pixels lower
        /// than the last, starting at y 84, so the third row sits at y 404.
        /// </summary>
        internal void PopulateCamps(DataTable dt)
        {
            Imageset imageset = null;
            if (ImagesetManager.Instance.IsImagesetPresent("WBMSummerCamp"))
            {
                imageset = ImagesetManager.Instance.GetImageset("WBMSummerCamp");
            }

            int posX = 45;
            int posY = 84;
            int row = 1;
            int col = 1;

            foreach (DataRow dr in dt.Rows)
            {
                // Card names use the idNom value, so rows with the same value give cards with the
                // same name.
                WBMSummerCamp campControl = new WBMSummerCamp(string.Format("WBMSummerCamp.{0}", dr["idNom"]));
                campControl.MetricsMode = MetricsMode.Absolute;
                campControl.Position = new PointF(col == 1 ? posX : 529, posY + (row - 1) * 147 + (row - 1) * 13);
                campControl.Size = new SizeF(458, 162);
                // Row values are passed by position into SetInfo's parameters, so the order here
                // decides which column lands in which property.
                campControl.SetInfo(Convert.ToString(dr["idNom"]),
                    Convert.ToInt32(dr["terrain"]),
                    Convert.ToInt32(dr["Format"]),
                    Convert.ToInt32(dr["luxe"]),
                    Convert.ToInt32(dr["Hebergement"]),
                    Convert.ToInt32(dr["prix"]),
                    Convert.ToInt32(dr["Clubs"]),
                    Convert.ToInt32(dr["idClub"]));

                if (imageset != null)
                {
                    // There are three image names per country id; an undefined name leaves that
                    // image null instead of failing.
                    int countryId = Convert.ToInt32(dr["CountryID"]);
                    campControl.NormalImage = (imageset.IsImageDefined(string.Format("WBMSummerCamp.Image.{0}", countryId))) ? imageset.GetImage(string.Format("WBMSummerCamp.Image.{0}", countryId)) : null;
                    campControl.DisableImage = (imageset.IsImageDefined(string.Format("WBMSummerCampDis.Image.{0}", countryId))) ? imageset.GetImage(string.Format("WBMSummerCampDis.Image.{0}", countryId)) : null;
                    campControl.ActiveImage = (imageset.IsImageDefined(string.Format("WBMSummerCampAct.Image.{0}", countryId))) ? imageset.GetImage(string.Format("WBMSummerCampAct.Image.{0}", countryId)) : null;
                }

                AddChild(campControl);

                // col cycles 1, 2, then back to 1 as row advances.
                ++col;
                if (col > 2)
                {
                    ++row;
                    col = 1;
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh news control, adds it and replaces the field's reference. The
        /// control is initialized before its metrics, font and size are set.
        /// </summary>
        internal void CreateNewsPanel(string newsMessage)
        {
            newsControl = new WBMNews("WBMSummerCamp.News");
            newsControl.Initialize();
            newsControl.MetricsMode = MetricsMode.Absolute;
            newsControl.Font = FontManager.Instance.GetFont("CFQCircular-12-Bold"); ;
            newsControl.Size = new Size(925, 61);
            newsControl.Position = new PointF(48, 27);
            newsControl.NormalColor = WBMConstants.NormalColor;
            List<string> news = new List<string>();

            news.Add(newsMessage);
            newsControl.AddNews(news);

            AddChild(newsControl);
        }

        /// <summary>
        /// Choosing the current card again clears its selection, so no camp is selected.
        /// </summary>
        public void SetActiveCamp(WBMSummerCamp camp)
        {
            // deactivate previous
            if (selectedCamp != null)
            {
                selectedCamp.IsSelected = false;
            }

            // With A selected, clicking B clears A and selects B; clicking B again clears B and
            // leaves selectedCamp null.
            if (selectedCamp != camp)
            {
                camp.IsSelected = true;
                selectedCamp = camp;
            }
            else
            {
                selectedCamp = null;
            }
        }
    }
}
