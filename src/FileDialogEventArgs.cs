/*
 * Event data carrying a caller-supplied parameter and a CancelClose flag that starts false for
 * handlers to set.
 */
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class FileDialogEventArgs : GuiEventArgs
    {
        public bool CancelClose;
        public object Parameter;

        public FileDialogEventArgs(object parameter)
        {
            CancelClose = false;
            this.Parameter = parameter;
        }
    }
}
