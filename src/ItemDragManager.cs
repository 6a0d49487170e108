/*
 * Runs a drag-and-drop game with six groups of props, where each group has a queue of six items
 * that are revealed one at a time. Start shows the panel after 1.5 seconds and puts the first item
 * of each group on that group's drag object. HitTest is called when a drag ends. It checks the
 * distance to the group's destination, reveals the next item in that group's list, and then either
 * loads the following sprite onto the same drag object or hides it. Per-group counters and the
 * shared tempAry and rand fields carry this state between calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; //for list operations

public class ItemDragManager : MonoBehaviour
{
    public GameObject nextBtn;
    public GameObject panel;
    
    public Camera myCamera;

    public Color tempClr;
    public ParticleSystem partcle;

    public GameObject[] dragObjs;
    public GameObject[] destObjs;
    public GameObject[] groupObjs;
    public GameObject[] items0;
    public GameObject[] items1;
    public GameObject[] items2;
    public GameObject[] items3;
    public GameObject[] items4;
    public GameObject[] items5;
    public GameObject[] tempAry;

    public Sprite[] itemSprs;

    public AudioSource revSnd;
    
    /// <summary>
    /// Counts successful drops across all groups; 36 is six groups times six items each, and
    /// reaching it ends the level.
    /// </summary>
    int dragSuccessCount = 0;
    int[] itemAry;
    
    List<int> itemList = new List<int>();

    int rand;
    /// <summary>
    /// Per-group index of the next item to reveal; HitTest post-increments only the counter
    /// matching the dropped object's group.
    /// </summary>
    int item0C = 0;
    int item1C = 0;
    int item2C = 0;
    int item3C = 0;
    int item4C = 0;
    int item5C = 0;

    //Item Manager
    ItemManager dragObjMngr;
    ItemManager destObjMngr;

    void Start()
    {
        
        Invoke("ShowPropsPanel", 1.5f);
        SetSpriteForPanelProps();
            
    }// start();
    
    void Update()
    {
        

    }//update();

    #region chnage_props_panel_sprite

    void ShowPropsPanel()
    {
        panel.SetActive(true);
    }

    void SetSpriteForPanelProps()
    {
        for (int i = 0;  i < 6; i++)
        {
            if(i == 0)
                tempAry = items0;

            if (i == 1)
                tempAry = items1;

            if(i == 2)
                tempAry = items2;

            if(i == 3)
                tempAry = items3;

            if (i == 4)
                tempAry = items4;

            if (i == 5)
                tempAry = items5;

            // rand still holds its default 0 here, so each drag object starts with item 0 of its
            // group; dragObjs needs at least six entries.
            Sprite tempSpr = tempAry[rand].GetComponent<Image>().sprite;
            SetSprite(tempSpr, dragObjs[i]);
        }//for();
    }//SetSpriteForPanelProps();

    /// <summary>
    /// Sizes the rect from the sprite's world bounds times 100, so a sprite 1.5 by 0.8 units
    /// becomes 150 by 80.
    /// </summary>
    void SetSprite(Sprite sp, GameObject obj)
    {
        float wdt = 0.0f;
        float hgt = 0.0f;
        obj.GetComponent<Image>().sprite = sp;
        wdt = sp.bounds.size.x * 100;
        hgt = sp.bounds.size.y * 100;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);
    }//SetSprite();

    #endregion

    void GenerateRandDragItems()
    {
        itemAry = new int[destObjs.Length];

        for(int i = 0; i <  itemAry.Length; i++)
        {
            itemList.Add(i);
        }//for();

        for(int i = 0; i < itemAry.Length; i++)
        {
            rand = UnityEngine.Random.Range(0, itemList.Count);
            itemAry[i] = itemList[rand];
            itemList.RemoveAt(rand);
        }//for()

        for(int i = 0; i < dragObjs.Length; i++)
        {
            Sprite sp = destObjs[i].GetComponent<Image>().sprite;
            SetSprite(sp, dragObjs[i]);
        }//for();
        

    }//GenerateRandDragItems();

    public void HitTest(GameObject obj)
    {
        
        dragObjMngr = obj.GetComponent<ItemManager>();

        float dist = 0.0f;
        // Only the destination of the object's own group counts, so myGroup must be a valid index
        // into destObjs.
        dist = Vector3.Distance(obj.transform.position, destObjs[dragObjMngr.myGroup].transform.position);
        
        
        // A drop 25 or more units away falls to the else branch and snaps back to the local
        // position ItemManager recorded in its Start.
        if (dist < 25)
        {
            if (dragObjMngr.myGroup == 0)
            {
                tempAry = items0;
                // Post-increment: rand takes the current index and the counter moves on, so the
                // second drop in group 0 reveals items0[1].
                rand = item0C++;
            }

            if (dragObjMngr.myGroup == 1)
            {
                tempAry = items1;
                rand = item1C++;
            }

            if (dragObjMngr.myGroup == 2)
            {
                tempAry = items2;
                rand = item2C++;
            }

            if (dragObjMngr.myGroup == 3)
            {
                tempAry = items3;
                rand = item3C++;
            }

            if (dragObjMngr.myGroup == 4)
            {
                tempAry = items4;
                rand = item4C++;
            }

            if (dragObjMngr.myGroup == 5)
            {
                tempAry = items5;
                rand = item5C++;
            }

            tempAry[rand].SetActive(true);
            
            // Each group has indices 0 to 5. While rand is below 5, the object returns to its
            // start carrying the next item's sprite (++rand). After the sixth item it is hidden
            // instead.
            if (rand < 5)
            {
                obj.transform.localPosition = dragObjMngr.myStartPos;
                Sprite tempSpr = tempAry[++rand].GetComponent<Image>().sprite;
                SetSprite(tempSpr, obj);
            }
            else
            {
                obj.SetActive(false);
            }
            
            partcle.gameObject.transform.position = destObjs[dragObjMngr.myGroup].transform.position;
            partcle.Emit(30);
            revSnd.Play();

            dragSuccessCount++;
            
            if (dragSuccessCount >= 36)
            {
                print("Level finished");

                panel.GetComponent<Animator>().Play("PropsPanelAnim1");
                nextBtn.SetActive(true);
            }
        }
        else
        {
            obj.transform.localPosition = dragObjMngr.myStartPos;
        }
       

    }//HitTest();

    public void OnDrag(GameObject obj)
    {
        // Converts the mouse position, at depth 100 in front of myCamera, to world space;
        // SetAsLastSibling draws the object above its siblings while it is dragged.
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        obj.transform.SetAsLastSibling();

    }//OnDrag();

}//class();
