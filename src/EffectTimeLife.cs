/*
 * Hides or destroys its GameObject TimeLife seconds after each enable, through a coroutine started
 * in OnEnable.
 */
using UnityEngine;
using System.Collections;

public class EffectTimeLife : MonoBehaviour
{
    public float TimeLife;
    public bool IsDestroy;

    void Start()
    {
        
    }

    IEnumerator HideAfterTimeLife()
    {
        yield return new WaitForSeconds(TimeLife);

        if (IsDestroy)
        {
            Destroy(gameObject);
        }
        else
        {
            // Deactivating stops the object's coroutines, and the next enable starts a fresh
            // timer, so a pooled object can be reused.
            gameObject.SetActive(false);
        }

    }

    void OnEnable ()
    {
         StartCoroutine(HideAfterTimeLife());   
    }
}
