/*
 * Holds one row of a per-level upgrade table: cost and value stay raw strings and bigUpdate is a
 * flag. ReadRow fills the fields by the column ids that GetFieldHeadIndex assigns to the headers
 * "Level", "Cost", "Value" and "BigUpdate".
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDFoodValueA
    {
        private EInt m_Level = (EInt)0;
		private string m_Cost;
		private string m_Value;
		/// <summary>
		/// Stays false on any row where the BigUpdate column is not read.
		/// </summary>
		private bool m_BigUpdate = false;
		
		
		
		/// <summary>
		/// This row type has nothing to derive.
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
        public string value
        {
            get{ return m_Value;}
        }
        public bool bigUpdate
        {
            get{ return m_BigUpdate;}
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
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Cost = dataR.ReadString();
                        break;
                    case 2:
                        m_Value = dataR.ReadString();
                        break;
                    case 3:
                        m_BigUpdate = dataR.ReadBool();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must match ReadRow's case labels, so a new column needs an entry here and a
        /// case there.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(4);
        _dict.Add("Level", 0);
		_dict.Add("Cost", 1);
		_dict.Add("Value", 2);
		_dict.Add("BigUpdate", 3);
		
            return _dict;
        }
    }
}
