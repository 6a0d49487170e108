/*
 * Exercises the cash counter, checkout, sweet-collection and money scripts. Each test sets the
 * static tempVariable, fills the script's public fields with objects made by the Scene helpers,
 * and starts it with Run or StartCounter. It then plays input by placing the pointer with Point
 * before each drag or hit call, and asserts what is shown, where items sit and what the texts
 * read. The Scene constructor resets PlayerPrefs and GameMode before each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CounterTests : Scene
{
    /// <summary>
    /// The cake's or the sweet's cash counter (their scripts have the same fields): the table item at
    /// (0, -700), the scanner above it, the basket below.
    /// </summary>
    static dynamic Counter(dynamic c)
    {
        // The table item is created hidden, so the later check that tItem is shown proves the
        // counter's start turns it on; (0, -700) is the spot every rejected drop must return it
        // to.
        c.tableItem = Imgs(1, false);
        c.tItem = c.tableItem[0].gameObject;
        c.tItem.transform.position = new Vector3(0, -700, 0);
        c.cake = Imgs(4);
        c.cake2 = Imgs(4);
        // The basket sits below the table item at (0, -300), and StartCounter puts the scanner
        // above it at (0, 300), so the pointer can be placed on either target.
        c.basketItem = Hidden(0, -300);
        // StartCounter sends OnEnable and Start, so every field the counter uses must be set
        // before this call.
        StartCounter(c);
        return c;
    }

    /// <summary>
    /// The pointer is placed first because dragItem reads Input.mousePosition; dx shifts it
    /// sideways from the target to test near misses.
    /// </summary>
    static void Move(dynamic c, GameObject to, float dx = 0)
    {
        Point(to, dx);
        c.dragItem();
    }

    [Theory]
    [InlineData("Cake", 1)]
    [InlineData("Sweet", 2)]
    public void CashCounterPricesTheScannedItemAndPrintsTheReceipt(string mode, int priceIndex)
    {
        tempVariable.cakeSp = Sprs(4);
        tempVariable.sweetSp = Sprs(6);
        // These character numbers pick which customer shows: chars[1] for the cake counter and
        // chars[2] for the sweet counter.
        tempVariable.cakeCharNo = 1;
        tempVariable.sweetCharNo = 2;
        dynamic c = Counter(mode == "Cake" ? new GameObject("Cake").AddComponent<CashCakeManager>() : new GameObject("Sweet").AddComponent<CashSweetManager>());
        Image[] cake = c.cake;
        if (mode == "Cake")
        {
            Assert.Equal(tempVariable.cakeSp, cake.Select(i => i.sprite));
        }
        else
        {
            // The sweet counter fills only its first slot. Sprite s0 has bounds 1 x 2, and it is
            // sized to 80 x 160, which is 80 per unit.
            Assert.Same(tempVariable.sweetSp[0], cake[0].sprite);
            Assert.Equal(new Vector2(80, 160), cake[0].GetComponent<RectTransform>().sizeDelta);
        }
        Assert.True(Shown(c.chars[mode == "Cake" ? 1 : 2]));
        Assert.True(Shown(c.tItem));

        // Dropping on the basket before scanning is refused: the item goes back to (0, -700) and
        // neither the basket nor the scanner appears.
        c.bDragItem();
        Move(c, c.basketItem);
        c.dropItem();
        Assert.Equal(new Vector3(0, -700, 0), c.tItem.transform.position);
        Assert.False(Shown(c.basketItem) || Shown(c.scanner));

        // Over the scanner, the price appears as the whole number plus ".00" in both rateDisp and
        // barTxt2, for example 64 becomes "64.00"; barTxt1 is only checked after a second drag, 1
        // unit off.
        c.bDragItem();
        Move(c, c.scanner);
        int price = tempVariable.prices[priceIndex];
        Assert.InRange(price, 50, 99);
        Assert.Equal(price + ".00", c.rateDisp.text);
        Assert.Equal(price + ".00", c.barTxt2.text);
        Move(c, c.scanner, 1);
        Assert.Equal(price + ".00", c.barTxt1.text);
        // With the item scanned, a drop 30 units off the basket still counts as a miss and sends
        // the item back.
        Move(c, c.basketItem, 30);
        c.dropItem();
        Assert.Equal(new Vector3(0, -700, 0), c.tItem.transform.position);
        Assert.False(Shown(c.basketItem));

        // A drop right on the basket is accepted. It swaps the table item for the basket item,
        // shows the printer, the first barcode and arrow ar[2], and records the mode as the money
        // mode.
        c.bDragItem();
        Move(c, c.basketItem);
        c.dropItem();
        Assert.True(Shown(c.basketItem) && !Shown(c.tItem));
        Assert.True(Shown(c.printer) && Shown(c.barCode1) && Shown(c.ar[2]));
        Assert.Equal(mode, tempVariable.moneyMode);

        // The receipt has its own drag methods. A drop 30 off leaves the printer at its start (0,
        // 800) and Next hidden; a drop on target shows barCode2 and Next and hides the printer.
        c.bDragItem2();
        Point(c.basketItem, 30);
        c.dragItem2();
        c.dropItem2();
        Assert.Equal(new Vector3(0, 800, 0), c.printer.transform.position);
        Assert.False(Shown(c.nextBtn));
        Point(c.basketItem);
        c.dragItem2();
        c.dropItem2();
        Assert.True(Shown(c.barCode2) && Shown(c.nextBtn) && !Shown(c.printer));
    }

    [Theory]
    [InlineData("Cake")]
    [InlineData("Sweet")]
    public void BaggingTheItemEndsTheLevel(string mode)
    {
        tempVariable.cakeSp = Sprs(4);
        tempVariable.sweetSp = Sprs(6);
        tempVariable.prices = new[] { 0, 64, 72 };
        tempVariable.GameMode = "Story";
        dynamic b = mode == "Cake" ? new GameObject("Cake").AddComponent<checkoutCake>() : new GameObject("Sweet").AddComponent<checkoutSweet>();
        b.cake = Imgs(4);
        b.cake2 = Imgs(4);
        b.barcode1 = C<Text>();
        b.tableItem = Objs(1);
        b.bagItem = Objs(1, active: false);
        b.chars = Objs(4, active: false);
        b.nextBtn = Objs(2, active: false);
        b.spark = C<ParticleSystem>();
        b.flower1 = C<ParticleSystem>();
        b.flower2 = C<ParticleSystem>();
        b.bag = Obj(0, -300);
        b.ad = Hidden();
        b.cam = Cam();
        b.revSnd = C<AudioSource>();
        Run((GameObject)b.gameObject);
        Assert.Equal(mode == "Cake" ? "64.00" : "72.00", b.barcode1.text);
        // The cake checkout copies all four cake sprites, but the sweet checkout fills only slot
        // 0, so slot 3 stays null.
        Assert.Same(mode == "Cake" ? tempVariable.cakeSp[3] : null, b.cake2[3].sprite);
        Assert.Same(mode == "Cake" ? tempVariable.cakeSp[0] : tempVariable.sweetSp[0], b.cake2[0].sprite);

        // A drop 30 off the bag puts table item 0 back at (0, 5000), where Objs created it, and
        // shows nothing.
        b.bDragItem(0);
        Move(b, b.bag, 30);
        b.dropItem();
        Assert.Equal(new Vector3(0, 5000, 0), b.tableItem[0].transform.position);
        Assert.False(Shown(b.bagItem[0]) || Shown(b.nextBtn[1]));
        // A drop on the bag under Story mode shows the bagged item, the ad and Next button 1, and
        // starts flower1.
        Move(b, b.bag);
        b.dropItem();
        Assert.True(Shown(b.bagItem[0]) && !Shown(b.tableItem[0]));
        Assert.True(Shown(b.nextBtn[1]) && !Shown(b.nextBtn[0]) && Shown(b.ad) && b.flower1.isPlaying);
        // Switching to Level and dropping again shows Next button 0 instead, so the mode is read
        // at drop time.
        tempVariable.GameMode = "Level";
        Move(b, b.bag);
        b.dropItem();
        Assert.True(Shown(b.nextBtn[0]));
    }

    [Fact]
    public void SweetCollectionTakesEachShownSweetOnce()
    {
        // The panel offers four of the eight sweet sprites. Each panel prop carries an ItemManager
        // whose myPart is the mark shown once that sweet is collected.
        SweetCollectManager s = C<SweetCollectManager>();
        s.myCamera = Cam();
        s.dragObj = Hidden();
        s.basket = Obj(0, -300);
        s.nextBtn = Hidden();
        s.panel1 = Obj();
        s.charPos1 = Obj(-500);
        s.charPos2 = Obj(-100);
        s.charPos3 = Obj(500);
        s.customer = Obj();
        s.partcle = C<ParticleSystem>();
        s.panelProps = Objs(4);
        foreach (GameObject prop in s.panelProps)
        {
            prop.AddComponent<ItemManager>().myPart = Hidden();
        }
        s.basketProps = Objs(4, active: false);
        s.btns = Objs(8);
        s.itemSprs = Sprs(8);
        s.revSnd = C<AudioSource>();
        s.chars = Objs(4, active: false).ToList();
        Run(s);
        int[] shown = s.curItemList.ToArray();
        // curItemList holds the four chosen indices, all different, in panel order; the same
        // sprites end up as the first four of tempVariable.sweetSp.
        Assert.Equal(4, shown.Distinct().Count());
        Assert.Equal(shown.Select(i => s.itemSprs[i]), s.panelProps.Select(p => p.GetComponent<Image>().sprite));
        Assert.Equal(shown.Select(i => s.itemSprs[i]), tempVariable.sweetSp.Take(4));
        Assert.True(Shown(s.panel1) && !Shown(s.basket));
        Assert.Equal(s.charPos2.transform.position, s.customer.transform.position);

        // The dragged object must be hidden after every hit test, whether or not the drop is
        // taken.
        void Drop(int sweet, float dx = 0)
        {
            Point(s.basket, dx);
            s.OnDrag(sweet);
            s.HitTest();
            Assert.False(Shown(s.dragObj));
        }
        // A sweet that is not on the panel fills no basket slot, and the one 30 off the basket is
        // missed too.
        Drop(Enumerable.Range(0, 8).First(i => !shown.Contains(i)));
        Drop(shown[3], 30);
        Assert.DoesNotContain(s.basketProps, Shown);
        Drop(shown[3]);
        Assert.True(Shown(s.basket) && Shown(s.basketProps[0]));
        Assert.Same(s.itemSprs[shown[3]], s.basketProps[0].GetComponent<Image>().sprite);
        Assert.True(Shown(s.panelProps[3].GetComponent<ItemManager>().myPart));
        // Dropping an already collected sweet again leaves slot 1 empty, so each sweet fills a
        // slot only once.
        Drop(shown[3]);
        Assert.False(Shown(s.basketProps[1]));

        // Next appears only after the fourth distinct sweet. At that point the panel hides, every
        // button closes and the customer moves to charPos3.
        Drop(shown[0]);
        Drop(shown[1]);
        Assert.False(Shown(s.nextBtn));
        Drop(shown[2]);
        Assert.True(Shown(s.nextBtn) && !Shown(s.panel1));
        Assert.DoesNotContain(s.btns, Open);
        Assert.Equal(s.charPos3.transform.position, s.customer.transform.position);
    }

    [Theory]
    [InlineData("Cake", 1, 0, "checkout-cake")]
    [InlineData("Sweet", 2, 1, "checkout-dress")]
    [InlineData("Clean", 0, 2, "checkout-party")]
    public void MoneyAddingUpToThePriceGoesOnItsSlots(string mode, int priceIndex, int shown, string checkout)
    {
        tempVariable.moneyMode = mode;
        tempVariable.prices = new int[3];
        tempVariable.prices[priceIndex] = 27;
        tempVariable.cakeSp = Sprs(4);
        tempVariable.sweetSp = Sprs(6);
        tempVariable.cleanSp = Sprs(6);
        tempVariable.cleanSize = new[] { 10f, 20, 30, 40, 50, 60 };
        MoneyManager m = C<MoneyManager>();
        m.myCamera = Cam();
        m.runtimeObj = Hidden();
        m.runtimeObj.AddComponent<ItemManager>();
        m.nextBtn = Hidden();
        m.parentObj = Obj(0, -400).transform;
        m.partcle = C<ParticleSystem>();
        m.barTxt = Texts(3);
        m.cake = Imgs(4);
        m.sweet = Imgs(1);
        m.bagItem = Imgs(6);
        m.moneyies = Objs(3);
        m.props = Objs(3, active: false);
        m.moeneySprs = Sprs(3);
        m.rsValAry = new[] { 1, 5, 10 };
        m.revSnd = C<AudioSource>();
        Run(m);
        Assert.Equal("27.00", m.barTxt[shown].text);
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == shown), m.props.Select(Shown));
        // In Clean mode, bag item 3 is 40 wide, equal to cleanSize[3]; in Sweet mode, the sweet is
        // 80 wide, its sprite's 1-unit width times 80.
        Assert.Equal(mode == "Clean" ? 40 : 0, m.bagItem[3].GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(mode == "Sweet" ? 80 : 0, m.sweet[0].GetComponent<RectTransform>().sizeDelta.x);

        GameObject[] pieces = Enumerable.Range(0, m.parentObj.childCount).Select(i => m.parentObj.GetChild(i).gameObject).ToArray();
        // The 27 is paid out largest note first from values 1, 5 and 10: 10 + 10 + 5 + 1 + 1 = 27.
        // Each piece is named by its value, and the 5 takes sprite 1, the same index as 5 in
        // rsValAry.
        Assert.Equal(new[] { "10", "10", "5", "1", "1" }, pieces.Select(p => p.name));
        Assert.Same(m.moeneySprs[1], pieces[2].GetComponent<Image>().sprite);
        // The pieces carry ItemManager components, which are started here as the engine would
        // start them.
        Run(pieces);
        GameObject note = pieces[0];
        Vector3 start = note.transform.position;
        // Dropping the first 10 on slot 1, which is not its group's slot, leaves it at its start
        // and still open.
        Point(m.moneyies[1]);
        m.OnDrag(note);
        m.HitTest(note);
        Assert.Equal(start, note.transform.position);
        Assert.True(Open(note));
        // Each piece dropped 24 off its own group's slot snaps onto the slot and closes; Next
        // stays hidden until all five are placed.
        foreach (GameObject piece in pieces)
        {
            Assert.False(Shown(m.nextBtn));
            Point(m.moneyies[piece.GetComponent<ItemManager>().myGroup], 24);
            m.OnDrag(piece);
            m.HitTest(piece);
            Assert.Equal(m.moneyies[piece.GetComponent<ItemManager>().myGroup].transform.position, piece.transform.position);
            Assert.False(Open(piece));
        }
        Assert.True(Shown(m.nextBtn));
        // nextLevel loads the checkout scene that matches the money mode.
        m.nextLevel();
        Assert.Equal(checkout, Application.loadedLevelName);
    }
}
