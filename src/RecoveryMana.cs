/*
 * Offers a rewarded video that refills mana, then runs a cooldown. A click, when no cooldown is
 * running and mana is not full, registers WatchVideoComplete as the video callback and shows the
 * popup; that callback restores mana and starts the countdown. Update lowers the remaining time
 * each frame, shows it and saves it under a key built from IdComplete, so GetCooldownTime can
 * resume it at the next Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoveryMana : MonoBehaviour,IListener
{
    public MyButtonEvent BtWatch;
    public int IdComplete;
    public Text lbTime;
    public float CooldownTime;

    bool isRecovery;
    float RecoveryTime;
    Word WordButton;
    Word WordMessage;
    string KeyTime="Video";
    // Use this for initialization
    void Start()
    {
        WordButton=WordManager.GetWordById(11002);
        WordMessage=WordManager.GetWordById(11006);
        EventManager.Instance.AddListener(EVENT_TYPE.VIDEOADS_COMPLETE,this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD,this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESET_UI,this);
        // For IdComplete 3 the key is "Video3".
        KeyTime=string.Format("Video{0}",IdComplete);
        BtWatch.OnClick+=new MyButtonEvent.MyButtonEventClick(BtWatch_OnClick);
        lbTime.text=WordManager.GetText(WordButton);
        GetCooldownTime();
    }

    void BtWatch_OnClick()
    {
        if (!isRecovery)
        {
            if(ManaManager.Instance.IsFull)
            {
                TopNotifi.Instance.OnShow("Mana is full");
            }
            else
            {
                if (GoogleMobileAdsDemoScript.Instance.IsVideoExist())
                {
                    GoogleMobileAdsDemoScript.Instance.CallBackMana=new ReceiveBonusVideoCallback(WatchVideoComplete);
                    string noti=string.Format(WordManager.GetText(WordMessage));
                    UiManager.Instance.ShowPopupVideoAds(WordManager.GetText(WordButton),noti,IdComplete);
                }
                else
                {
                    TopNotifi.Instance.OnShow("Loss conect internet");
                }
            }
        }
    }
    void GetCooldownTime()
    {
        if(PlayerPrefs.HasKey(KeyTime))
        {
            RecoveryTime=PlayerPrefs.GetFloat (KeyTime);
           
            // The saved remaining time is lowered by the value from TimeManager.GetTimeLeft. The
            // cooldown resumes only while the result stays above zero.
            RecoveryTime-=TimeManager.Instance.GetTimeLeft();
            isRecovery=RecoveryTime>0;
        }
        else
        {
            isRecovery=false;
        }
    }

    void Update()
    {
        if (isRecovery)
        {
            RecoveryTime-=Time.deltaTime;

            lbTime.text=Common.ConvetToHour(RecoveryTime);
            // Written every frame, so the stored time is current whenever the app stops.
            PlayerPrefs.SetFloat(KeyTime,RecoveryTime);
            if (RecoveryTime<=0)
            {
                isRecovery=false;
                // At zero, SetDoubleCoin receives false and the label goes back to the button
                // text.
                StageManager.Instance.SetDoubleCoin(isRecovery);
                lbTime.text=WordManager.GetText(WordButton);
            }
        }
    }

    public void WatchVideoComplete()
    {
        ManaManager.Instance.Recovery();
        isRecovery=true;
        RecoveryTime=CooldownTime;
    }

    #region IListener implementation


    public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.VIDEOADS_COMPLETE:
        break;
            case EVENT_TYPE.UPDATE_WORD:
            if (!isRecovery)
            {
                lbTime.text=WordManager.GetText(WordButton);
            }
        break;
        case EVENT_TYPE.UPDATE_RESET_UI:
            Reset();
            break;
        }   
    }

    #endregion

    void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // On resume, the same TimeManager value is taken off the remaining time, as
            // GetCooldownTime does at start.
            RecoveryTime-=TimeManager.Instance.GetTimeLeft();
        }
    }

    public void Reset()
    {
        // Stores zero as the remaining time; isRecovery and RecoveryTime in memory are left as
        // they are.
        PlayerPrefs.SetFloat(KeyTime,0);
    }


}
