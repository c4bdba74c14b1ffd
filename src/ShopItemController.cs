namespace SydaTia.Game
{
    /// <summary>
    /// Drives one shop item of a shop tab's list.
    /// </summary>
    public class ShopItemController
    {
    }
}
