/*
 * Pools dropped coins: it splits a reward among several coins, reuses hidden ones before making
 * new ones, collects coins hit by a touch and hides every coin on RESET_GAME. Start makes five
 * coins ahead of time and must run before any drop.
 */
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

        // A later instance does not replace the first and is not destroyed.
        if (instance == null)
        {
            instance = this;

        }


    }
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME, this);
         lstCoin = new List<CoinDrop>();
        for (int i = 0; i < 5; i++)
        {
            CoinDrop coin = Instantiate(m_Coin);
            coin.gameObject.SetActive(false);
            lstCoin.Add(coin);

        }

 }
    /// <summary>
    /// Rounds the total up, caps the count at the total, floors each coin's share and gives the
    /// remainder to the last coin. Example: 10.2 with 3 coins becomes 11, then 3, 3 and 5. A total
    /// of zero gives a count of zero and drops nothing.
    /// </summary>
    public void DropCoin(Vector3 pos, int idResource, double gold, int num)
    {
        gold= Common.RoundUp(gold);
        if (gold < num)
        {
            num = (int)gold;
        }
        double goldPerCoin = gold / num;
        goldPerCoin = Common.RoundDown(goldPerCoin);
        if (goldPerCoin == 0)
        {
            goldPerCoin = 1;
        }
        for (int i = 0; i < num; i++)
        {
            if (i == num - 1)
            {
                goldPerCoin = gold - ((num - 1) * goldPerCoin);
            }

            Drop(pos, idResource, goldPerCoin);
        }
    }
    /// <summary>
    /// Takes the first hidden coin; if all are in use, the list grows by one.
    /// </summary>
    void Drop(Vector3 pos, int idResource, double gold)
    {
        for (int i = 0; i < lstCoin.Count; i++)
        {
            CoinDrop coin = lstCoin[i];
            if (!coin.gameObject.activeSelf)
            {
                coin.transform.position = pos;
                coin.Show(idResource, gold);
                return;
            }
        }
        CoinDrop newCoin = Instantiate(m_Coin);
        newCoin.gameObject.SetActive(false);
        lstCoin.Add(newCoin);
        newCoin.transform.position = pos;
        newCoin.Show(idResource, gold);

    }

    /// <summary>
    /// A zero-direction ray finds colliders under the point. Only those tagged "Coin" are
    /// collected.
    /// </summary>
    public void TouchToCoin(Vector2 pos)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(pos, Vector2.zero);

        foreach (var item in hits)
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
    /// <summary>
    /// Hiding a coin also stops its pending Drop coroutine.
    /// </summary>
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object param = null)
    {
        if (Event_Type == EVENT_TYPE.RESET_GAME)
        {
            for (int i = 0; i < lstCoin.Count; i++)
            {
                lstCoin[i].gameObject.SetActive(false);
            }

        }
    }
}
