/*
 * How a dialog ended: with no answer, confirmed or cancelled.
 */
namespace Interfaces.Event.Dialog
{
    public enum DialogResult
    {
        None,
        Ok,
        Cancel
    }
}
