/// <summary>
/// How many levels one purchase buys; Buy1 is the default of Common.m_Buy.
/// </summary>
public enum TYPE_BUY
{
    Buy1,
    Buy10,
    Buy100,
    BuyMax,
}
