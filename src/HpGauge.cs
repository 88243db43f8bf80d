using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HP bar of the current monster, with a countdown bar that only a boss shows.
/// </summary>
public class HpGauge : MonoBehaviour
{
    public Image imgHp;
    public Text lbHp;
    public GameObject TimeGauge;
    public Image imgTime;
    public Text lbTime;

    public void InitMob(MobData data)
    {
        TimeGauge.SetActive(data.IsBoss);
        if (data.IsBoss)
        {
            SetTimeGauge(1, Common.ConvetToTime(data.BossTimeFinal));
        }
        SetHp(data.HpFinal, data.HpFinal);
    }

    public void SetHp(double current, double max)
    {
        imgHp.fillAmount = (float)(current / max);
        lbHp.text = Carry.Convert(current);
    }

    public void SetTimeGauge(float fill, string text)
    {
        imgTime.fillAmount = fill;
        lbTime.text = text;
    }
}
