using Dispatcher.Controls.Base;
using Dispatcher.Helpers;
using Interfaces.RequisitesValidation;
using Utilities;

namespace Dispatcher.Validation
{
    /// <summary>
    /// Shown while the requisites are checked; Cancel aborts the check.
    /// </summary>
    public class ValidationScreen : PopupBox
    {
        public ValidationScreen()
        {
            Message.FormattedText = "Checking the details...";
            AddButton("Cancel", () =>
            {
                DependencyManager.Resolve<IRequisitesValidator>()?.Abort();
                UIDispatcher.CloseDialogWindow();
            });
        }
    }
}
