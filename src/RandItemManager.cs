/*
 * Runs a vegetable shop round in which four customers arrive in turn, each ordering six distinct
 * vegetables out of 24, and the player drags vegetables from two scrolling racks into a basket.
 * GenerateRandVegs builds each order and calls customerEntry. HitTest accepts a drop near the
 * basket only if that vegetable is still on the order. An emptied order sends the customer out
 * through customerExit and GotoNextCustomer, which builds the next order. After the fourth order,
 * every vegetable button is disabled and the next button is shown. Six vegetable buttons stay
 * locked until a rewarded video completes, with unlocks saved in the Veg PlayerPrefs string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandItemManager : MonoBehaviour
{
    public Camera myCamera;

    public GameObject dragObj;
    public GameObject basket;

    public GameObject rack1;
    public GameObject rack2;
    public GameObject bg;

    public GameObject nextBtn;
    public GameObject panel1;
    public GameObject btn1;
    public GameObject btn2;

    public GameObject charPos1;
    public GameObject charPos2;
    public GameObject charPos3;

    public GameObject customer;

    public GameObject adPop1;
    public GameObject adPop2;

    public GameObject curRewardBtn;

    /// <summary>
    /// Reward slot chosen in rewardAdClick; onVideoComplete unlocks this slot, so it has to be set
    /// before the ad plays.
    /// </summary>
    int curRewardId;

    /// <summary>
    /// Set by the handler's availability event and cleared in OnDisable; decides whether tapping a
    /// reward button offers the ad.
    /// </summary>
    bool isAvailable;

    public ParticleSystem partcle;
    public ParticleSystem rewardPart;

    public GameObject[] panelProps;
    public GameObject[] basketProps;
    public GameObject[] corrects;

    public GameObject[] btns;
    public GameObject[] rewardBtn;

    public Sprite[] vegSprs;

    public AudioSource revSnd;

    int curN;
    int rand;
    int curVegID;
    int vegCount = 0;
    /// <summary>
    /// Number of completed customer orders; reaching four ends the game.
    /// </summary>
    int levelC;

    public Vector3 rack1Pos;
    public Vector3 rack2Pos;
    public Vector3 bgPos;

    public bool isMoveR;
    public bool isMoveL;

    GameObject curChar;
    public List<int> curVegList = new List<int>();
    public List<GameObject> chars = new List<GameObject>();

    public Image[] panel3PropsImg = new Image[24];

    /// <summary>
    /// Six unlock flags, '0' for locked and '1' for unlocked, loaded from and saved back to
    /// PlayerPrefs Veg.
    /// </summary>
    public string[] levelsComplete = new string[6];

    int[] makeReward = new int[6] { 4, 9, 7, 19, 16, 17 };
    /// <summary>
    /// Button index locked by each reward slot; for example, slot 2 locks btns[10].
    /// </summary>
    int[] lockNo = new int[6] { 0, 7, 10, 20, 19, 17 };

    public List<int> vegList2 = new List<int>();
    void Start()
    {
        panel1.SetActive(false);

        rack1Pos = rack1.transform.position;
        rack2Pos = rack2.transform.position;
        bgPos = bg.transform.position;

        // Names 0 to 3 survive removal from chars in customerEntry, so a character's original
        // number can still be read after the list indices shift; chars needs at least four
        // entries.
        for (int i = 0; i < 4; i++)
            chars[i].name = i.ToString();

                
            

        // GenerateRandVegs also brings in the first customer.
        GenerateRandVegs();
        checkRewardItems();

    }//start();

    void OnEnable()
    {
        print("Enabled");

        HeyzapHandler.Instance.PreloadRewardedVideoAd();
        
        // OnDisable removes these same handlers, so calling the pair together keeps each handler
        // subscribed exactly once.
        HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += onVideoComplete;
        HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed += adFecthFailed;
        HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete += adInComplete;
        HeyzapHandler.Instance.OnRewardedVideoAdAvailable += videoAvailable;
    }

    void OnDisable()
    {
        
        print("Disabled");

     
        HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= onVideoComplete;
        HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed -= adFecthFailed;
        HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete -= adInComplete;
        HeyzapHandler.Instance.OnRewardedVideoAdAvailable -= videoAvailable;

        isAvailable = false;

    }

    void videoAvailable(string tag)
    {
        isAvailable = true;
    }

    void checkRewardItems()
    {
        // All 24 buttons are enabled first, and then only those tied to locked slots are disabled
        // again; btns needs 24 entries.
        for (int i = 0; i < 24; i++)
        {
            btns[i].GetComponent<CanvasGroup>().interactable = true;
            btns[i].GetComponent<CanvasGroup>().blocksRaycasts = true;

        }
        //while Starting      
        string lvString = PlayerPrefs.GetString("Veg");

        print("Starting" + lvString);
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            // The saved string needs at least six characters; MenuManager seeds Veg as six zeros
            // when it is missing.
            levelsComplete[i] = lvString[i].ToString();
        }

        for (int i = 0; i < levelsComplete.Length; i++)
        {
            if (levelsComplete[i] == "0")
            {
                rewardBtn[i].SetActive(true);
                btns[lockNo[i]].GetComponent<CanvasGroup>().interactable = false;
                btns[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
            else
            {
                rewardBtn[i].SetActive(false);
                btns[lockNo[i]].GetComponent<CanvasGroup>().interactable = true;
                btns[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }//checkRewardItems();

    public void rewardAdClick(int n)
    {
        // Without an available ad, the second popup is shown and curRewardId keeps its previous
        // value.
        if (isAvailable)
        {

            adPop1.SetActive(true);
            curRewardId = n;

        }
        else
        {
            adPop2.SetActive(true);

        }


    }//rewardAdClick();

    public void closeAndPlayAd()
    {
        adPop1.SetActive(false);

        HeyzapHandler.Instance.ShowRewardedVideoAds();

    }//closeAndPlayAd();

    void adFecthFailed(string tag)
    {
        print("Ad Status: Ad Fetch Failed");
        // Unsubscribing and resubscribing requests another preload and clears isAvailable until
        // the next availability event.
        OnDisable();
        OnEnable();

    }



    void adInComplete(string tag)
    {
        print("Ad Status: InComplete");


    }



    void onVideoComplete(string tag)
    {
        print("Ad Status: Completed");
        // Unlocks the button for the stored slot, marks the slot '1' and saves the whole flag
        // string; slot 2 unlocked from 000000 saves 001000.
        btns[lockNo[curRewardId]].GetComponent<CanvasGroup>().interactable = true;
        btns[lockNo[curRewardId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
        rewardPart.gameObject.transform.position = btns[lockNo[curRewardId]].transform.position;
        rewardBtn[curRewardId].SetActive(false);

        levelsComplete[curRewardId] = "1";

        string sendVal = string.Empty;
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            sendVal += levelsComplete[i];
        }
        
        PlayerPrefs.SetString("Veg", sendVal);

        // Re-registers the handlers and requests a new ad, so the next reward tap waits for a
        // fresh availability event.
        OnDisable();
        OnEnable();

        print("Ad Status: Completed + Rewared" + sendVal);

        rewardPart.Play();

    }

   

    public void MoveRight(bool b)
    {
        // Update keeps scrolling right for as long as this flag stays true.
        isMoveR = b;

    }//MoveRight();

    public void MoveLeft(bool b)
    {
        isMoveL = b;
    }//MoveLeft();

    void Update()
    {
        // Racks move at 30 units per second and the background at 15, half the speed. rack1's x is
        // checked before each step, which keeps it roughly between -200 and 0, though one frame's
        // step can carry it slightly past the limit.
        if (isMoveL)
        {
            if (rack1.transform.position.x > -200)
            {
                rack1.transform.Translate(Vector3.right * Time.deltaTime * -30);
                rack2.transform.Translate(Vector3.right * Time.deltaTime * -30);
                bg.transform.Translate(Vector3.right * Time.deltaTime * -15);
            }
        }

        if (isMoveR)
        {
            if (rack1.transform.position.x < 0)
            {
                rack1.transform.Translate(Vector3.right * Time.deltaTime * 30);
                rack2.transform.Translate(Vector3.right * Time.deltaTime * 30);
                bg.transform.Translate(Vector3.right * Time.deltaTime * 15);
            }
        }
    }//update();
        
    /// <summary>
    /// Shows the shared drag object with vegetable n's sprite at 120 times its bounds, placed under
    /// the mouse; HitTest later uses curVegID to judge the drop.
    /// </summary>
    public void OnDrag(int n)
    {
        curVegID = n;
        dragObj.GetComponent<Image>().sprite = vegSprs[n];

        Sprite sp = dragObj.GetComponent<Image>().sprite;
        float wdt, hgt;
        wdt = sp.bounds.size.x * 120;
        hgt = sp.bounds.size.y * 120;

        dragObj.GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);


        dragObj.SetActive(true);
        dragObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        

    }//OnDrag();

    public void HitTest()
    {

        float dist = Vector3.Distance(basket.transform.position, dragObj.transform.position);

        // Once the basket holds as many items as the order panel, further drops are ignored.
        if(vegCount < panelProps.Length)
        {
            int index = 0;
            bool correctItem = false;
            
            
            // Order entries are distinct, so at most one index matches.
            for (int i = 0; i <  curVegList.Count; i++)
            {
                if(curVegID == curVegList[i])
                {
                    correctItem = true;
                    index = i;
                }
            }

            // A wrong vegetable, or a drop 30 or more units from the basket, changes nothing
            // except hiding the drag object below.
            if (dist < 30 && correctItem)
            {
                
                curVegList.RemoveAt(index);

                
                for (int i = 0; i < panelProps.Length; i++)
                {
                    // Lights the marker on the order panel entry whose myID matches, showing that
                    // vegetable as collected.
                    if (curVegID == panelProps[i].GetComponent<ItemManager>().myID)
                    {
                        panelProps[i].GetComponent<ItemManager>().myPart.SetActive(true);
                    }
                }
                

                // vegCount is both the basket slot to fill and the count of items accepted for
                // this customer.
                basketProps[vegCount].GetComponent<Image>().sprite = vegSprs[curVegID];

                Sprite sp = basketProps[vegCount].GetComponent<Image>().sprite;
                float wdt, hgt;
                wdt = sp.bounds.size.x * 100;
                hgt = sp.bounds.size.y * 100;

                basketProps[vegCount].GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);
                
                basketProps[vegCount].SetActive(true);
                partcle.Emit(30);
                revSnd.Play();
                vegCount++;

                // An empty order finishes the customer; with fewer than four orders done, the
                // customer exits after 0.5 seconds and the next one follows.
                if(curVegList.Count <= 0)
                {
                    levelC++;
                    
                    if (levelC >= 4)
                    {
                        print("Game Finished");

                        for (int i = 0; i < btns.Length; i++)
                            btns[i].GetComponent<CanvasGroup>().interactable = false;

                        for (int i = 0; i < btns.Length; i++)
                            btns[i].GetComponent<CanvasGroup>().blocksRaycasts = false;

                        panel1.SetActive(false);

                        btn1.SetActive(false);
                        btn2.SetActive(false);
                        nextBtn.SetActive(true);
                        
                    }//if();
                    else
                    {
                        Invoke("customerExit", 0.5f);
                    }
                
                }//if();

                
            }//if();

        }//if();
        

        // Runs on every drop, hit or miss, so the dragged copy always disappears.
        dragObj.SetActive(false);
    }//HitTest();

    /// <summary>
    /// Restores the racks and background to their Start positions, clears the basket and order
    /// markers, then builds the next order, which brings in a new customer.
    /// </summary>
    void GotoNextCustomer()
    {
        vegCount = 0;
        rack1.transform.position = rack1Pos;
        rack2.transform.position = rack2Pos;
        bg.transform.position = bgPos;

        for (int i = 0; i < basketProps.Length; i++)
            basketProps[i].SetActive(false);
            
         for (int i = 0; i < panelProps.Length; i++)
            panelProps[i].GetComponent<ItemManager>().myPart.SetActive(false);

        GenerateRandVegs();
        
    }//GotoNextCustomer();

    void customerEntry()
    {
        

        // Picks only from characters not yet used; removing the pick stops any character from
        // appearing twice, and with four characters the list is empty after the fourth customer.
        int rand = UnityEngine.Random.Range(0, chars.Count);
        print(rand);

        if (curChar != null)
            curChar.SetActive(false); 
        // The name set in Start gives the character's original number, which is stored in
        // tempVariable.vegCharNo.
        tempVariable.vegCharNo = int.Parse(chars[rand].name);

        chars[rand].SetActive(true);
        curChar = chars[rand];

        chars.RemoveAt(rand);

        panel1.SetActive(true);
        btn1.SetActive(true);
        btn2.SetActive(true);

        // The customer starts at charPos1 and tweens to charPos2 over 2 seconds.
        customer.transform.position = charPos1.transform.position;

        iTween.MoveTo(customer, charPos2.transform.position, 2f);

    }//customerEntry();

    void customerExit()
    {
        panel1.SetActive(false);
        btn1.SetActive(false);
        btn2.SetActive(false);

        // GotoNextCustomer runs after 3 seconds, before this 5-second exit tween has finished.
        iTween.MoveTo(customer, charPos3.transform.position, 5f);
        Invoke("GotoNextCustomer", 3f);
    }//customerExit();

    void GenerateRandVegs()
    {
        curVegList.Clear();
        vegList2.Clear();
        for (int i = 0; i < 24; i++)
        {
            vegList2.Add(i);
        }
        // Draws six without replacement: each pick removes its number from vegList2, so the order
        // holds six distinct values from 0 to 23 and 18 numbers remain.
        for (int i = 0; i < 6; i++)
        {
            rand = UnityEngine.Random.Range(0, vegList2.Count);
            curVegList.Add(vegList2[rand]);

            vegList2.RemoveAt(rand);
        }

        // panelProps can have at most six entries, since only six vegetables are chosen.
        for(int i = 0; i < panelProps.Length; i++)
        {
            panelProps[i].GetComponent<Image>().sprite = vegSprs[curVegList[i]];
            panelProps[i].GetComponent<ItemManager>().myID = curVegList[i];
            tempVariable.vegNo[i] = curVegList[i];
            tempVariable.vegSp[i] = vegSprs[curVegList[i]];
            // Integer Range(10, 100) gives 10 to 99, so weights run from 1.0 to 9.9; a draw of 47
            // is stored as 4.7.
            tempVariable.vegWeight[i] = (UnityEngine.Random.Range(10, 100) / 10f).ToString("0.0");
        }

        print("hi");

        customerEntry();

        // vegList2 keeps ascending order through removals, so these extras are the two lowest
        // numbers not in the order; customerEntry has already run by this point.
        tempVariable.vegNoExtra[0] = vegList2[0];
        tempVariable.vegNoExtra[1] = vegList2[1];

    }//GenerateRandVegs();

    

}//class();
