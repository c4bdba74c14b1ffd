/*
 * One lucky wheel prize row. ReadRow fills its fields from a table row, and GetRewardValue and
 * GetReward turn it into what the player gets. GetFieldHeadIndex gives the column names codes
 * 0..5, and ReadRow's switch reads each column by its code. Gold scales with the player's current
 * food value level and prestige level at the time it is read; the other contents do not.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;
    using LitJson;
    

    /// <summary>
    /// One prize of the lucky wheel. Weight is its chance in percent.
    /// </summary>
    public class TDLuckyWheel
    {
        private EInt m_Id = (EInt)0;
		private string m_ResName;
		private string m_ItemContent;
		private string m_EffectResName;
		private EInt m_Value = (EInt)0;
		private EInt m_Weight = (EInt)0;
		
		
		
		public void Reset()
        {
        }
		/// <summary>
		/// Gold is Value cuts' worth of coins at the current food value and prestige; the
		/// others are Value itself (diamonds, or levels of knife speed or food value).
		/// </summary>
		public double GetRewardValue
		{
			get
			{
				// A Value of 50 with a cut value of 2 and a prestige factor of 3 gives 300 coins.
				if (itemContent == "Gold")
				{
					PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
					return value * TDFoodValueTable.GetCutValue(playerInfoData.GetFoodValueLevel()) * TDPrestigeConfigTable.GetFactor(playerInfoData.GetPrestigeLevel());
				}
				return value;
			}
		}

		/// <summary>
		/// Grants the prize to the player.
		/// </summary>
		public void GetReward()
		{
			PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			// An item content that matches none of these cases grants nothing.
			switch (itemContent)
			{
				case "Gold":
					// Gold goes through GetRewardValue, so it is worth the coins of the player's
					// levels at the moment of the grant.
					playerInfoData.AddCoinNum(GetRewardValue);
					break;
				case "Diamond":
					playerInfoData.AddDiamondNum(value);
					break;
				case "AutoCutSpeedLv":
					playerInfoData.AddKnifeSpeedLevel(value);
					break;
				case "FoodValueLv":
					playerInfoData.AddFoodValueLevel(value);
					break;
			}
		}

        public int id
        {
            get{ return m_Id;}
        }
        public string resName
        {
            get{ return m_ResName;}
        }
        public string itemContent
        {
            get{ return m_ItemContent;}
        }
        public string effectResName
        {
            get{ return m_EffectResName;}
        }
        public int value
        {
            get{ return m_Value;}
        }
        public int weight
        {
            get{ return m_Weight;}
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // Reads fields until the reader reports no more on this row; filedIndex turns each
            // column position into a field code.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[fieldIndex])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_ResName = dataR.ReadString();
                        break;
                    case 2:
                        m_ItemContent = dataR.ReadString();
                        break;
                    case 3:
                        m_EffectResName = dataR.ReadString();
                        break;
                    case 4:
                        m_Value = dataR.ReadInt();
                        break;
                    case 5:
                        m_Weight = dataR.ReadInt();
                        break;
                }
            }
        }
        /// <summary>
        /// The codes here must match the cases of ReadRow, so a new column needs an entry in both.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> _dict = new Dictionary<string, int>(6);
        _dict.Add("Id", 0);
		_dict.Add("ResName", 1);
		_dict.Add("ItemContent", 2);
		_dict.Add("EffectResName", 3);
		_dict.Add("Value", 4);
		_dict.Add("Weight", 5);
		
            return _dict;
        }
    }
}
