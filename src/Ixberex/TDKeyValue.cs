/*
 * Reads two-column id/value tables into a dictionary. Read maps the file's headers to field
 * numbers with GetFieldHeadIndex, then has a fresh TDKeyValue read each row, and adds it by id
 * unless that id was already seen.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One row of a key-value table (columns id and value): the Const and Language tables.
    /// </summary>
    public class TDKeyValue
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

        /// <summary>
        /// Steps through the current row's fields with MoreFieldOnRow until it returns -1, which
        /// also moves the reader to the next row, so each call consumes exactly one row.
        /// </summary>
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
                // Columns whose header is neither id nor value map to -1 and match no case, so
                // they are skipped.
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

        /// <summary>
        /// The file's rows by id; the first row of an id wins.
        /// </summary>
        public static Dictionary<string, string> Read(byte[] fileData, string tableName)
        {
            Dictionary<string, string> rows = new Dictionary<string, string>();
            DataStreamReader reader = new DataStreamReader(fileData);
            int rowCount = reader.GetRowCount();
            // Example: headers "value", "id", "note" give [1, 0, -1], so field 0 goes to value,
            // field 1 to id and field 2 is ignored.
            int[] fieldHeadIndex = reader.GetFieldIndex(GetFieldHeadIndex());
            for (int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
            {
                TDKeyValue row = new TDKeyValue();
                row.ReadRow(reader, fieldHeadIndex);
                if (rows.ContainsKey(row.id))
                {
                    Log.e(string.Format("Invaild,  {0}Table Id already exists {1}", tableName, row.id));
                    continue;
                }
                rows.Add(row.id, row.value);
            }
            Log.i("Parse Success " + tableName);
            return rows;
        }
    }
}
