/*
 * Rendering context for a control: as a form (1) or as a pop-up menu (2).
 */
namespace Sollano.WBM.Controls
{
    public enum RenderMode
    {
        Form = 0x1,
        PopUpMenu = 0x2,
    }
}
