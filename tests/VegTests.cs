/*
 * Tests the grocery flow: picking goods for customers, sliding the racks, unlocking goods by
 * reward video, scanning at the cash counter and bagging. Shop builds a RandItemManager with six
 * panel props, 24 buttons and 24 sprites, then starts it. Drop points at the basket with an offset
 * and calls OnDrag, then HitTest. Menu runs before Shop so the Veg unlock string holds six zeros;
 * the cash counter and bagging tests set tempVariable themselves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VegTests : Scene
{
    static RandItemManager Shop()
    {
        RandItemManager r = C<RandItemManager>();
        r.myCamera = Cam();
        r.dragObj = Obj();
        r.basket = Obj(0, -300);
        r.rack1 = Obj();
        r.rack2 = Obj(0, 100);
        r.bg = Obj();
        r.nextBtn = Hidden();
        r.panel1 = Obj();
        r.btn1 = Obj();
        r.btn2 = Obj();
        r.charPos1 = Obj(-500);
        r.charPos2 = Obj(-100);
        r.charPos3 = Obj(500);
        r.customer = Obj();
        r.adPop1 = Obj();
        r.adPop2 = Obj();
        r.partcle = C<ParticleSystem>();
        r.rewardPart = C<ParticleSystem>();
        r.panelProps = Objs(6);
        foreach (GameObject prop in r.panelProps)
        {
            prop.AddComponent<ItemManager>().myPart = Hidden();
        }
        r.basketProps = Objs(6, active: false);
        r.btns = Objs(24);
        r.rewardBtn = Objs(6, active: false);
        r.vegSprs = Sprs(24);
        r.revSnd = C<AudioSource>();
        r.chars = Objs(4, active: false).ToList();
        Run(r);
        return r;
    }

    static void Drop(RandItemManager r, int good, float dx = 0)
    {
        Point(r.basket, dx);
        r.OnDrag(good);
        r.HitTest();
    }

    [Fact]
    public void FourCustomersEachGetTheirSixGoodsInTheBasket()
    {
        Menu();
        RandItemManager r = Shop();
        int[] asked = r.curVegList.ToArray();
        // Each customer asks for six different goods. Their sprites appear on the panel and are
        // stored as vegSp, and every weight is one digit, a point or comma, and one digit.
        Assert.Equal(6, asked.Distinct().Count());
        Assert.Equal(asked.Select(g => r.vegSprs[g]), r.panelProps.Select(p => p.GetComponent<Image>().sprite));
        Assert.Equal(asked.Select(g => r.vegSprs[g]), tempVariable.vegSp);
        Assert.All(tempVariable.vegWeight, w => Assert.Matches(@"^\d[.,]\d$", w));
        Assert.Equal(r.charPos2.transform.position, r.customer.transform.position);
        Assert.True(Shown(r.panel1));

        // A good nobody asked for is ignored, and a drop 30 off is missed, while 29 off is taken
        // into slot 0 and marks only that good's panel prop.
        Drop(r, Enumerable.Range(0, 24).First(g => !asked.Contains(g)));
        Drop(r, asked[2], 30);
        Assert.DoesNotContain(r.basketProps, Shown);
        Drop(r, asked[2], 29);
        Assert.True(Shown(r.basketProps[0]));
        Assert.Same(r.vegSprs[asked[2]], r.basketProps[0].GetComponent<Image>().sprite);
        Assert.True(Shown(r.panelProps[2].GetComponent<ItemManager>().myPart));
        Assert.False(Shown(r.panelProps[1].GetComponent<ItemManager>().myPart));
        Assert.False(Shown(r.dragObj));
        // Dropping the same good again leaves slot 1 empty.
        Drop(r, asked[2]);
        Assert.False(Shown(r.basketProps[1]));

        // The list starts with the first customer's number and gets one more after each of the
        // four rounds, five in all, of which the check wants four different. A round also drops
        // goods already in the basket, and those are ignored.
        var customers = new System.Collections.Generic.List<int> { tempVariable.vegCharNo };
        for (int c = 0; c < 4; c++)
        {
            foreach (int good in r.curVegList.ToArray())
            {
                Drop(r, good);
            }
            customers.Add(tempVariable.vegCharNo);
            // The panel stays after each of the first three customers and closes after the fourth,
            // when Next shows and every button closes.
            Assert.Equal(c < 3, Shown(r.panel1));
        }
        Assert.Equal(4, customers.Distinct().Count());
        Assert.True(Shown(r.nextBtn));
        Assert.DoesNotContain(r.btns, Open);
    }

    [Fact]
    public void RacksSlideWithinTheirBounds()
    {
        Menu();
        RandItemManager r = Shop();
        // With deltaTime at 1, ten left-moving frames leave rack1 at x -210 and bg at -105, half
        // as far. rack2 keeps its y of 100, and moving right for ten frames returns rack1 to 0.
        Time.deltaTime = 1;
        r.MoveLeft(true);
        for (int i = 0; i < 10; i++)
        {
            r.gameObject.SendMessage("Update");
        }
        Assert.Equal(-210, r.rack1.transform.position.x);
        Assert.Equal(-105, r.bg.transform.position.x);
        Assert.Equal(new Vector3(-210, 100, 0), r.rack2.transform.position);
        r.MoveLeft(false);
        r.MoveRight(true);
        for (int i = 0; i < 10; i++)
        {
            r.gameObject.SendMessage("Update");
        }
        Assert.Equal(0, r.rack1.transform.position.x);
    }

    [Fact]
    public void RewardedVideoUnlocksALockedGoodAndSavesIt()
    {
        Menu();
        RandItemManager r = Shop();
        // These six buttons start locked; reward 2 maps to button 10, the third entry.
        int[] lockNo = { 0, 7, 10, 20, 19, 17 };
        Assert.All(lockNo, n => Assert.False(Open(r.btns[n])));
        Assert.True(Open(r.btns[1]));
        Assert.True(r.rewardBtn.All(Shown));

        r.rewardAdClick(2);
        Assert.True(Shown(r.adPop1));
        // Playing the ad opens button 10, hides its badge and sets char 2 of the Veg string, which
        // a new shop then reads back.
        r.closeAndPlayAd();
        Assert.True(Open(r.btns[10]));
        Assert.False(Shown(r.rewardBtn[2]));
        Assert.Equal("001000", PlayerPrefs.GetString("Veg"));

        r = Shop();
        Assert.True(Open(r.btns[10]));
        Assert.False(Open(r.btns[7]));
    }

    [Fact]
    public void CashCounterAddsTheWeightsOfTheScannedGoods()
    {
        tempVariable.vegSp = Sprs(6);
        // The weights add up as scanned: 1.5 + 2.2 = 3.7 after the second good, and then four 1s
        // bring it to 7.7.
        tempVariable.vegWeight = new[] { "1.5", "2.2", "1", "1", "1", "1" };
        tempVariable.vegCharNo = 2;
        CashVegManager c = C<CashVegManager>();
        c.basketItem = Imgs(6, false);
        c.tableItem = Imgs(6, false);
        c.barcode1 = Texts(6);
        c.barcode2 = Texts(6);
        c.rateDisp = C<Text>();
        c.cam = Cam();
        c.scanner = Obj(0, 300);
        c.nextBtn = Hidden();
        c.revSnd = C<AudioSource>();
        c.scanSnd = C<AudioSource>();
        c.chars = Objs(4, active: false);
        c.spark = C<ParticleSystem>();
        Run(c);
        Assert.True(Shown(c.chars[2]));
        Assert.Equal("2.2", c.barcode2[1].text);
        Assert.Same(tempVariable.vegSp[3], c.basketItem[3].sprite);
        Assert.True(Shown(c.tableItem[0].gameObject) && !Shown(c.tableItem[1].gameObject));

        Vector3 start = c.tableItem[0].transform.position;
        // A basket drop before scanning sends table item 0 back and adds nothing to the basket.
        c.bDragItem();
        Point(c.basketItem[1]);
        c.dragItem();
        c.dropItem();
        Assert.Equal(start, c.tableItem[0].transform.position);
        Assert.False(Shown(c.basketItem[0].gameObject));

        // Each pass scans good n, then bags it. That shows the next table item, and Next shows
        // only after the sixth.
        for (int n = 0; n < 6; n++)
        {
            c.bDragItem();
            Point(c.scanner);
            c.dragItem();
            c.dragItem();
            if (n == 1)
            {
                Assert.Equal("3.7", c.rateDisp.text);
            }
            Point(c.basketItem[1]);
            c.dragItem();
            c.dropItem();
            Assert.True(Shown(c.basketItem[n].gameObject));
            Assert.False(Shown(c.tableItem[n].gameObject));
            Assert.Equal(n < 5, Shown(c.tableItem[n < 5 ? n + 1 : 0].gameObject));
            Assert.Equal(n == 5, Shown(c.nextBtn));
        }
        Assert.Equal("7.7", c.rateDisp.text);
        // The counter sets the money mode to Veg.
        Assert.Equal("Veg", tempVariable.moneyMode);
    }

    [Fact]
    public void BaggingEndsOnlyWhenAllSixGoodsAreIn()
    {
        tempVariable.vegSp = Sprs(6);
        // Bagging runs from the last good to the first, so Next can be checked to appear only once
        // all six are in.
        tempVariable.vegWeight = new[] { "1.5", "2.2", "1.0", "1.0", "1.0", "1.0" };
        checkoutVeg b = C<checkoutVeg>();
        b.tableItem = Imgs(6);
        b.bagItem = Imgs(6, false);
        b.barcode1 = Texts(6);
        b.chars = Objs(4, active: false);
        b.nextBtn = Hidden();
        b.ad = Hidden();
        b.spark = C<ParticleSystem>();
        b.flower1 = C<ParticleSystem>();
        b.flower2 = C<ParticleSystem>();
        b.bag = Obj(0, -300);
        b.cam = Cam();
        b.revSnd = C<AudioSource>();
        Run(b);
        Assert.Equal("2.2", b.barcode1[1].text);
        Assert.Same(tempVariable.vegSp[4], b.tableItem[4].sprite);

        for (int n = 5; n >= 0; n--)
        {
            Vector3 start = b.tableItem[n].transform.position;
            // At 30 off the bag, the good is missed; at 29 off, it is bagged, and the hidden table
            // item goes back to its start position.
            b.bDragItem(n);
            Point(b.bag, 30);
            b.dragItem();
            b.dropItem();
            Assert.False(Shown(b.bagItem[n].gameObject));
            Point(b.bag, 29);
            b.dragItem();
            b.dropItem();
            Assert.True(Shown(b.bagItem[n].gameObject));
            Assert.False(Shown(b.tableItem[n].gameObject));
            Assert.Equal(start, b.tableItem[n].transform.position);
            Assert.Equal(n == 0, Shown(b.nextBtn));
        }
        // Bagging the last good also shows the ad and starts both flowers.
        Assert.True(Shown(b.ad) && b.flower1.isPlaying && b.flower2.isPlaying);
    }
}
