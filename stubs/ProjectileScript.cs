// Plain stand-in for the effects pack's projectile, which is not rebuilt here: it flies straight
// to its target and is removed there.
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    public Vector3 impactNormal;
    float Speed = 10f;

    Vector3 target;
    bool isMove;

    public void Move(Vector3 targetPos)
    {
        target = targetPos;
        isMove = true;
    }

    void Update()
    {
        if (isMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
            if (transform.position == target)
            {
                isMove = false;
                Destroy(gameObject);
            }
        }
    }
}
