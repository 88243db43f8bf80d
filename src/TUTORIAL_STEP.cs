/// <summary>
/// Tutorial step ids, shown in order: step n waits for step n−1.
/// </summary>
public enum TUTORIAL_STEP
{
    TAP = 1,
    CLICK_LVUP = 2,
}
