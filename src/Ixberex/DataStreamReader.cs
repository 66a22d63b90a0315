using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Reads a UTF-8 text table: the first line holds the column headers, then one row a line
    /// with fields separated by tabs (blank lines are skipped). MoreFieldOnRow steps through the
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
            string text = data == null ? string.Empty : Encoding.UTF8.GetString(data);
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            string[] lines = text.Split('\n');
            m_Heads = new string[0];
            bool headRead = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] fields = line.Split('\t');
                if (!headRead)
                {
                    headRead = true;
                    for (int j = 0; j < fields.Length; j++)
                    {
                        fields[j] = fields[j].Trim();
                    }
                    m_Heads = fields;
                }
                else
                {
                    m_Rows.Add(fields);
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// For each file column, its number in heads (header name to number; an exact match first,
        /// then one ignoring case), or -1 for a column heads doesn't name.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> heads)
        {
            int[] index = new int[m_Heads.Length];
            for (int i = 0; i < m_Heads.Length; i++)
            {
                int value;
                if (heads.TryGetValue(m_Heads[i], out value))
                {
                    index[i] = value;
                    continue;
                }
                index[i] = -1;
                foreach (KeyValuePair<string, int> pair in heads)
                {
                    if (string.Equals(pair.Key, m_Heads[i], StringComparison.OrdinalIgnoreCase))
                    {
                        index[i] = pair.Value;
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// The next column of the current row, or -1 at the row's end (or past the last row).
        /// </summary>
        public int MoreFieldOnRow()
        {
            if (m_Row >= m_Rows.Count)
            {
                return -1;
            }
            m_Column++;
            if (m_Column >= m_Rows[m_Row].Length || m_Column >= m_Heads.Length)
            {
                m_Column = -1;
                m_Row++;
                return -1;
            }
            return m_Column;
        }

        public string ReadString()
        {
            if (m_Row >= m_Rows.Count || m_Column < 0)
            {
                throw new InvalidOperationException("DataStreamReader: no field to read, call MoreFieldOnRow first");
            }
            return m_Rows[m_Row][m_Column];
        }

        public int ReadInt()
        {
            string field = ReadString().Trim();
            if (field.Length == 0)
            {
                return 0;
            }
            int value;
            if (int.TryParse(field, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return (int)double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            string field = ReadString().Trim();
            if (field.Length == 0)
            {
                return 0f;
            }
            return float.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
