/*
 * Loads the CarrierSkill table into TDCarrierSkill objects kept in a static id dictionary and
 * row-ordered list. Parse fills each object from its row with ReadRow, registers it by id, and
 * then calls Reset, which turns the '#'-separated priceParam text into a BigInteger array. Reading
 * PriceFloats only makes sense after that Reset step, which Parse performs for every row.
 */
namespace SydaTia.Game
{
	using System;
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDCarrierSkill
	{
		/// <summary>
		/// Stays null until Reset runs, and stays null when priceParam is null or empty.
		/// </summary>
		private BigInteger[] m_PriceFloats;
		private string m_SkillName;
		private string m_CarrierSkillIcon;
		private string m_SkillId;
		private string m_SkillBaseVal;
		private string m_SkillAddVal;
		private string m_PriceParam;
		private EInt m_Id = 0;
		private EInt m_Formulald = 0;
		private EInt m_LvlLimit = 0;
		
		public TDCarrierSkill()
		{
		}
		
		public BigInteger[] PriceFloats
		{
			get
			{
				return m_PriceFloats;
			}
		}
		
		public void Reset()
		{
			ExtractPrice();
		}
		
		/// <summary>
		/// Splits priceParam on '#' and builds one BigInteger from each piece, in order. For
		/// example, "100#250" gives a two-element array built from "100" and "250". An empty piece,
		/// as from a trailing '#', is still passed to the BigInteger constructor.
		/// </summary>
		private void ExtractPrice()
		{
			if (string.IsNullOrEmpty(priceParam)) return;
			string[] values = priceParam.Split('#');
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
		
		public string skillName
		{
			get
			{
				return m_SkillName;
			}
		}
		
		public string carrierSkillIcon
		{
			get
			{
				return m_CarrierSkillIcon;
			}
		}
		
		public string skillId
		{
			get
			{
				return m_SkillId;
			}
		}
		
		public string skillBaseVal
		{
			get
			{
				return m_SkillBaseVal;
			}
		}
		
		public string skillAddVal
		{
			get
			{
				return m_SkillAddVal;
			}
		}
		
		public int formulald
		{
			get
			{
				return m_Formulald;
			}
		}
		
		public string priceParam
		{
			get
			{
				return m_PriceParam;
			}
		}
		
		public int lvlLimit
		{
			get
			{
				return m_LvlLimit;
			}
		}
		
		/// <summary>
		/// Columns arrive by index and are routed through filedIndex to field numbers 0 to 8;
		/// unmatched numbers set nothing, and -1 from MoreFieldOnRow ends the row.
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
						m_SkillName = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_CarrierSkillIcon = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_SkillId = dataR.ReadString();
						break;
					}
					case 4:
					{
						m_SkillBaseVal = dataR.ReadString();
						break;
					}
					case 5:
					{
						m_SkillAddVal = dataR.ReadString();
						break;
					}
					case 6:
					{
						m_Formulald = dataR.ReadInt();
						break;
					}
					case 7:
					{
						m_PriceParam = dataR.ReadString();
						break;
					}
					case 8:
					{
						m_LvlLimit = dataR.ReadInt();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// The numbers here pair each header name with a case in ReadRow; adding a column means
		/// adding both.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(9);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("SkillName", 1);
			_fileHeads.Add("CarrierSkillIcon", 2);
			_fileHeads.Add("SkillId", 3);
			_fileHeads.Add("SkillBaseVal", 4);
			_fileHeads.Add("SkillAddVal", 5);
			_fileHeads.Add("Formulald", 6);
			_fileHeads.Add("PriceParam", 7);
			_fileHeads.Add("LvlLimit", 8);
			return _fileHeads;
		}
	}
	
	public static class TDCarrierSkillTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "CarrierSkill");
		
		private static void CompleteRowAdd(TDCarrierSkill tdData)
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
		/// Clears both static collections first, so a reload replaces the whole table rather than
		/// merging into it.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDCarrierSkill.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDCarrierSkill memberInstance = new TDCarrierSkill();
				memberInstance.ReadRow(reader, fieldHeadIndex);
                // Registering before Reset means even a duplicate-id row that is dropped still has
                // its price parsed, though nothing keeps it.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDCarrierSkill"));
		}
		
		private static void OnAddRow(TDCarrierSkill memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCarrierSkillTable Id already exists {0}", key));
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
		
		public static List<TDCarrierSkill> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Missing ids produce a warning and a null result, so callers must check before use.
		/// </summary>
		public static TDCarrierSkill GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDCarrierSkill", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDCarrierSkill> m_DataCache = new Dictionary<int, TDCarrierSkill>();
		static List<TDCarrierSkill> m_DataList = new List<TDCarrierSkill>();
	}
}
