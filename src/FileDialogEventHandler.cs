/*
 * Callback signature for file-dialog events, passing the sender and its FileDialogEventArgs.
 */
namespace Sollano.WBM.Controls
{
    public delegate void FileDialogEventHandler(object sender, FileDialogEventArgs e);
}
