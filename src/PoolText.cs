using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pool of floating labels. The label prefab is a Text with an EffectTimeLife (IsDestroy off),
/// which hides it after its TimeLife; a hidden label is used again.
/// </summary>
public abstract class PoolText : MonoBehaviour
{
    public Text m_Text;
    float SpeedUp = 1f;

    List<Text> lstText = new List<Text>();

    public void ShowTextDmg(string text, Vector3 position)
    {
        for (int i = 0; i < lstText.Count; i++)
        {
            Text lb = lstText[i];
            if (!lb.gameObject.activeSelf)
            {
                lb.text = text;
                lb.transform.position = position;
                // Enabling restarts the EffectTimeLife timer.
                lb.gameObject.SetActive(true);
                return;
            }
        }
        Text newLb = Instantiate(m_Text);
        newLb.transform.SetParent(transform, false);
        newLb.text = text;
        newLb.transform.position = position;
        newLb.gameObject.SetActive(true);
        lstText.Add(newLb);
    }

    // Shown labels drift upward until they are hidden.
    protected void Update()
    {
        for (int i = 0; i < lstText.Count; i++)
        {
            if (lstText[i].gameObject.activeSelf)
            {
                lstText[i].transform.position += Vector3.up * SpeedUp * Time.deltaTime;
            }
        }
    }
}
