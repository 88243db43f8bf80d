using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial steps in order: a step is shown once, only after the one before it is done, and a
/// finished step is kept under Common.KeyTutorial + id. Step texts are words 5000 + id.
/// </summary>
public class TutorialManager : MonoBehaviour, IListener
{
    public GameObject TutorialObj;
    public Text lbContent;
    public GameObject Pointer;

    /// <summary>
    /// Step on screen, 0 when none.
    /// </summary>
    public int TutorialId { get; private set; }

    Dictionary<int, GameObject> lstTarget = new Dictionary<int, GameObject>();

    public static TutorialManager Instance { get { return instance; } set { } }
    static TutorialManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            TutorialObj.SetActive(false);
            Pointer.SetActive(false);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
        // On a new game the first step (tap the monster) shows at once.
        ShowTutorial((int)TUTORIAL_STEP.TAP);
    }

    bool IsComplete(int id)
    {
        return PlayerPrefs.HasKey(Common.KeyTutorial + id);
    }

    public void ShowTutorial(int id)
    {
        if (TutorialId != 0 || IsComplete(id))
        {
            return;
        }
        if (id != 1 && !IsComplete(id - 1))
        {
            return;
        }
        TutorialId = id;
        lbContent.text = WordManager.GetText(WordManager.GetWordById(5000 + id));
        TutorialObj.SetActive(true);
        SetPointer();
    }

    /// <summary>
    /// Remembers what the step points at; the pointer moves there now if the step is on screen.
    /// </summary>
    public void AddStep(int id, GameObject target)
    {
        lstTarget[id] = target;
        if (TutorialId == id)
        {
            SetPointer();
        }
    }

    public void NextStep()
    {
        if (TutorialId != 0)
        {
            CompleteTutorial(TutorialId);
        }
    }

    public void CompleteTutorial(int id)
    {
        PlayerPrefs.SetInt(Common.KeyTutorial + id, 1);
        TutorialObj.SetActive(false);
        Pointer.SetActive(false);
        TutorialId = 0;
        EventManager.Instance.PostNotification(EVENT_TYPE.FINISH_TUTORIAL, this, id);
    }

    /// <summary>
    /// A step with no target, such as the tap step, shows its text without the pointer.
    /// </summary>
    void SetPointer()
    {
        GameObject target;
        if (lstTarget.TryGetValue(TutorialId, out target) && target != null)
        {
            Pointer.transform.position = target.transform.position;
            Pointer.SetActive(true);
        }
        else
        {
            Pointer.SetActive(false);
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        if (Event_Type == EVENT_TYPE.UPDATE_WORD && TutorialId != 0)
        {
            lbContent.text = WordManager.GetText(WordManager.GetWordById(5000 + TutorialId));
        }
    }
}
