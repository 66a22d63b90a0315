/*
 * Loads the EquipBox table into memory. Parse walks every row of the file bytes, fills one
 * TDEquipBox per row through ReadRow, and files it by id; GetData looks rows up afterwards.
 * GetFieldHeadIndex supplies the column names and their field numbers, which the reader turns into
 * the per-column map that ReadRow switches on. Parse clears both collections first, so parsing
 * again replaces the table instead of adding to it.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One equipment box: its price in gems, the pieces inside (boxNum), and for a box found while
	/// fishing the gems it costs at first (unlockDiamond) and the seconds until it opens free.
	/// </summary>
	public class TDEquipBox
	{
		private EInt m_Id = 0;
		private EInt m_Price = 0;
		private EInt m_BoxNum = 0;
		private EInt m_UnlockDiamond = 0;
		private EInt m_UnlockTime = 0;
		
		public TDEquipBox()
		{
		}
		
		public void Reset()
		{
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public int price
		{
			get
			{
				return m_Price;
			}
		}
		
		public int boxNum
		{
			get
			{
				return m_BoxNum;
			}
		}
		
		public int unlockDiamond
		{
			get
			{
				return m_UnlockDiamond;
			}
		}
		
		public int unlockTime
		{
			get
			{
				return m_UnlockTime;
			}
		}
		
		/// <summary>
		/// Reads one row's fields in file order. MoreFieldOnRow gives the next column position, or
		/// -1 at the end of the row, and filedIndex turns that position into a field number from
		/// GetFieldHeadIndex, so the file's columns may come in any order.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int i = 0;
			do
			{
				i = dataR.MoreFieldOnRow();
				if(i == -1)
				{
					break;
				}
				switch(filedIndex[i])
				{
					case 0:
					{
						m_Id = dataR.ReadInt();
						break;
					}
					case 1:
					{
						m_Price = dataR.ReadInt();
						break;
					}
					case 2:
					{
						m_BoxNum = dataR.ReadInt();
						break;
					}
					case 3:
					{
						m_UnlockDiamond = dataR.ReadInt();
						break;
					}
					case 4:
					{
						m_UnlockTime = dataR.ReadInt();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// These numbers must match the cases in ReadRow, so a name and its number change together.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(5);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Price", 1);
			_fileHeads.Add("BoxNum", 2);
			_fileHeads.Add("UnlockDiamond", 3);
			_fileHeads.Add("UnlockTime", 4);
			return _fileHeads;
		}
	}
	
	public static class TDEquipBoxTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "EquipBox");
		
		private static void CompleteRowAdd(TDEquipBox tdData)
		{
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDEquipBox.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDEquipBox memberInstance = new TDEquipBox();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDEquipBox"));
		}
		
		private static void OnAddRow(TDEquipBox memberInstance)
		{
			// A row whose id is already present is logged and dropped, so the first row with that
			// id wins. The dropped row still goes through Reset and CompleteRowAdd in Parse.
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDEquipBoxTable Id already exists {0}", key));
				return;
			}
			
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		/// <summary>
		/// An unknown key logs a warning and returns null instead of throwing. FishMgr.CreateBox
		/// looks up rank + 1 here, which gives ids 1 to 4.
		/// </summary>
		public static TDEquipBox GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDEquipBox", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDEquipBox> m_DataCache = new Dictionary<int, TDEquipBox>();
		static List<TDEquipBox> m_DataList = new List<TDEquipBox>();
	}
}
