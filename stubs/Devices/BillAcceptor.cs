// A stand-in for the bill acceptor: the receive pages' bill buttons insert the bills.

namespace Dispatcher.Devices
{
    public class BillAcceptor
    {
        public decimal Inserted { get; private set; }

        public void BillInserted(decimal bill) => Inserted += bill;

        /// <summary>
        /// The payment takes the inserted cash.
        /// </summary>
        public void Collect() => Inserted = 0;
    }
}
