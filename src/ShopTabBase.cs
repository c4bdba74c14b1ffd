/*
 * Base for shop tabs: it holds the serialized item views and a list for their controllers, and its
 * Init does nothing unless a subclass overrides it.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    using System.Collections.Generic;
    
	public class ShopTabBase : MonoBehaviour 
	{
        [SerializeField] protected List<ShopItemView> m_ShopItemViewList = new List<ShopItemView>();
        protected List<ShopItemController> m_ShopItemControllerList = new List<ShopItemController>();

        public virtual void Init()
        {
        }
        
	}
}
