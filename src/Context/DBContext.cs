/*
 * A static holder for the catalogue reader that startup assigns.
 */
namespace Dispatcher.Context
{
    public static class DBContext
    {
        public static ServiceManager ServiceManager { get; set; }
    }
}
