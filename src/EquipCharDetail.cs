/*
 * Fills the detail panel for one character equipment entry. If the character is not unlocked, the
 * panel shows a placeholder name, a blank level and effect, and a hidden character icon. If it is
 * unlocked, the panel shows the level, the name, the effect text and both icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipCharDetail : MonoBehaviour
{
    public Text lbLevel;
    public Text lbName;
    public Text lbEffect;
    public Image imgIconChar;
    public Image imgIcon;
    public GameObject IconChar;
    // Use this for initialization
    void Start()
    {

    }
    public void ShowData(EquipCharData data)
    {
        CharacterData chr = CharacterManager.Instance.GetCharacterData(data.TargetId);

        if (!chr.HasUnlock)
        {
            lbLevel.text = string.Empty;
            lbName.text = WordManager.GetText(WordManager.GetWordById(3203));
            lbEffect.text = string.Empty;
            IconChar.SetActive(false);
            // The equipment icon is shown even for a locked character.
            imgIcon.sprite = EquipCharManager.Instance.GetIcon(data.TargetId);
        }
        else
        {
            IconChar.SetActive(true);
            lbLevel.text = string.Format("Lv. {0}", data.Level);
            lbName.text = WordManager.GetText(chr.WordName);
            lbEffect.text = string.Format("Effect {0}: {1}", data.EffectType, data.EffectFinal);
            // The effect label ends up as word 3202 filled in with EffectFinal.
            lbEffect.text = WordManager.GetTextHasValue(WordManager.GetWordById(3202), data.EffectFinal);
            imgIconChar.sprite = CharacterManager.Instance.GetIcon(data.TargetId);
            imgIcon.sprite = EquipCharManager.Instance.GetIcon(data.TargetId);
        }
    }
}
