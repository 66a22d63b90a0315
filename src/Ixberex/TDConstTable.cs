/*
 * Holds the Const table as name-to-text pairs read by TDKeyValue.Read, and parses a value on each
 * query. Parse must run through metaData before queries find anything; until then every query
 * returns its default.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Ixberex
{
    /// <summary>
    /// Constants by name (file Config/Const): a key is looked up by its name (an enum member's
    /// name); a missing one gives the default.
    /// </summary>
    public static class TDConstTable
    {
        static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Const");
        static Dictionary<string, string> m_DataCache = new Dictionary<string, string>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static int count
        {
            get { return m_DataCache.Count; }
        }

        public static void Parse(byte[] fileData)
        {
            // Replaces the whole cache, so re-parsing drops keys missing from the new file.
            m_DataCache = TDKeyValue.Read(fileData, "TDConst");
        }

        public static int QueryInt<T>(T key, int defaultValue = 0)
        {
            string text;
            // Example: a row "MaxLevel" with value "30" and an enum key MaxLevel give 30; a
            // present but non-numeric value makes int.Parse throw rather than fall back to the
            // default.
            return m_DataCache.TryGetValue(key.ToString(), out text) ? int.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float QueryFloat<T>(T key, float defaultValue = 0f)
        {
            string text;
            return m_DataCache.TryGetValue(key.ToString(), out text) ? float.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string QueryString<T>(T key, string defaultValue = null)
        {
            string text;
            return m_DataCache.TryGetValue(key.ToString(), out text) ? text : defaultValue;
        }
    }
}
