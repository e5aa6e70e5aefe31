/*
 * Names of the personal area pages, given as path-like page keys.
 */
namespace Dispatcher.Xaml.PersonalArea.Helpers
{
    public static class PersonalAreaPages
    {
        public const string MainPage = "PersonalArea/Main";
        public const string CreatePaymentTemplatePage = "PersonalArea/CreatePaymentTemplate";
    }
}
