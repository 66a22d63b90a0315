using System.Collections.Generic;
using System.Globalization;

namespace Ixberex
{
    /// <summary>
    /// One row of the Const table (columns id, the constant's name, and value).
    /// </summary>
    public class TDConst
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
            m_DataCache.Clear();
            DataStreamReader reader = new DataStreamReader(fileData);
            int rowCount = reader.GetRowCount();
            int[] fieldHeadIndex = reader.GetFieldIndex(TDConst.GetFieldHeadIndex());
            for (int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
            {
                TDConst row = new TDConst();
                row.ReadRow(reader, fieldHeadIndex);
                if (m_DataCache.ContainsKey(row.id))
                {
                    Log.e(string.Format("Invaild,  TDConstTable Id already exists {0}", row.id));
                    continue;
                }
                m_DataCache.Add(row.id, row.value);
            }
            Log.i("Parse Success TDConst");
        }

        public static int QueryInt<T>(T key, int defaultValue = 0)
        {
            string text;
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
