/*
 * An autocomplete entry: an id with three name fields, NameUa, NameRu and NameEn.
 */
namespace Network.ServiceClients.Model
{
    public class AutoCompleteValues
    {
        public int Id { get; set; }
        public string NameUa { get; set; }
        public string NameRu { get; set; }
        public string NameEn { get; set; }
    }
}
