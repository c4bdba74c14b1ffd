/*
 * Holds one activity reward row and derives display data from it once loaded. ReadRow fills the
 * fields by the column ids from GetFieldHeadIndex. Reset, which the table loader calls after
 * ReadRow, then chooses the icon name from the reward type and value. GetItemIconStr returns that
 * cached name and GetCountStr the count text; both depend on whether the reward type is "Diamond".
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDActivityReward
    {
        private EInt m_Id = (EInt)0;
		private EInt m_ActivityId = (EInt)0;
		private string m_ConditonType;
		private EInt m_ConditonValue = (EInt)0;
		private string m_Describe;
		private string m_RewardType;
		private EInt m_RewardIValue = (EInt)0;
		
		
		/// <summary>
		/// Reads rewardType and rewardIValue, so it must run after ReadRow; until it does,
		/// m_IconStr stays null.
		/// </summary>
		public void Reset()
        {
            if (rewardType == "Diamond")
            {
                // Every Diamond reward uses this one icon name, whatever the amount.
                m_IconStr = "effect_active_diamond";
            }
            else
            {
                // For any other type, rewardIValue is treated as a shop item id and its icon name
                // comes from the shop table.
                m_IconStr = TDShopConfigTable.GetIconName(rewardIValue);
            }
        }

		private string m_IconStr;
        public string GetItemIconStr()
        {
            return m_IconStr;
        }

        /// <summary>
        /// A Diamond reward of 50 gives "50"; every other type gives an empty string, so item
        /// rewards show no count.
        /// </summary>
        public string GetCountStr()
        {
            if (rewardType == "Diamond")
            {
                return rewardIValue.ToString();
            }

            return "" ;
        }

        public int id
        {
            get{ return m_Id;}
        }
        public int activityId
        {
            get{ return m_ActivityId;}
        }
        public string conditonType
        {
            get{ return m_ConditonType;}
        }
        public int conditonValue
        {
            get{ return m_ConditonValue;}
        }
        public string describe
        {
            get{ return m_Describe;}
        }
        public string rewardType
        {
            get{ return m_RewardType;}
        }
        public int rewardIValue
        {
            get{ return m_RewardIValue;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // The loop ends when MoreFieldOnRow returns -1; its other results index filedIndex to
            // pick the field.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_ActivityId = dataR.ReadInt();
                        break;
                    case 2:
                        m_ConditonType = dataR.ReadString();
                        break;
                    case 3:
                        m_ConditonValue = dataR.ReadInt();
                        break;
                    case 4:
                        m_Describe = dataR.ReadString();
                        break;
                    case 5:
                        m_RewardType = dataR.ReadString();
                        break;
                    case 6:
                        m_RewardIValue = dataR.ReadInt();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must match ReadRow's case labels.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(7);
        _dict.Add("Id", 0);
		_dict.Add("ActivityId", 1);
		_dict.Add("ConditonType", 2);
		_dict.Add("ConditonValue", 3);
		_dict.Add("Describe", 4);
		_dict.Add("RewardType", 5);
		_dict.Add("RewardIValue", 6);
		
            return _dict;
        }
    }
}
