// The host's part in the tests: what a scene file and the engine would do. It creates the objects,
// adds the components that the scripts look up and sends the engine's messages; no game logic.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    protected Scene()
    {
        HeyzapHandler.Instance = new HeyzapHandler();
        foreach (string key in new[] { "GirlDress", "Cake1", "Cake2", "Set", "Veg", "Cleaning" })
        {
            PlayerPrefs.SetString(key, "");
        }
        PlayerPrefs.SetInt("lock", 0);
        tempVariable.GameMode = "";
        // At z = -100 the camera puts the pointer on the plane z = 0.
        C<Camera>("Camera 2").transform.position = new Vector3(0, 0, -100);
    }

    /// <summary>
    /// The menu scene, started.
    /// </summary>
    protected static MenuManager Menu()
    {
        MenuManager menu = C<MenuManager>();
        menu.lock1 = Obj();
        menu.panel1 = Obj(name: "Panel1");
        menu.panel2 = Obj(name: "Panel2");
        menu.panel3 = Obj(name: "Panel3");
        menu.panel2.SetActive(false);
        menu.panel3.SetActive(false);
        menu.levelPlyBtn = Obj();
        Run(menu);
        return menu;
    }

    /// <summary>
    /// A UI object (Image, CanvasGroup) at (x, y), under parent when one is given.
    /// </summary>
    protected static GameObject Obj(float x = 0, float y = 0, GameObject parent = null, string name = "o")
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<Image>();
        obj.AddComponent<CanvasGroup>();
        obj.transform.SetParent(parent?.transform);
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    protected static GameObject Hidden(float x = 0, float y = 0)
    {
        GameObject obj = Obj(x, y);
        obj.SetActive(false);
        return obj;
    }

    protected static GameObject[] Objs(int n, GameObject parent = null, bool active = true)
    {
        return Enumerable.Range(0, n).Select(i => { GameObject o = Obj(i * 1000, 5000, parent, i.ToString()); o.SetActive(active); return o; }).ToArray();
    }

    protected static Image[] Imgs(int n, bool active = true) => Objs(n, active: active).Select(o => o.GetComponent<Image>()).ToArray();

    protected static Text[] Texts(int n) => Enumerable.Range(0, n).Select(i => C<Text>()).ToArray();

    /// <summary>
    /// A component of its own object: a script, a sound, a particle system, a camera.
    /// </summary>
    protected static T C<T>(string name = "c") where T : Component, new() => Obj(name: name).AddComponent<T>();

    protected static Sprite Spr(string name, float w = 1, float h = 1)
    {
        return new Sprite { name = name, bounds = new Bounds { size = new Vector3(w, h, 0) } };
    }

    /// <summary>
    /// n sprites named s0, s1, ... each a tenth wider than the one before.
    /// </summary>
    protected static Sprite[] Sprs(int n) => Enumerable.Range(0, n).Select(i => Spr("s" + i, 1 + i / 10f, 2)).ToArray();

    /// <summary>
    /// The scene's camera, found by its name.
    /// </summary>
    protected static Camera Cam() => GameObject.Find("Camera 2").GetComponent<Camera>();

    /// <summary>
    /// The engine's start of each object: OnEnable, then Start.
    /// </summary>
    protected static void Run(params GameObject[] objs)
    {
        foreach (GameObject obj in objs)
        {
            obj.SendMessage("OnEnable");
            obj.SendMessage("Start");
        }
    }

    protected static void Run(params Component[] scripts) => Run(scripts.Select(s => s.gameObject).ToArray());

    /// <summary>
    /// Wires the parts that the cake's, the sweet's and the cleaning goods' cash counters share (the
    /// texts, the scanner at (0, 300), the printer at (0, 800) and the receipt), then starts it.
    /// </summary>
    protected static void StartCounter(dynamic c)
    {
        c.barTxt1 = C<Text>();
        c.barTxt2 = C<Text>();
        c.rateDisp = C<Text>();
        c.cam = Cam();
        c.scanner = Hidden(0, 300);
        c.nextBtn = Hidden();
        c.printer = Hidden(0, 800);
        c.barCode1 = Hidden();
        c.barCode2 = Hidden();
        c.revSnd = C<AudioSource>();
        c.scanSnd = C<AudioSource>();
        c.chars = Objs(4, active: false);
        c.ar = Objs(3, active: false);
        c.spark = C<ParticleSystem>();
        Run((GameObject)c.gameObject);
    }

    /// <summary>
    /// The pointer over obj, or off from it by (dx, dy).
    /// </summary>
    protected static void Point(GameObject obj, float dx = 0, float dy = 0)
    {
        Input.mousePosition = obj.transform.position + new Vector3(dx, dy, 0);
    }

    protected static void Point(Component c, float dx = 0, float dy = 0) => Point(c.gameObject, dx, dy);

    protected static bool Shown(GameObject obj) => obj.activeSelf;

    protected static bool Open(GameObject obj) => obj.GetComponent<CanvasGroup>().interactable && obj.GetComponent<CanvasGroup>().blocksRaycasts;
}
