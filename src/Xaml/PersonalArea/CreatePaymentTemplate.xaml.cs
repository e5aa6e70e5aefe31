/*
 * Page that saves the current service as a named payment template in the personal area session.
 * Both of its buttons then go back from the service.
 */
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Utilities;

namespace Dispatcher.Xaml.PersonalArea
{
    public partial class CreatePaymentTemplatePage
    {
        public CreatePaymentTemplatePage()
        {
            InitializeComponent();
        }

        // Save keeps the name for the current service; both return.
        private void OnClick(object sender, RoutedEventArgs e)
        {
            // An empty name saves nothing. A name used before is overwritten with the current
            // service id, since the dictionary indexer replaces the entry.
            if (sender == Save && TemplateName.Text.Length > 0)
                DependencyManager.Resolve<PersonalAreaSession>().Templates[TemplateName.Text] = ModuleContext.ClientServiceManager.CurrentItem.ServiceId;
            UIDispatcher.ReturnFromService();
        }
    }
}
