/*
 * The kinds of item a shop sells: food and knives.
 */
namespace SydaTia.Game
{
    public enum ShopItemType
    {
        Food,
        Knife,
    }
}
