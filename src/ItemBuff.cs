/*
 * Shows one buff slot: its effect icon, plus a shadow and unlock level while the buff is locked.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemBuff : MonoBehaviour
{

    public Text lbLvUnlock;
    public Image imgIcon;
    public GameObject shadowObj;

    // Use this for initialization
    void Start()
    {

    }


    public void SetBuffData(BuffData buff)
    {

        // GetIcon falls back to the target-0 icon and may return null, which leaves the image with
        // no sprite.
        imgIcon.sprite = EffectManager.Instance.GetIcon(buff.EffectType, buff.EffectId);
        if (buff.IsUnlock)
        {
            shadowObj.SetActive(false);
        }
        else
        {
            shadowObj.SetActive(true);
            lbLvUnlock.text = buff.ConditionLv.ToString();
        }
    }

    /// <summary>
    /// Hides the shadow without changing the level text.
    /// </summary>
    public void SetEnable()
    {
        shadowObj.SetActive(false);

    }

}
