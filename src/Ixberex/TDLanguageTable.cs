/*
 * Looks up texts of the Language table, which Parse fills through TDKeyValue.Read when the table
 * is loaded; before that, Get returns every key unchanged.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Texts by key (file Config/Language); a key with no text reads as itself.
    /// </summary>
    public static class TDLanguageTable
    {
        static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Language");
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
            // Re-parsing replaces the cache, so texts missing from the new file fall back to their
            // keys.
            m_DataCache = TDKeyValue.Read(fileData, "TDLanguage");
        }

        public static string Get(string key)
        {
            string text;
            if (m_DataCache.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
