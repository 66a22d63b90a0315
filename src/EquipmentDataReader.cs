/*
 * Loads the Equipment table. Parse fills one TDEquipment per row through ReadRow and files it by
 * id in both a dictionary and an ordered list. It then calls Reset, which turns the raw
 * "#"-separated text columns into the price array and the three effect lists. EquipData and
 * EquipMgr read dataList for table order and GetData for lookups, and EquipInfo.GetSkillValue
 * combines the effect lists by position. Parsing again clears both collections first.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	using UnityEngine;
	
	/// <summary>
	/// One item of equipment: its texts (language keys), icon, quality, level-up price (formula
	/// and PriceParam) and effects ("#"-separated effect ids with base and per-level values).
	/// </summary>
	public class TDEquipment
	{
		/// <summary>
		/// Indexed by quality minus one. EquipColor clamps the quality first, so any quality value
		/// picks an entry.
		/// </summary>
		private static readonly string[] QUALITY_COLORS = { "#C8C8C8", "#5BD35B", "#4FA3F7", "#B05CF0", "#F7A23B" };
		private BigInteger[] m_PriceFloats;
		private List<int> m_SkillList;
		private List<string> m_SkillBaseList;
		private List<string> m_SkillAddList;
		private string m_EquipName;
		private string m_EquipDes;
		private string m_EquipIcon;
		private string m_PriceParam;
		private string m_SkillId;
		private string m_SkillBaseVal;
		private string m_SkillAddVal;
		private EInt m_Id = 0;
		private EInt m_EquipQua = 0;
		private EInt m_Formulald = 0;
		
		public TDEquipment()
		{
		}
		
		public BigInteger[] PriceFloats
		{
			get
			{
				return m_PriceFloats;
			}
		}
		
		public List<int> SkillList
		{
			get
			{
				return m_SkillList;
			}
		}
		
		public List<string> SkillBaseList
		{
			get
			{
				return m_SkillBaseList;
			}
		}
		
		public List<string> SkillAddList
		{
			get
			{
				return m_SkillAddList;
			}
		}
		
		/// <summary>
		/// The quality's colour: 1 grey, 2 green, 3 blue, 4 purple, 5 orange.
		/// </summary>
		public Color EquipColor
		{
			get
			{
				// Clamping keeps the index in range: a quality of 0 or below gives index 0, and a
				// quality of 7 gives index 4.
				int index = Mathf.Clamp(equipQua, 1, QUALITY_COLORS.Length) - 1;
				return GameExtensions.HexToColor(QUALITY_COLORS[index]);
			}
		}
		
		/// <summary>
		/// Must run after ReadRow has filled every column, because it builds PriceFloats and the
		/// effect lists from the raw strings; until then those stay null.
		/// </summary>
		public void Reset()
		{
			ExtractPrice();
			// The three lists line up by position. With SkillId "3#5", SkillBaseVal "10#20" and
			// SkillAddVal "2#4", effect 5 at level 3 is worth 20 + 3 × 4 = 32 in
			// EquipInfo.GetSkillValue, which parses the kept strings with int.Parse.
			m_SkillList = Helper.String2ListInt(m_SkillId, "#");
			m_SkillBaseList = Helper.String2ListString(m_SkillBaseVal, "#");
			m_SkillAddList = Helper.String2ListString(m_SkillAddVal, "#");
		}
		
		/// <summary>
		/// "#"-separated prices, as in the Crew table; an empty PriceParam leaves PriceFloats null.
		/// </summary>
		private void ExtractPrice()
		{
			if (string.IsNullOrEmpty(m_PriceParam)) return;
			// Each part becomes one BigInteger in the same order, so "3#10" gives two entries.
			string[] values = m_PriceParam.Split('#');
			m_PriceFloats = new BigInteger[values.Length];
			for (int i = 0; i < values.Length; i++) { m_PriceFloats[i] = new BigInteger(values[i]); }
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public string equipName
		{
			get
			{
				return m_EquipName;
			}
		}
		
		public string equipDes
		{
			get
			{
				return m_EquipDes;
			}
		}
		
		public string equipIcon
		{
			get
			{
				return m_EquipIcon;
			}
		}
		
		public int equipQua
		{
			get
			{
				return m_EquipQua;
			}
		}
		
		public int formulald
		{
			get
			{
				return m_Formulald;
			}
		}
		
		/// <summary>
		/// Uses the same scheme as the box table: MoreFieldOnRow yields column positions until -1,
		/// and filedIndex maps each position to a field number from GetFieldHeadIndex.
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
						m_EquipName = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_EquipDes = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_EquipIcon = dataR.ReadString();
						break;
					}
					case 4:
					{
						m_EquipQua = dataR.ReadInt();
						break;
					}
					case 5:
					{
						m_Formulald = dataR.ReadInt();
						break;
					}
					case 6:
					{
						m_PriceParam = dataR.ReadString();
						break;
					}
					case 7:
					{
						m_SkillId = dataR.ReadString();
						break;
					}
					case 8:
					{
						m_SkillBaseVal = dataR.ReadString();
						break;
					}
					case 9:
					{
						m_SkillAddVal = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// These numbers must match the cases in ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(10);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("EquipName", 1);
			_fileHeads.Add("EquipDes", 2);
			_fileHeads.Add("EquipIcon", 3);
			_fileHeads.Add("EquipQua", 4);
			_fileHeads.Add("Formulald", 5);
			_fileHeads.Add("PriceParam", 6);
			_fileHeads.Add("SkillId", 7);
			_fileHeads.Add("SkillBaseVal", 8);
			_fileHeads.Add("SkillAddVal", 9);
			return _fileHeads;
		}
	}
	
	public static class TDEquipmentTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Equipment");
		
		private static void CompleteRowAdd(TDEquipment tdData)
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
			int[] fieldHeadIndex = reader.GetFieldIndex(TDEquipment.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDEquipment memberInstance = new TDEquipment();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				// Reset runs after the row is filed, but the cached object is the same instance,
				// so its parsed lists are in place before any lookup. A duplicate row is still
				// Reset but never stored.
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDEquipment"));
		}
		
		private static void OnAddRow(TDEquipment memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDEquipmentTable Id already exists {0}", key));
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
		/// Returns the rows in file order with duplicates left out. Callers get the live list
		/// itself, so changing it changes the table.
		/// </summary>
		public static List<TDEquipment> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// An unknown key logs a warning and returns null; EquipInfo.GetSkillValue treats that as a
		/// value of 0.
		/// </summary>
		public static TDEquipment GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDEquipment", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDEquipment> m_DataCache = new Dictionary<int, TDEquipment>();
		static List<TDEquipment> m_DataList = new List<TDEquipment>();
	}
}
