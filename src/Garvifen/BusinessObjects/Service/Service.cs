using Garvifen.BusinessObjects.Payments;

namespace Garvifen.BusinessObjects.Service
{
    /// <summary>
    /// An entry of the catalogue: a service, or with no service a grouping button.
    /// </summary>
    public class ServiceInfo
    {
        public Service Service { get; set; }
        public ButtonInfo ButtonInfo { get; set; }
        public bool IsNewService { get; set; }

        public override string ToString()
        {
            return Service?.Name ?? ButtonInfo?.Name;
        }
    }

    public class Service
    {
        public int ServiceID { get; set; }
        public string Name { get; set; }
        public ServicesGroup ServicesGroup { get; set; }
        public bool IsFixedPrice { get; set; }
        public decimal MinRequiredCash { get; set; }
        public PaymentMethod[] PaymentMethods { get; set; }
    }

    public class ServicesGroup
    {
        public int GroupID { get; set; }
        public string Name { get; set; }
    }

    public class ButtonInfo
    {
        public int ID { get; set; }
        public int TypeID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Types 1, 2 and 7 open a button view of their services, 4 is shown without one.
    /// </summary>
    public static class ButtonType
    {
        public const int ClientBank = 3;
        public const int Emitet = 5;
    }
}
