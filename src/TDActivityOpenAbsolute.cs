/*
 * Holds one row of the activity schedule: an integer activity id, plus start time, end time and
 * name kept as raw strings with no date parsing here. GetFieldHeadIndex gives the map from header
 * to id that the reader resolves for each column. ReadRow routes each value into its field by that
 * id.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDActivityOpenAbsolute
    {
        private EInt m_ActivityId = (EInt)0;
		private string m_StartTime;
		private string m_EndTime;
		private string m_ActivityName;
		
		
		
		/// <summary>
		/// The table loader calls this after ReadRow; this row type has nothing to derive.
		/// </summary>
		public void Reset()
        {
        }
        public int activityId
        {
            get{ return m_ActivityId;}
        }
        public string startTime
        {
            get{ return m_StartTime;}
        }
        public string endTime
        {
            get{ return m_EndTime;}
        }
        public string activityName
        {
            get{ return m_ActivityName;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // The loop ends when MoreFieldOnRow returns -1; its other results index filedIndex.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_ActivityId = dataR.ReadInt();
                        break;
                    case 1:
                        m_StartTime = dataR.ReadString();
                        break;
                    case 2:
                        m_EndTime = dataR.ReadString();
                        break;
                    case 3:
                        m_ActivityName = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must stay in step with the case labels in ReadRow.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(4);
        _dict.Add("ActivityId", 0);
		_dict.Add("StartTime", 1);
		_dict.Add("EndTime", 2);
		_dict.Add("ActivityName", 3);
		
            return _dict;
        }
    }
}
