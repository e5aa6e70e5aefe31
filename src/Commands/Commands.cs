/*
 * Wraps plain actions as ICommand for binding. ActionCommand can always execute and never raises
 * CanExecuteChanged. The two static classes expose ready-made commands that open pages through
 * UIDispatcher.
 */
using System;
using System.Windows.Input;
using Dispatcher.Helpers;

namespace Dispatcher.Commands
{
    public class ActionCommand : ICommand
    {
        private readonly Action action;

        public ActionCommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            // The accessors are empty because CanExecute is constant, so there is never a change
            // to report.
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored; every execution runs the same action.
            action();
        }
    }

    public static class ServiceCommands
    {
        /// <summary>
        /// Opens the multiple-services page, where the customer adds a service for the change.
        /// </summary>
        public static ICommand LoadChangeSelectorWindowCommand { get; } = new ActionCommand(UIDispatcher.LoadMultipleServicesPage);
    }

    public static class WindowCommands
    {
        /// <summary>
        /// Opens the page by its name, "PaymentMethod".
        /// </summary>
        public static ICommand LoadPaymentMethodPage { get; } = new ActionCommand(() => UIDispatcher.LoadPage("PaymentMethod"));
    }
}
