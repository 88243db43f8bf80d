using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain message popup: title, content, and an OK button that runs the action it was given.
/// Both OK and close remove the popup.
/// </summary>
public class Popup : MonoBehaviour
{
    public Text lbTitle;
    public Text lbContent;
    public Text lbOk;
    public GameObject BtOk;

    System.Action okAction;

    /// <summary>
    /// With no action the OK button is hidden and only close remains.
    /// </summary>
    public void Show(string title, string content, System.Action ok)
    {
        lbTitle.text = title;
        lbContent.text = content;
        lbOk.text = WordManager.GetText(WordManager.GetWordById(5103));
        okAction = ok;
        BtOk.SetActive(ok != null);
    }

    public void OnOk()
    {
        if (okAction != null)
        {
            okAction();
        }
        Destroy(gameObject);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
