/*
 * Turns touches into hero attacks. Each new touch that does not land on a UI element tagged BtUI
 * shows a tap effect, attacks through the hero, counts the tap and can finish the tap tutorial.
 * Attacks are throttled to one per 0.05 seconds. Tap effects come from a pool that starts with
 * five inactive copies and grows when all are busy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TapManager : MonoBehaviour
{
    public Hero m_Hero;
    string TagUI = "BtUI";
    float interval = .05f;
    public GameObject m_TapEffect;
    float currentInterval = 0f;
  
    List<GameObject> lstTapEffect = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 45;
        for (int a = 0; a < 5; a++)
        {
            GameObject obj = Instantiate(m_TapEffect);

            obj.SetActive(false);
            lstTapEffect.Add(obj);
        }
    }

    // Update is called once per frame
    void Update()
    {
        currentInterval += Time.deltaTime;
        TapOnMobile();
    }

    /// <summary>
    /// Mouse-button counterpart of TapOnMobile, with the same UI check.
    /// </summary>
    void TapWindown()
    {
        if (Input.GetMouseButtonDown(0))
        {
           
            Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            bool isAttack = true;
            List<RaycastResult> results = new List<RaycastResult>();
            PointerEventData pos = new PointerEventData(EventSystem.current);
            pos.position = Input.mousePosition;
            EventSystem.current.RaycastAll(pos, results);
            if (results.Count > 0)
            {
                if (results[0].gameObject.CompareTag(TagUI))
                {
                    isAttack = false;
                }
            }
            if (isAttack)
            {
                ShowTapEffect(touchPos);
            }
        }
    }

    void TapOnMobile()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                bool isAttack = true;
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(t.position);
                List<RaycastResult> results = new List<RaycastResult>();
                PointerEventData pos = new PointerEventData(EventSystem.current);
                pos.position = t.position;
                EventSystem.current.RaycastAll(pos, results);
                if (results.Count > 0)
                {
                    // Only the topmost raycast hit decides, so a tagged button lying under another
                    // UI element still lets the tap through.
                    if (results[0].gameObject.CompareTag(TagUI))
                    {
                        isAttack = false;
                    }
                }
                if (isAttack)
                {
                    ShowTapEffect(touchPos);
                }
            }
        }
    }

    public void ShowTapEffect(Vector2 pos)
    {
        // The timer resets on each accepted tap, so two touches beginning in the same frame yield
        // a single attack.
        if (currentInterval >= interval)
        {
            currentInterval = 0;
            PlayTapEffect(pos);
            m_Hero.Attack();
            StatsManager.Instance.UpdateTap();
            if (TutorialManager.Instance.TutorialId == (int)TUTORIAL_STEP.TAP)
            {
                TutorialManager.Instance.CompleteTutorial((int)TUTORIAL_STEP.TAP);
            }
        }
    }

    public void PlayTapEffect(Vector2 pos)
    {
        // The tap position is also passed to the coin pool.
        PoolCoin.Instance.TouchToCoin(pos);
        for (int a = 0; a < lstTapEffect.Count; a++)
        {
            // The first inactive effect is moved and reactivated; only when all are active is a
            // new one created and kept in the pool.
            if (!lstTapEffect[a].activeInHierarchy)
            {
                lstTapEffect[a].transform.position = pos;
                lstTapEffect[a].SetActive(true);
                return;
            }
        }

        GameObject obj = Instantiate(m_TapEffect);
        obj.transform.position = pos;
        lstTapEffect.Add(obj);
    }
}
