/*
 * Is told after the screen content changes, so it can update itself.
 */
namespace Interfaces.UI
{
    public interface IUiManager
    {
        void NotifyScreenContentChanged();
    }
}
