using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short text that pops up over a panel when a level-up reaches a buff, e.g. "X2 DPS".
/// </summary>
public class UpBuffAnimation : MonoBehaviour
{
    public Text lbContent;
    float TimeLife = 1.5f;

    public void Show(string text)
    {
        lbContent.text = text;
        StartCoroutine(OnHide());
    }

    IEnumerator OnHide()
    {
        yield return new WaitForSeconds(TimeLife);
        Destroy(gameObject);
    }
}
