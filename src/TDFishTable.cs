/*
 * Loads the Fish table into TDFish rows, stored by id for GetData and in file order for dataList.
 * Parse clears both first, so a second parse replaces the rows rather than adding to them.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// The Fish table (Config/Fish), one TDFish per row keyed by id.
	/// </summary>
	public static class TDFishTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Fish");
		
		private static void CompleteRowAdd(TDFish tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDFish.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDFish memberInstance = new TDFish();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDFish"));
		}
		
		/// <summary>
		/// A duplicate id is logged and its later row dropped, so count equals the list's length.
		/// </summary>
		private static void OnAddRow(TDFish memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDFishTable Id already exists {0}", key));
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
		/// Hands out the table's own list: a later Parse empties and refills it. A caller's changes
		/// to it alter the rows that dataList shows, but not GetData's cache.
		/// </summary>
		public static List<TDFish> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// A missing id gives a warning and null.
		/// </summary>
		public static TDFish GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDFish", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDFish> m_DataCache = new Dictionary<int, TDFish>();
		static List<TDFish> m_DataList = new List<TDFish>();
	}
}
