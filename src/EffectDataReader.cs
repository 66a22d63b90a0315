/*
 * Loads the Effect table, rows of id and text, into TDEffect objects kept in a static id
 * dictionary and a row-ordered list. Parse rebuilds both on every call or Reload, reading each row
 * through ReadRow before OnAddRow registers it by id.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDEffect
	{
		private string m_Text;
		private EInt m_Id = 0;
		
		public TDEffect()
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
		
		public string text
		{
			get
			{
				return m_Text;
			}
		}
		
		/// <summary>
		/// Column indices from MoreFieldOnRow go through filedIndex; field 0 is the id and field 1
		/// the text, and -1 ends the row.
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
						m_Text = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// Header names "Id" and "Text" map to the two ReadRow cases.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(2);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Text", 1);
			return _fileHeads;
		}
	}
	
	public static class TDEffectTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Effect");
		
		private static void CompleteRowAdd(TDEffect tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDEffect.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDEffect memberInstance = new TDEffect();
				memberInstance.ReadRow(reader, fieldHeadIndex);
                // If ids repeat, the first row is kept and each later one is logged as an error
                // and dropped.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDEffect"));
		}
		
		private static void OnAddRow(TDEffect memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDEffectTable Id already exists {0}", key));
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
		
		public static List<TDEffect> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning if the id was not loaded.
		/// </summary>
		public static TDEffect GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDEffect", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDEffect> m_DataCache = new Dictionary<int, TDEffect>();
		static List<TDEffect> m_DataList = new List<TDEffect>();
	}
}
