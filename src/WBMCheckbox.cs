/*
 * A checkbox widget that ignores its checked state when drawing normally, painting one
 * resource-loaded string across its whole rectangle at depth z.
 */
namespace Sollano.WBM.Controls
{
    public class WBMCheckbox : Framework.UI.Widgets.Checkbox
    {
        public WBMCheckbox(string name)
            : base(ResourceStrings2.LoadString(-1332388510), name)
        {
        }

        protected override void DrawNormal(float z)
        {
            Font.DrawText(ResourceStrings2.LoadString(-1332388524), new Framework.UI.Rect(Position.X, Position.Y,
                Size.Width, Size.Height), z);
        }
    }
}
