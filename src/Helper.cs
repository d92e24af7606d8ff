/*
 * Draws rounded, nine-piece UI panels, tints debug and highlight areas, converts System.Drawing
 * colours into framework colours, and parses "<#...#>" link markers and small integer codes. The
 * static constructor loads two sets of nine border images from the "RT_BoxUI_Normal" imageset. The
 * unsuffixed set is used for outlines and the "2" set for fills. Every DrawRoundedRect overload
 * funnels into one six-argument core, which reads the static DisableAutomaticOffset flag that the
 * other overloads set just before delegating. The flag therefore persists between calls and is
 * shared by all callers. The file also defines a small string/int pair and the event arguments
 * used by message boxes.
 */
using System;
using Sollano.Framework.UI;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls {

    /// <summary>
    /// Static drawing and conversion helpers. Every member is static, so the images, colours and
    /// flags below are shared process-wide.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Outline pieces: four corners, four edges and a centre, laid out as a 3x3 grid. They are
        /// used by DrawRoundedRectOutline, the gapped-outline overload and the outline pass of
        /// DrawTeamRoundedRectOutline.
        /// </summary>
        static Image topLeft;
        static Image topRight;
        static Image bottomRight;
        static Image bottomLeft;
        static Image topMiddle;
        static Image bottomMiddle;
        static Image middleLeft;
        static Image center;
        static Image middleRight;
        /// <summary>
        /// Fill pieces with the same 3x3 layout, used for panel backgrounds by DrawRoundedRect,
        /// DrawTeamRoundedRectOutline and DrawRect. The top-left fill corner's size also sets the
        /// automatic offset.
        /// </summary>
        static Image topLeft2;
        static Image topRight2;
        static Image bottomRight2;
        static Image bottomLeft2;
        static Image topMiddle2;
        static Image bottomMiddle2;
        static Image middleLeft2;
        static Image center2;
        static Image middleRight2;
        /// <summary>
        /// Colour applied by the overloads that take no outline colour. It is white after static
        /// construction.
        /// </summary>
        static ColourRect outlineColorField;
        static float defaultOverlayAlpha;
        /// <summary>
        /// Read only by the six-argument DrawRoundedRect. Most other overloads overwrite it before
        /// delegating, so its value after a call is whatever the last overload left.
        /// </summary>
        static bool disableAutomaticOffsetField;
        /// <summary>
        /// These alpha values are only stored and returned through their properties. The static
        /// constructor does not set them, so they stay at 0 until a caller assigns them.
        /// </summary>
        static float popupAlpha;
        static float messageBoxAlpha;
        static float listAlpha;

        /// <summary>
        /// Runs Initialize first, so the "RT_BoxUI_Normal" imageset must already be loaded when any
        /// member of Helper is first touched. The default outline colour and overlay alpha are set
        /// afterwards.
        /// </summary>
        static Helper()
        {
            Initialize();
            OutlineColor = new ColourRect(Colour.WhiteColour);
            DefaultOverlayAlpha = 0.69411767f;
        }

        public static ColourRect OutlineColor
        {
            get { return outlineColorField; }
            set { outlineColorField = value; }
        }

        /// <summary>
        /// Alpha used by the DrawRoundedRect overloads that take no alpha argument.
        /// </summary>
        public static float DefaultOverlayAlpha
        {
            get { return defaultOverlayAlpha; }
            set { defaultOverlayAlpha = value; }
        }

        /// <summary>
        /// When false, the rounded-rect fill and the gapped outline are moved up and left by the
        /// fill's top-left corner size before drawing. When true, they are drawn exactly at the
        /// given rect.
        /// </summary>
        public static bool DisableAutomaticOffset
        {
            get { return disableAutomaticOffsetField; }
            set { disableAutomaticOffsetField = value; }
        }

        public static float PopupAlpha
        {
            get { return popupAlpha; }
            set { popupAlpha = value; }
        }

        public static float MessageBoxAlpha
        {
            get { return messageBoxAlpha; }
            set { messageBoxAlpha = value; }
        }

        public static float ListAlpha
        {
            get { return listAlpha; }
            set { listAlpha = value; }
        }

        /// <summary>
        /// Packs the Color into a single ARGB integer and builds a one-colour ColourRect from it.
        /// </summary>
        public static ColourRect ColourRectFromColor(Color color)
        {
            return new ColourRect(new Colour(color.ToArgb()));
        }

        public static ColourRect ColourRectFromOle(int oleColor)
        {
            return new ColourRect(Helper.ColourFromOle(oleColor));
        }

        /// <summary>
        /// The OLE value is first turned into a System.Drawing.Color by ColorTranslator.FromOle,
        /// whose low byte is red, and then repacked as ARGB for the framework colour.
        /// </summary>
        public static Colour ColourFromOle(int oleColor)
        {
            return new Colour(ColorTranslator.FromOle(oleColor).ToArgb());
        }

        public static Colour ColourFromColor(Color color)
        {
            return new Colour(color.ToArgb());
        }

        /// <summary>
        /// Builds the lookup key by concatenating name, size and style suffixes. For example,
        /// "Body", 12, bold, not italic gives the key "Body12_bold". The font must already be
        /// registered under exactly that key.
        /// </summary>
        public static Sollano.Framework.UI.Font GetFont(string name, int size, bool bold, bool italic)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(name);
            sb.Append(size);
            sb.Append(bold ? "_bold" : string.Empty);
            sb.Append(italic ? "_italic" : string.Empty);
            return Sollano.Framework.UI.FontManager.Instance.GetFont(sb.ToString());
        }

        [Obsolete]
        public static void AdjustWindowPosition(Sollano.Framework.UI.Window window, int horizontalAlignment)
        {
            // Integer codes match GetHorizontalAlignment: 1 is right, 2 is centre, and any other
            // value leaves the window where it is. For X = 200 and width 80, right moves X to 120
            // and centre moves it to the pixel-aligned 160.
            switch (horizontalAlignment)
            {
                case 1:
                    window.Position = new PointF(window.Position.X - window.Size.Width, window.Position.Y);
                    break;

                case 2:
                    window.Position = new PointF(Sollano.Framework.UI.GuiHelper.PixelAligned(window.Position.X - (window.Size.Width / 2f)), window.Position.Y);
                    break;
            }
        }

        [Obsolete]
        public static void AdjustWindowPosition(Sollano.Framework.UI.Window window, Sollano.Framework.UI.HorizontalAlignment horizontalAlignment)
        {
            // Only Right and Center move the window; Left and any other value leave it in place. Y
            // is never changed.
            switch (horizontalAlignment)
            {
                case Sollano.Framework.UI.HorizontalAlignment.Right:
                    window.Position = new PointF(window.Position.X - window.Size.Width, window.Position.Y);
                    break;

                case Sollano.Framework.UI.HorizontalAlignment.Center:
                    window.Position = new PointF(Sollano.Framework.UI.GuiHelper.PixelAligned(window.Position.X - (window.Size.Width / 2f)), window.Position.Y);
                    break;
            }
        }

        [Obsolete]
        public static void AdjustWindowPosition(Sollano.Framework.UI.Window window, Sollano.Framework.UI.Window anchorToWindow, AnchorDirection anchorDirection, float anchorGap)
        {

            // AnchorLeft places the window just right of the anchor, so an anchor at X 100 with
            // width 50 and gap 4 gives X 154. AnchorRight places it left of the anchor, so a
            // window of width 30 gets 100 - 30 - 4 = 66. Other directions change nothing.
            switch (anchorDirection)
            {
                case AnchorDirection.AnchorLeft:
                    window.Position = new PointF(anchorToWindow.X + anchorToWindow.Width + anchorGap, window.Position.Y);
                    break;

                case AnchorDirection.AnchorRight:
                    window.Position = new PointF((anchorToWindow.X - window.Width) - anchorGap, window.Position.Y);
                    break;
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to Left, Right and Center. Any other integer falls back to Left rather
        /// than throwing.
        /// </summary>
        public static HorizontalAlignment GetHorizontalAlignment(int horizontalAlignment)
        {
            switch (horizontalAlignment)
            {
                case 0:
                    return HorizontalAlignment.Left;

                case 1:
                    return HorizontalAlignment.Right;

                case 2:
                    return HorizontalAlignment.Center;
            }
            return HorizontalAlignment.Left;
        }

        /// <summary>
        /// Maps -1, 0 and 1. Any other integer is treated as no anchor, the same as -1.
        /// </summary>
        public static AnchorDirection GetAnchorDirection(int anchorDirection)
        {
            switch (anchorDirection)
            {
                case -1:
                    return AnchorDirection.AnchorNoAnchor;

                case 0:
                    return AnchorDirection.AnchorLeft;

                case 1:
                    return AnchorDirection.AnchorRight;
            }
            return AnchorDirection.AnchorNoAnchor;
        }

        /// <summary>
        /// Lazily creates a debug imageset backed by the texture file "ZoneAlphaTexture.tga" and a
        /// 32x32 image at its origin. The same string names both the imageset and the image. Later
        /// calls find both present and reuse them, so the texture is loaded once.
        /// </summary>
        internal static Image GetPlaceholderImage()
        {
            Imageset debugSet;
            if (!ImagesetManager.Instance.IsImagesetPresent("DebugZoneImageset"))
            {
                debugSet = ImagesetManager.Instance.CreateImageset("DebugZoneImageset", GuiSystem.Instance.Renderer.CreateTexture());
                debugSet.Texture.LoadFromFile("ZoneAlphaTexture.tga");
            }
            else
            {
                debugSet = ImagesetManager.Instance.GetImageset("DebugZoneImageset");
            }

            if (!debugSet.IsImageDefined("DebugZoneImageset"))
            {
                debugSet.DefineImage("DebugZoneImageset", new PointF(0f, 0f), new SizeF(32f, 32f), PointF.Empty);
            }

            return debugSet.GetImage("DebugZoneImageset");
        }

        /// <summary>
        /// Integer parsing is tried first and decimal parsing second, so "42" passes the first test
        /// and "3.5" only the second. Both parse with the current culture's number format.
        /// </summary>
        public static bool IsNumeric(string text)
        {
            int intOut;
            if (int.TryParse(text, out intOut))
            {
                return true;
            }
            decimal decOut;
            // Null and empty text do not parse, so they return false.
            if (decimal.TryParse(text, out decOut))
            {
                return true;
            }
            return false;
        }

        public static bool IsHyperlink(string hyperlinkText)
        {
            // Checks only the "<#" prefix and "#>" suffix. A three-character text such as "<#>"
            // matches both, and its inner-text length would then be negative in GetParam and
            // GetForm.
            if ((string.IsNullOrEmpty(hyperlinkText) || !hyperlinkText.StartsWith("<#")) || !hyperlinkText.EndsWith("#>"))
            {
                return false;
            }
            return true;
        }

        public static int GetParam(string hyperlinkText)
        {
            if ((string.IsNullOrEmpty(hyperlinkText) || !hyperlinkText.StartsWith("<#")) || !hyperlinkText.EndsWith("#>"))
            {
                return 0;
            }
            int param = 0;
            // Strips the two-character "<#" prefix and "#>" suffix; for "<#a,7,3#>" the inner text
            // is "a,7,3". The guard above ensures the length is at least 4 for a well-formed
            // marker.
            var tmp = hyperlinkText.Substring(2, hyperlinkText.Length - 4);
            // The count of 4 limits the split to four parts, and the last part keeps any further
            // commas. For example, "a,7,3,x,y" gives the parts "a", "7", "3" and "x,y".
            var strs = tmp.Split(new char[] { ',' }, 4, StringSplitOptions.None);
            // The parameter is the second comma field; for "<#a,7,3#>" this yields 7. A
            // non-numeric or missing field leaves param at 0.
            int.TryParse(strs.Length > 1 ? strs[1] : null, out param);
            return param;
        }

        public static int GetForm(string hyperlinkText)
        {
            // Uses the same marker test as IsHyperlink. Text that fails it returns 0, which
            // callers cannot tell apart from a valid marker whose form field is 0.
            if ((string.IsNullOrEmpty(hyperlinkText) || !hyperlinkText.StartsWith("<#")) || !hyperlinkText.EndsWith("#>"))
            {
                return 0;
            }

            //反回form参数
            var tmp = hyperlinkText.Substring(2, hyperlinkText.Length - 4);
            // Same split as GetParam; the form value is the third field, so "<#a,7,3#>" yields 3.
            var strs = tmp.Split(new char[] { ',' }, 4, StringSplitOptions.None);
            // Like GetParam, a non-numeric or missing field gives 0.
            int form;
            int.TryParse(strs.Length > 2 ? strs[2] : null, out form);
            return form;
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are removed unless DEBUG_WIDGETS is
        /// defined where they are compiled.
        /// </summary>
        [Conditional("DEBUG_WIDGETS")]
        public static void DrawDebug(Sollano.Framework.UI.Window window, float z, Color color)
        {
        }

        /// <summary>
        /// Compiled in only under DEBUG_WIDGETS. It stretches a 1x1 "White Dot" image over each
        /// region in white. On first use it defines that image at (0, 36) in the "RT_BoxUI_Normal"
        /// imageset.
        /// </summary>
        [Conditional("DEBUG_WIDGETS")]
        public static void DrawDebugRegions(Sollano.Framework.UI.Window window, float z, Dictionary<WindowRegions, RectangleF> regions)
        {
            ColourRect colour = new ColourRect(Colour.WhiteColour);

            if (!ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").IsImageDefined("White Dot"))
            {
                ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").DefineImage("White Dot", new PointF(0, 36), new SizeF(1, 1), PointF.Empty);
            }
            Image image = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("White Dot");

            // First pass: for a region (0, 0, 100, 50), the third Draw argument is (0, 0, 100,
            // 48), which is the region with its bottom raised by 2.
            foreach (var region in regions)
            {
                var area = region.Value;

                Sollano.Framework.UI.Rect full = new Sollano.Framework.UI.Rect(area.Left, region.Value.Top, region.Value.Right, region.Value.Bottom);
                Sollano.Framework.UI.Rect left = full;
                left.Bottom -= 2;
                image.Draw(full, z, left, colour);
            }

            // Second pass: it runs only after every first-pass draw. For the same region, the
            // third argument is the rightmost two pixels, (98, 0, 100, 50).
            foreach (var region in regions)
            {
                var area = region.Value;

                Sollano.Framework.UI.Rect full = new Sollano.Framework.UI.Rect(area.Left, region.Value.Top, region.Value.Right, region.Value.Bottom);
                Sollano.Framework.UI.Rect right = full;
                right.Left = right.Right - 2;
                image.Draw(full, z, right, colour);
            }
      }

        /// <summary>
        /// Tints the given area with the placeholder image, using the colour's RGB scaled from
        /// 0–255 to 0–1 and a fixed alpha of 0.5. For example, R 255 becomes 1.0 and G 128 becomes
        /// about 0.502.
        /// </summary>
        [Conditional("DEBUG_WIDGETS")]
        public static void DrawDebug(Sollano.Framework.UI.Rect area, float z, Color color)
        {
            Image image = GetPlaceholderImage();
            Sollano.Framework.UI.Rect textureArea = new Sollano.Framework.UI.Rect(0, 0, 1024, 768);
            image.Draw(area, z, textureArea, new ColourRect(new Colour(color.R / 255f, color.G / 255f, color.B / 255f, 0.5f)));
        }

        /// <summary>
        /// Same half-alpha tint as the Rect DrawDebug overload, applied to the window's unclipped
        /// inner rect. This method has no Conditional attribute, so it draws in every build.
        /// </summary>
        public static void DrawHighlight(Sollano.Framework.UI.Window window, float z, Color color)
        {
            Image image = GetPlaceholderImage();
            Sollano.Framework.UI.Rect textureArea = new Sollano.Framework.UI.Rect(0, 0, 1024, 768);
            image.Draw(window.UnclippedInnerRect, z, textureArea, new ColourRect(new Colour(color.R / 255f, color.G / 255f, color.B / 255f, 0.5f)));
        }

        /// <summary>
        /// Looks up all eighteen border pieces by name from "RT_BoxUI_Normal". It is public, so
        /// callers can run it again to refresh the cached images after that imageset changes.
        /// </summary>
        public static void Initialize()
        {
            topLeft = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topLeft");
            topRight = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topRight");
            bottomRight = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomRight");
            bottomLeft = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomLeft");
            topMiddle = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topMiddle");
            bottomMiddle = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomMiddle");
            middleLeft = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("middleLeft");
            center = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("center");
            middleRight = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("middleRight");
            topLeft2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topLeft2");
            topRight2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topRight2");
            bottomRight2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomRight2");
            bottomLeft2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomLeft2");
            topMiddle2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("topMiddle2");
            bottomMiddle2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("bottomMiddle2");
            middleLeft2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("middleLeft2");
            center2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("center2");
            middleRight2 = ImagesetManager.Instance.GetImageset("RT_BoxUI_Normal").GetImage("middleRight2");
        }

        /// <summary>
        /// Stores the offset flag in the shared static before delegating. The flag stays set for
        /// later calls that do not reset it.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, ColourRect outlinecolor, Colour overlayColor, float alpha, float z, bool disableAutomaticOffset)
        {
            DisableAutomaticOffset = disableAutomaticOffset;
            DrawRoundedRect(rect, drawOutline, outlinecolor, overlayColor, alpha, z);
        }

        /// <summary>
        /// Draws a nine-piece fill. The corners keep their natural size, the top and bottom edges
        /// stretch across the width, the side edges stretch down the height, and the centre
        /// stretches both ways. The fill colour is overlayColor with its alpha replaced by the
        /// alpha argument.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, ColourRect outlinecolor, Colour overlayColor, float alpha, float z)
        {
            overlayColor.Alpha = alpha;
            ColourRect fill = new ColourRect(overlayColor);
            Sollano.Framework.UI.Rect textureArea = rect;
            // Example: rect (100, 50, 300, 150) with an 8x8 top-left fill corner becomes (92, 42,
            // 300, 150). Right and Bottom are not moved, so the panel also grows by the corner
            // size.
            if (!DisableAutomaticOffset)
            {
                textureArea.Top -= topLeft2.Height;
                textureArea.Left -= topLeft2.Width;
            }
            // Saved before the 1-pixel inset so the outline can be drawn at the full area while
            // the fill sits one pixel inside it.
            Sollano.Framework.UI.Rect originalRect = textureArea;
            // Continuing the example, the inset gives (93, 43, 299, 149), which leaves room for
            // the outline's edge.
            if (drawOutline)
            {
                textureArea.Top +=1;
                textureArea.Left +=1;
                textureArea.Right -=1;
                textureArea.Bottom -=1;
            
            }
            // These are the lengths left for the stretched edges and centre. A 206-wide area with
            // 8-wide corners leaves 190. If the area is narrower or shorter than its corners,
            // these values go negative and the middle pieces get negative sizes.
            float wideMinusCorners = textureArea.Width - topLeft2.Width - topRight2.Width;
            float highMinusContrs = textureArea.Height - topMiddle2.Height - bottomMiddle2.Height;

            //top
            Sollano.Framework.UI.Rect destInfoTopLeft = new Sollano.Framework.UI.Rect();
            destInfoTopLeft.Position = new PointF(textureArea.Left, textureArea.Top);
            destInfoTopLeft.Size = topLeft2.Size;

            Sollano.Framework.UI.Rect destInfoTopRight = new Sollano.Framework.UI.Rect();
            destInfoTopRight.Position = new PointF(textureArea.Right - topRight2.Width, textureArea.Top);
            destInfoTopRight.Size = topRight2.Size;

            Sollano.Framework.UI.Rect destInfoTopMiddle = new Sollano.Framework.UI.Rect();
            destInfoTopMiddle.Position = new PointF(destInfoTopLeft.Right, textureArea.Top);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, topMiddle2.Height);
            
            topLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            topMiddle2.Draw(destInfoTopMiddle, z, textureArea, fill);
            topRight2.Draw(destInfoTopRight, z, textureArea, fill);

            // middle
            destInfoTopLeft.Offset(0, topMiddle2.Height);
            destInfoTopLeft.Size = new SizeF(middleLeft2.Width, highMinusContrs);
           
            destInfoTopRight.Offset(0, topMiddle2.Height);
            destInfoTopRight.Size = new SizeF(middleRight2.Width, highMinusContrs);
            
            destInfoTopMiddle.Offset(0, topMiddle2.Height);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, highMinusContrs);

            middleLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            center2.Draw(destInfoTopMiddle, z, textureArea, fill);
            middleRight2.Draw(destInfoTopRight, z, textureArea, fill);

            //bottom
            destInfoTopLeft.Offset(0, highMinusContrs);
            destInfoTopLeft.Size = bottomLeft2.Size;

            destInfoTopMiddle.Offset(0, highMinusContrs);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, bottomMiddle2.Height);

            destInfoTopRight.Offset(0, highMinusContrs);
            destInfoTopRight.Size = bottomRight2.Size;
            
            bottomLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            bottomMiddle2.Draw(destInfoTopMiddle, z, textureArea, fill);
            bottomRight2.Draw(destInfoTopRight, z, textureArea, fill);

            //draw outline
            if (drawOutline)
            {
                DrawRoundedRectOutline(originalRect, outlinecolor, z);
            }
        }

        /// <summary>
        /// Uses the shared OutlineColor and a default Colour as the base fill colour. Only its
        /// alpha is then set, by the core overload.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float alpha, float z, bool disableAutomaticOffset)
        {
            DisableAutomaticOffset = disableAutomaticOffset;
            DrawRoundedRect(rect, drawOutline, OutlineColor, default(Colour), alpha, z);
        }

        /// <summary>
        /// Always turns the automatic offset back on before drawing.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float alpha, float z)
        {
            DisableAutomaticOffset = false;
            DrawRoundedRect(rect, drawOutline, OutlineColor, default(Colour), alpha, z);
        }

        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float alpha, float z, float overlayXOffset)
        {
            DisableAutomaticOffset = false;
            DrawRoundedRect(rect, drawOutline, OutlineColor, default(Colour), alpha, z);
        }
        /// <summary>
        /// Uses DefaultOverlayAlpha for the fill and clears the offset flag.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float z)
        {
            DisableAutomaticOffset = false;
            DrawRoundedRect(rect, drawOutline, OutlineColor, default(Colour), DefaultOverlayAlpha, z);
        }

        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float z, bool disableAutomaticOffset)
        {
            DisableAutomaticOffset = disableAutomaticOffset;
            DrawRoundedRect(rect, drawOutline, OutlineColor, default(Colour), DefaultOverlayAlpha, z);
        }

        /// <summary>
        /// Fill only, with no outline and the default alpha. It clears the offset flag and goes
        /// through the three-argument overload.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, float z)
        {
            DisableAutomaticOffset = false;
            DrawRoundedRect(rect, false, z);
        }

        /// <summary>
        /// Draws a filled panel and then an outline whose top edge has a gap, for example to leave
        /// room for a caption. The gap starts blankStartPosition.X pixels right of the outline's
        /// left edge and is blankWidth wide.
        /// </summary>
        public static void DrawRoundedRect(Sollano.Framework.UI.Rect rect, bool drawOutline, float alpha, float z, bool disableAutomaticOffset, PointF blankStartPosition, float blankWidth)
        {
            // The fill is always drawn without its 1-pixel outline inset. This call also stores
            // disableAutomaticOffset in the shared flag.
            DrawRoundedRect(rect, false, alpha, z, disableAutomaticOffset);
            // The outline takes the fill's automatic offset, so it lies on the panel drawn above.
            if (!disableAutomaticOffset)
            {
                rect.Top -= topLeft2.Height;
                rect.Left -= topLeft2.Width;
            }
            // Sizes here use the outline images, not the fill images used by the call above.
            float wideMinusCorners = rect.Width - topLeft.Width - topRight.Width;
            float highMinusContrs = rect.Height - topMiddle.Height - bottomMiddle.Height;

            //top
            Sollano.Framework.UI.Rect destInfoTopLeft = new Sollano.Framework.UI.Rect();
            destInfoTopLeft.Position = new PointF(rect.Left, rect.Top);
            destInfoTopLeft.Size = topLeft.Size;

            topLeft.Draw(destInfoTopLeft, z, rect, OutlineColor);

            Sollano.Framework.UI.Rect destInfoTopRight = new Sollano.Framework.UI.Rect();
            destInfoTopRight.Position = new PointF(rect.Right - topRight.Width, rect.Top);
            destInfoTopRight.Size = topRight.Size;

            topRight.Draw(destInfoTopRight, z, rect, OutlineColor);

            Sollano.Framework.UI.Rect destInfoTopMiddle = new Sollano.Framework.UI.Rect();
            destInfoTopMiddle.Position = new PointF(destInfoTopLeft.Right, rect.Top);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, topMiddle.Height);
            Sollano.Framework.UI.Rect destInfoTopMiddleMiddle = new Sollano.Framework.UI.Rect();
            destInfoTopMiddleMiddle.Position = new PointF(destInfoTopLeft.Right, rect.Top);
            // The left segment runs from the end of the top-left corner to the gap start. With
            // rect.Left 100, an 8-wide corner (right edge at 108) and X = 40, its width is 40 -
            // 108 + 100 = 32, so it spans 108 to 140.
            destInfoTopMiddleMiddle.Size = new SizeF(blankStartPosition.X - destInfoTopLeft.Right + rect.Left, topMiddle.Height);
            topMiddle.Draw(destInfoTopMiddleMiddle, z, rect, OutlineColor);
            Sollano.Framework.UI.Rect destInfoTopMiddleRight = new Sollano.Framework.UI.Rect();
            // The right segment starts after the gap. With blankWidth 20, it starts at 108 + 32 +
            // 20 = 160 and takes what remains of wideMinusCorners after 32 + 20.
            destInfoTopMiddleRight.Position = new PointF(destInfoTopLeft.Right + (blankStartPosition.X - destInfoTopLeft.Right + rect.Left) + blankWidth, rect.Top);
            destInfoTopMiddleRight.Size = new SizeF(wideMinusCorners - (blankStartPosition.X - destInfoTopLeft.Right + rect.Left + blankWidth), topMiddle.Height);
            topMiddle.Draw(destInfoTopMiddleRight, z, rect, OutlineColor);

            // middle
            destInfoTopLeft.Offset(0, topMiddle.Height);
            destInfoTopLeft.Size = new SizeF(center.Width, highMinusContrs);

            destInfoTopRight.Offset(0, topMiddle.Height);
            destInfoTopRight.Size = new SizeF(center.Width, highMinusContrs);

            destInfoTopMiddle.Offset(0, topMiddle.Height);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, highMinusContrs);

            middleLeft.Draw(destInfoTopLeft, z, rect, OutlineColor);
            center.Draw(destInfoTopMiddle, z, rect, OutlineColor);
            middleRight.Draw(destInfoTopRight, z, rect, OutlineColor);

            //bottom
            destInfoTopLeft.Offset(0, highMinusContrs);
            destInfoTopLeft.Size = bottomLeft.Size;

            destInfoTopMiddle.Offset(0, highMinusContrs);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, bottomMiddle.Height);

            destInfoTopRight.Offset(0, highMinusContrs);
            destInfoTopRight.Size = bottomRight.Size;

            bottomLeft.Draw(destInfoTopLeft, z, rect, OutlineColor);
            bottomMiddle.Draw(destInfoTopMiddle, z, rect, OutlineColor);
            bottomRight.Draw(destInfoTopRight, z, rect, OutlineColor);
        }

        /// <summary>
        /// Draws a nine-piece fill, plus an optional outline in OutlineColor, at the given rect. It
        /// never applies the automatic offset and does not read DisableAutomaticOffset. The two
        /// side flags let panels sit edge to edge by dropping one or both side columns.
        /// </summary>
        public static void DrawTeamRoundedRectOutline(Sollano.Framework.UI.Rect rect, bool drawOutline, Colour overlayColor, float alpha, float z, bool drawRightSide, bool drawLeftSide)
        {
            overlayColor.Alpha = alpha;
            ColourRect fill = new ColourRect(overlayColor);
            Sollano.Framework.UI.Rect textureArea = rect;
            // The 1-pixel inset applies to both fill and outline here, so the outline is drawn
            // inside the rect rather than at its full edge.
            if (drawOutline)
            {
                textureArea.Top += 1;
                textureArea.Left += 1;
                textureArea.Right -= 1;
                textureArea.Bottom -= 1;

            }
            float wideMinusCorners = textureArea.Width - topLeft2.Width - topRight2.Width;
            float highMinusContrs = textureArea.Height - topMiddle2.Height - bottomMiddle2.Height;

            //top
            Sollano.Framework.UI.Rect destInfoTopLeft = new Sollano.Framework.UI.Rect();
            destInfoTopLeft.Position = new PointF(textureArea.Left, textureArea.Top);
            destInfoTopLeft.Size = topLeft2.Size;

            Sollano.Framework.UI.Rect destInfoTopRight = new Sollano.Framework.UI.Rect();
            destInfoTopRight.Position = new PointF(textureArea.Right - topRight2.Width, textureArea.Top);
            destInfoTopRight.Size = topRight2.Size;

            Sollano.Framework.UI.Rect destInfoTopMiddle = new Sollano.Framework.UI.Rect();
            destInfoTopMiddle.Position = new PointF(destInfoTopLeft.Right, textureArea.Top);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, topMiddle2.Height);

            // When a side flag is false, that column is skipped, but the stretched middle keeps
            // its position and width. The skipped column stays empty instead of the middle
            // widening into it.
            if (drawLeftSide)
            {
                topLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            }
            topMiddle2.Draw(destInfoTopMiddle, z, textureArea, fill);
            if (drawRightSide)
            {
                topRight2.Draw(destInfoTopRight, z, textureArea, fill);
            }

            // middle
            destInfoTopLeft.Offset(0, topMiddle2.Height);
            destInfoTopLeft.Size = new SizeF(center2.Width, highMinusContrs);

            destInfoTopRight.Offset(0, topMiddle2.Height);
            destInfoTopRight.Size = new SizeF(center2.Width, highMinusContrs);

            destInfoTopMiddle.Offset(0, topMiddle2.Height);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, highMinusContrs);

            if (drawLeftSide)
            {
                middleLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            }
            center2.Draw(destInfoTopMiddle, z, textureArea, fill);
            if (drawRightSide)
            {
                middleRight2.Draw(destInfoTopRight, z, textureArea, fill);
            }

            //bottom
            destInfoTopLeft.Offset(0, highMinusContrs);
            destInfoTopLeft.Size = bottomLeft2.Size;

            destInfoTopMiddle.Offset(0, highMinusContrs);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, bottomMiddle2.Height);

            destInfoTopRight.Offset(0, highMinusContrs);
            destInfoTopRight.Size = bottomRight2.Size;

            if (drawLeftSide)
            {
                bottomLeft2.Draw(destInfoTopLeft, z, textureArea, fill);
            }
            bottomMiddle2.Draw(destInfoTopMiddle, z, textureArea, fill);
            if (drawRightSide)
            {
                bottomRight2.Draw(destInfoTopRight, z, textureArea, fill);
            }

            //draw outline
            if (drawOutline)
            {
                // top
                float wideMinusCornersNonTeam = textureArea.Width - topLeft.Width - topRight.Width;
                float highMinusContrsNonTeam = textureArea.Height - topMiddle.Height - bottomMiddle.Height;

                Sollano.Framework.UI.Rect destInfoTopLeftNonTeam = new Sollano.Framework.UI.Rect();
                destInfoTopLeftNonTeam.Position = new PointF(textureArea.Left, textureArea.Top);
                destInfoTopLeftNonTeam.Size = topLeft.Size;

                Sollano.Framework.UI.Rect destInfoTopRightNonTeam = new Sollano.Framework.UI.Rect();
                destInfoTopRightNonTeam.Position = new PointF(textureArea.Right - topRight.Width, textureArea.Top);
                destInfoTopRightNonTeam.Size = topRight.Size;

                Sollano.Framework.UI.Rect destInfoTopMiddleNonTeam = new Sollano.Framework.UI.Rect();
                destInfoTopMiddleNonTeam.Position = new PointF(destInfoTopLeftNonTeam.Right, textureArea.Top);
                destInfoTopMiddleNonTeam.Size = new SizeF(wideMinusCornersNonTeam, topMiddle.Height);

                if (drawLeftSide)
                {
                    topLeft.Draw(destInfoTopLeftNonTeam, z, textureArea, OutlineColor);
                }
                topMiddle.Draw(destInfoTopMiddleNonTeam, z, textureArea, OutlineColor);
                if (drawRightSide)
                {
                    topRight.Draw(destInfoTopRightNonTeam, z, textureArea, OutlineColor);
                }

                // middle
                destInfoTopLeftNonTeam.Offset(0, topMiddle.Height);
                destInfoTopLeftNonTeam.Size = new SizeF(center.Width, highMinusContrsNonTeam);

                destInfoTopRightNonTeam.Offset(0, topMiddle.Height);
                destInfoTopRightNonTeam.Size = new SizeF(center.Width, highMinusContrsNonTeam);

                destInfoTopMiddleNonTeam.Offset(0, topMiddle.Height);
                destInfoTopMiddleNonTeam.Size = new SizeF(wideMinusCornersNonTeam, highMinusContrsNonTeam);

                if (drawLeftSide)
                {
                    middleLeft.Draw(destInfoTopLeftNonTeam, z, textureArea, OutlineColor);
                }
                center.Draw(destInfoTopMiddleNonTeam, z, textureArea, OutlineColor);
                if (drawRightSide)
                {
                    middleRight.Draw(destInfoTopRightNonTeam, z, textureArea, OutlineColor);
                }

                //bottom
                destInfoTopLeftNonTeam.Offset(0, highMinusContrsNonTeam);
                destInfoTopLeftNonTeam.Size = bottomLeft.Size;

                destInfoTopMiddleNonTeam.Offset(0, highMinusContrsNonTeam);
                destInfoTopMiddleNonTeam.Size = new SizeF(wideMinusCornersNonTeam, bottomMiddle.Height);

                destInfoTopRightNonTeam.Offset(0, highMinusContrsNonTeam);
                destInfoTopRightNonTeam.Size = bottomRight.Size;

                if (drawLeftSide)
                {
                    bottomLeft.Draw(destInfoTopLeftNonTeam, z, textureArea, OutlineColor);
                }
                bottomMiddle.Draw(destInfoTopMiddleNonTeam, z, textureArea, OutlineColor);
                if (drawRightSide)
                {
                    bottomRight.Draw(destInfoTopRightNonTeam, z, textureArea, OutlineColor);
                }
            }
        }

        /// <summary>
        /// Draws the nine outline pieces in the given colour at the rect exactly as passed, with no
        /// offset or inset. The fill and gapped-outline methods depend on this to line the outline
        /// up with their fill area.
        /// </summary>
        public static void DrawRoundedRectOutline(Sollano.Framework.UI.Rect rect, ColourRect color, float z)
        {
            float wideMinusCorners = rect.Width - topLeft.Width - topRight.Width;
            float highMinusContrs = rect.Height - topMiddle.Height - bottomMiddle.Height;

            //top
            Sollano.Framework.UI.Rect destInfoTopLeft = new Sollano.Framework.UI.Rect();
            destInfoTopLeft.Position = new PointF(rect.Left, rect.Top);
            destInfoTopLeft.Size = topLeft.Size;

            Sollano.Framework.UI.Rect destInfoTopRight = new Sollano.Framework.UI.Rect();
            destInfoTopRight.Position = new PointF(rect.Right - topRight.Width, rect.Top);
            destInfoTopRight.Size = topRight.Size;

            Sollano.Framework.UI.Rect destInfoTopMiddle = new Sollano.Framework.UI.Rect();
            destInfoTopMiddle.Position = new PointF(destInfoTopLeft.Right, rect.Top);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, topMiddle.Height);

            topLeft.Draw(destInfoTopLeft, z, rect, color);
            topMiddle.Draw(destInfoTopMiddle, z, rect, color);
            topRight.Draw(destInfoTopRight, z, rect, color);
            
            // middle
            destInfoTopLeft.Offset(0, topMiddle.Height);
            destInfoTopLeft.Size = new SizeF(center.Width, highMinusContrs);
            
            destInfoTopRight.Offset(0, topMiddle.Height);
            destInfoTopRight.Size = new SizeF(center.Width, highMinusContrs);
       
            destInfoTopMiddle.Offset(0, topMiddle.Height);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, highMinusContrs);
            
            middleLeft.Draw(destInfoTopLeft, z, rect, color);
            center.Draw(destInfoTopMiddle, z, rect, color);
            middleRight.Draw(destInfoTopRight, z, rect, color);
            // bottom
            destInfoTopLeft.Offset(0, highMinusContrs);
            destInfoTopLeft.Size = bottomLeft.Size;

            destInfoTopMiddle.Offset(0, highMinusContrs);
            destInfoTopMiddle.Size = new SizeF(wideMinusCorners, bottomMiddle.Height);
            
            destInfoTopRight.Offset(0, highMinusContrs);
            destInfoTopRight.Size = bottomRight.Size;

            bottomLeft.Draw(destInfoTopLeft, z, rect, color);
            bottomMiddle.Draw(destInfoTopMiddle, z, rect, color);
            bottomRight.Draw(destInfoTopRight, z, rect, color);
        }

        /// <summary>
        /// Uses the shared OutlineColor set in the static constructor or by a caller.
        /// </summary>
        public static void DrawRoundedRectOutline(Sollano.Framework.UI.Rect rect, float z)
        {
            DrawRoundedRectOutline(rect, OutlineColor, z);
        }

        /// <summary>
        /// Stretches only the fill centre piece over the whole rect, so there are no rounded
        /// corners. The colour's alpha is replaced by the alpha argument.
        /// </summary>
        public static void DrawRect(Sollano.Framework.UI.Rect rect, Colour overlayColor, float alpha, float z)
        {
            overlayColor.Alpha = alpha;
            ColourRect fill = new ColourRect(overlayColor);
            center2.Draw(rect, z, rect, fill);
        }
    }

    /// <summary>
    /// Read-only pair of a string and an int. A default instance has a null XVal and a YVal of 0.
    /// </summary>
    public struct InternalPoint
    {
        string xvalue;
        int yvalue;

        public InternalPoint(string xVal, int yVal)
        {
            xvalue = xVal;
            yvalue = yVal;
        }

        public string XVal { get { return xvalue; } }
        public int YVal { get { return yvalue; } }
    }

    /// <summary>
    /// Event arguments carrying a caller-supplied object. Handlers can set the public CancelClose
    /// field to true.
    /// </summary>
    public class MessageBoxEventArgs : GuiEventArgs
    {
        public bool CancelClose;
        public object Parameter;

        /// <summary>
        /// CancelClose starts false, and the parameter is stored as given, including null.
        /// </summary>
        public MessageBoxEventArgs(object parameter)
            : base()
        {
            this.CancelClose = false;
            this.Parameter = parameter;
        }
    }
}
