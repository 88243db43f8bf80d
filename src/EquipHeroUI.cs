/*
 * Holds the three equipment tabs. In Start each tab loads its data; OnOpen selects the first tab.
 * OnSelectTab passes the index to the tab control and activates only the matching tab.
 */
using UnityEngine;

public class EquipHeroUI : MonoBehaviour
{
    public TabControll m_TabControll;
    public EquipHeroUiTab Tab1;
    public EquipHeroUiTab Tab2;
    public EquipHeroUiTab Tab3;
    // Use this for initialization
    void Start()
    {
        Tab1.LoadData();
        Tab2.LoadData();
        Tab3.LoadData();
    }
    public void OnOpen()
    {
        OnSelectTab(0);
       
    }
    public void OnSelectTab(int id)
    {
        m_TabControll.OnSelectTab(id);
        // An index other than 0, 1 or 2 leaves every tab's active state unchanged.
        switch (id)
        {
            case 0:
                Tab1.gameObject.SetActive(true);
                Tab2.gameObject.SetActive(false);
                Tab3.gameObject.SetActive(false);
                break;
            case 1:
                Tab1.gameObject.SetActive(false);
                Tab2.gameObject.SetActive(true);
                Tab3.gameObject.SetActive(false);
                break;
            case 2:
                Tab1.gameObject.SetActive(false);
                Tab2.gameObject.SetActive(false);
                Tab3.gameObject.SetActive(true);
                break;
        }
    }
}
