namespace Garvifen.BusinessObjects.Client
{
    /// <summary>
    /// What the card reader read from the inserted card.
    /// </summary>
    public class CardData
    {
        public string CardNumber { get; set; }
    }
}
