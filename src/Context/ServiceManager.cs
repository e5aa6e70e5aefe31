/*
 * Reads the catalogue root once and maps its XML to new business objects on every call. Group
 * elements hold Service and Button elements, and a Button holds Service elements. Lookups by id
 * search all descendants, so a service or button is found at any depth. Methods that return lists
 * materialise them with ToList, so callers get a fixed snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Service;

namespace Dispatcher.Context
{
    /// <summary>
    /// The service catalogue of the data file: groups hold services and buttons, a button holds
    /// the services it shows.
    /// </summary>
    public class ServiceManager
    {
        private readonly XElement catalogue;

        public ServiceManager(string path)
        {
            catalogue = XDocument.Load(path).Root;
        }

        public IEnumerable<ServicesGroup> GetGroups()
        {
            // A Group without an Id makes the int cast in ToGroup throw.
            return catalogue.Elements("Group").Select(ToGroup).ToList();
        }

        /// <summary>
        /// The services and buttons listed in a group.
        /// </summary>
        public IEnumerable<ServiceInfo> GetGroupEntries(int groupId)
        {
            // Every child, Service or Button, becomes a ServiceInfo; an unknown group id gives an
            // empty list.
            return catalogue.Elements("Group").Where(g => (int)g.Attribute("Id") == groupId).Elements().Select(ToServiceInfo).ToList();
        }

        public ServiceInfo GetServiceInfo(int serviceId)
        {
            // Returns the first match in document order, or null when there is none.
            return Find("Service", serviceId).Select(ToServiceInfo).FirstOrDefault();
        }

        public ButtonInfo GetButtonInfo(int id)
        {
            return Find("Button", id).Select(ToButtonInfo).FirstOrDefault();
        }

        /// <summary>
        /// The button that holds the service, or null when the service sits in its group.
        /// </summary>
        public ButtonInfo ButtonInfoToShow(int serviceId)
        {
            // A service placed directly in a group has a Group as its parent, which the filter
            // drops, so the result is null.
            return Find("Service", serviceId).Select(s => s.Parent).Where(p => p.Name == "Button").Select(ToButtonInfo).FirstOrDefault();
        }

        public IEnumerable<ServiceInfo> GetServicesForButton(int buttonId)
        {
            // Takes only the button's direct Service children.
            return Find("Button", buttonId).Elements("Service").Select(ToServiceInfo).ToList();
        }

        private IEnumerable<XElement> Find(string name, int id)
        {
            // Lazy: callers that end in FirstOrDefault stop at the first element whose Id matches;
            // an element with no Id attribute makes the int cast throw ArgumentNullException.
            return catalogue.Descendants(name).Where(e => (int)e.Attribute("Id") == id);
        }

        private static ServicesGroup ToGroup(XElement group)
        {
            return new ServicesGroup { GroupID = (int)group.Attribute("Id"), Name = (string)group.Attribute("Name") };
        }

        private static ButtonInfo ToButtonInfo(XElement button)
        {
            return new ButtonInfo { ID = (int)button.Attribute("Id"), TypeID = (int)button.Attribute("Type"), Name = (string)button.Attribute("Name") };
        }

        private static ServiceInfo ToServiceInfo(XElement entry)
        {
            // A button becomes a ServiceInfo that carries only ButtonInfo, with Service left null.
            if (entry.Name == "Button")
                return new ServiceInfo { ButtonInfo = ToButtonInfo(entry) };

            // The nearest Group ancestor supplies the group, and a service outside any group makes
            // First throw. A missing FixedPrice or MinCash falls back to false or zero. Methods is
            // required: each name, separated by single spaces, must match a PaymentMethod member,
            // or Enum.Parse throws.
            var service = new Service
            {
                ServiceID = (int)entry.Attribute("Id"),
                Name = (string)entry.Attribute("Name"),
                ServicesGroup = ToGroup(entry.Ancestors("Group").First()),
                IsFixedPrice = (bool?)entry.Attribute("FixedPrice") ?? false,
                MinRequiredCash = (decimal?)entry.Attribute("MinCash") ?? decimal.Zero,
                PaymentMethods = ((string)entry.Attribute("Methods")).Split(' ').Select(m => (PaymentMethod)System.Enum.Parse(typeof(PaymentMethod), m)).ToArray()
            };
            // A service inside a button also carries that button's info.
            var button = entry.Parent.Name == "Button" ? ToButtonInfo(entry.Parent) : null;
            // A missing New attribute means false.
            return new ServiceInfo { Service = service, ButtonInfo = button, IsNewService = (bool?)entry.Attribute("New") ?? false };
        }
    }
}
