// A stand-in for the card reader: the card page inserts a card as the number typed on it.
using System;
using System.Windows.Threading;
using Garvifen.BusinessObjects.Client;
using Garvifen.Common.BusinessObjects;

namespace Dispatcher.Devices
{
    public class CardReader
    {
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
        private Action<CommandResult<CardData>> pending;

        public CardReader()
        {
            timer.Tick += (sender, args) => Answer(OperationResult.Timeout, null);
        }

        /// <summary>
        /// Waits for a card: Timeout when none comes in time, Error for an empty number.
        /// </summary>
        public void ReadCard(Action<CommandResult<CardData>> callback)
        {
            pending = callback;
            timer.Stop();
            timer.Start();
        }

        public void Insert(string cardNumber)
        {
            if (pending != null)
                Answer(string.IsNullOrEmpty(cardNumber) ? OperationResult.Error : OperationResult.Ok, new CardData { CardNumber = cardNumber });
        }

        public void Cancel()
        {
            timer.Stop();
            pending = null;
        }

        private void Answer(OperationResult result, CardData card)
        {
            var callback = pending;
            Cancel();
            callback?.Invoke(new CommandResult<CardData> { Result = result, Value = card });
        }
    }
}
