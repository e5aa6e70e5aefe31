/*
 * Builds one Router per payment method. A card payment always leads to the card receive page. Cash
 * leads to the multiple- or single-service cash page, depending on the page the customer is on.
 */
using System;
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Helpers.Router
{
    public static class RouterFactory
    {
        public const string CardReceivePage = "MultiplyServices/CardReceive";

        public static Router GetRouter(PaymentMethod method)
        {
            if (method == PaymentMethod.CreditCard)
                return new Router(page => CardReceivePage);
            // Any page other than the multiple-services page, including null, leads to the
            // single-service cash page.
            return new Router(page => page == UIDispatcher.MultipleServicesPage
                ? UIDispatcher.MultipleServicesCashReceivePage
                : UIDispatcher.OneServiceCashReceivePage);
        }
    }

    /// <summary>
    /// Picks the receive page of one payment method from the page the customer is on.
    /// </summary>
    public class Router
    {
        private readonly Func<string, string> nextPage;

        public Router(Func<string, string> nextPage)
        {
            this.nextPage = nextPage;
        }

        public string NextPage(string currentPage)
        {
            return nextPage(currentPage);
        }

        public void LoadNextPage(string currentPage)
        {
            // Navigates at once through UIDispatcher, whereas NextPage only computes the page
            // name.
            UIDispatcher.LoadPage(NextPage(currentPage));
        }
    }
}
