/*
 * Tests the dress-up script across its modes. Dress builds a scene of five panels, each with two
 * groups of two ItemManager items at (100k, -500), and starts the script. Drop shows a panel,
 * points near that panel's model part, drags an item and ends the drag, and returns the part's
 * sprite afterwards. The field d links these helpers, and each Dress call replaces it.
 * tempVariable and PlayerPrefs carry results between a mode and the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressupTests : Scene
{
    DressupManager d;

    /// <summary>
    /// The dress-up scene: five panels of two groups of two item buttons, each panel's two reward
    /// slots on buttons 1 and 2, and six model parts.
    /// </summary>
    void Dress(string gameMode, string levelMode)
    {
        d = C<DressupManager>();
        d.gameMode = gameMode;
        d.levelMode = levelMode;
        d.myCamera = Cam();
        // hitAmnt of 30 matches the tests below, where a drop 30 off a part is taken and 31 off is
        // not.
        d.hitAmnt = 30;
        d.curChilLength = 2;
        d.finalCheckAry = new int[5];
        d.makeReward = new[] { 1, 2, 1, 2, 1, 2, 1, 2, 1, 2 };
        d.modelParts = Objs(6);
        d.panel2 = Obj();
        d.panel3 = Obj();
        d.panel2.AddComponent<Animator>();
        d.panel3.AddComponent<Animator>();
        // The panels are named "0" to "4" by Objs, and int.Parse turns those names into each
        // item's myGroup.
        d.Panel3Parts = Objs(5, d.panel3);
        foreach (GameObject panel in d.Panel3Parts)
        {
            GameObject[] groups = Objs(2, panel);
            for (int k = 0; k < 4; k++)
            {
                // Item k goes into group k / 2, so items 0 and 1 sit in group 0 and items 2 and 3
                // in group 1; Item reverses this with child k / 2, then k % 2.
                ItemManager item = Obj(100 * k, -500, groups[k / 2]).AddComponent<ItemManager>();
                item.myGroup = int.Parse(panel.name);
                item.myID = k;
                Run(item);
            }
        }
        d.props0Sprs = Sprs(4);
        d.props1Sprs = Sprs(4);
        d.props2Sprs = Sprs(4);
        d.props3Sprs = Sprs(4);
        d.props4Sprs = Sprs(4);
        d.panel3PropsImg = Imgs(2);
        d.reward1 = Obj();
        d.reward2 = Obj();
        d.nextBtn = Objs(2, active: false);
        GameObject[] popups = Objs(2, active: false);
        d.adPop1 = popups[0];
        d.adPop2 = popups[1];
        d.doneBtn = Hidden();
        d.ad = Obj();
        d.panel2G1 = Obj();
        d.panel2G2 = Obj();
        d.p3BtnUp = Obj();
        d.p3BtnDown = Obj();
        d.model = Obj();
        d.dummyModel = Obj();
        d.dummyModelParts = Imgs(4);
        d.parentObj = Obj().transform;
        d.revSnd = C<AudioSource>();
        d.btnSnd = C<AudioSource>();
        d.partcle = C<ParticleSystem>();
        d.flower1 = C<ParticleSystem>();
        d.flower2 = C<ParticleSystem>();
        d.rewardPart = C<ParticleSystem>();
        Run(d);
    }

    GameObject Item(int panel, int k) => d.Panel3Parts[panel].transform.GetChild(k / 2).GetChild(k % 2).gameObject;

    /// <summary>
    /// Drags item k of panel p to (dx, dy) from its model part and lets it go.
    /// </summary>
    Sprite Drop(int p, int k, float dx = 0)
    {
        // The panel is shown first so its items are the current ones. After the drag ends, the
        // item must be back at its slot whether the drop hit or not.
        d.ShowPanel3Parts(p);
        GameObject item = Item(p, k);
        Point(d.modelParts[p], dx);
        d.OnDrag(item);
        d.EndDrag(item);
        Assert.Equal(new Vector3(100 * k, -500, 0), item.transform.position);
        return d.modelParts[p].GetComponent<Image>().sprite;
    }

    static void Seed()
    {
        // These strings override the empty ones the Scene constructor sets; all zeros leaves only
        // the reward-badged items locked.
        PlayerPrefs.SetString("GirlDress", "0000000000");
        PlayerPrefs.SetString("Cake1", "00000000");
        PlayerPrefs.SetString("Cake2", "00000000");
        PlayerPrefs.SetString("Set", "0000000000");
    }

    [Fact]
    public void DressUpTakesOneItemOnEachPartThenDoneKeepsTheDress()
    {
        Seed();
        tempVariable.GameMode = "Story";
        Dress("Dress", "Dress");

        // Showing panel 1 hides the other four, opens group 0 with the down button, and plays the
        // panel's "Pane3Anim" state.
        d.ShowPanel3Parts(1);
        Assert.Equal(new[] { false, true, false, false, false }, d.Panel3Parts.Select(Shown));
        Assert.True(Shown(Item(1, 0)) && Shown(d.p3BtnDown) && !Shown(d.p3BtnUp));
        Assert.False(Shown(d.Panel3Parts[1].transform.GetChild(1).gameObject));
        Assert.Equal("Pane3Anim", d.panel3.GetComponent<Animator>().state);
        d.ShowCurrentP3Group(1);
        Assert.True(Shown(d.Panel3Parts[1].transform.GetChild(1).gameObject) && Shown(d.p3BtnUp));
        Assert.False(Shown(d.Panel3Parts[1].transform.GetChild(0).gameObject));
        d.ShowPanel2G(1);
        Assert.True(Shown(d.panel2G2) && !Shown(d.panel2G1));

        // At 31 off, part 0 stays without a sprite; at 30 off, it takes item 3's sprite. A later
        // drop on part 1 replaces the sprite already there.
        Assert.Null(Drop(0, 3, 31));
        Assert.Same(d.props0Sprs[3], Drop(0, 3, 30));
        Assert.Same(d.props1Sprs[0], Drop(1, 0));
        Assert.Same(d.props1Sprs[3], Drop(1, 3, -5));
        Drop(2, 0);
        Drop(3, 0);
        Assert.False(Shown(d.doneBtn));
        // Done appears only once all five parts have a sprite.
        Drop(4, 0);
        Assert.True(Shown(d.doneBtn));

        // In Story mode, Done stores the five part sprites in dressSp and shows Next button 1 and
        // the ad; in Level mode, it shows Next button 0.
        d.FromDone();
        Assert.False(Shown(d.doneBtn));
        Assert.True(Shown(d.nextBtn[1]) && !Shown(d.nextBtn[0]) && Shown(d.ad));
        Assert.Equal(d.modelParts.Take(5).Select(p => p.GetComponent<Image>().sprite), tempVariable.dressSp);
        tempVariable.GameMode = "Level";
        d.FromDone();
        Assert.True(Shown(d.nextBtn[0]));
    }

    [Fact]
    public void CakeKeepsItsPartsForTheCakeBoxAndTheHallSetMirrorsGroup4()
    {
        Seed();
        Dress("Cake", "Cake");
        // The cake's four sprites are kept in cakeSp, and the CakeBox scene built next copies them
        // into cakeSp1 and onto its dummy model.
        Sprite[] cake = { Drop(0, 0), Drop(1, 3), Drop(2, 0), Drop(3, 3) };
        Assert.Equal(cake, tempVariable.cakeSp);

        Dress("CakeBox", "CakeBox");
        Assert.Equal(cake, tempVariable.cakeSp1);
        Assert.Equal(cake, d.dummyModelParts.Select(i => i.sprite));
        d.ShoeCakeBox();
        Assert.True(!Shown(d.dummyModel) && Shown(d.panel2) && Shown(d.model));

        Dress("Set", "Set");
        // Part 5 starts hidden. A drop on part 4 shows it with the same sprite, and Done then
        // stores parts 0 to 4 as the hall.
        d.modelParts[5].SetActive(false);
        Assert.Same(d.props4Sprs[3], Drop(4, 3));
        Assert.True(Shown(d.modelParts[5]));
        Assert.Same(d.props4Sprs[3], d.modelParts[5].GetComponent<Image>().sprite);
        d.FromDone();
        Assert.Equal(d.modelParts.Take(5).Select(p => p.GetComponent<Image>().sprite), tempVariable.hallSp);
    }

    [Fact]
    public void DecorationCopyGoesUnderTheParentSizedToItsSprite()
    {
        Dress("Cake", "Cake");
        d.objs = Objs(4);
        d.objs[2].GetComponent<Image>().sprite = Spr("cherry", 2.5f, 0.5f);
        // The copy takes its sprite from objs[2], matching the item's myID of 2. The 2.5 x 0.5
        // bounds become 300 x 60, which is 120 per unit, and the copy is placed at the item's
        // position under parentObj.
        d.CreateGameObject(Item(0, 2));

        Transform copy = d.parentObj.GetChild(0);
        Assert.NotSame(d.objs[2], copy.gameObject);
        Assert.Equal("cherry", copy.GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector2(300, 60), copy.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(Item(0, 2).transform.position, copy.position);
    }

    [Fact]
    public void RewardedVideoUnlocksTheBadgedItemAndSavesIt()
    {
        Seed();
        // With this seed, char 3 is '1', which matches panel 1's item 2 being open with reward2
        // hidden, and unlocking item 1 sets char 2. So panel p's item k seems to use char 2p + k -
        // 1.
        PlayerPrefs.SetString("GirlDress", "0001000000");
        Dress("Dress", "Dress");
        d.ShowPanel3Parts(1);

        Assert.True(Shown(d.reward1) && !Shown(d.reward2));
        Assert.Equal("1", d.reward1.name);
        Assert.False(Open(Item(1, 1)));
        Assert.True(Open(Item(1, 2)));
        // The badge sits 20 left of and 45 below the locked item it unlocks.
        Assert.Equal(Item(1, 1).transform.position - new Vector3(20, 45, 0), d.reward1.transform.position);

        d.rewardAdClick(d.reward1);
        Assert.True(Shown(d.adPop1));
        d.closeAndPlayAd();
        Assert.False(Shown(d.adPop1));
        Assert.True(Open(Item(1, 1)));
        Assert.False(Shown(d.reward1));
        Assert.Equal("0011000000", PlayerPrefs.GetString("GirlDress"));

        // After OnDisable, a reward click on panel 0 opens the second popup and leaves the item
        // locked.
        d.gameObject.SendMessage("OnDisable");
        d.ShowPanel3Parts(0);
        d.rewardAdClick(d.reward1);
        Assert.True(Shown(d.adPop2));
        Assert.False(Open(Item(0, 1)));
    }
}
