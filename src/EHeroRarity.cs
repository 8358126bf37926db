/// <summary>
/// Hero rarity tiers; each premium value is its base value plus 10, so Rare 1 becomes PremiumRare
/// 11.
/// </summary>
public enum EHeroRarity
{
    None                        = -1,
    Normal                      = 0,
    Rare                        = 1,
    Legend                      = 2,
    Epic                        = 3,
    PremiumNormal               = 10,
    PremiumRare                 = 11,
    PremiumLegend               = 12,
    PremiumEpic                 = 13
}
