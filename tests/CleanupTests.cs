/*
 * Tests for the cleanup-room and piece-dragging scenes. Room builds a full manager scene, and
 * Draggable adds started ItemManager scripts whose myID and myGroup equal their index. The tests
 * send the drag calls a player's touch would. They check, in order, that props go into the bin,
 * that five tools clean their patches one after another, that boxes fill the rack, and that pieces
 * are added to their groups, each stage read from what is shown, opened or moved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleanupTests : Scene
{
    static GameObject[] Draggable(int n, GameObject parent = null)
    {
        GameObject[] objs = Objs(n, parent);
        for (int i = 0; i < n; i++)
        {
            // myID and myGroup are both set to the index, so object i belongs to group i.
            objs[i].AddComponent<ItemManager>().myID = i;
            objs[i].GetComponent<ItemManager>().myGroup = i;
            Run(objs[i]);
        }
        return objs;
    }

    static CleanupManager Room()
    {
        CleanupManager c = C<CleanupManager>();
        c.myCamera = Cam();
        c.dustpin = Obj(0, 300);
        c.propsPanel = Obj(0, -400);
        c.panel3 = Hidden();
        c.rack = Obj(800);
        c.truck = Hidden();
        c.progressBar = Hidden();
        c.progressBar1 = Obj();
        c.progressBarObj = Obj();
        c.nextBtn = Hidden();
        c.mainGirl = Hidden();
        c.ad = Hidden();
        c.dustpinTxt = C<Text>();
        c.partcle = C<ParticleSystem>();
        c.flower1 = C<ParticleSystem>();
        c.flower2 = C<ParticleSystem>();
        // One particle system is shared by all four particle fields.
        c.dustPart = c.dustPart2 = c.sprayPart = c.machinePart = C<ParticleSystem>();
        c.dustpinProps = Objs(3, active: false);
        c.panelProps = Draggable(3, c.propsPanel);
        c.objBtns = Objs(5);
        c.objs = Draggable(5);
        c.waters = Objs(4);
        c.soils = Objs(5);
        c.soils1 = Objs(5);
        c.dusts = Objs(5);
        c.drops = Objs(5);
        foreach (GameObject drop in c.drops)
        {
            // The drops start fully transparent. The final check expects them at alpha 0 or below.
            drop.GetComponent<CanvasGroup>().alpha = 0;
        }
        c.boxes = Objs(7, active: false);
        c.dragBoxes = Draggable(7);
        c.popups = Objs(5, active: false);
        c.isCleared = new bool[5];
        c.progressBarObjSprs = Sprs(5);
        // One audio source stands in for all five sound fields.
        c.revSnd = c.wipe = c.vaccum = c.spray = c.rub = C<AudioSource>();
        Run(c);
        return c;
    }

    [Fact]
    public void PropsGoInTheBinThenTheFiveToolsCleanInTurnAndTheTruckComes()
    {
        CleanupManager c = Room();
        GameObject prop = c.panelProps[1];
        Vector3 start = prop.transform.position;
        // An offset of 20 from the bin should leave the prop where it started, and 19 should drop
        // it in.
        Point(c.dustpin, 20);
        c.OnDrag(prop);
        c.PunInDustpin(prop);
        Assert.Equal(start, prop.transform.position);
        Point(c.dustpin, 19);
        c.OnDrag(prop);
        c.PunInDustpin(prop);
        Assert.True(!Shown(prop) && Shown(c.dustpinProps[1]));
        // The counter text shows props binned out of three.
        Assert.Equal("1/3", c.dustpinTxt.text);
        foreach (GameObject other in new[] { c.panelProps[0], c.panelProps[2] })
        {
            Assert.False(Shown(c.panel3));
            Point(c.dustpin);
            c.OnDrag(other);
            c.PunInDustpin(other);
        }
        Assert.Equal("3/3", c.dustpinTxt.text);
        Assert.True(Shown(c.panel3) && !Shown(c.dustpin) && !Shown(c.propsPanel));
        // Only the first tool button opens once all three props are binned.
        Assert.Equal(new[] { true, false, false, false, false }, c.objBtns.Select(Open));

        // The patches each tool cleans: tool 1 and tool 2 both work on soils1, and tool 4 works on
        // the four water patches.
        GameObject[][] patches = { c.dusts, c.soils1, c.soils1, c.soils, c.waters };
        for (int n = 0; n < 5; n++)
        {
            c.ShowObjs(n);
            Assert.True(Shown(c.popups[n]) && Shown(c.progressBar));
            Assert.Same(c.progressBarObjSprs[n], c.progressBarObj.GetComponent<Image>().sprite);
            // The bar width is expected to be 100 + 10 * n, so tool 3 gives 130.
            Assert.Equal(100 + 10 * n, c.progressBarObj.GetComponent<RectTransform>().sizeDelta.x, 3);
            Assert.Equal(Enumerable.Range(0, 5).Select(i => i == n), c.objs.Select(Shown));
            GameObject tool = c.objs[n];
            foreach (GameObject patch in patches[n])
            {
                // Each patch gets up to 110 drags, and the loop stops once the tool hides.
                for (int k = 0; k < 110 && Shown(tool); k++)
                {
                    Point(patch);
                    c.OnDragObj(tool);
                }
                // With five patches per tool, one cleaned patch is expected to fill the bar to
                // 0.2. Tool 4 has only four patches, so it is not checked.
                if (n < 4 && patch == patches[n][0])
                {
                    Assert.Equal(0.2f, c.progressBar1.transform.localScale.x, 1);
                }
            }
            Assert.False(Shown(tool) || Shown(c.progressBar));
            Assert.Equal(0, c.progressBar1.transform.localScale.x);
            // Finishing a tool opens only the next button. After tool 4 none is open.
            Assert.Equal(Enumerable.Range(0, 5).Select(i => i == n + 1), c.objBtns.Select(Open));
        }
        Assert.All(c.drops.Concat(c.soils1), d => Assert.True(d.GetComponent<CanvasGroup>().alpha <= 0));
        Assert.True(Shown(c.truck) && Shown(c.mainGirl) && !Shown(c.panel3));
    }

    [Fact]
    public void BoxesStackOnTheRackInTurnAndTheSeventhEndsTheGame()
    {
        CleanupManager c = Room();
        // The rack is at (800, 0), so an offset of 150 misses, and the box stays where it was
        // dropped, at (950, 0, 0).
        Point(c.rack, 150);
        c.OnDrag(c.dragBoxes[0]);
        c.EndDrag(c.dragBoxes[0]);
        Assert.True(Shown(c.dragBoxes[0]) && !Shown(c.boxes[0]));
        Assert.Equal(new Vector3(950, 0, 0), c.dragBoxes[0].transform.position);
        for (int n = 0; n < 7; n++)
        {
            // Only the first box is left interactable. Each turn then expects the next box to be
            // enabled by the script.
            c.dragBoxes[n].GetComponent<CanvasGroup>().interactable = n == 0;
        }
        for (int n = 0; n < 7; n++)
        {
            Assert.True(c.dragBoxes[n].GetComponent<CanvasGroup>().interactable);
            Assert.False(Shown(c.nextBtn));
            Point(c.rack, 149);
            c.OnDrag(c.dragBoxes[n]);
            c.EndDrag(c.dragBoxes[n]);
            Assert.True(Shown(c.boxes[n]) && !Shown(c.dragBoxes[n]));
        }
        // Only after the seventh box are the next button, the ad and the flower particles
        // expected.
        Assert.True(Shown(c.nextBtn) && Shown(c.ad) && c.flower1.isPlaying && c.flower2.isPlaying);
    }

    [Fact]
    public void PiecesGoOnTheirGroupsTargetsOneAfterAnother()
    {
        ItemDragManager m = C<ItemDragManager>();
        m.nextBtn = Hidden();
        m.panel = Hidden();
        m.panel.AddComponent<Animator>();
        m.myCamera = Cam();
        m.partcle = C<ParticleSystem>();
        // The six draggables are children of an object at (0, -500).
        m.dragObjs = Draggable(6, Obj(0, -500));
        m.destObjs = Objs(6);
        GameObject[][] items = Enumerable.Range(0, 6).Select(g => Objs(6, active: false)).ToArray();
        foreach (GameObject item in items.SelectMany(i => i))
        {
            // Each piece's sprite depends on its x position.
            item.GetComponent<Image>().sprite = Spr("piece", item.transform.position.x / 1000 + 1);
        }
        (m.items0, m.items1, m.items2, m.items3, m.items4, m.items5) = (items[0], items[1], items[2], items[3], items[4], items[5]);
        m.revSnd = C<AudioSource>();
        Run(m);
        Assert.True(Shown(m.panel));
        Assert.Equal(m.items3[0].GetComponent<Image>().sprite, m.dragObjs[3].GetComponent<Image>().sprite);
        // The first piece's size, 100 by 100, is expected on the draggable.
        Assert.Equal(new Vector2(100, 100), m.dragObjs[3].GetComponent<RectTransform>().sizeDelta);

        for (int g = 0; g < 6; g++)
        {
            GameObject drag = m.dragObjs[g];
            Vector3 start = drag.transform.position;
            for (int k = 0; k < 6; k++)
            {
                // An offset of 25 should miss, and 24 should hit.
                Point(m.destObjs[g], 25);
                m.OnDrag(drag);
                m.HitTest(drag);
                Assert.Equal(start, drag.transform.position);
                Assert.False(Shown(items[g][k]));
                Point(m.destObjs[g], 0, 24);
                m.OnDrag(drag);
                m.HitTest(drag);
                Assert.True(Shown(items[g][k]));
                Assert.Equal(k < 5, Shown(drag));
                if (k < 5)
                {
                    Assert.Equal(start, drag.transform.position);
                    // Each piece is expected to grow the draggable by 100: after piece 0 it is 200
                    // wide, after piece 4 it is 600.
                    Assert.Equal(k * 100 + 200, drag.GetComponent<RectTransform>().sizeDelta.x, 3);
                }
                // Next shows only after the last piece of group 5.
                Assert.Equal(g == 5 && k == 5, Shown(m.nextBtn));
            }
        }
        Assert.Equal("PropsPanelAnim1", m.panel.GetComponent<Animator>().state);
    }
}
