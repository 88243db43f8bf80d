/*
 * Shows a buff's effect text for three seconds, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockBuffAnimation : MonoBehaviour
{

    public Text lbContent;
    float timeShow;

    void Start()
    {

    }


    public void ShowAnimation (BuffData buff)
    {
        lbContent.text = WordManager.GetTextHasValue(buff.WordEffect, buff.EffectBase);
        // Update only runs while the object is active, so the countdown pauses while hidden and
        // restarts from 3 on each show.
        timeShow = 3;
        gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update ()
    {
        timeShow -= Time.deltaTime;
        if (timeShow <= 0)
        {
            gameObject.SetActive(false);
        }
	}
}
