using UnityEngine;

/// <summary>
/// Effect shown on the hero while skill 2 (critical rate up) lasts.
/// </summary>
public class SkillEffectRateUp : MonoBehaviour
{
    public void TurnOf()
    {
        Destroy(gameObject);
    }
}
