/*
 * Callback signature for message-box events, passing the sender and its MessageBoxEventArgs.
 */
namespace Sollano.WBM.Controls
{
    public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);
}
