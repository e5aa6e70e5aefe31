/*
 * Popup boxes built on PopupBox, each filling Message or Body and adding its buttons in the
 * constructor. A button first closes the popup through UIDispatcher.CloseDialogWindow, then takes
 * any follow-up step, such as loading the default page or running CancelAction.
 */
using System;
using System.Windows.Controls;
using Dispatcher.Context;
using Dispatcher.Controls.Base;
using Dispatcher.Helpers;

namespace Dispatcher.MessageBoxes
{
    /// <summary>
    /// Stays until something closes or replaces it.
    /// </summary>
    public class WaitBox : PopupBox
    {
    }

    public class MessageBoxImageClass : PopupBox
    {
        public MessageBoxImageClass()
        {
            // Picture's initializer has already run, so the image exists here. Index 0 places it
            // before anything the body already holds.
            Body.Children.Insert(0, Picture);
            AddCloseButton();
        }

        public Image Picture { get; } = new Image { MaxHeight = 600 };
    }

    public class MessageBoxNote : PopupBox
    {
        public MessageBoxNote()
        {
            AddCloseButton();
        }
    }

    public class MessageBoxText : PopupBox
    {
        public MessageBoxText()
        {
            AddButton("OK", () =>
            {
                UIDispatcher.CloseDialogWindow();
                // The flag is read when OK is pressed, not at construction, so setting it after
                // creating the box still takes effect.
                if (ReturnToDefaultPage)
                    UIDispatcher.LoadDefaultPage();
            });
        }

        public bool ReturnToDefaultPage { get; set; }
    }

    /// <summary>
    /// Yes goes on with the service, Cancel runs CancelAction.
    /// </summary>
    public class MbChoiseInfo : PopupBox
    {
        private int messageUid;

        public MbChoiseInfo()
        {
            // Yes only closes the popup and leaves the current page as it is.
            AddButton("Yes", UIDispatcher.CloseDialogWindow);
            AddButton("Cancel", () =>
            {
                UIDispatcher.CloseDialogWindow();
                CancelAction?.Invoke();
            });
        }

        public Action CancelAction { get; set; }

        public int MessageUid
        {
            get { return messageUid; }
            // Setting the id also translates it into the shown text, while the getter returns the
            // id itself.
            set { messageUid = value; Message.FormattedText = ModuleContext.LanguageContext.Translate(value); }
        }
    }

    /// <summary>
    /// Shows why the current item's requisites were refused.
    /// </summary>
    public class ValidationErrorBox : PopupBox
    {
        public ValidationErrorBox()
        {
            object message;
            // Reads the current item's "validate_message" at construction. When it is absent,
            // message stays null and Convert.ToString gives an empty string.
            ModuleContext.ClientServiceManager.CurrentItem.Variables.TryGetValue("validate_message", out message);
            Message.FormattedText = Convert.ToString(message);
            AddCloseButton();
        }
    }

    public class ValidationFailedBox : PopupBox
    {
        public ValidationFailedBox()
        {
            Message.FormattedText = "The details you entered were not accepted.\nPlease check them and try again.";
            AddCloseButton();
        }
    }

    public class ServiceDisabledPopup : PopupBox
    {
        public ServiceDisabledPopup()
        {
            Message.FormattedText = "This service is not available at the moment.";
            AddCloseButton();
        }
    }
}
