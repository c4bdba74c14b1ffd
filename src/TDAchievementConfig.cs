/*
 * Holds one achievement row as read-only properties, filled column by column from a
 * DataStreamReader. GetFieldHeadIndex gives the map from header name to id that the reader turns
 * into a per-column id array. ReadRow uses that array to route each value on the row into its
 * field. Every value except the two integers stays a raw string for the table class to parse.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDAchievementConfig
    {
        private EInt m_Id = (EInt)0;
		private string m_AchievementType;
		private string m_AchievementContent;
		private string m_AchievementValue;
		/// <summary>
		/// Expected as two comma-separated numbers such as "10,20", which the table class splits
		/// into the ends of a random range.
		/// </summary>
		private string m_CompleteRate;
		private EInt m_Level = (EInt)0;
		
		
		
		/// <summary>
		/// The table loader calls this after ReadRow; this row type has nothing to derive.
		/// </summary>
		public void Reset()
        {
        }
        public int id
        {
            get{ return m_Id;}
        }
        public string achievementType
        {
            get{ return m_AchievementType;}
        }
        public string achievementContent
        {
            get{ return m_AchievementContent;}
        }
        public string achievementValue
        {
            get{ return m_AchievementValue;}
        }
        public string completeRate
        {
            get{ return m_CompleteRate;}
        }
        public int level
        {
            get{ return m_Level;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // The loop ends when MoreFieldOnRow returns -1; any other result indexes filedIndex to
            // get the id that selects the field.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_AchievementType = dataR.ReadString();
                        break;
                    case 2:
                        m_AchievementContent = dataR.ReadString();
                        break;
                    case 3:
                        m_AchievementValue = dataR.ReadString();
                        break;
                    case 4:
                        m_CompleteRate = dataR.ReadString();
                        break;
                    case 5:
                        m_Level = dataR.ReadInt();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must match the case labels in ReadRow, so a new column needs an entry here and
        /// a case there.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(6);
        _dict.Add("Id", 0);
		_dict.Add("AchievementType", 1);
		_dict.Add("AchievementContent", 2);
		_dict.Add("AchievementValue", 3);
		_dict.Add("CompleteRate", 4);
		_dict.Add("Level", 5);
		
            return _dict;
        }
    }
}
