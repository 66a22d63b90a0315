using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Reads a UTF-8 text table: the first line holds the column headers, then one row a line
    /// (\n or \r\n; empty lines are skipped) with fields separated by tabs. MoreFieldOnRow steps through the
    /// current row's columns, returning -1 at its end, after which the next call starts the next
    /// row; ReadInt/ReadFloat/ReadString read the field it stepped to.
    /// </summary>
    public class DataStreamReader
    {
        private readonly string[] m_Heads;
        private readonly List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            string[] lines = Encoding.UTF8.GetString(data).Split('\n');
            m_Heads = lines[0].TrimEnd('\r').Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length > 0)
                {
                    m_Rows.Add(line.Split('\t'));
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// For each file column, its number in heads (header name to number), or -1 for a column
        /// heads doesn't name.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> heads)
        {
            int[] index = new int[m_Heads.Length];
            for (int i = 0; i < m_Heads.Length; i++)
            {
                int value;
                index[i] = heads.TryGetValue(m_Heads[i], out value) ? value : -1;
            }
            return index;
        }

        /// <summary>
        /// The next column of the current row, or -1 at the row's end.
        /// </summary>
        public int MoreFieldOnRow()
        {
            m_Column++;
            if (m_Column >= m_Rows[m_Row].Length)
            {
                m_Column = -1;
                m_Row++;
                return -1;
            }
            return m_Column;
        }

        public string ReadString()
        {
            return m_Rows[m_Row][m_Column];
        }

        public int ReadInt()
        {
            string field = ReadString();
            return field.Length == 0 ? 0 : int.Parse(field, CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            string field = ReadString();
            return field.Length == 0 ? 0f : float.Parse(field, CultureInfo.InvariantCulture);
        }
    }
}
