/*
 * TDQuest is one parsed row of the Quest table, and TDQuestTable is the static store built from
 * those rows. Parse walks the rows and fills each TDQuest through ReadRow, using the column map
 * from GetFieldHeadIndex. It keys each row by id in m_DataCache and keeps the same instances in
 * file order in m_DataList.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One task: title and description (language keys), the gems it rewards, the EventID it
	/// counts and how many of them complete it. Ids start at 0 (the task shown as #1).
	/// </summary>
	public class TDQuest
	{
		private string m_Title;
		private string m_Desc;
		private EInt m_Id = 0;
		private EInt m_RewardValue = 0;
		private EInt m_EventId = 0;
		private EInt m_Goal = 0;
		
		public TDQuest()
		{
		}
		
		/// <summary>
		/// This table has nothing to derive, but Parse still calls this after each row is filed.
		/// </summary>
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
		
		public string title
		{
			get
			{
				return m_Title;
			}
		}
		
		public string desc
		{
			get
			{
				return m_Desc;
			}
		}
		
		public int rewardValue
		{
			get
			{
				return m_RewardValue;
			}
		}
		
		public int eventId
		{
			get
			{
				return m_EventId;
			}
		}
		
		public int goal
		{
			get
			{
				return m_Goal;
			}
		}
		
		/// <summary>
		/// Fields are read as the column map dictates until MoreFieldOnRow gives -1. A field number
		/// outside 0 to 5 matches no case.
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
						m_Title = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_Desc = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_RewardValue = dataR.ReadInt();
						break;
					}
					case 4:
					{
						m_EventId = dataR.ReadInt();
						break;
					}
					case 5:
					{
						m_Goal = dataR.ReadInt();
						break;
					}
				}
			}while(true);
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(6);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Title", 1);
			_fileHeads.Add("Desc", 2);
			_fileHeads.Add("RewardValue", 3);
			_fileHeads.Add("EventId", 4);
			_fileHeads.Add("Goal", 5);
			return _fileHeads;
		}
	}
	
	public static class TDQuestTable
	{
		/// <summary>
		/// This is built during static initialization, with Parse as its callback and Quest as the
		/// table name.
		/// </summary>
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Quest");
		
		private static void CompleteRowAdd(TDQuest tdData)
		{
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Both collections are emptied before reading, so parsing again replaces every quest.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDQuest.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDQuest memberInstance = new TDQuest();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDQuest"));
		}
		
		/// <summary>
		/// On a repeated id only the first row is kept; the later one is logged and dropped from
		/// both collections.
		/// </summary>
		private static void OnAddRow(TDQuest memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDQuestTable Id already exists {0}", key));
				return;
			}
			
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Rows with repeated ids are not counted, so this can be less than the file's row count.
		/// </summary>
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDQuest> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Id 0 is a real quest here. An unknown id logs a warning and returns null.
		/// </summary>
		public static TDQuest GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDQuest", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDQuest> m_DataCache = new Dictionary<int, TDQuest>();
		static List<TDQuest> m_DataList = new List<TDQuest>();
	}
}
