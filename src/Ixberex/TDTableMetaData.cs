/*
 * Pairs a table's parse callback with its Resources path, and TableLoader loads each given table
 * by reading the text asset at that path and passing its raw bytes to the callback.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A table's parse method and its file, Resources "Config/&lt;tableName&gt;".
    /// </summary>
    public class TDTableMetaData
    {
        private readonly Action<byte[]> m_OnParse;
        private readonly string m_TableName;

        public TDTableMetaData(Action<byte[]> onParse, string tableName)
        {
            m_OnParse = onParse;
            m_TableName = tableName;
        }

        public string tableName
        {
            get { return m_TableName; }
        }

        public string filePath
        {
            // Example: table name "Purchase" gives "Config/Purchase", which Resources.Load finds
            // without a file extension.
            get { return "Config/" + m_TableName; }
        }

        public void Parse(byte[] fileData)
        {
            m_OnParse(fileData);
        }
    }

    public static class TableLoader
    {
        /// <summary>
        /// Reads each table's file and parses it.
        /// </summary>
        public static void LoadAll(params TDTableMetaData[] tables)
        {
            for (int i = 0; i < tables.Length; i++)
            {
                Load(tables[i]);
            }
        }

        public static void Load(TDTableMetaData table)
        {
            // The asset must exist; Resources.Load returns null for a missing path, and reading
            // bytes from null throws.
            table.Parse(Resources.Load<TextAsset>(table.filePath).bytes);
        }
    }
}
