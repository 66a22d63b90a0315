/*
 * Loads the Crew table into TDCrew objects and derives parsed values from their text columns.
 * After ReadRow fills the raw fields, Reset splits priceParam, skillId, skillBaseVal and
 * skillAddVal on '#'. It also reads unlockMap and unlockExp from unlock_map. IsUnlock then
 * compares unlockMap with the current level in the shared GameData. TDCrewTable keeps the rows in
 * a static id dictionary and an ordered list that each Parse rebuilds.
 */
namespace SydaTia.Game
{
	using System;
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDCrew
	{
		/// <summary>
		/// The four derived collections stay null when their source column is null or empty,
		/// because each Extract method returns early.
		/// </summary>
		private BigInteger[] m_PriceFloats;
		private List<int> m_SkillList;
		private List<string> m_SkillBaseList;
		private List<string> m_SkillAddList;
		/// <summary>
		/// unlockMap and unlockExp are plain ints set only in Reset from unlock_map; both stay 0
		/// until then.
		/// </summary>
		private int unlockMap;
		private int unlockExp;
		private string m_Name;
		private string m_Unlock_map;
		private string m_SkillId;
		private string m_SkillBaseVal;
		private string m_SkillAddVal;
		private string m_PriceParam;
		private string m_Des1;
		private string m_CrewIcon;
		private string m_CrewIcon_big;
		private string m_CrewIcon_shadow;
		private string m_Animation;
		private EInt m_Id = 0;
		private EInt m_Formulald = 0;
		private EInt m_LvlLimit = 0;
		
		public TDCrew()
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
		/// Parse calls this once per row after ReadRow, so every source string is already set. The
		/// four Extract calls are independent of each other; the unlock step depends only on
		/// unlock_map.
		/// </summary>
		public void Reset()
		{
			ExtractPrice();
			ExtractSkill();
			ExtractSkillBase();
			ExtractSkillAdd();
			// Unlike the Extract methods, this step has no empty check. It expects the list built
			// from unlock_map to hold at least two entries: the first becomes unlockMap and the
			// second unlockExp.
			List<int> unlockArr = Helper.String2ListInt(unlock_map, "#");
			unlockMap = unlockArr[0];
			unlockExp = unlockArr[1];
		}
		
		/// <summary>
		/// Splits priceParam on '#' and builds one BigInteger per piece. For example, "5#20#80"
		/// gives three entries in that order.
		/// </summary>
		private void ExtractPrice()
		{
			if (string.IsNullOrEmpty(priceParam)) return;
			string[] values = priceParam.Split('#');
			m_PriceFloats = new BigInteger[values.Length];
			for (int i = 0; i < values.Length; i++) { m_PriceFloats[i] = new BigInteger(values[i]); }
		}
		
		/// <summary>
		/// Helper.String2ListInt receives the whole skillId text with "#" as separator; the two
		/// string lists below use String2ListString the same way.
		/// </summary>
		private void ExtractSkill()
		{
			if (string.IsNullOrEmpty(skillId)) return;
			m_SkillList = Helper.String2ListInt(skillId, "#");
		}
		
		private void ExtractSkillBase()
		{
			if (string.IsNullOrEmpty(skillBaseVal)) return;
			m_SkillBaseList = Helper.String2ListString(skillBaseVal, "#");
		}
		
		private void ExtractSkillAdd()
		{
			if (string.IsNullOrEmpty(skillAddVal)) return;
			m_SkillAddList = Helper.String2ListString(skillAddVal, "#");
		}
		
		/// <summary>
		/// Unlocked when the shared GameData nowLevel is at least unlockMap, so equality counts.
		/// For example, nowLevel 4 with unlockMap 4 returns true, and with unlockMap 5 returns
		/// false.
		/// </summary>
		public bool IsUnlock()
		{
			if (DataClassHandler<GameData>.data.nowLevel >=unlockMap)
			{
				return true;
			}
			return false;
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
		
		public string unlock_map
		{
			get
			{
				return m_Unlock_map;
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
		
		public string des1
		{
			get
			{
				return m_Des1;
			}
		}
		
		public string crewIcon
		{
			get
			{
				return m_CrewIcon;
			}
		}
		
		public string crewIcon_big
		{
			get
			{
				return m_CrewIcon_big;
			}
		}
		
		public string crewIcon_shadow
		{
			get
			{
				return m_CrewIcon_shadow;
			}
		}
		
		public string animation
		{
			get
			{
				return m_Animation;
			}
		}
		
		/// <summary>
		/// Routes each column index through filedIndex to field numbers 0 to 13, stopping when
		/// MoreFieldOnRow returns -1; numbers without a case are ignored.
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
						m_Unlock_map = dataR.ReadString();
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
					case 9:
					{
						m_Des1 = dataR.ReadString();
						break;
					}
					case 10:
					{
						m_CrewIcon = dataR.ReadString();
						break;
					}
					case 11:
					{
						m_CrewIcon_big = dataR.ReadString();
						break;
					}
					case 12:
					{
						m_CrewIcon_shadow = dataR.ReadString();
						break;
					}
					case 13:
					{
						m_Animation = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// Must stay in step with the case labels in ReadRow, since both sides share these fourteen
		/// numbers.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(14);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Name", 1);
			_fileHeads.Add("Unlock_map", 2);
			_fileHeads.Add("SkillId", 3);
			_fileHeads.Add("SkillBaseVal", 4);
			_fileHeads.Add("SkillAddVal", 5);
			_fileHeads.Add("Formulald", 6);
			_fileHeads.Add("PriceParam", 7);
			_fileHeads.Add("LvlLimit", 8);
			_fileHeads.Add("Des1", 9);
			_fileHeads.Add("CrewIcon", 10);
			_fileHeads.Add("CrewIcon_big", 11);
			_fileHeads.Add("CrewIcon_shadow", 12);
			_fileHeads.Add("Animation", 13);
			return _fileHeads;
		}
	}
	
	public static class TDCrewTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Crew");
		
		private static void CompleteRowAdd(TDCrew tdData)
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
		/// Both collections are cleared on the same instances, so a held dataList reference sees
		/// the refilled rows.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDCrew.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDCrew memberInstance = new TDCrew();
				memberInstance.ReadRow(reader, fieldHeadIndex);
                // The row is stored before Reset derives its lists and unlock values, which is
                // fine because the stored item is the same object.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDCrew"));
		}
		
		private static void OnAddRow(TDCrew memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCrewTable Id already exists {0}", key));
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
		
		public static List<TDCrew> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Returns null, with a warning, for ids not present after the last Parse.
		/// </summary>
		public static TDCrew GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDCrew", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDCrew> m_DataCache = new Dictionary<int, TDCrew>();
		static List<TDCrew> m_DataList = new List<TDCrew>();
	}
}
