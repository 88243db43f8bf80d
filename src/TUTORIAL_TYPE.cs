/// <summary>
/// Tutorial kind ids; its only member, HELPER_UPGRADE_POS, has value 5.
/// </summary>
public enum TUTORIAL_TYPE
{
    HELPER_UPGRADE_POS = 5,
}
