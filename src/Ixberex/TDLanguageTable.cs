using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One row of the Language table (columns id and value).
    /// </summary>
    public class TDLanguage
    {
        private string m_Id;
        private string m_Value;

        public string id
        {
            get { return m_Id; }
        }

        public string value
        {
            get { return m_Value; }
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int i = 0;
            do
            {
                i = dataR.MoreFieldOnRow();
                if (i == -1)
                {
                    break;
                }
                switch (filedIndex[i])
                {
                    case 0:
                    {
                        m_Id = dataR.ReadString();
                        break;
                    }
                    case 1:
                    {
                        m_Value = dataR.ReadString();
                        break;
                    }
                }
            } while (true);
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> fileHeads = new Dictionary<string, int>(2);
            fileHeads.Add("id", 0);
            fileHeads.Add("value", 1);
            return fileHeads;
        }
    }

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
            m_DataCache.Clear();
            DataStreamReader reader = new DataStreamReader(fileData);
            int rowCount = reader.GetRowCount();
            int[] fieldHeadIndex = reader.GetFieldIndex(TDLanguage.GetFieldHeadIndex());
            for (int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
            {
                TDLanguage row = new TDLanguage();
                row.ReadRow(reader, fieldHeadIndex);
                if (m_DataCache.ContainsKey(row.id))
                {
                    Log.e(string.Format("Invaild,  TDLanguageTable Id already exists {0}", row.id));
                    continue;
                }
                m_DataCache.Add(row.id, row.value);
            }
            Log.i("Parse Success TDLanguage");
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
