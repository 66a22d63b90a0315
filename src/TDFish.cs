/*
 * Holds one row of fish data filled from a DataStreamReader. ReadRow sets the raw string, int and
 * float columns through the header map from GetFieldHeadIndex. Reset then parses the fishValue
 * text into a BigInteger exposed as FishVal, so FishVal is meaningful only after Reset has been
 * called.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDFish
	{
		/// <summary>
		/// Holds the default value until Reset parses fishValue, and keeps it when fishValue is
		/// null or empty.
		/// </summary>
		private BigInteger m_FishVal;
		private string m_FishName;
		private string m_FishDes;
		private string m_FishIcon;
		private string m_FishAnimation;
		private string m_CaughtAnim;
		private string m_FishAnimationShadow;
		private string m_FishShadow;
		private string m_FishPrefab;
		private string m_FishValue;
		private string m_FishHp;
		private string m_BgDarkColor;
		private string m_BgLightColor;
		private EInt m_Id = 0;
		/// <summary>
		/// NeedScale and FishExp are EFloat and are read with ReadFloat. Like EInt, they convert to
		/// and from float in the assignments and getters.
		/// </summary>
		private EFloat m_NeedScale = 0.0f;
		private EInt m_FishType = 0;
		private EFloat m_FishExp = 0.0f;
		private EInt m_FishStar = 0;
		
		public TDFish()
		{
		}
		
		public BigInteger FishVal
		{
			get
			{
				return m_FishVal;
			}
		}
		
		public void Reset()
		{
			ExtractVal();
		}
		
		/// <summary>
		/// Builds the BigInteger from the whole fishValue text with no splitting, unlike the
		/// '#'-separated price fields elsewhere.
		/// </summary>
		private void ExtractVal()
		{
			if (string.IsNullOrEmpty(fishValue)) return;
			m_FishVal = new BigInteger(fishValue);
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public string fishName
		{
			get
			{
				return m_FishName;
			}
		}
		
		public string fishDes
		{
			get
			{
				return m_FishDes;
			}
		}
		
		public string fishIcon
		{
			get
			{
				return m_FishIcon;
			}
		}
		
		public string fishAnimation
		{
			get
			{
				return m_FishAnimation;
			}
		}
		
		public string caughtAnim
		{
			get
			{
				return m_CaughtAnim;
			}
		}
		
		public string fishAnimationShadow
		{
			get
			{
				return m_FishAnimationShadow;
			}
		}
		
		public float needScale
		{
			get
			{
				return m_NeedScale;
			}
		}
		
		public string fishShadow
		{
			get
			{
				return m_FishShadow;
			}
		}
		
		public string fishPrefab
		{
			get
			{
				return m_FishPrefab;
			}
		}
		
		public int fishType
		{
			get
			{
				return m_FishType;
			}
		}
		
		public string fishValue
		{
			get
			{
				return m_FishValue;
			}
		}
		
		public float fishExp
		{
			get
			{
				return m_FishExp;
			}
		}
		
		public string fishHp
		{
			get
			{
				return m_FishHp;
			}
		}
		
		public int fishStar
		{
			get
			{
				return m_FishStar;
			}
		}
		
		public string bgDarkColor
		{
			get
			{
				return m_BgDarkColor;
			}
		}
		
		public string bgLightColor
		{
			get
			{
				return m_BgLightColor;
			}
		}
		
		/// <summary>
		/// Each column index from MoreFieldOnRow goes through filedIndex to field numbers 0 to 16;
		/// the float columns 7 and 12 use ReadFloat, and -1 ends the row.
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
						m_FishName = dataR.ReadString();
						break;
					}
					case 2:
					{
						m_FishDes = dataR.ReadString();
						break;
					}
					case 3:
					{
						m_FishIcon = dataR.ReadString();
						break;
					}
					case 4:
					{
						m_FishAnimation = dataR.ReadString();
						break;
					}
					case 5:
					{
						m_CaughtAnim = dataR.ReadString();
						break;
					}
					case 6:
					{
						m_FishAnimationShadow = dataR.ReadString();
						break;
					}
					case 7:
					{
						m_NeedScale = dataR.ReadFloat();
						break;
					}
					case 8:
					{
						m_FishShadow = dataR.ReadString();
						break;
					}
					case 9:
					{
						m_FishPrefab = dataR.ReadString();
						break;
					}
					case 10:
					{
						m_FishType = dataR.ReadInt();
						break;
					}
					case 11:
					{
						m_FishValue = dataR.ReadString();
						break;
					}
					case 12:
					{
						m_FishExp = dataR.ReadFloat();
						break;
					}
					case 13:
					{
						m_FishHp = dataR.ReadString();
						break;
					}
					case 14:
					{
						m_FishStar = dataR.ReadInt();
						break;
					}
					case 15:
					{
						m_BgDarkColor = dataR.ReadString();
						break;
					}
					case 16:
					{
						m_BgLightColor = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		/// <summary>
		/// These seventeen numbers must match the ReadRow case labels; the keys are header names
		/// looked up in the data.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(17);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("FishName", 1);
			_fileHeads.Add("FishDes", 2);
			_fileHeads.Add("FishIcon", 3);
			_fileHeads.Add("FishAnimation", 4);
			_fileHeads.Add("CaughtAnim", 5);
			_fileHeads.Add("FishAnimationShadow", 6);
			_fileHeads.Add("NeedScale", 7);
			_fileHeads.Add("FishShadow", 8);
			_fileHeads.Add("FishPrefab", 9);
			_fileHeads.Add("FishType", 10);
			_fileHeads.Add("FishValue", 11);
			_fileHeads.Add("FishExp", 12);
			_fileHeads.Add("FishHp", 13);
			_fileHeads.Add("FishStar", 14);
			_fileHeads.Add("BgDarkColor", 15);
			_fileHeads.Add("BgLightColor", 16);
			return _fileHeads;
		}
	}
}
