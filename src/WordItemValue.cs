/*
 * Drives a UI Text label from a localized word template whose "[Num]" tag is swapped for a number.
 * Awake caches the Text, looks up the Word by m_Id, stores the template in the current language
 * and subscribes to UPDATE_WORD. SetText saves the number string, and OnEvent re-fetches the
 * template after a language change and reapplies that saved number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WordItemValue : MonoBehaviour, IListener
{
    private Text LbContent;
    [SerializeField]
    private int m_Id = 0;
    [SerializeField]
    private int m_Class;
    [SerializeField]
    private int m_IdClass;
    private string valueText = string.Empty;
    private string valueNum;
    private string tagNum = "[Num]";
    private string tagNumPercent = "[Num]%";
    Word m_Word;

    private void Awake()
    {
        LbContent = GetComponent<Text>();
        // Runs before the template is read, because GetText needs m_Word.
        GetWord();
        valueText = WordManager.GetText(m_Word);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
    }

    void GetWord()
    {
        // When m_Id is 0 the lookup is skipped and m_Word keeps its default value.
        if (m_Id != 0)
        {
            m_Word = WordManager.GetWordById(m_Id);
        }
    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        if (Event_Type == EVENT_TYPE.UPDATE_WORD)
        {
            valueText = WordManager.GetText(m_Word);
            // If SetText has not run yet, valueNum is null and Replace removes the tag.
            LbContent.text = valueText.Replace(tagNum, valueNum);
        }
    }

    public void SetText(double value)
    {
        SetText(Carry.Convert(value));
    }
    public void SetText(string value)
    {
        valueNum = value;
        LbContent.text = valueText.Replace(tagNum, valueNum);
    }
    public void SetText(string value, bool isOnly)
    {
        // Writes the text as given and leaves valueNum unchanged, so the next UPDATE_WORD event
        // puts back the template with the old number.
        LbContent.text = value;
    }

    public void SetEmpty()
    {
        LbContent.text = string.Empty;
    }
}
