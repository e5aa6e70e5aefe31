/*
 * A search over the services under the current button. The values are filled once from the service
 * manager, and Next opens the service whose name equals the typed text. AutoCompleteInput hands
 * those values to the autocomplete keyboard instead of the plain one.
 */
using System.Linq;
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Helpers;
using Dispatcher.PageContext;
using Network.ServiceClients.Model;

namespace Dispatcher.Xaml.Emitet
{
    public partial class EmitetSearch
    {
        // From the multiple-services page the button is in that page's context.
        private readonly bool multi = UIDispatcher.PreviousPage == UIDispatcher.MultipleServicesPage;

        public EmitetSearch()
        {
            InitializeComponent();
            var context = multi ? ServiceContext.MultipleServicesContext : ServiceContext.ServicesContext;
            // The same name fills all three name fields, so matching on NameEn compares against
            // the service name.
            Search.Values = DBContext.ServiceManager.GetServicesForButton(context.ButtonId).Select(s => s.Service)
                .Select(s => new AutoCompleteValues { Id = s.ServiceID, NameUa = s.Name, NameRu = s.Name, NameEn = s.Name }).ToArray();
        }

        private void OnNext(object sender, RoutedEventArgs e)
        {
            var found = Search.Values.FirstOrDefault(v => v.NameEn == Search.Text);
            // Without an exact, case-sensitive match the page stays as it is.
            if (found != null)
                UIDispatcher.LoadServicePage(found.Id, multi);
        }

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.GoToPreviousPage();
    }

    public class AutoCompleteInput : TextInput
    {
        public AutoCompleteValues[] Values { get; set; }

        protected override void ShowKeyboard() => UIDispatcher.ShowAutoCompleteKeyboard(this, Values);
    }
}
