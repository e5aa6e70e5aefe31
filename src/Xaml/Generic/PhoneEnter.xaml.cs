/*
 * Phone entry page. Next passes the typed number and NextCommand to PageTools.EnterRequisite.
 * NextCommand defaults to loading the validation page and can be replaced.
 */
using System.Windows;
using System.Windows.Input;
using Dispatcher.Commands;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.Generic
{
    public partial class PhoneEnterPage
    {
        public PhoneEnterPage()
        {
            InitializeComponent();
        }

        public ICommand NextCommand { get; set; } = new ActionCommand(UIDispatcher.LoadValidationPage);

        private void OnNext(object sender, RoutedEventArgs e) => PageTools.EnterRequisite(Phone.Text, NextCommand);

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.ReturnFromService();
    }
}
