// The start: plays the opening of the game as the engine would. It builds each scene's objects, sends
// the engine's messages and the UI's clicks and drags, and prints what each scene shows. The game's
// logic is all in the scripts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The pointer's world position depends on this camera's position; the stub Camera adds its own
// position to the screen point it is given.
Camera cam = new GameObject("Camera 2").AddComponent<Camera>();
cam.transform.position = new Vector3(0, 0, -100);

// The menu is built and started once here. Switching to panel3 is the only input it gets before
// GameMode is read.
MenuManager menu = StartMenu();
menu.ShowPanel(menu.panel3);
Console.WriteLine($"Menu: Story chosen, game mode {tempVariable.GameMode}");

DressupManager dress = Ui("Dress-up").AddComponent<DressupManager>();
// A chained assignment gives both gameMode and levelMode the same "Dress" value.
dress.gameMode = dress.levelMode = "Dress";
dress.myCamera = cam;
dress.hitAmnt = 30;
dress.curChilLength = 2;
// finalCheckAry has one slot for each of the five model parts, which matches the five panels the
// loop below walks through.
dress.finalCheckAry = new int[5];
dress.makeReward = new[] { 1, 3, 1, 3, 1, 3, 1, 3, 1, 3 };
// This makes five model parts in a row at y = 300, so part p sits at x = 100 * p. For example,
// part 2 is at (200, 300, 0), and that is where the drag for panel 2 is aimed.
dress.modelParts = Enumerable.Range(0, 5).Select(p => Ui("part " + p, 100 * p, 300)).ToArray();
dress.panel3 = Ui("Panel3", 0, -200);
dress.panel2 = Ui("Panel2");
dress.panel3.AddComponent<Animator>();
dress.panel2.AddComponent<Animator>();
// Panel3Parts are children of panel3, one per part. The item groups below are children of these,
// so each panel holds its own items.
dress.Panel3Parts = Enumerable.Range(0, 5).Select(p => Ui("parts " + p, 0, 0, dress.panel3)).ToArray();
Sprite[][] props = new Sprite[5][];
for (int p = 0; p < 5; p++)
{
    // Every dress sprite has unit bounds. Any size worked out as bounds times a factor therefore
    // comes out the same for all of them.
    props[p] = Enumerable.Range(0, 4).Select(k => new Sprite { name = $"dress {p}.{k}", bounds = new Bounds { size = new Vector3(1, 1, 0) } }).ToArray();
    for (int g = 0; g < 2; g++)
    {
        GameObject group = Ui("group " + g, 0, 0, dress.Panel3Parts[p]);
        for (int k = 0; k < 2; k++)
        {
            // myID = 2 * g + k numbers the four items of a part 0 to 3. x = 60 * myID puts them at
            // 0, 60, 120 and 180. Ui sets the position after SetParent, so these are world
            // coordinates whatever the parent is.
            ItemManager item = Ui("item", 60 * (2 * g + k), -200, group).AddComponent<ItemManager>();
            item.myGroup = p;
            item.myID = 2 * g + k;
            // There is no engine to start the items, so each gets its Start here, before the
            // dress-up manager starts.
            item.gameObject.SendMessage("Start");
        }
    }
}
dress.props0Sprs = props[0];
dress.props1Sprs = props[1];
dress.props2Sprs = props[2];
dress.props3Sprs = props[3];
dress.props4Sprs = props[4];
dress.panel3PropsImg = new Image[0];
dress.reward1 = Ui("reward 1");
dress.reward2 = Ui("reward 2");
dress.nextBtn = new[] { Ui("next (level)"), Ui("next (story)") };
dress.doneBtn = Ui("Done");
dress.ad = Ui("ad");
dress.p3BtnUp = Ui("up");
dress.p3BtnDown = Ui("down");
// Append chains the two next buttons, Done and the ad into four objects. They start hidden, so the
// loop condition and the prints below only see what the scripts switch on.
foreach (GameObject hidden in dress.nextBtn.Append(dress.doneBtn).Append(dress.ad))
{
    hidden.SetActive(false);
}
dress.revSnd = Ui("sound").AddComponent<AudioSource>();
dress.btnSnd = Ui("sound").AddComponent<AudioSource>();
dress.partcle = Ui("particles").AddComponent<ParticleSystem>();
dress.flower1 = Ui("particles").AddComponent<ParticleSystem>();
dress.flower2 = Ui("particles").AddComponent<ParticleSystem>();
dress.rewardPart = Ui("particles").AddComponent<ParticleSystem>();
// The manager is started only after every field above is set, so OnEnable and Start see the whole
// scene.
Start(dress.gameObject);
// The loop ends early if Done appears before all five parts are dressed.
for (int p = 0; p < 5 && !dress.doneBtn.activeSelf; p++)
{
    dress.ShowPanel3Parts(p);
    // Only an open button takes a drag; the locked ones wait for a rewarded video.
    GameObject item = dress.curRewardingBtns.First(b => b.GetComponent<CanvasGroup>().blocksRaycasts);
    // The pointer is placed on part p itself, so the drop lands exactly on its target.
    Input.mousePosition = dress.modelParts[p].transform.position;
    dress.OnDrag(item);
    dress.EndDrag(item);
    Console.WriteLine($"Dress-up: part {p} shows {dress.modelParts[p].GetComponent<Image>().sprite}");
}
Console.WriteLine($"Dress-up: Done {(dress.doneBtn.activeSelf ? "shows" : "is hidden")}");
// Pressing Done should pick the next button for the current game mode, and the print reads which
// one was switched on.
dress.FromDone();
Console.WriteLine($"Dress-up: Done pressed, next button {(dress.nextBtn[1].activeSelf ? "for Story" : "for Level")} shows");

BirthdayManager party = Ui("Birthday").AddComponent<BirthdayManager>();
// The array sizes 4, 5 and 6 give the cake, dress and hall as many images as the birthday script
// fills.
party.cake = Images(4);
party.dress = Images(5);
party.hall = Images(6);
party.eye = new[] { Ui("eye"), Ui("eye") };
party.eye[0].AddComponent<Animator>();
party.eye[1].AddComponent<Animator>();
Start(party.gameObject);
Console.WriteLine("Birthday: the dress shows " + string.Join(", ", party.dress.Select(i => i.sprite)));
// Only the stored value 1 counts as unlocked. With no key stored, the default 0 reads as locked.
Console.WriteLine("Birthday: level mode " + (PlayerPrefs.GetInt("lock", 0) == 1 ? "unlocked" : "locked"));

// A fresh menu is started to show whether the value stored during the birthday scene now opens
// level mode.
StartMenu();

MenuManager StartMenu()
{
    MenuManager m = Ui("Menu").AddComponent<MenuManager>();
    m.lock1 = Ui("lock");
    m.panel1 = Ui("Panel1");
    m.panel2 = Ui("Panel2");
    m.panel3 = Ui("Panel3");
    m.levelPlyBtn = Ui("Level");
    // Panels 2 and 3 start hidden, as they would when the menu first opens.
    m.panel2.SetActive(false);
    m.panel3.SetActive(false);
    Start(m.gameObject);
    // Level mode counts as open only if the lock is hidden and the level button is interactable.
    // Either one alone prints "locked".
    bool open = !m.lock1.activeSelf && m.levelPlyBtn.GetComponent<CanvasGroup>().interactable;
    Console.WriteLine("Menu: level mode " + (open ? "open" : "locked"));
    return m;
}

GameObject Ui(string name, float x = 0, float y = 0, GameObject parent = null)
{
    GameObject obj = new GameObject(name);
    // Every object made here carries an Image and a CanvasGroup. That is why calls such as
    // GetComponent<CanvasGroup>() on these objects find one.
    obj.AddComponent<Image>();
    obj.AddComponent<CanvasGroup>();
    obj.transform.SetParent(parent?.transform);
    // This runs after SetParent, and the position setter works in world space, so x and y are
    // world coordinates. The parent's position only sets localPosition.
    obj.transform.position = new Vector3(x, y, 0);
    return obj;
}

// Each image gets its own new object, named "image", with no parent.
Image[] Images(int n) => Enumerable.Range(0, n).Select(i => Ui("image").GetComponent<Image>()).ToArray();

void Start(GameObject obj)
{
    // OnEnable is sent before Start, as the engine orders them. A script that lacks either method
    // is skipped.
    obj.SendMessage("OnEnable");
    obj.SendMessage("Start");
}
