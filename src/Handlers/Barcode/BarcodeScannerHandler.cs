namespace Dispatcher.Handlers.Barcode
{
    /// <summary>
    /// The barcode scanner's handler; nothing in the kiosk reads a scan yet.
    /// </summary>
    public class BarcodeScannerHandler
    {
    }
}
