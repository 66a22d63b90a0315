/*
 * TDSign is one sign-in day read from the Sign table, TDSignTable loads those days and looks them
 * up by id, and SignReward is one parsed reward of a day. ReadRow fills the raw Reward text. Parse
 * then files the row and calls Reset, which turns that text into SignReward objects. A reward's
 * GetReward hands itself to SignSystem.GrantReward.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	/// <summary>
	/// One day of the week's sign-in: its colours and rewards.
	/// </summary>
	public class TDSign
	{
		/// <summary>
		/// Only ExtractRewards fills this list, so it stays empty until Reset has run.
		/// </summary>
		private List<SignReward> m_Rewards = new List<SignReward>();
		private string m_Bgcolor;
		private string m_Bottomcolor;
		private string m_Reward;
		private EInt m_Id = 0;
		
		public TDSign()
		{
		}
		
		/// <summary>
		/// A new list on each call, so a caller that consumes it leaves the row as it was.
		/// </summary>
		public List<SignReward> Rewards
		{
			get
			{
				// Each call builds a new list from m_Rewards, but the SignReward objects inside
				// are the same ones.
				return new List<SignReward>(m_Rewards);
			}
		}
		
		public void Reset()
		{
			ExtractRewards();
		}
		
		/// <summary>
		/// Reward is "id#num#icon" entries separated by "|": "1#20#icon-gem|6#5000#icon-coin" gives
		/// 20 gems and 5000 coins.
		/// </summary>
		private void ExtractRewards()
		{
			// The list is cleared so that running Reset again rebuilds it rather than doubling it.
			m_Rewards.Clear();
			foreach (string entry in Helper.String2ListString(m_Reward, "|"))
			{
				List<string> parts = Helper.String2ListString(entry, "#");
				// Each entry needs at least three parts, with numeric first and second parts.
				// Otherwise int.Parse or the index throws, and the exception leaves Parse at this
				// row.
				m_Rewards.Add(new SignReward(int.Parse(parts[0]), int.Parse(parts[1]), parts[2]));
			}
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public string bgcolor
		{
			get
			{
				return m_Bgcolor;
			}
		}
		
		public string bottomcolor
		{
			get
			{
				return m_Bottomcolor;
			}
		}
		
		/// <summary>
		/// Columns are matched to fields through filedIndex, and reading ends when MoreFieldOnRow
		/// returns -1.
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
						m_Bgcolor = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_Bottomcolor = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_Reward = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(4);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Bgcolor", 1);
			_fileHeads.Add("Bottomcolor", 2);
			_fileHeads.Add("Reward", 3);
			return _fileHeads;
		}
	}
	
	/// <summary>
	/// One sign-in reward: rewardId 1 is gems and 6 coins (rewardNum of them); any other id n is
	/// equipment box n - 1. rewardIcon is its sprite in "GameSpritesData".
	/// </summary>
	public class SignReward
	{
		private int m_RewardId;
		private int m_RewardNum;
		private string m_RewardIcon;
		
		/// <summary>
		/// The values are stored as given, with no range check.
		/// </summary>
		public SignReward(int rewardId, int rewardNum, string rewardIcon)
		{
			m_RewardId = rewardId;
			m_RewardNum = rewardNum;
			m_RewardIcon = rewardIcon;
		}
		
		public int rewardId
		{
			get
			{
				return m_RewardId;
			}
		}
		
		public int rewardNum
		{
			get
			{
				return m_RewardNum;
			}
		}
		
		public string rewardIcon
		{
			get
			{
				return m_RewardIcon;
			}
		}
		
		/// <summary>
		/// This goes through the shared SignSystem, which is made on first use.
		/// </summary>
		public void GetReward()
		{
			TSingleton<SignSystem>.S.GrantReward(this);
		}
	}
	
	public static class TDSignTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Sign");
		
		private static void CompleteRowAdd(TDSign tdData)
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
			// Both collections are emptied first, so a reload replaces every day.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader reader = new DataStreamReader(fileData);
			int rowCount = reader.GetRowCount();
			int[] fieldHeadIndex = reader.GetFieldIndex(TDSign.GetFieldHeadIndex());
			for(int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
			{
				TDSign memberInstance = new TDSign();
				memberInstance.ReadRow(reader, fieldHeadIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDSign"));
		}
		
		/// <summary>
		/// A duplicate id keeps the first row. The later one is logged and skipped, though Parse
		/// still runs its Reset.
		/// </summary>
		private static void OnAddRow(TDSign memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDSignTable Id already exists {0}", key));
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
		/// An id with no row logs a warning and returns null.
		/// </summary>
		public static TDSign GetData(int key)
		{
			if (!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in TDSign", key));
				return null;
			}
			
			return m_DataCache[key];
		}
		
		static Dictionary<int, TDSign> m_DataCache = new Dictionary<int, TDSign>();
		static List<TDSign> m_DataList = new List<TDSign>();
	}
}
