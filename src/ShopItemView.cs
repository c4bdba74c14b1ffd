using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The view of one shop item in a shop tab's list.
    /// </summary>
    public class ShopItemView : MonoBehaviour
    {
    }
}
