using UnityEngine;

/// <summary>
/// Marks the selected tab: the marker at the tab's index is shown, the others hidden.
/// </summary>
public class TabControll : MonoBehaviour
{
    public GameObject[] TabSelected;

    public void OnSelectTab(int id)
    {
        for (int i = 0; i < TabSelected.Length; i++)
        {
            TabSelected[i].SetActive(i == id);
        }
    }
}
