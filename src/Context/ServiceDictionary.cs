using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dispatcher.Context
{
    /// <summary>
    /// Settings of the data file by owner (a service id, a control name, or empty for the kiosk)
    /// and key.
    /// </summary>
    public class ServiceDictionary
    {
        private readonly XElement[] values;

        public ServiceDictionary(string path)
        {
            values = XDocument.Load(path).Root.Elements("Value").ToArray();
        }

        public T GetValue<T>(int serviceId, string key)
        {
            return GetValue(serviceId.ToString(CultureInfo.InvariantCulture), key, default(T));
        }

        public T GetValue<T>(string key)
        {
            return GetValue(string.Empty, key, default(T));
        }

        public T GetValue<T>(string owner, string key, T defaultValue)
        {
            var value = values.FirstOrDefault(v => ((string)v.Attribute("Owner") ?? string.Empty) == (owner ?? string.Empty) && (string)v.Attribute("Key") == key);
            return value == null ? defaultValue : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value.Value);
        }
    }
}
