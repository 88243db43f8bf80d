/*
 * Checks that the language toggle relabels the screen and is kept after a restart, and that Carry
 * and Common turn numbers and seconds into display text with suffixes, percents and clock formats.
 */
using UnityEngine;
using Xunit;

public class LanguageAndNumberTests : SceneTest
{
    [Fact]
    public void LanguageSwitchesEveryLabelAndIsSaved()
    {
        Word name = CharacterManager.Instance.GetCharacterData(1).WordName;
        Assert.Equal(name.En, Screen("Canvas/Helper1/lbName"));

        // Each press switches between English and Japanese; a second press after the restart goes
        // back to English.
        Press("language");

        Assert.Equal(WordManager.GetWordById(1002).JP, Screen("Canvas/HeroPanel/lbTitle"));
        Assert.Equal(name.JP, Screen("Canvas/Helper1/lbName"));
        Restart();
        Assert.Equal(name.JP, Screen("Canvas/Helper1/lbName"));
        Press("language");
        Assert.Equal(WordManager.GetWordById(1002).En, Screen("Canvas/HeroPanel/lbTitle"));
    }

    [Fact]
    public void NumbersAndTimesReadTheSuffixTable()
    {
        Assert.Equal("1.5K", Carry.Convert(1500));
        Assert.Equal("999", Carry.Convert(999));
        Assert.Equal("2M", Carry.Convert(2e6));
        Assert.Equal("50%", Carry.ConvertToPercent(0.5));
        // Fractional seconds round up here: 59.4 shows as a full minute, 3599.5 as a full hour.
        Assert.Equal("01:00", Common.ConvetToTime(59.4f));
        Assert.Equal("01:00:00", Common.ConvetToHour(3599.5f));
        Assert.Equal(10, Common.GetNumCoin(1, 100, false));
    }

    [Fact]
    public void SuffixBandsAndTheRoundUpToTheNextSuffix()
    {
        Assert.Equal("1T", Carry.Convert(1e12));
        Assert.Equal("999.99B", Carry.Convert(999.99e9));
        // 999996 rounds to 1000 K, so it is shown in the next band as 1 M.
        MyString m = Carry.ConvertSplit(999996);
        Assert.Equal("1", m.s1);
        Assert.Equal("M", m.s2);
        // Below 1000 there is no suffix and two decimals are kept.
        MyString plain = Carry.ConvertSplit(12.3456);
        Assert.Equal("12.35", plain.s1);
        Assert.Equal(string.Empty, plain.s2);
    }
}
