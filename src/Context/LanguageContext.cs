/*
 * Loads the Text elements of the data file once into a dictionary keyed by Uid. Numeric uids are
 * looked up by their invariant string form.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Interfaces.Language;

namespace Dispatcher.Context
{
    /// <summary>
    /// The texts of the data file by uid; a missing uid translates to an empty string.
    /// </summary>
    public class LanguageContext : ILanguageContext
    {
        private readonly Dictionary<string, string> texts;

        public LanguageContext(string path)
        {
            // Duplicate Uid values make ToDictionary throw ArgumentException, and a Text element
            // with no Uid gives a null key, which throws ArgumentNullException.
            texts = XDocument.Load(path).Root.Elements("Text").ToDictionary(t => (string)t.Attribute("Uid"), t => t.Value);
        }

        public string Translate(int uid)
        {
            // For example, 42 looks up the key "42".
            return Translate(uid.ToString(CultureInfo.InvariantCulture));
        }

        public string Translate(string uid)
        {
            return uid != null && texts.TryGetValue(uid, out var text) ? text : string.Empty;
        }

        public bool HasUid(int uid)
        {
            return texts.ContainsKey(uid.ToString(CultureInfo.InvariantCulture));
        }
    }
}
