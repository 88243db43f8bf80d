/// <summary>
/// Matches the EquipType column of mst_EquipHero.
/// </summary>
public enum EQUIPMENT_HERO_TYPE
{
    WEAPON = 1,
    BODY = 2,
    HEAD = 3,
}
