/*
 * Tests for the cleaning-shop scenes: picking a customer's goods into the basket, filling the
 * stand, unlocking goods with a rewarded video, scanning at the counter and bagging. Shop builds a
 * full manager scene, and Pick drives one begin-drag, drag and drop. Results are read from the
 * scene's objects, from tempVariable, which carries the picked goods and prices into the later
 * scenes, and from PlayerPrefs, which keeps unlocked goods. The counter test builds on a shop
 * whose goods were all picked first, while the bagging test writes its tempVariable values
 * directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleaningTests : Scene
{
    /// <summary>
    /// Green tint given to the shop, which the stand test expects on each filled stand place.
    /// </summary>
    static readonly Color tint = new Color(0, 1, 0, 1);

    /// <summary>
    /// The cleaning shop: 19 goods on the shelf and the stand, seven stand places to fill.
    /// </summary>
    static CleaningManager Shop()
    {
        CleaningManager s = C<CleaningManager>();
        // Both lists hold one zero for each of the 19 goods.
        s.arr1 = Enumerable.Repeat(0, 19).ToList();
        s.arr4 = Enumerable.Repeat(0, 19).ToList();
        // Range(3, 7) gives the stand places 3 to 9, seven in all, the same places the stand test
        // fills.
        s.arr2 = Enumerable.Range(3, 7).ToList();
        s.chars = Objs(4, active: false).ToList();
        s.tick = Objs(6, active: false).ToList();
        s.tick2 = Enumerable.Repeat<GameObject>(null, 6).ToList();
        s.standItem = Imgs(19);
        s.trayItem2 = Imgs(6);
        s.gColor = tint;
        // Prices are 10 + 5 * i, so good 0 costs 10 and good 18 costs 100. The counter test adds
        // these up.
        s.itemRs = Enumerable.Range(0, 19).Select(i => 10 + 5 * i).ToArray();
        s.itemSp = Sprs(19);
        s.tray = C<Animator>();
        s.tray2 = C<Animator>();
        s.Spark = C<ParticleSystem>();
        s.rewardPart = C<ParticleSystem>();
        s.cam = Cam();
        s.girlChar = Obj();
        s.guestChar = Obj();
        s.girlPosInObj = Obj(-400);
        s.girlPosOutObj = Obj(-900);
        s.charPos1Obj = Obj(900);
        s.charPos2Obj = Obj(400);
        s.charPos3Obj = Obj(-900, 100);
        s.basket = Obj(0, -300);
        s.dummy = Obj(0, -600);
        s.dragI = Hidden();
        s.nextBtn = Hidden();
        s.adPop1 = Hidden();
        s.adPop2 = Hidden();
        s.basketItem = Objs(6, active: false);
        s.dragItem4 = Objs(19, active: false);
        s.rewardBtn = Objs(6, active: false);
        s.revSnd = C<AudioSource>();
        // The scripts start only after every field is set.
        Run(s);
        return s;
    }

    static void Pick(CleaningManager s, int item, float dx = 0)
    {
        s.bDragItem2(item);
        // The tests use offsets such as 20 and 19 to land just outside or just inside the basket's
        // drop range.
        Point(s.basket, dx);
        s.dragItem2();
        s.dropItem2();
    }

    /// <summary>
    /// Picks the six requested goods, the last requested first.
    /// </summary>
    static int[] PickAll(CleaningManager s)
    {
        // The request is copied first, so the loop keeps picking from the original list.
        int[] asked = s.arr3.ToArray();
        foreach (int item in asked.Reverse())
        {
            Pick(s, item);
        }
        return asked;
    }

    [Fact]
    public void PickingTicksTheRequestedGoodsAndKeepsThemForTheCounter()
    {
        Menu();
        CleaningManager s = Shop();
        int[] asked = s.arr3.ToArray();
        Assert.Equal(6, asked.Distinct().Count());
        // InRange is inclusive, so requests come only from goods 0 to 11.
        Assert.All(asked, i => Assert.InRange(i, 0, 11));
        // The tray should show the requested goods in request order.
        Assert.Equal(asked.Select(i => s.itemSp[i]), s.trayItem2.Select(i => i.sprite));
        Assert.True(Shown(s.dragI) && Shown(s.curChar));
        Assert.Equal(s.charPos2Obj.transform.position, s.guestChar.transform.position);

        // The first good from 0 to 11 that was not requested is picked. The check below expects it
        // to leave the basket empty.
        Pick(s, Enumerable.Range(0, 12).First(i => !asked.Contains(i)));
        // An offset of 20 is expected to miss the basket, leaving the dummy at its start and the
        // basket empty.
        Pick(s, asked[1], 20);
        Assert.DoesNotContain(s.basketItem, Shown);
        Assert.Equal(new Vector3(0, -600, 0), s.dummy.transform.position);
        Pick(s, asked[1], 19);
        // The picked good fills the first basket slot but ticks its own request slot, 1, not slot
        // 0.
        Assert.True(Shown(s.basketItem[0]) && Shown(s.tick2[1]) && !Shown(s.tick2[0]));
        Assert.Equal(s.basket.transform.position, s.Spark.transform.position);
        Assert.False(Shown(s.dragItem4[asked[1]]));
        Assert.Same(s.itemSp[asked[1]], s.basketItem[0].GetComponent<Image>().sprite);
        Assert.False(Shown(s.nextBtn));

        // After all six are picked, the next button and the outgoing tray animation are expected.
        PickAll(s);
        Assert.True(s.tick2.All(Shown) && s.basketItem.All(Shown));
        Assert.True(Shown(s.nextBtn));
        Assert.Equal("tray out", s.tray2.state);
        for (int i = 0; i < 6; i++)
        {
            Sprite sprite = s.itemSp[asked[i]];
            // The picks are stored in request order. Each size is the sprite's bounds times 100:
            // bounds of 1.5 by 2 would give 150 and 200.
            Assert.Same(sprite, tempVariable.cleanSp[i]);
            Assert.Equal(10 + 5 * asked[i], tempVariable.cleanRs[i]);
            Assert.Equal(sprite.bounds.size.x * 100, tempVariable.cleanSize[i], 3);
            Assert.Equal(sprite.bounds.size.y * 100, tempVariable.cleanSize2[i], 3);
        }
    }

    [Fact]
    public void StandFilledWithItsSevenGoodsSendsTheTrayOutAndANewCustomerIn()
    {
        Menu();
        CleaningManager s = Shop();
        // The customer number is kept to check that a new customer is drawn after the stand is
        // full.
        int first = tempVariable.cleanCharNo;
        for (int place = 3; place < 10; place++)
        {
            // Each good is named after its stand place and sits at (place * 10, -1000), so a
            // missed drop can be checked against that spot.
            GameObject good = Obj(place * 10, -1000, name: place.ToString());
            s.bDragItem(good);
            // An offset of 10 should miss and leave the good in place, while 9 should fill the
            // place and hide the good.
            Point(s.standItem[place], 10);
            s.dragItem();
            s.dropItem();
            Assert.Equal(new Vector3(place * 10, -1000, 0), good.transform.position);
            Assert.True(Shown(good));
            Point(s.standItem[place], 9);
            s.dragItem();
            s.dropItem();
            Assert.False(Shown(good));
            Assert.Equal(tint, s.standItem[place].color);
            // Only the seventh place, place 9, sends the tray out.
            Assert.Equal(place == 9, s.tray.state == "tray out");
        }
        Assert.Equal(s.girlPosOutObj.transform.position, s.girlChar.transform.position);
        Assert.NotEqual(first, tempVariable.cleanCharNo);
        // Two of the four customer objects are expected to remain.
        Assert.Equal(2, s.chars.Count);
        Assert.Equal("tray in", s.tray2.state);
    }

    [Fact]
    public void CustomerWhoComesInWhenTheTrayIsDoneNeedsAllSixOfTheirOwnGoods()
    {
        Menu();
        CleaningManager s = Shop();
        int[] former = s.arr3.ToArray();
        // Two of the old customer's goods are picked before the stand is filled, to show they are
        // not carried over.
        Pick(s, former[0]);
        Pick(s, former[1]);
        for (int place = 3; place < 10; place++)
        {
            s.bDragItem(Obj(name: place.ToString()));
            Point(s.standItem[place]);
            s.dragItem();
            s.dropItem();
        }
        int[] asked = s.arr3.ToArray();
        Assert.Equal(6, asked.Length);
        // The new customer's six requests start with no ticks.
        Assert.DoesNotContain(s.tick2, Shown);
        // Old goods that the new customer did not ask for must not go into the basket.
        foreach (int old in former.Except(asked))
        {
            Pick(s, old);
        }
        Assert.DoesNotContain(s.basketItem, Shown);
        foreach (int item in asked)
        {
            // Next stays hidden until the last of the six new goods is picked.
            Assert.False(Shown(s.nextBtn));
            Pick(s, item);
        }
        Assert.True(Shown(s.nextBtn) && s.basketItem.All(Shown));
    }

    [Fact]
    public void RewardedVideoUnlocksAGoodAndTheNextStartKeepsIt()
    {
        Menu();
        CleaningManager s = Shop();
        // Six locked goods, one for each reward button: button 1 unlocks good 13 and button 2
        // unlocks good 17.
        int[] lockNo = { 2, 13, 17, 12, 8, 4 };
        Assert.All(lockNo, n => Assert.False(Open(s.dragItem4[n])));
        Assert.True(Open(s.dragItem4[3]));
        Assert.True(s.rewardBtn.All(Shown));

        int videos = 0;
        // The stub ad service reports one complete result for each video shown.
        HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += tag => videos++;
        s.rewardAdClick(1);
        Assert.True(Shown(s.adPop1));
        s.closeAndPlayAd();
        Assert.Equal(1, videos);
        Assert.False(Shown(s.adPop1) || Shown(s.rewardBtn[1]));
        Assert.True(Open(s.dragItem4[13]));
        // The saved string has one character per reward button. Unlocking button 1 gives "010000".
        Assert.Equal("010000", PlayerPrefs.GetString("Cleaning"));

        // After OnDisable, another reward click is expected to show the second popup, not the
        // first, and leave good 17 locked.
        s.gameObject.SendMessage("OnDisable");
        s.rewardAdClick(2);
        Assert.True(Shown(s.adPop2) && !Shown(s.adPop1));
        Assert.False(Open(s.dragItem4[17]));

        // A new shop reads the saved string, so good 13 stays unlocked and its button stays
        // hidden.
        s = Shop();
        Assert.True(Open(s.dragItem4[13]) && !Shown(s.rewardBtn[1]));
        Assert.False(Open(s.dragItem4[17]));
    }

    [Fact]
    public void CashCounterShowsThePickedGoodsAndAddsTheirPrices()
    {
        Menu();
        CleaningManager s = Shop();
        // Picking all six first fills tempVariable, which the counter reads.
        int[] asked = PickAll(s);
        CashCleanManager c = C<CashCleanManager>();
        c.basketItem = Imgs(6, false);
        c.tableItem = Imgs(6, false);
        StartCounter(c);
        // The counter shows the same customer that the shop chose.
        Assert.True(Shown(c.chars[tempVariable.cleanCharNo]));
        for (int i = 0; i < 6; i++)
        {
            Bounds b = s.itemSp[asked[i]].bounds;
            Assert.Same(s.itemSp[asked[i]], c.tableItem[i].sprite);
            Assert.Equal(b.size.x * 100, c.tableItem[i].GetComponent<RectTransform>().sizeDelta.x, 3);
            Assert.Equal(b.size.y * 100, c.basketItem[i].GetComponent<RectTransform>().sizeDelta.y, 3);
        }

        // The first drag moves a good from the basket onto the table.
        c.bDragItem();
        Point(c.basketItem[1]);
        c.dragItem();
        c.dropItem();
        Assert.True(Shown(c.tableItem[0].gameObject) && !Shown(c.basketItem[0].gameObject));
        int total = 0;
        for (int n = 0; n < 6; n++)
        {
            c.bDragItem();
            Point(c.scanner);
            c.dragItem();
            // The good is dragged over the scanner twice, but its price must be added only once.
            // If asked[0] were 3, the first total would be 25, shown as "25.00".
            c.dragItem();
            total += 10 + 5 * asked[n];
            Assert.Equal(total + ".00", c.rateDisp.text);
            Assert.Equal(total, tempVariable.prices[0]);
            Point(c.basketItem[1]);
            c.dragItem();
            c.dropItem();
            Assert.True(Shown(c.basketItem[n].gameObject) && !Shown(c.tableItem[n].gameObject));
        }
        // The printer and the first barcode appear only after all six goods are scanned. Next
        // waits for the second step.
        Assert.True(Shown(c.printer) && Shown(c.barCode1) && !Shown(c.nextBtn));
        Assert.Equal("Clean", tempVariable.moneyMode);
        c.bDragItem2();
        Point(c.basketItem[1]);
        c.dragItem2();
        c.dropItem2();
        Assert.True(Shown(c.barCode2) && Shown(c.nextBtn) && !Shown(c.printer));
    }

    [Fact]
    public void BaggingShowsTheReceiptAndAllSixGoods()
    {
        // The bagging scene is fed tempVariable directly, so 55 should show as "55.00".
        tempVariable.cleanSp = Sprs(6);
        tempVariable.prices[0] = 55;
        tempVariable.GameMode = "Story";
        checkoutClean b = C<checkoutClean>();
        b.tableItem = Imgs(6);
        b.bagItem = Imgs(6, false);
        b.barcode1 = C<Text>();
        b.chars = Objs(4, active: false);
        b.nextBtn = Objs(2, active: false);
        b.spark = C<ParticleSystem>();
        b.flower1 = C<ParticleSystem>();
        b.flower2 = C<ParticleSystem>();
        b.curItem = b.tableItem[0].gameObject;
        b.bag = Obj(0, -300);
        b.ad = Hidden();
        b.cam = Cam();
        b.revSnd = C<AudioSource>();
        Run(b);
        Assert.Equal("55.00", b.barcode1.text);
        Assert.Same(tempVariable.cleanSp[5], b.bagItem[5].sprite);

        b.bDragItem(0);
        // With an offset of 30 the drop misses. The current good is expected to move to (0, 5000,
        // 0), and no bag item shows.
        Point(b.bag, 30);
        b.dragItem();
        b.dropItem();
        Assert.Equal(new Vector3(0, 5000, 0), b.curItem.transform.position);
        Assert.DoesNotContain(b.bagItem, i => Shown(i.gameObject));
        Point(b.bag);
        b.dragItem();
        b.dropItem();
        Assert.All(b.bagItem, i => Assert.True(Shown(i.gameObject)));
        // In Story mode the second next button and the ad appear.
        Assert.True(Shown(b.nextBtn[1]) && !Shown(b.nextBtn[0]) && Shown(b.ad));

        // After switching to Level mode, one more drag and drop is expected to show the first next
        // button.
        tempVariable.GameMode = "Level";
        b.dragItem();
        b.dropItem();
        Assert.True(Shown(b.nextBtn[0]));
    }
}
