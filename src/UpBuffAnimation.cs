using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short text that pops up over a panel when a level-up reaches a buff, e.g. "X2 DPS"; the
/// prefab's EffectTimeLife removes it.
/// </summary>
public class UpBuffAnimation : MonoBehaviour
{
    public Text lbContent;

    public void Show(string text)
    {
        lbContent.text = text;
    }
}
