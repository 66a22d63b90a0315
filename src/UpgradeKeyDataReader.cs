/*
 * Loads the UpgradeKey table into TDUpgradeKey rows for UpgradeHandlerMgr. TDUpgradeKeyTable.Parse
 * maps header names to columns once, lets each new row fill itself through ReadRow, and stores it
 * by id and in file order. UpgradeHandlerMgr.Init reads those rows through dataList and makes one
 * handler per row from its handlerClass. The table has no lookup by id of its own, so Parse must
 * have run before Init for any handler to exist.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One upgrade list: its id is the GamingScrollGroup.ScrollType number (0 Crew, 1 Boat, 2 Item),
	/// with the full class names of its UpgradeHandler and ButtonUpdater.
	/// </summary>
	public class TDUpgradeKey
	{
		/// <summary>
		/// UpgradeHandlerMgr.Init passes this name to Type.GetType, which returns null for a name
		/// it cannot find. Activator.CreateInstance then throws on the null type.
		/// </summary>
		private string m_HandlerClass;
		private string m_ButtonUpdater;
		private EInt m_Id = 0;
		
		public TDUpgradeKey()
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
		
		public string handlerClass
		{
			get
			{
				return m_HandlerClass;
			}
		}
		
		public string buttonUpdater
		{
			get
			{
				return m_ButtonUpdater;
			}
		}
		
		/// <summary>
		/// The file column from MoreFieldOnRow is turned into a case by filedIndex until -1 ends
		/// the row. A column missing from the file leaves its field at 0 or null.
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
						m_HandlerClass = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_ButtonUpdater = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(3);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("HandlerClass", 1);
			_fileHeads.Add("ButtonUpdater", 2);
			return _fileHeads;
		}
	}
	
	public static class TDUpgradeKeyTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "UpgradeKey");
		
		private static void CompleteRowAdd(TDUpgradeKey tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDUpgradeKey.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDUpgradeKey memberInstance = new TDUpgradeKey();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDUpgradeKey"));
		}
		
		/// <summary>
		/// Keeps the first row for each id and logs the rest, so Init never sees two rows that
		/// share an id.
		/// </summary>
		private static void OnAddRow(TDUpgradeKey memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDUpgradeKeyTable Id already exists {0}", key));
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
		
		public static List<TDUpgradeKey> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		static Dictionary<int, TDUpgradeKey> m_DataCache = new Dictionary<int, TDUpgradeKey>();
		static List<TDUpgradeKey> m_DataList = new List<TDUpgradeKey>();
	}
}
