/*
 * Moves a coin sprite along a given list of points while spinning it. After the last point it
 * credits its amount to ResourceManager, plays the gold sound and hides itself.
 */
using UnityEngine;

public class CoinFly : MonoBehaviour
{
    /// <summary>
    /// Degrees turned about z each frame, so the spin speed depends on frame rate.
    /// </summary>
    Vector3 vrotation = new Vector3(0, 0, 10);

    Vector2[] lstPoints;
    int IdRes;
    double m_coin;
    /// <summary>
    /// Distance per second along the path.
    /// </summary>
    float Speed = 3;

    int numberOfPoints;
    bool isStartMove;

    int indexMove;

    public SpriteRenderer render;
    public string LayerTop;
    public string LayerCoin;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// lst must hold at least one point, since Update reads lstPoints[0] right away. isTop chooses
    /// which sorting layer name is drawn on top.
    /// </summary>
    public void Move(Vector2[] lst, int id, double coin, bool isTop)
    {
        render.sprite = ResourceManager.Instance.GetIcon(id);
        m_coin = coin;
        IdRes = id;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        render.sortingLayerName = isTop ? LayerTop : LayerCoin;
        lstPoints = lst;
        numberOfPoints = lstPoints.Length;
        isStartMove = true;
        indexMove = 0;
        gameObject.SetActive(true);

    }
    // Update is called once per frame
    void Update()
    {
        if (isStartMove)
        {

            transform.position = Vector3.MoveTowards(transform.position, lstPoints[indexMove], Time.deltaTime * Speed);
            transform.Rotate(vrotation);

            // MoveTowards returns the target itself once it is within one step, so this check
            // succeeds and moves on to the next point.
            if ((Vector2)transform.position == lstPoints[indexMove])
            {
                indexMove++;

                // The resource is credited only here, at the end of the path.
                if (indexMove >= numberOfPoints)
                {
                    ResourceManager.Instance.UpdateResourceValue(IdRes, m_coin);
                    gameObject.SetActive(false);
                    isStartMove = false;
                    SoundScripts.Instance.PlaySoundGold();

                }

            }

        }
    }

}
