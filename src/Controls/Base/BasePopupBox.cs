/*
 * BasePopupBox reports a popup's result to whoever subscribed to DialogCompleted. PopupBox lays
 * out a message above a centred horizontal row of buttons, on a white padded background capped at
 * 800 wide. Subclasses fill the row through AddButton and AddCloseButton; the close button calls
 * UIDispatcher.CloseDialogWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dispatcher.Controls.Helpers;
using Dispatcher.Helpers;
using Interfaces.Event.Dialog;

namespace Dispatcher.Controls.Base
{
    public class BasePopupBox : UserControl
    {
        public event EventHandler<DialogResult> DialogCompleted;

        public void RaiseDialogCompletedEvent(DialogResult result)
        {
            // Does nothing when there are no subscribers.
            DialogCompleted?.Invoke(this, result);
        }
    }

    /// <summary>
    /// A popup of a message above a row of buttons; Close is there unless a box sets its own.
    /// </summary>
    public class PopupBox : BasePopupBox
    {
        protected readonly StackPanel Body = new StackPanel();
        protected readonly StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };

        public PopupBox()
        {
            Background = System.Windows.Media.Brushes.White;
            Padding = new Thickness(40);
            MaxWidth = 800;
            // Message is built by its property initializer before this body runs; adding it first
            // puts it above the buttons.
            Body.Children.Add(Message);
            Body.Children.Add(Buttons);
            Content = Body;
        }

        public FormattedTextBlock Message { get; } = new FormattedTextBlock { Margin = new Thickness(0, 0, 0, 30) };

        public Visibility ButtonsVisibility
        {
            get { return Buttons.Visibility; }
            // Collapsing hides the whole row at once while the message stays visible.
            set { Buttons.Visibility = value; }
        }

        protected void AddButton(string text, Action click)
        {
            Buttons.Children.Add(new Button(text, click));
        }

        protected void AddCloseButton()
        {
            AddButton("Close", UIDispatcher.CloseDialogWindow);
        }
    }
}
