/*
 * Holds one daily buff row: id, buff type name, integer value and an ad unlock count. It also
 * holds buffEnum, the type name parsed into BuffEnum. ReadRow fills the fields by the column ids
 * from GetFieldHeadIndex. Reset, which the table loader calls afterwards, derives buffEnum.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    public class TDDailyBuffConfig
    {
        private EInt m_BuffID = (EInt)0;
		private string m_BuffType;
		private EInt m_BuffVale = (EInt)0;
		private EInt m_ADUnlockCount = (EInt)0;
		/// <summary>
		/// Keeps the default BuffEnum value until Reset runs.
		/// </summary>
		public BuffEnum buffEnum;
		
		
		
		public void Reset()
        {
            // Throws if buffType names no BuffEnum member, and ArgumentNullException if the row
            // had no BuffType value. Either exception leaves the table's Parse.
            buffEnum = (BuffEnum)System.Enum.Parse(typeof(BuffEnum), buffType);
        }
        public int buffID
        {
            get{ return m_BuffID;}
        }
        public string buffType
        {
            get{ return m_BuffType;}
        }
        public int buffVale
        {
            get{ return m_BuffVale;}
        }
        public int aDUnlockCount
        {
            get{ return m_ADUnlockCount;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_BuffID = dataR.ReadInt();
                        break;
                    case 1:
                        m_BuffType = dataR.ReadString();
                        break;
                    case 2:
                        m_BuffVale = dataR.ReadInt();
                        break;
                    case 3:
                        m_ADUnlockCount = dataR.ReadInt();
                        break;
                }
            }
        }
        /// <summary>
        /// These ids must stay in step with ReadRow's case labels.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(4);
        _dict.Add("BuffID", 0);
		_dict.Add("BuffType", 1);
		_dict.Add("BuffVale", 2);
		_dict.Add("ADUnlockCount", 3);
		
            return _dict;
        }
    }
}
