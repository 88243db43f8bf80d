using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of flying coins that carry an amount of a resource to its counter on screen; each coin
/// credits its part when it lands.
/// </summary>
public class PoolCoinFly : MonoBehaviour
{
    public CoinFly m_Coin;

    List<CoinFly> lstCoin = new List<CoinFly>();

    public static PoolCoinFly Instance { get { return instance; } set { } }
    static PoolCoinFly instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Splits value over num coins, rounded down to whole units; the last coin takes the rest, so
    /// the parts add up to value, e.g. 17 over 5 gives 3,3,3,3,5. Fewer coins fly when value is
    /// smaller than num.
    /// </summary>
    public void MoveDirect(Vector3 from, int resourceId, double value, int num, bool isTop)
    {
        if (value < num)
        {
            num = Common.Max(1, (int)value);
        }
        double part = Common.RoundDown(value / num);
        Vector2 target = GetTarget(resourceId);
        for (int i = 0; i < num; i++)
        {
            double coin = i == num - 1 ? value - (num - 1) * part : part;
            CoinFly o = GetCoin();
            o.transform.position = from;
            o.Move(MyBezier.GetPath(from, target), resourceId, coin, isTop);
        }
    }

    /// <summary>
    /// Position of the counter showing this resource; the pool's own position when none is on
    /// screen.
    /// </summary>
    Vector2 GetTarget(int resourceId)
    {
        ItemResource[] counters = FindObjectsOfType<ItemResource>();
        for (int i = 0; i < counters.Length; i++)
        {
            if (counters[i].Id == resourceId)
            {
                return counters[i].transform.position;
            }
        }
        return transform.position;
    }

    /// <summary>
    /// Reuses the first coin that has landed, or adds a new one to the pool.
    /// </summary>
    CoinFly GetCoin()
    {
        for (int i = 0; i < lstCoin.Count; i++)
        {
            if (!lstCoin[i].gameObject.activeSelf)
            {
                return lstCoin[i];
            }
        }
        CoinFly o = Instantiate(m_Coin);
        // Kept under the pool so the coins live as long as it does.
        o.transform.SetParent(transform);
        lstCoin.Add(o);
        return o;
    }
}
