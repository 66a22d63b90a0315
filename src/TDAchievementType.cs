/*
 * Holds one row of id and process text, filled by ReadRow from a DataStreamReader using the header
 * map that GetFieldHeadIndex supplies.
 */
namespace SydaTia.Game
{
	using System.Collections.Generic;
	using Ixberex;
	
	public class TDAchievementType
	{
		private string m_Process;
		private EInt m_Id = 0;
		
		public TDAchievementType()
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
		
		public string process
		{
			get
			{
				return m_Process;
			}
		}
		
		/// <summary>
		/// Reads until MoreFieldOnRow returns -1, setting the id for field 0 and process for field
		/// 1.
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
						m_Process = dataR.ReadString();
						break;
					}
				}
			}while(true);
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _fileHeads = new Dictionary<string, int>(2);
			_fileHeads.Add("Id", 0);
			_fileHeads.Add("Process", 1);
			return _fileHeads;
		}
	}
}
