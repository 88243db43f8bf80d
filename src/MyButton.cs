using UnityEngine;

/// <summary>
/// Button look: a cover shown while disabled and a highlight for special purchases. Callers read
/// m_IsEnable before acting on a press.
/// </summary>
public class MyButton : MonoBehaviour
{
    public bool m_IsEnable;
    public GameObject objDisable;
    public GameObject objHighlight;

    public void SetEnable(bool enable)
    {
        SetEnable(enable, false);
    }

    public void SetEnable(bool enable, bool highlight)
    {
        m_IsEnable = enable;
        objDisable.SetActive(!enable);
        objHighlight.SetActive(highlight);
    }
}
