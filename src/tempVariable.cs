/*
 * Keeps game-wide state as static fields (sprite sets, counts, prices and mode strings) that any
 * script can read or change without an instance, plus one helper that puts a sprite on a UI object
 * and sizes it to match.
 */
using UnityEngine;
using UnityEngine.UI;


public class tempVariable : MonoBehaviour {
    public static string[] vegWeight = new string[6];
    public static Sprite[] vegSp = new Sprite[6];
    public static Sprite[] cakeSp = new Sprite[4];
    public static Sprite[] cakeSp1 = new Sprite[4];
    public static Sprite[] dressSp = new Sprite[5];
    public static Sprite[] hallSp = new Sprite[5];
    public static int[] vegNo = new int[6] { 0, 0, 0, 0, 0, 0 };
    public static int[] vegNoExtra = new int[2] { 0, 0 };
    public static int vegCharNo = 0;
    public static int cakeCharNo = 0;
    public static int sweetCharNo = 0;
    public static int cleanCharNo = 0;
    public static string moneyMode = "Cake";
    public static string GameMode = string.Empty;
    public static int[] cleanNo = new int[6] { 0, 0, 0, 0, 0, 0 };
    public static int[] prices = new int[3] { 0, 0, 0 };

    public static int[] cleanRs = new int[6] { 0, 0, 0, 0,0,0 };

    public static Sprite[] cleanSp = new Sprite[6];
    public static float[] cleanSize = new float[6] { 0, 0, 0, 0, 0, 0 };
    public static float[] cleanSize2 = new float[6] { 0, 0, 0, 0, 0, 0 };
    public static Sprite[] sweetSp = new Sprite[6];
    public static bool islock=false;





    /// <summary>
    /// Returns the same object it was given; obj must carry a RectTransform and spr must not be
    /// null.
    /// </summary>
    public static GameObject SetSprite(GameObject obj, Sprite spr ,float ratio=100f)
    {
        float width = 0f, height = 0f;
        Image img = obj.GetComponent<Image>();
        if (img == null)
        {
            obj.AddComponent<Image>();
        }
        // Fetched again because img is still null when the Image was just added.
        obj.GetComponent<Image>().sprite = spr;

        // Bounds are in world units, so a sprite 2.56 by 1.28 units at ratio 100 gives a 256 by
        // 128 rect.
        width = spr.bounds.size.x * ratio;
        height = spr.bounds.size.y * ratio;


        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

        return obj;
    }

}
