/*
 * Loads the Carrier table from a byte buffer into TDCarrier objects and holds them in static
 * shared state: a dictionary keyed by id and a list in row order. TDCarrierTable.Parse uses
 * TDCarrier.GetFieldHeadIndex to map header names, then for each row calls ReadRow, OnAddRow,
 * Reset and CompleteRowAdd in that order. Every Parse or Reload empties and refills the same two
 * collections, which GetData, count and dataList read.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDCarrier
	{
		private string m_Unlock;
		private string m_UnlockSkill;
		private string m_CarrierRes;
		private string m_CarrierPos;
		private EInt m_Id = 0;
		private EInt m_Level = 0;
		
		public TDCarrier()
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
		
		public int level
		{
			get
			{
				return m_Level;
			}
		}
		
		public string unlock
		{
			get
			{
				return m_Unlock;
			}
		}
		
		public string unlockSkill
		{
			get
			{
				return m_UnlockSkill;
			}
		}
		
		public string carrierRes
		{
			get
			{
				return m_CarrierRes;
			}
		}
		
		public string carrierPos
		{
			get
			{
				return m_CarrierPos;
			}
		}
		
		/// <summary>
		/// Reads one row. MoreFieldOnRow gives the next column index, or -1 at the end of the row,
		/// and filedIndex turns that column into a field number, so column order in the data does
		/// not matter. Numbers outside 0 to 5 set nothing.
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
						m_Level = dataR.ReadInt();
						break;
					}
					case 2:
					{
						m_Unlock = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_UnlockSkill = dataR.ReadString();
						break;
					}
					case 4:
					{
						m_CarrierRes = dataR.ReadString();
						break;
					}
					case 5:
					{
						m_CarrierPos = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// These field numbers must match the case labels in ReadRow; the keys are the header names
		/// looked up in the data.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(6);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Level", 1);
			_fileHeads.Add("Unlock", 2);
			_fileHeads.Add("UnlockSkill", 3);
			_fileHeads.Add("CarrierRes", 4);
			_fileHeads.Add("CarrierPos", 5);
			return _fileHeads;
		}
	}
	
	public static class TDCarrierTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Carrier");
		
		private static void CompleteRowAdd(TDCarrier tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDCarrier.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDCarrier memberInstance = new TDCarrier();
				memberInstance.ReadRow(reader, fieldHeadIndex);
                // The reference is stored before Reset runs, so later setup still reaches the
                // stored object. If an id repeats, the first row stays and the later one is logged
                // and dropped.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDCarrier"));
		}
		
		private static void OnAddRow(TDCarrier memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCarrierTable Id already exists {0}", key));
				return;
			}
			
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDCarrier> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning when the id is absent, as before any Parse.
		/// </summary>
		public static TDCarrier GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDCarrier", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDCarrier> m_DataCache = new Dictionary<int, TDCarrier>();
		static List<TDCarrier> m_DataList = new List<TDCarrier>();
	}
}
