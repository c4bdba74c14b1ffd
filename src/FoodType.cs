namespace SydaTia.Game
{
    /// <summary>
    /// What a cut object is: a food, or a gold box standing in for one.
    /// </summary>
    public enum FoodType
    {
        Food,
        Box,
    }
}
