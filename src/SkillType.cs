namespace SydaTia.Game
{
    /// <summary>
    /// The upgradable skills. The garage kits follow the six other skills, so GarageKitN is N + 5.
    /// </summary>
    public enum SkillType
    {
        CriticRate,
        CriticValue,
        FoodValue,
        KnifeSpeed,
        OfflineTime,
        CutWidth,
        GarageKit1,
        GarageKit2,
        GarageKit3,
        GarageKit4,
        GarageKit5,
        GarageKit6,
        GarageKit7,
        GarageKit8,
    }
}
