/*
 * Builds a single shared layout that pairs images from the FootballBackground imageset with pixel
 * rectangles in ObjectsToRender. The Instance getter creates the object and builds the layout on
 * first access, and builds it again whenever Rebuild has been set, then clears the flag. Each
 * build clears the id lists and the dictionary, lists draws new random counts and image indices,
 * and add places one central image plus the chosen images at evenly spaced points along fixed line
 * segments. The dictionary is keyed by image, so an image chosen twice keeps only its first
 * placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sollano.Framework.UI;
using Sollano.Framework.Core;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    /// <summary>
    /// ParkBuilder builds metric construction images on 'Park' Background
    /// </summary>
    public class ParkBuilder
    {
        /// <summary>ParkBuilder.cs instance</summary>
        private static ParkBuilder instance;

        /// <summary>Count of upgrade constructions</summary>
        private int upgradeCount;
        /// <summary>Count of metric construction</summary>
        private int metricCount;
        /// <summary>Count of building construction</summary>
        private int buildingCount;

        /// <summary>Factor for upgrade constructions</summary>
        private double[] upgradeFactors = new double[4];

        /// <summary>Building image (middle of park)</summary>
        private Image buildingImage;

        /// <summary>Upgrade construction images</summary>
        private List<Image> upgradeImages = new List<Image>();
        /// <summary>Building or/and Metric images</summary>
        private List<Image> buildingImages = new List<Image>();

        /// <summary>Upgrade constructions pixel positions</summary>
        private Point upgradeStart1 = new Point(228, 626);
        private Point upgradeEnd1 = new Point(366, 708);
        private Point upgradeStart2 = new Point(281, 589);
        private Point upgradeEnd2 = new Point(430, 684);

        /// <summary>Metric constructions pixel positions</summary>
        private Point metricStart = new Point(213, 653);
        private Point metricEnd = new Point(345, 736);

        /// <summary>Building constructions pixel positions </summary>
        private Point buildingStart = new Point(311, 562);
        private Point buildingEnd = new Point(470, 661);

        /// <summary>Pseudo-Screen pixel position</summary>
        private Point screenPosition = new Point(237, 580);

        /// <summary>
        /// Set by callers through Rebuild; the next read of Instance rebuilds the layout once and
        /// resets it to false.
        /// </summary>
        private bool rebuild;

        /// <summary>ID of Images</summary>
        private List<int> buildingIds = new List<int>();
        /// <summary>
        /// Indices into buildingImages for the metric slots; lists appends to it, so Build must
        /// clear it first.
        /// </summary>
        private List<int> metricIds = new List<int>();

        /// <summary>
        /// The same dictionary object is cleared and refilled on every build, so a reference held
        /// by a caller sees each new layout.
        /// </summary>
        public Dictionary<Image, Rect> ObjectsToRender = new Dictionary<Image, Rect>();

        private ParkBuilder()
        {
            // Images are loaded only when the imageset is present.
            if (ImagesetManager.Instance.IsImagesetPresent("FootballBackground"))
            {
                buildingImage = ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom17");

                upgradeImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("CraneRandom0"));
                upgradeImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("CraneRandom1"));
                upgradeImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("CraneRandom2"));
                upgradeImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("CraneRandom3"));
                upgradeImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("CraneRandom4"));
                
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom0"));
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom1"));
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom2"));
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom3"));
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom4"));
                buildingImages.Add(ImagesetManager.Instance.GetImageset("FootballBackground").GetImage("BuildingRandom5"));
            }
        }

        public bool Rebuild 
        {
            get { return rebuild; } set { rebuild = value; }
        }

        public static ParkBuilder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ParkBuilder();
                    instance.Build();
                }

                // Rebuild can only be set on an instance already returned, so this runs on a later
                // access and regenerates the layout exactly once per request.
                if (instance.Rebuild == true)
                {
                    instance.Build();
                    instance.Rebuild = false;
                }

                return instance;
            }
        }

        /// <summary>
        /// initialized Lists and random variables
        /// </summary>
        private void lists()
        {
            Sollano.Framework.Core.RandomEx random = new RandomEx();

            this.upgradeFactors[0] = random.GetDouble(0, 0.3);
            this.upgradeFactors[1] = random.GetDouble(0.6, 1);
            this.upgradeFactors[2] = random.GetDouble(0.2, 0.5);
            this.upgradeFactors[3] = random.GetDouble(0.7, 0.8);

            this.upgradeCount = 0;
            // Each count comes from GetInt32Inclusive(1,4), and add places exactly that many slots
            // of each kind.
            this.metricCount = random.GetInt32Inclusive(1,4);
            this.buildingCount = random.GetInt32Inclusive(1,4);

            for (int i = 0; i < this.metricCount; i++)
            {
                // Metric slots draw from buildingImages too, so a metric and a building slot can
                // pick the same image; metric slots are placed first and win.
                this.metricIds.Add(random.GetInt32(0, this.buildingImages.Count));
            }

            for (int j = 0; j < this.buildingCount; j++)
            {
                this.buildingIds.Add(random.GetInt32(0, this.buildingImages.Count));
            }
        }

        /// <summary>
        /// Creating metric building constructions and upgrade constructions
        /// </summary>
        private void Build()
        {
            // add reads metricIds[i] and buildingIds[j] from index 0, so stale ids left from an
            // earlier build would be used instead of the new ones.
            this.metricIds.Clear();
            this.buildingIds.Clear();
            // Without this, Dictionary.Add of the central image would throw on the second build
            // because the key is already present.
            this.ObjectsToRender.Clear();

            this.lists();

            this.add();
        }

        private void add()
        {
            // Every rect here is built as corner plus image width and height, starting with the
            // central image at screenPosition.
            Rect rect = new Rect(screenPosition.X, screenPosition.Y, screenPosition.X + buildingImage.Width, screenPosition.Y + buildingImage.Height);
            ObjectsToRender.Add(buildingImage, rect);

            for (int i = 0; i < this.upgradeCount; i++)
            {
                Point start = (i < 2) ? this.upgradeStart1 : this.upgradeStart2;
                Point end = (i < 2) ? this.upgradeEnd1 : this.upgradeEnd2;
                Image image = this.upgradeImages[i];
                int x = Convert.ToInt32(start.X * (1.0 - this.upgradeFactors[i]) + end.X * this.upgradeFactors[i]);
                int y = Convert.ToInt32(start.Y * (1.0 - this.upgradeFactors[i]) + end.Y * this.upgradeFactors[i]);
                Rect upgradeRect = new Rect(x, y, x + image.Width, y + image.Height);

                if (!ObjectsToRender.ContainsKey(image))
                {
                    ObjectsToRender.Add(image, upgradeRect);
                }
            }
            for (int i = 0; i < this.metricCount; i++)
            {
                Point start = this.metricStart;
                Point end = this.metricEnd;
                double step = 0.25;
                Image image = this.buildingImages[this.metricIds[i]];
                // Slot i sits at fraction 0.25*i between metricStart and metricEnd; for i = 2 the
                // fraction is 0.5, giving x = 213*0.5 + 345*0.5 = 279 and y = 653*0.5 + 736*0.5 =
                // 694.5, which Convert.ToInt32 rounds to even, 694.
                int x = Convert.ToInt32(start.X * (1.0 - step * i) + end.X * step * i);
                int y = Convert.ToInt32(start.Y * (1.0 - step * i) + end.Y * step * i);
                Rect metricRect = new Rect(x, y, x + image.Width, y + image.Height);

                // An image that is already placed, either as the central image or by an earlier
                // slot, keeps its first rect and this slot is dropped.
                if (!ObjectsToRender.ContainsKey(image))
                {
                    ObjectsToRender.Add(image, metricRect);
                }
            }
            // This loop runs from the last slot down, so when two building slots share an image
            // the higher-index slot keeps its position.
            for (int j = this.buildingCount - 1; j >= 0; j--)
            {
                Point start = this.buildingStart;
                Point end = this.buildingEnd;
                double step = 0.2;
                Image image = this.buildingImages[this.buildingIds[j]];
                // Slot j sits at fraction 0.2*j; for j = 1, x = 311*0.8 + 470*0.2 = 342.8, which
                // rounds to 343, and y = 562*0.8 + 661*0.2 = 581.8, which rounds to 582.
                int x = Convert.ToInt32(start.X * (1.0 - step * j) + end.X * step * j);
                int y = Convert.ToInt32(start.Y * (1.0 - step * j) + end.Y * step * j);

                Rect buildingRect = new Rect(x, y, x + image.Width, y + image.Height);

                if (!ObjectsToRender.ContainsKey(image))
                {
                    ObjectsToRender.Add(image, buildingRect);
                }
            }
        }
    }
}
