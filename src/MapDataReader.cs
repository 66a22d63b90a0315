/*
 * TDMap holds one row of the Map table, and TDMapTable loads and serves all of them. Parse maps
 * the file's columns to field numbers through GetFieldHeadIndex. For each row it fills a TDMap
 * with ReadRow, files it by id with OnAddRow, and only then calls Reset, which splits the fish and
 * boss id lists. Lookups go through the id cache, while dataList keeps rows in file order.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One row of the Map table: a map's name and icon, its unlock cost (coins, as text), the
	/// fish scale, its ordinary fish and bosses ("|"-separated fish ids in FishList and BossList)
	/// and its water colour ("#RRGGBB").
	/// </summary>
	public class TDMap
	{
		/// <summary>
		/// This is null until Reset runs, which Parse does after ReadRow.
		/// </summary>
		private List<int> m_FishIds;
		private List<int> m_BossIds;
		private string m_MapName;
		private string m_MapIcon;
		private string m_Unlock;
		private string m_FishList;
		private string m_BossList;
		private string m_WaterColor;
		private EInt m_Id = 0;
		private EFloat m_FishSizeRate = 0.0f;
		
		public TDMap()
		{
		}
		
		public List<int> fishIds
		{
			get
			{
				return m_FishIds;
			}
		}
		
		public List<int> bossIds
		{
			get
			{
				return m_BossIds;
			}
		}
		
		public void Reset()
		{
			m_FishIds = Helper.String2ListInt(m_FishList, "|");
			m_BossIds = Helper.String2ListInt(m_BossList, "|");
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public string mapName
		{
			get
			{
				return m_MapName;
			}
		}
		
		public string mapIcon
		{
			get
			{
				return m_MapIcon;
			}
		}
		
		public string unlock
		{
			get
			{
				return m_Unlock;
			}
		}
		
		public float fishSizeRate
		{
			get
			{
				return m_FishSizeRate;
			}
		}
		
		public string waterColor
		{
			get
			{
				return m_WaterColor;
			}
		}
		
		/// <summary>
		/// filedIndex maps the row's column position to a field number from GetFieldHeadIndex, so
		/// column order in the file does not matter. The loop stops when MoreFieldOnRow returns -1.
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
						m_MapName = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_MapIcon = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_Unlock = dataR.ReadString();
						break;
					}
					case 4:
					{
						m_FishSizeRate = dataR.ReadFloat();
						break;
					}
					case 5:
					{
						m_FishList = dataR.ReadString();
						break;
					}
					case 6:
					{
						m_BossList = dataR.ReadString();
						break;
					}
					case 7:
					{
						m_WaterColor = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// This builds a new dictionary on each call. Its numbers are the cases ReadRow switches
		/// on.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(8);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("MapName", 1);
			_fileHeads.Add("MapIcon", 2);
			_fileHeads.Add("Unlock", 3);
			_fileHeads.Add("FishSizeRate", 4);
			_fileHeads.Add("FishList", 5);
			_fileHeads.Add("BossList", 6);
			_fileHeads.Add("WaterColor", 7);
			return _fileHeads;
		}
	}
	
	public static class TDMapTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Map");
		
		private static void CompleteRowAdd(TDMap tdData)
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
			// Both collections are cleared first, so a second Parse replaces the table instead of
			// adding to it.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDMap.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDMap memberInstance = new TDMap();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDMap"));
		}
		
		/// <summary>
		/// A repeated id is logged, and that row is left out of both the cache and the list; the
		/// first row with the id stays.
		/// </summary>
		private static void OnAddRow(TDMap memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDMapTable Id already exists {0}", key));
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
		
		public static List<TDMap> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// A missing key logs a warning and gives null.
		/// </summary>
		public static TDMap GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDMap", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		/// <summary>
		/// The unlock cost of the map with id i + 1, the next one for a player on map i.
		/// </summary>
		public static BigInteger GetCostByIndex(int i)
		{
			// GetData(i + 1) is null when no map has that id, and reading unlock from it then
			// throws. For i = 2, map 3's Unlock text becomes the cost.
			return new BigInteger(GetData(i + 1).unlock);
		}
		
		static Dictionary<int, TDMap> m_DataCache = new Dictionary<int, TDMap>();
		static List<TDMap> m_DataList = new List<TDMap>();
	}
}
