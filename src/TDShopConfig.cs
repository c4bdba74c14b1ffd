/*
 * Holds one record of the shop table and fills it from one tab-separated row. GetFieldHeadIndex
 * maps header names to numbers, the reader turns them into one number per column, and ReadRow
 * switches on each column's number to store that field.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    /// <summary>
    /// One shop item: a food, a knife, a board (Table) or a special-event food (ActivityFood), with its name, icon and prefab.
    /// </summary>
    public class TDShopConfig
    {
        /// <summary>
        /// A column absent from a row leaves id at 0 and the strings null, because ReadRow writes
        /// only the fields whose columns it meets.
        /// </summary>
        private EInt m_Id = (EInt)0;
		private string m_Type;
		private string m_Name;
		private string m_Icon;
		private string m_Prefab;
		
		
		
		public void Reset()
        {
        }
        public int id
        {
            get{ return m_Id;}
        }
        public string type
        {
            get{ return m_Type;}
        }
        public string name
        {
            get{ return m_Name;}
        }
        public string icon
        {
            get{ return m_Icon;}
        }
        public string prefab
        {
            get{ return m_Prefab;}
        }
        /// <summary>
        /// Columns are matched by header name through filedIndex.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // MoreFieldOnRow returns -1 at the row's end and also moves the reader to the next
            // row, so one call reads exactly one row.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // A header missing from GetFieldHeadIndex maps to -1 and matches no case, so a
                // column such as an extra "Price" is skipped.
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        // An empty cell reads as 0.
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Type = dataR.ReadString();
                        break;
                    case 2:
                        m_Name = dataR.ReadString();
                        break;
                    case 3:
                        m_Icon = dataR.ReadString();
                        break;
                    case 4:
                        m_Prefab = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// Numbers must match ReadRow's case labels.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(5);
        _dict.Add("Id", 0);
		_dict.Add("Type", 1);
		_dict.Add("Name", 2);
		_dict.Add("Icon", 3);
		_dict.Add("Prefab", 4);
		
            return _dict;
        }
    }
}
