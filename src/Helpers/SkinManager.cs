using System.Configuration;

namespace Dispatcher.Helpers
{
    public class SkinManager
    {
        /// <summary>
        /// The active skin's start page from App.config; null when it names none.
        /// </summary>
        public string ActiveStartPage => ConfigurationManager.AppSettings["StartPage"];
    }
}
