/*
 * Shows one pooled coin that is thrown up by physics when shown and must land before it can be
 * collected. Collecting happens on touch or by itself five seconds after the drop. It then hands
 * the value to the flying-coin pool and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinDrop : MonoBehaviour
{

    public SpriteRenderer renderer;
    public Rigidbody2D rigidbody;
    int m_IdRes;
    double m_coin;
    bool isMove;
    bool isSoundPlay;


    // Use this for initialization
    void Start()
    {
        rigidbody = gameObject.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Int Random.Range excludes its maximum, so the push is -1500..19 sideways and 4000..4999
    /// upward.
    /// </summary>
    public void Show(int idRes, double coin)
    {
        m_IdRes = idRes;
        m_coin = coin;

        renderer.sprite = ResourceManager.Instance.GetIcon(m_IdRes);
        gameObject.SetActive(true);


        rigidbody = gameObject.GetComponent<Rigidbody2D>();
        rigidbody.AddForce(new Vector2(Random.Range(-1500, 20), Random.Range(4000, 5000)));

        // Set true here so MoveCoin does nothing until the first collision clears it.
        isMove = true;


        StartCoroutine(Drop());

        isSoundPlay = true;

    }


    /// <summary>
    /// After five seconds the coin is collected only if it has landed. Hiding the object stops this
    /// coroutine.
    /// </summary>
    IEnumerator Drop()
    {
        yield return new WaitForSeconds(5f);

        MoveCoin();

    }

    /// <summary>
    /// Setting isMove first stops a second call from sending the same coin twice.
    /// </summary>
    public void MoveCoin()
    {
        if (!isMove)
        {
            isMove = true;
            PoolCoinFly.Instance.MoveDirect(transform.position, m_IdRes, m_coin, 1, false);
            PoolTextGold.Instance.ShowTextDmg(Carry.Convert(m_coin), transform.position + new Vector3(0, Random.Range(0f, 0.8f), 0));
            gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// isSoundPlay is true only until the first collision, so only that one plays the sound and
    /// unlocks collecting.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (isSoundPlay)
        {
            isSoundPlay = false;
            SoundScripts.Instance.PlaySoundGold();
            isMove = false;
        }

    }


}
