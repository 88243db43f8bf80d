using System.Collections.Generic;
using UnityEngine;

public class PoolCoin : MonoBehaviour, IListener
{
    public CoinDrop m_Coin;


    List<CoinDrop> lstCoin;


    public static PoolCoin Instance { get { return instance; } set { } }
    static PoolCoin instance = null;

    void Awake()
    {

        if (instance == null)
        {
            instance = this;

        }


    }
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME, this);
         // Pre-creates five coins; Drop adds more when all of them are in use.
         lstCoin = new List<CoinDrop>();
        for (int i = 0; i < 5; i++)
        {
            CoinDrop o = Instantiate(m_Coin);
            o.gameObject.SetActive(false);
            lstCoin.Add(o);

        }

 }
    /// <summary>
    /// Splits gold, rounded up, among num coins; the last coin takes the remainder, e.g. 17 over 5
    /// gives 3,3,3,3,5.
    /// </summary>
    public void DropCoin(Vector3 pos, int idResource, double gold, int num)
    {
        gold= Common.RoundUp(gold);
        // Caps the count at the amount, so every coin holds at least 1 when gold is at least 1.
        if (gold < num)
        {
            num = (int)gold;
        }
        double sl = gold / num;
        sl = Common.RoundDown(sl);
        // If gold is 0, num also becomes 0, and the division gives NaN, which is not 0; no coins
        // drop since the loop runs zero times.
        if (sl == 0)
        {
            sl = 1;
        }
        for (int i = 0; i < num; i++)
        {
            if (i == num - 1)
            {
                sl = gold - ((num - 1) * sl);
            }

            Drop(pos, idResource, sl);
        }
    }
    /// <summary>
    /// Reuses the first inactive coin, or grows the pool when all are active.
    /// </summary>
    void Drop(Vector3 pos, int idResource, double gold)
    {
        for (int i = 0; i < lstCoin.Count; i++)
        {
            CoinDrop o = lstCoin[i];
            if (!o.gameObject.activeSelf)
            {
                o.transform.position = pos;
                o.Show(idResource, gold);
                return;
            }
        }
        CoinDrop ss = Instantiate(m_Coin);
        ss.gameObject.SetActive(false);
        lstCoin.Add(ss);
        ss.transform.position = pos;
        ss.Show(idResource, gold);

    }

    public void TouchToCoin(Vector2 pos)
    {
        // A zero-length cast hits every collider under the tap point, so overlapping coins are all
        // collected.
        RaycastHit2D[] hit = Physics2D.RaycastAll(pos, Vector2.zero);

        foreach (var item in hit)
        {
            if (item.collider != null)
            {
                if (item.collider.tag == "Coin")
                {
                    item.collider.GetComponent<CoinDrop>().MoveCoin();
                }
            }
        }

    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        // On reset, hides every pooled coin without crediting any amount.
        if (Event_Type == EVENT_TYPE.RESET_GAME)
        {
            for (int i = 0; i < lstCoin.Count; i++)
            {
                lstCoin[i].gameObject.SetActive(false);
            }

        }
    }
}
