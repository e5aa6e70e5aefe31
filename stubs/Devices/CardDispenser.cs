// A stand-in for the card dispenser: it keeps whether an issued card waits to be taken, and
// Retain pulls such a card back.
using Interfaces.Device.Dispenser;

namespace Dispatcher.Devices
{
    public class CardDispenser : IDispenserManager
    {
        public bool ReleaseRequired { get; private set; }

        public void Issue() => ReleaseRequired = true;

        public void Retain() => ReleaseRequired = false;
    }
}
