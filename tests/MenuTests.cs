/*
 * Tests the menu's start, its panel choice and two pieces of tempVariable-driven display. Menu
 * builds a MenuManager with a lock, three panels and a level-play button, then starts it. The
 * Scene constructor empties the unlock strings and sets lock to 0, so each test's state comes from
 * what it sets before Menu or the script runs. The last test sizes UI elements through SetSprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void FreshStartSeedsTheUnlockStringsAndLocksTheLevelMode()
    {
        // A string that is already set survives start, while the empty ones get zeros: 10 for
        // GirlDress and Set, 8 for each cake, 6 for Veg and Cleaning.
        PlayerPrefs.SetString("Set", "1100000000");
        MenuManager menu = Menu();

        Assert.Equal("0000000000", PlayerPrefs.GetString("GirlDress"));
        Assert.Equal("00000000", menu.CakeLock1);
        Assert.Equal("00000000", menu.CakeLock2);
        Assert.Equal("1100000000", menu.SetLock);
        Assert.Equal("000000", PlayerPrefs.GetString("Veg"));
        Assert.Equal("000000", PlayerPrefs.GetString("Cleaning"));
        Assert.True(Shown(menu.lock1));
        // With lock at 0, the level-play button stays visible but takes neither clicks nor
        // raycasts, and lock1 covers it.
        Assert.False(menu.levelPlyBtn.GetComponent<CanvasGroup>().interactable);
        Assert.False(menu.levelPlyBtn.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.True(Shown(menu.panel1));
    }

    [Fact]
    public void UnlockedLevelModeOpensAndLevelModeReturnsToPanel2()
    {
        // With the level unlocked and Level mode already chosen, start opens the button and goes
        // straight to panel 2.
        PlayerPrefs.SetInt("lock", 1);
        tempVariable.GameMode = "Level";
        MenuManager menu = Menu();

        Assert.False(Shown(menu.lock1));
        Assert.True(Open(menu.levelPlyBtn));
        Assert.False(Shown(menu.panel1));
        Assert.True(Shown(menu.panel2));
    }

    [Fact]
    public void PanelChoiceSetsTheGameMode()
    {
        MenuManager menu = Menu();

        // Panel 3 sets Story mode and panel 2 sets Level mode; panel 1 changes no mode, so Level
        // stays.
        menu.ShowPanel(menu.panel3);
        Assert.Equal("Story", tempVariable.GameMode);
        Assert.True(Shown(menu.panel3));
        Assert.False(Shown(menu.panel1) || Shown(menu.panel2));

        menu.ShowPanel(menu.panel2);
        Assert.Equal("Level", tempVariable.GameMode);
        Assert.False(Shown(menu.panel3));

        menu.ShowPanel(menu.panel1);
        Assert.Equal("Level", tempVariable.GameMode);
        Assert.False(Shown(menu.panel2));
    }

    [Fact]
    public void BirthdayShowsTheChosenCakeDressAndHallAndOpensTheLevelMode()
    {
        tempVariable.cakeSp1 = Sprs(4);
        tempVariable.dressSp = Sprs(5);
        tempVariable.hallSp = Sprs(5);
        BirthdayManager party = C<BirthdayManager>();
        party.cake = Imgs(4);
        party.dress = Imgs(5);
        // The hall has six images for five sprites, and image 5 repeats hallSp[4].
        party.hall = Imgs(6);
        party.eye = new[] { C<Animator>().gameObject, C<Animator>().gameObject };
        Run(party);

        // Reaching the party unlocks the level mode by setting lock to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("lock", 0));
        Assert.Same(tempVariable.cakeSp1[3], party.cake[3].sprite);
        Assert.Same(tempVariable.dressSp[4], party.dress[4].sprite);
        Assert.Same(tempVariable.hallSp[2], party.hall[2].sprite);
        Assert.Same(tempVariable.hallSp[4], party.hall[5].sprite);
        Assert.Equal("eye blink 3", party.eye[1].GetComponent<Animator>().state);
    }

    [Fact]
    public void SetSpriteSizesTheElementToTheSpriteTimesTheRatio()
    {
        // The bare object has no Image, and SetSprite adds one. Size is the bounds times the
        // ratio: 2.56 x 50 = 128 and 1.5 x 50 = 75.
        GameObject bare = new GameObject("bare");
        tempVariable.SetSprite(bare, Spr("a", 2.56f, 1.5f), 50f);
        Assert.Equal("a", bare.GetComponent<Image>().sprite.name);
        Assert.Equal(128f, bare.GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.Equal(75f, bare.GetComponent<RectTransform>().sizeDelta.y, 3);

        GameObject withImage = Obj();
        Image image = withImage.GetComponent<Image>();
        // With no ratio given, the width is 2.56 x 100 = 256, and the existing Image is reused
        // instead of a second one being added.
        tempVariable.SetSprite(withImage, Spr("b", 2.56f, 1f));
        Assert.Same(image, withImage.GetComponent<Image>());
        Assert.Equal("b", image.sprite.name);
        Assert.Equal(256f, withImage.GetComponent<RectTransform>().sizeDelta.x, 3);
    }
}
