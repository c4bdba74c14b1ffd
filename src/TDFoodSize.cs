/*
 * Holds one row of the food size upgrade table, keyed by level. Cost and size stay raw strings for
 * the table class to parse, and bigUpdate is a flag. ReadRow routes each value to its field by the
 * ids that GetFieldHeadIndex assigns.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDFoodSize
    {
        private EInt m_Level = (EInt)0;
		private string m_Cost;
		private string m_Size;
		/// <summary>
		/// Stays false on any row where the BigUpdate column is not read.
		/// </summary>
		private bool m_BigUpdate = false;
		
		
		
		/// <summary>
		/// The table loader calls this after ReadRow; nothing is derived here.
		/// </summary>
		public void Reset()
        {
        }
        public int level
        {
            get{ return m_Level;}
        }
        public string cost
        {
            get{ return m_Cost;}
        }
        public string size
        {
            get{ return m_Size;}
        }
        public bool bigUpdate
        {
            get{ return m_BigUpdate;}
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
                        m_Cost = dataR.ReadString();
                        break;
                    case 2:
                        m_Size = dataR.ReadString();
                        break;
                    case 3:
                        m_BigUpdate = dataR.ReadBool();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must match the case labels in ReadRow.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(4);
        _dict.Add("Level", 0);
		_dict.Add("Cost", 1);
		_dict.Add("Size", 2);
		_dict.Add("BigUpdate", 3);
		
            return _dict;
        }
    }
}
