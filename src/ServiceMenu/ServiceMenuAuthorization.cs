/*
 * A PIN page whose OK checks the typed text against the "ServiceMenuPin" setting. One static
 * authorizer serves every instance, so failure counts and the lock last across leaving and
 * reopening the page. Success shuts the application down. A failure clears the field and either
 * shows an error or, once locked, goes back to the start page.
 */
using System.Windows;
using System.Windows.Controls;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Helpers;
using Button = Dispatcher.Controls.Button;
using Page = Dispatcher.Controls.Page;

namespace Dispatcher.ServiceMenu
{
    /// <summary>
    /// The technician's PIN screen; the right PIN ends the kiosk program.
    /// </summary>
    public class ServiceMenuAuthorization : Page
    {
        private static readonly ServiceMenuAuthorizer SharedAuthorizer = new ServiceMenuAuthorizer();
        private readonly TextInput pin = new TextInput { Name = "Pin", Width = 300 };
        private readonly TextBlock status = new TextBlock { FontSize = 24 };

        public ServiceMenuAuthorization()
        {
            Content = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Children = { new TextBlock { Text = "Service menu PIN", FontSize = 32 }, pin, status, new Button("OK", Login), new Button("Back", UIDispatcher.LoadStartPage) }
            };
        }

        public ServiceMenuAuthorizer Authorizer => SharedAuthorizer;

        public string BlockedText => $"The service menu is locked until {Authorizer.LockedUntil:HH:mm}.";

        private void Login()
        {
            if (Authorizer.TryLogin(pin.Text, ModuleContext.ServiceDictionary.GetValue<string>("ServiceMenuPin")))
            {
                // Shutdown is requested, and the return skips the failure steps below.
                Application.Current.Shutdown();
                return;
            }
            pin.Text = string.Empty;
            // This is checked after TryLogin, so the third wrong PIN both locks the login and
            // leaves the page at once.
            if (Authorizer.IsLoginLocked())
                UIDispatcher.LoadStartPage();
            else
                status.Text = "Wrong PIN";
        }
    }
}
