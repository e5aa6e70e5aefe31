using System.Collections;
using Interfaces.ClientService;
using Interfaces.Language;
using Interfaces.PaymentReceiver;
using Interfaces.UI;

namespace Dispatcher.Context
{
    /// <summary>
    /// The kiosk's shared services, set once by the start.
    /// </summary>
    public static class ModuleContext
    {
        public static IClientServiceManager ClientServiceManager { get; set; }
        public static ClientServiceContext ClientServiceContext { get; set; }
        public static IUiManager UiManager { get; set; }
        public static ServiceDictionary ServiceDictionary { get; set; }
        public static StatisticAccounter StatisticAccounter { get; set; }
        public static IPaymentsReceiver PaymentsReceiver { get; set; }
        public static ILanguageContext LanguageContext { get; set; }
        /// <summary>
        /// Session-wide flags; a missing key reads as null.
        /// </summary>
        public static Hashtable AllVariables { get; } = new Hashtable();
    }
}
