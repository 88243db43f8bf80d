/*
 * Applies one sorting order to the renderers of a layered effect so its pieces share one draw
 * order.
 */
using UnityEngine;

public class EffectAppear : MonoBehaviour
{
    public Renderer part1;
    public Renderer part2;
    public Renderer part3;
    public Renderer part4;

    void Start()
    {
    }

    public void SetLayer(int layer)
    {
        part1.sortingOrder = layer;
        part2.sortingOrder = layer;
        part3.sortingOrder = layer;
    }
}
