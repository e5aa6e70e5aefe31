/*
 * Client-bank login page. Next stores the login and password on the current item and gives the
 * login to the personal area session. It goes to validation only when the service loads.
 */
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Dispatcher.Xaml.PersonalArea;
using Utilities;

namespace Dispatcher.Xaml.ClientBank
{
    public partial class Login
    {
        public Login()
        {
            InitializeComponent();
            // The keyboard is chosen by the input's name; a field cannot share the class's name.
            LoginInput.Name = "Login";
        }

        private void OnNext(object sender, RoutedEventArgs e)
        {
            var item = ModuleContext.ClientServiceManager.CurrentItem;
            item.Variables["login"] = LoginInput.Text;
            item.Variables["password"] = Password.Text;
            DependencyManager.Resolve<PersonalAreaSession>().PendingLogin = LoginInput.Text;
            // A false result from LoadService keeps the user on this page.
            if (ModuleContext.ClientServiceContext.LoadService(item.Service, false))
                UIDispatcher.LoadValidationPage();
        }

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.GoToPreviousPage();
    }
}
