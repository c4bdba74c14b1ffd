/*
 * One prestige row read from the table by ReadRow: the level as key, an integer coin factor and a
 * cost kept as text. GetFieldHeadIndex gives the column names the codes 0..2, and ReadRow's switch
 * reads each column by its code, so the two must change together.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    /// <summary>
    /// One prestige level: its coin factor and the coins it costs to reach.
    /// </summary>
    public class TDPrestigeConfig
    {
        private EInt m_Level = (EInt)0;
		private EInt m_Factor = (EInt)0;
		/// <summary>
		/// Kept as text and parsed to a double, with invariant culture, by
		/// TDPrestigeConfigTable.GetUpgradeCost.
		/// </summary>
		private string m_Cost;
		
		
		
		public void Reset()
        {
        }
        public int level
        {
            get{ return m_Level;}
        }
        public int factor
        {
            get{ return m_Factor;}
        }
        public string cost
        {
            get{ return m_Cost;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Factor = dataR.ReadInt();
                        break;
                    case 2:
                        m_Cost = dataR.ReadString();
                        break;
                }
            }
        }
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(3);
        _dict.Add("Level", 0);
		_dict.Add("Factor", 1);
		_dict.Add("Cost", 2);
		
            return _dict;
        }
    }
}
