/*
 * Loads the Purchase table into TDPurchase rows keyed by product id. TDPurchaseTable.Parse maps
 * the file's headers to field numbers with TDPurchase.GetFieldHeadIndex, lets each fresh
 * TDPurchase read one row through ReadRow, and adds it unless its id is already present; GetData
 * then serves rows by id. The shop state is kept as text and converted to PurchaseState only when
 * asked.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Names a product's shop state; the state column's text must match a member name exactly.
    /// </summary>
    public enum PurchaseState
    {
        NORMAL,
        RECOMMAND,
    }

    /// <summary>
    /// One row of the Purchase table: a store product (id such as "p1"), its price in dollars,
    /// the gems (itemNum) and free spins it gives, its icon and its shop state (a PurchaseState
    /// name).
    /// </summary>
    public class TDPurchase
    {
        private string m_Id;
        private int m_ItemNum;
        private float m_Price;
        private int m_FreeSpin;
        private string m_ItemIcon;
        /// <summary>
        /// Kept as the raw column text; GetPurchaseState parses it again on each call.
        /// </summary>
        private string m_State;

        public string id
        {
            get { return m_Id; }
        }

        public int itemNum
        {
            get { return m_ItemNum; }
        }

        public float price
        {
            get { return m_Price; }
        }

        public int freeSpin
        {
            get { return m_FreeSpin; }
        }

        public string itemIcon
        {
            get { return m_ItemIcon; }
        }

        public PurchaseState GetPurchaseState()
        {
            // Case-sensitive: "normal" throws, as does an empty state, and a row with no state
            // column leaves null, which throws too.
            return (PurchaseState)Enum.Parse(typeof(PurchaseState), m_State);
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
                // Each field's column number picks the member through the header map; columns
                // mapped to -1 match no case and are skipped.
                switch (filedIndex[i])
                {
                    case 0:
                    {
                        m_Id = dataR.ReadString();
                        break;
                    }
                    case 1:
                    {
                        // ReadInt and ReadFloat turn an empty field into 0, so a blank itemNum,
                        // price or freeSpin reads as zero.
                        m_ItemNum = dataR.ReadInt();
                        break;
                    }
                    case 2:
                    {
                        m_Price = dataR.ReadFloat();
                        break;
                    }
                    case 3:
                    {
                        m_FreeSpin = dataR.ReadInt();
                        break;
                    }
                    case 4:
                    {
                        m_ItemIcon = dataR.ReadString();
                        break;
                    }
                    case 5:
                    {
                        m_State = dataR.ReadString();
                        break;
                    }
                }
            } while (true);
        }

        /// <summary>
        /// The numbers here must match the cases in ReadRow; a header name not listed, or spelled
        /// otherwise, is ignored.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> fileHeads = new Dictionary<string, int>(6);
            fileHeads.Add("id", 0);
            fileHeads.Add("itemNum", 1);
            fileHeads.Add("price", 2);
            fileHeads.Add("freeSpin", 3);
            fileHeads.Add("itemIcon", 4);
            fileHeads.Add("state", 5);
            return fileHeads;
        }
    }

    public static class TDPurchaseTable
    {
        static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Purchase");
        static Dictionary<string, TDPurchase> m_DataCache = new Dictionary<string, TDPurchase>();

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
            // Clearing first makes a re-parse replace the table instead of merging into it.
            m_DataCache.Clear();
            DataStreamReader reader = new DataStreamReader(fileData);
            int rowCount = reader.GetRowCount();
            // Example: headers "id", "price", "state" give [0, 2, 5], so in each row field 1 is
            // read as price with ReadFloat and field 2 as state.
            int[] fieldHeadIndex = reader.GetFieldIndex(TDPurchase.GetFieldHeadIndex());
            for (int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
            {
                TDPurchase row = new TDPurchase();
                row.ReadRow(reader, fieldHeadIndex);
                // Duplicates are logged and skipped, so the first row with an id stays.
                if (m_DataCache.ContainsKey(row.id))
                {
                    Log.e(string.Format("Invaild,  TDPurchaseTable Id already exists {0}", row.id));
                    continue;
                }
                m_DataCache.Add(row.id, row);
            }
            Log.i("Parse Success TDPurchase");
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public static TDPurchase GetData(string key)
        {
            TDPurchase data;
            if (!m_DataCache.TryGetValue(key, out data))
            {
                Log.w(string.Format("Can't find key {0} in TDPurchase", key));
                return null;
            }
            return data;
        }
    }
}
