/*
 * Dispenser contract: a flag saying a release is required, and a retain call.
 */
namespace Interfaces.Device.Dispenser
{
    public interface IDispenserManager
    {
        bool ReleaseRequired { get; }
        void Retain();
    }
}
