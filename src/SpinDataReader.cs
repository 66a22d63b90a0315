/*
 * Reads the Spin table into TDSpin rows and picks a wheel segment by weight. TDSpinTable.Parse
 * maps header names to file columns once through TDSpin.GetFieldHeadIndex. Each new TDSpin then
 * fills itself through ReadRow and is stored both by id and in file order. SumRate and CalcReward
 * walk the file-ordered list, so before Parse has run they give 0 and -1.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One segment of the lucky wheel: its label and colour, the gems it adds to the pot (0 pays
	/// the pot out), its coin bonus rate (above 1 starts a timed bonus) and its weight.
	/// </summary>
	public class TDSpin
	{
		private string m_Name;
		private string m_Color;
		/// <summary>
		/// EInt converts to and from int implicitly. A column that a row lacks leaves its field at
		/// 0, or at null for the strings.
		/// </summary>
		private EInt m_Id = 0;
		private EInt m_Award = 0;
		private EInt m_Effect = 0;
		private EInt m_Rate = 0;
		
		public TDSpin()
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
		
		public string name
		{
			get
			{
				return m_Name;
			}
		}
		
		public string color
		{
			get
			{
				return m_Color;
			}
		}
		
		public int award
		{
			get
			{
				return m_Award;
			}
		}
		
		public int effect
		{
			get
			{
				return m_Effect;
			}
		}
		
		public int rate
		{
			get
			{
				return m_Rate;
			}
		}
		
		/// <summary>
		/// MoreFieldOnRow gives the file column of the next field, or -1 at the end of the row.
		/// filedIndex turns that column into the case number from GetFieldHeadIndex, so the columns
		/// may come in any order.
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
						m_Name = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_Color = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_Award = dataR.ReadInt();
						break;
					}
					case 4:
					{
						m_Effect = dataR.ReadInt();
						break;
					}
					case 5:
					{
						m_Rate = dataR.ReadInt();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// The numbers here must match ReadRow's cases. A new column needs an entry here, a case
		/// there, a field and a getter.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(6);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Name", 1);
			_fileHeads.Add("Color", 2);
			_fileHeads.Add("Award", 3);
			_fileHeads.Add("Effect", 4);
			_fileHeads.Add("Rate", 5);
			return _fileHeads;
		}
	}
	
	public static class TDSpinTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Spin");
		
		private static void CompleteRowAdd(TDSpin tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDSpin.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDSpin memberInstance = new TDSpin();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDSpin"));
		}
		
		/// <summary>
		/// A duplicate id is logged and dropped, so the first row with that id wins and the cache
		/// and the list hold the same rows.
		/// </summary>
		private static void OnAddRow(TDSpin memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDSpinTable Id already exists {0}", key));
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
		
		public static TDSpin GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDSpin", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		public static int SumRate()
		{
			int sum = 0;
			for (int i = 0; i < m_DataList.Count; i++)
			{
				sum += m_DataList[i].rate;
			}
			return sum;
		}
		
		/// <summary>
		/// The zero-based segment whose weight span holds roll (0 &lt;= roll &lt; SumRate): with
		/// rates 40, 20, 30, 10 a roll of 45 gives 1.
		/// </summary>
		public static int CalcReward(int roll)
		{
			// Returns a position in the file-ordered list, not an id. With rates 40, 20, 30, 10 a
			// roll of 99 ends at sum 100, which is index 3. A rate of 0 never raises the sum, so
			// for a roll of 0 or more the loop never stops on that segment.
			int sum = 0;
			for (int i = 0; i < m_DataList.Count; i++)
			{
				sum += m_DataList[i].rate;
				if (roll < sum)
				{
					return i;
				}
			}
			// A roll of SumRate or more falls through to the last segment, even one with rate 0,
			// and an empty table gives -1.
			return m_DataList.Count - 1;
		}
		
		static Dictionary<int, TDSpin> m_DataCache = new Dictionary<int, TDSpin>();
		static List<TDSpin> m_DataList = new List<TDSpin>();
	}
}
