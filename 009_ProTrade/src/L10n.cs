global using Localization;

using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Localization
{
    /// <summary>
    /// Looks texts up by key in the embedded Resources/Strings.json. A key with no text gives the
    /// default passed, or the key itself when no default is given, so callers that prefix a raw
    /// value ("DETAIL_" + code) get the value back once they strip the prefix.
    /// </summary>
    public static class L10n
    {
        private const string StringsResource = "ProTrade.Resources.Strings.json";
        private static Dictionary<string, string> texts;

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (texts == null)
                {
                    using (Stream stream = typeof(L10n).GetTypeInfo().Assembly.GetManifestResourceStream(StringsResource))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                    }
                }
                return texts;
            }
        }

        public static string Localize(string key, string defaultValue = null)
        {
            if (key != null && Texts.TryGetValue(key, out string text))
            {
                return text;
            }
            return string.IsNullOrEmpty(defaultValue) ? key : defaultValue;
        }
    }

    /// <summary>
    /// Texts the code reads as properties.
    /// </summary>
    public static class AppResources
    {
        public static string ErrorMessage => L10n.Localize("ErrorMessage");
        public static string ServerErrorMessage => L10n.Localize("ServerErrorMessage");
        public static string SERVER_ERROR => L10n.Localize("SERVER_ERROR");
        public static string INCORRECT_XML_RESPONSE => L10n.Localize("INCORRECT_XML_RESPONSE");
        public static string Header_CapitalGain => L10n.Localize("Header_CapitalGain");
        public static string retry => L10n.Localize("retry");
    }
}

namespace ProTrade
{
    public static partial class Localization
    {
        /// <summary>
        /// Source of the keyed properties of this class.
        /// </summary>
        private static class ResourceManager
        {
            public static string Get(string key)
            {
                return L10n.Localize(key);
            }
        }
    }
}
