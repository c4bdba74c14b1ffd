namespace SydaTia.Game
{
    /// <summary>
    /// The daily buffs of the DailyBuffConfig table, plus None for a button no buff touches.
    /// </summary>
    public enum BuffEnum
    {
        None,
        KnifeSpeedBuff,
        CostDiscountBuff,
        KnifeCriticBuff,
    }
}
