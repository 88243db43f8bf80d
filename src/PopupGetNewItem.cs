using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an item just received. Closing it raises OnCloseClick first, so the owner can open the
/// next one, then removes it.
/// </summary>
public class PopupGetNewItem : MonoBehaviour
{
    public Text lbTitle;
    public Text lbName;
    public Text lbRank;
    public Image imgIcon;

    public delegate void PopupCloseClick();
    public event PopupCloseClick OnCloseClick;

    public void ShowEquipHero(EquipHeroData equip)
    {
        lbTitle.text = WordManager.GetText(WordManager.GetWordById(5110));
        lbName.text = WordManager.GetText(equip.WordName);
        lbRank.text = WordManager.GetText(equip.WordRank);
        imgIcon.sprite = EquipHeroManager.Instance.GetIcon(equip.IdCsv);
    }

    /// <summary>
    /// A helper piece has no name of its own: the helper it belongs to and its effect are shown,
    /// with "???" for a helper not hired yet, as in EquipCharDetail.
    /// </summary>
    public void ShowEquipChar(EquipCharData data)
    {
        CharacterData chr = CharacterManager.Instance.GetCharacterData(data.TargetId);
        lbTitle.text = WordManager.GetText(WordManager.GetWordById(5110));
        lbName.text = chr.HasUnlock ? WordManager.GetText(chr.WordName) : WordManager.GetText(WordManager.GetWordById(3203));
        lbRank.text = WordManager.GetTextHasValue(WordManager.GetWordById(3202), data.EffectFinal);
        imgIcon.sprite = EquipCharManager.Instance.GetIcon(data.TargetId);
    }

    public void OnClose()
    {
        if (OnCloseClick != null)
        {
            OnCloseClick();
        }
        Destroy(gameObject);
    }
}
