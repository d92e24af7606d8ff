/*
 * Builds WBM controls from database layout rows. CreateFromRow picks the control class by exact
 * type match, constructs the control with the given name and hands it to the matching Bind
 * overload, which copies positions, sizes, fonts, colours and flags out of named DataRow columns.
 * The factory keeps no state, so one instance can serve any number of rows. Three of the five
 * overloads end by calling Initialize, so it runs only after every value from the row is in place.
 * A row must contain every column its overload reads, because indexing a DataRow by a missing
 * column name throws.
 */
using System;
using System.Data;
using Sollano.Framework.UI;
using Sollano.Framework.Core;

namespace Sollano.WBM.Controls
{
    public class WBMWidgetFactory
    {
        public WBMWidgetFactory()
        {
        }

        /// <summary>
        /// Returns null for any type other than the five listed, including their subclasses,
        /// because each check compares Type objects with == instead of testing assignability. The
        /// as casts cannot fail here, since control was just built as that class; they only pick
        /// the Bind overload at compile time.
        /// </summary>
        public Window CreateFromRow(Type type, string name, DataRow row)
        {
            Window control = null;

            if (type == typeof(WBMUserInput))
            {
                control = new WBMUserInput(name);
                this.Bind(control as WBMUserInput, row);
            }
            else if (type == typeof(WBMList))
            {
                control = new WBMList(name);
                this.Bind(control as WBMList, row);
            }
            else if (type == typeof(WBMListCell))
            {
                control = new WBMListCell(name);
                this.Bind(control as WBMListCell, row);
            }

            else if (type == typeof(WBMTopBar))
            {
                control = new WBMTopBar(name);
                this.Bind(control as WBMTopBar, row);
            }

            else if (type == typeof(WBMNews))
            {
                control = new WBMNews(name);
                this.Bind(control as WBMNews, row);
            }

            return control;
        }

        protected void Bind(WBMUserInput control, DataRow row)
        {
            control.MetricsMode = MetricsMode.Absolute;
            // Unlike the direct casts in the other overloads, Convert accepts any numeric column
            // type and rounds fractions to the nearest integer with ties to even, so a stored 12.5
            // becomes 12 and 13.5 becomes 14.
            control.Font = Helper.GetFont(Convert.ToString(row["FontFace"]), Convert.ToInt32(row["FontSize"]), Convert.ToBoolean(row["FontBold"]), Convert.ToBoolean(row["FontItalic"]));
            control.Size = new System.Drawing.Size(Convert.ToInt32(row["Width"]), Convert.ToInt32(row["Height"]));
            control.MaxTextLength = Convert.ToInt32(row["MaxTxtLength"]);
            // FromOle reads the stored integer as an OLE colour with red in the low byte, then
            // green, then blue. A value of 255 (0x0000FF) gives opaque red, and ToArgb turns it
            // into 0xFFFF0000 for the Colour constructor; the other overloads decode their colours
            // the same way.
            control.NormalTextColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(row["NormalColor"])).ToArgb());
            control.AllowEmptyValue= Convert.ToBoolean(row["EmptyValue"]);            
            control.SelectedTextColor = new Sollano.Framework.UI.Colour(1f, 0f, 0f);
            control.DefaultText = DbHelper.IsNull(row["DefaultText"]) ? string.Empty : Convert.ToString(row["DefaultText"]);

            // Convert.ToString turns DBNull into an empty string, so Text is replaced only when
            // the row holds real default text; otherwise the control keeps the Text it already
            // had.
            if (!string.IsNullOrEmpty(Convert.ToString(row["DefaultText"])))
            {
                control.Text = Convert.ToString(row["DefaultText"]);                
            }
            
            // PosX and PosY go both into Position, rounded to integers, and into the float
            // HorizontalPosition and VerticalPosition, so fractional coordinates survive only in
            // the latter pair.
            control.Position = new System.Drawing.PointF(Convert.ToInt32(row["PosX"]), Convert.ToInt32(row["PosY"]));
            control.HorizontalPosition = Convert.ToSingle(row["PosX"]);
            control.VerticalPosition = Convert.ToSingle(row["PosY"]);
            control.HorizontalAlignment = Helper.GetHorizontalAlignment(Convert.ToInt32(row["JUSTIFY"]));
            // The cast is unchecked: a stored number outside 1 to 4 becomes an InputType value
            // with no named member instead of raising an error.
            control.ControlInputType = (InputType)Convert.ToInt32(row["INPUT_TYPE"]);
            control.MaxInput = Convert.ToInt32(row["MAX_INPUT"]);
         
            // A CAPTION_ID of 0 means the field has no anchor label, and in that case
            // ANCHOR_DIRECTION and ANCHOR_GAP are never read.
            int anchorID = Convert.ToInt32(row["CAPTION_ID"]);

            if (anchorID != 0)
            {
                // AnchorDirection must be assigned before FindAnchorLabel runs, because the call
                // receives it as an argument.
                control.AnchorDirection = Helper.GetAnchorDirection(Convert.ToInt32(row["ANCHOR_DIRECTION"]));
                control.AnchorWindow = control.FindAnchorLabel(anchorID, control, control.AnchorDirection);
                control.AnchorGap = Convert.ToSingle(row["ANCHOR_GAP"]);
            }

            // Places the caret after the last character, so a default text of "Bob" gives
            // CaratIndex 3.
            if (control.Text != string.Empty)
            {
                control.CaratIndex = control.Text.Length;
            }
        }

        /// <summary>
        /// Most columns here go through direct casts, so each must already hold exactly an int,
        /// string or bool; a DBNull or a value of another type throws InvalidCastException.
        /// </summary>
        protected void Bind(WBMList control, DataRow row)
        {
            control.MetricsMode = MetricsMode.Absolute;
            control.Position = new System.Drawing.PointF((int)row["PosX"], (int)row["PosY"]);
            control.Size = new System.Drawing.Size((int)row["Width"], (int)row["Height"]);
            control.Font = Helper.GetFont((string)row["FontFace"], (int)row["FontSize"], (bool)row["FontBold"], (bool)row["FontItalic"]);
            control.Text = Convert.ToString(row["DefaultText"]);
            control.RowClickColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["R_CLICK_COLOR"]).ToArgb());
            control.RowDataColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["R_DATA_COLOR"]).ToArgb());
            control.RowHoverColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["R_HOVER_COLOR"]).ToArgb());
            control.RowNormalColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["R_NORMAL_COLOR"]).ToArgb());
            control.TitleClickColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["T_CLICK_COLOR"]).ToArgb());
            control.TitleDataColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["T_DATA_COLOR"]).ToArgb());
            control.TitleHoverColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["T_HOVER_COLOR"]).ToArgb());
            control.TitleNormalColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["T_NORMAL_COLOR"]).ToArgb());
            control.AutoNumber = Convert.ToBoolean(row["AUTO_NUMBER"]);
            control.ImageVisible = Convert.ToBoolean(row["IMAGE_VISIBLE"]);
            control.LineVisible = Convert.ToBoolean(row["LINE_VISIBLE"]);
            control.MultiselectList = Convert.ToBoolean(row["MULTISELECT_LIST"]);
            // A null MAX_SELECTED_ROWS becomes 0 instead of reaching Convert.ToInt32.
            control.MaxSelectedRows = row["MAX_SELECTED_ROWS"] != System.DBNull.Value ? Convert.ToInt32(row["MAX_SELECTED_ROWS"]) : 0;
            control.Initialize();
        }

        /// <summary>
        /// Takes only a horizontal offset from the row; PosY is ignored and VerticalPosition is
        /// fixed at 0.
        /// </summary>
        protected void Bind(WBMListCell control, DataRow row)
        {            
            control.MetricsMode = MetricsMode.Absolute;
            control.HyperLinkText = Convert.ToString(row["CAPTION"]);
            control.Description = Convert.ToString(row["DefaultText"]);
            control.HorizontalPosition = Convert.ToInt32(row["PosX"]);
            control.VerticalPosition = 0;
            control.HorizontalAlignment = Helper.GetHorizontalAlignment(Convert.ToInt32(row["JUSTIFY"]));
            control.ImagesetName = Convert.ToString(row["IMAGESET_NAME"]);
            // A true AUTO_NUMBER turns the cell into an ImageCell; false keeps whatever cell type
            // the cell already has instead of resetting it.
            control.CellType = Convert.ToBoolean(row["AUTO_NUMBER"]) ? CellType.ImageCell : control.CellType;
        }

        protected void Bind(WBMTopBar control, DataRow row)
        {
            control.MetricsMode = MetricsMode.Absolute;
            control.Description = Convert.ToString(row["DefaultText"]);
            control.Y = Convert.ToInt32(row["PosY"]);
            control.X = Convert.ToInt32(row["PosX"]);
            control.Font = Helper.GetFont((string)row["FontFace"], (int)row["FontSize"], (bool)row["FontBold"], (bool)row["FontItalic"]);
            control.Caption = Convert.ToString(row["CAPTION"]);
            control.NormalColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["NormalColor"]).ToArgb());
            control.LinkColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["LINKCOLOR"]).ToArgb());
            control.HoverColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["HOVERCOLOR"]).ToArgb());
            control.ClickColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["CLICKCOLOR"]).ToArgb());
            // ShadowColor is read from the TITLE_COLOR column.
            control.ShadowColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["TITLE_COLOR"]).ToArgb());
            control.ShadowOffset = Convert.ToInt32(row["SHADOWOFFSET"]);
            control.HorizontalAlignment = Helper.GetHorizontalAlignment(Convert.ToInt32(row["JUSTIFY"]));

            // When FullScreen is true, the Width and Height columns are ignored: the bar takes the
            // renderer's width at bind time and a fixed height of 36, for example 1024 by 36 on a
            // renderer 1024 wide.
            if (!Convert.ToBoolean(row["FullScreen"]))
            {
                control.Size = new System.Drawing.SizeF(Convert.ToInt32(row["Width"]), Convert.ToInt32(row["Height"]));
            }
            else
            {                
                control.Size = new System.Drawing.SizeF(GuiSystem.Instance.Renderer.Width, 36);
            }

            control.Initialize();            
        }

        protected void Bind(WBMNews control, DataRow row)
        {
            control.MetricsMode = MetricsMode.Absolute;
            control.Position = new System.Drawing.PointF((int)row["PosX"], (int)row["PosY"]);
            control.Size = new System.Drawing.SizeF((int)row["Width"], (int)row["Height"]);
            control.Font = Helper.GetFont((string)row["FontFace"], (int)row["FontSize"], (bool)row["FontBold"], (bool)row["FontItalic"]);
            control.Text = Convert.ToString(row["DefaultText"]);
            control.Caption = Convert.ToString(row["CAPTION"]);
            control.Description = Convert.ToString(row["DefaultText"]);

            control.LinkColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["LINKCOLOR"]).ToArgb());
            control.NormalColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["NormalColor"]).ToArgb());
            control.HoverColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["HOVERCOLOR"]).ToArgb());
            control.ClickColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["CLICKCOLOR"]).ToArgb());
            // TitleColor and ShadowColor read two different columns, TitleColor and TITLE_COLOR,
            // despite their similar names.
            control.TitleColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["TitleColor"]).ToArgb());
            control.ShadowColor = new Sollano.Framework.UI.Colour(System.Drawing.ColorTranslator.FromOle((int)row["TITLE_COLOR"]).ToArgb());
            control.ShadowOffset = Convert.ToInt32(row["SHADOWOFFSET"]);
            control.BLineVisible = Convert.ToBoolean(row["LINE_VISIBLE"]);
            // Unlike the user-input overload, the anchor columns are read whether or not
            // CAPTION_ID is 0, so each of them must hold a value.
            control.InternalAnchorGap = Convert.ToInt32(row["InternalAnchorGap"]);
            control.QueryID = Convert.ToInt32(row["QUERY_ID"]);
            control.ExternalAnchorGap = Convert.ToInt32(row["ANCHOR_GAP"]);
            control.AnchorToLabel = Convert.ToInt32(row["CAPTION_ID"]);
            control.FieldNumber = Convert.ToInt32(row["FIELD_NUMBER"]);
            control.AnchorDirection = Helper.GetAnchorDirection(Convert.ToInt32(row["ANCHOR_DIRECTION"]));
            control.Initialize();
        }
    }
}
