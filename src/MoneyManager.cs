/*
 * Runs a payment step: the price for the current tempVariable.moneyMode is broken into coins and
 * notes, each spawned as a draggable object. The player drops each piece onto the slot for its
 * denomination. Start first shows the purchased items and price, then spawns the currency.
 * coinCount rises for each piece spawned and falls for each correct drop, and reaching zero shows
 * the next button. nextLevel then loads the checkout scene for the same mode.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour
{
    
    public Camera myCamera;
    public GameObject rack;
    public GameObject runtimeObj;
    public GameObject nextBtn;

    public Transform parentObj;

    public ParticleSystem partcle;//Heart particle system

    public Text[] barTxt;//Price text

    public Image[] cake;//cake image
    public Image[] sweet;//sweet image
    public Image[] bagItem;//bag image


    public GameObject[] moneyies;
    public GameObject[] props;

    public Sprite[] moeneySprs;//10 rubees, 20 rupees

    /// <summary>
    /// Denomination values, indexed the same as moeneySprs and moneyies; GenerateCorrency walks
    /// this array from the end, so ascending order means the largest value is tried first.
    /// </summary>
    public int[] rsValAry;//Money values

    public AudioSource revSnd;

    int[] randRsValAry;
    int rand;
    int coinCount = 0;
    int currenyCount = 0;
    int totalMoneyCount;
    int curMoneyCount;

    List<int> rsValList = new List<int>();

    //ItemManager
    ItemManager itemMngr;
    
    #region nitiate

    void Start()
    {
        randRsValAry = new int[5];
        
        SprInitiation();
        GenerateCorrency();

    }//start();

    void Update()
    {
        
    }//update();

    void SprInitiation()
    {
        // Price index per mode: Clean uses prices[0], Cake prices[1] and Sweet prices[2], the same
        // mapping GenerateCorrency uses.
        string curItem = tempVariable.moneyMode;

        if(curItem == "Cake")
        {
            for(int i = 0; i < 4; i++)
            {
                cake[i].sprite = tempVariable.cakeSp[i];
            }
            
            props[0].SetActive(true);
            barTxt[0].text = tempVariable.prices[1].ToString() + ".00";
        }

        if(curItem == "Sweet")
        {
            for(int i = 0; i < 1; i++)
            {
                sweet[i].sprite = tempVariable.sweetSp[i];

                float wdt, hgt;
                // Sweet sprites are sized at 80 times their bounds rather than the 100 used
                // elsewhere.
                wdt = tempVariable.sweetSp[i].bounds.size.x * 80;
                hgt = tempVariable.sweetSp[i].bounds.size.y * 80;

                sweet[i].GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);
            }

            props[1].SetActive(true);
            barTxt[1].text = tempVariable.prices[2].ToString() + ".00";
        }

        if(curItem == "Clean")
        {
            for(int i = 0; i < 6; i++)
            {
                bagItem[i].sprite = tempVariable.cleanSp[i];
                // Clean items take explicit width and height from cleanSize and cleanSize2 instead
                // of from sprite bounds.
                bagItem[i].GetComponent<RectTransform>().sizeDelta = new Vector2(tempVariable.cleanSize[i], tempVariable.cleanSize2[i]);
            }

            props[2].SetActive(true);
            barTxt[2].text = tempVariable.prices[0].ToString() + ".00";
        }

    }//SprInitiation();
    
    

    #endregion
    
    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        obj.transform.SetAsLastSibling();

    }//OnDrag();

    public void HitTest(GameObject obj)
    {
        float tempDist = 0.0f;
        itemMngr = obj.GetComponent<ItemManager>();
        // A coin's myGroup is its denomination index, so it can only land on the slot for its own
        // value.
        tempDist = Vector3.Distance(moneyies[itemMngr.myGroup].transform.position, obj.transform.position);

        if(tempDist < 25)
        {
            obj.transform.position = moneyies[itemMngr.myGroup].transform.position;

            // Turning off interaction and raycasts locks a placed coin so it can't be dragged
            // again and lets pointer events pass through it.
            obj.GetComponent<CanvasGroup>().interactable = false;
            obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
            
            partcle.gameObject.transform.position = obj.transform.position;
            partcle.Emit(30);
            revSnd.Play();
            
            coinCount--;
            
            if(coinCount == 0)
            {
                print("Finished");
                nextBtn.SetActive(true);
            }
            
        }//if();
        else
        {
            // A miss returns the coin to the local position its ItemManager recorded in Start,
            // which already includes the random offset applied in CreateGameObject.
            obj.transform.localPosition = itemMngr.myStartPos;
        }//else();
    }//HitTest();

    #region money_calculations

    /// <summary>
    /// Greedy change-making: from the largest value down, each value is subtracted as many times as
    /// it fits, spawning one object per subtraction. With values {1, 5, 10} and a price of 27, it
    /// spawns 10, 10, 5, 1, 1 and coinCount ends at 5. A remainder smaller than the smallest value
    /// spawns nothing, and a mode with no price branch leaves mVal at 0, so no currency appears.
    /// </summary>
    void GenerateCorrency()
    {
        coinCount = 0;
        int mVal = 0;

        string curItem = tempVariable.moneyMode;

        if(curItem == "Clean")
        {
            mVal = tempVariable.prices[0];
        }

        if (curItem == "Cake")
        {
            mVal = tempVariable.prices[1];
        }

        if (curItem == "Sweet")
        {
            mVal = tempVariable.prices[2];
        }
        
        Transform curTrans = parentObj;
        
        
        for (int i = rsValAry.Length - 1; i >= 0; i--)
        {
            if (mVal <= 0)
                break;
            
            while (mVal >= rsValAry[i])
            {
            
                mVal = mVal - rsValAry[i];

            
                CreateGameObject(rsValAry[i], i, curTrans);
                coinCount++;
            }

        }

    }//GenerateCorrency();

    void CreateGameObject(int rsID, int sprID, Transform curTrans)
    {
        // Spawns at parentObj's position; sprID selects both the sprite and the slot group, and
        // rsID is the value, also used as the object's name.
        GameObject tempObj = Instantiate(runtimeObj, curTrans.position, Quaternion.identity);
        tempObj.GetComponent<Image>().sprite = moeneySprs[sprID];
        tempObj.GetComponent<ItemManager>().myID = rsID;
        tempObj.GetComponent<ItemManager>().myGroup = sprID;
        
        // SetParent keeps world position and scale by default, so localScale is reset to 1 to take
        // on the parent's scale.
        tempObj.transform.SetParent(parentObj);
        tempObj.transform.localScale = new Vector3(1, 1, 1);
        tempObj.name = rsID.ToString();
        tempObj.SetActive(true);

        // Integer Range excludes the maximum, so the jitter is -20 to 19 on x and -10 to 9 on y,
        // spreading out coins that would otherwise overlap.
        float rndX = UnityEngine.Random.Range(-20, 20);
        float rndY = UnityEngine.Random.Range(-10, 10);

        tempObj.transform.position = new Vector3(tempObj.transform.position.x + rndX, tempObj.transform.position.y + rndY, tempObj.transform.position.z);


        Sprite sp = tempObj.GetComponent<Image>().sprite;
        float wdt, hgt;
        wdt = sp.bounds.size.x * 100;
        hgt = sp.bounds.size.y * 100;
        tempObj.GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);


    }//CreateGameObject();

    #endregion

    /// <summary>
    /// Each mode loads its checkout scene: Sweet maps to checkout-dress and Clean to
    /// checkout-party, and any other mode loads nothing.
    /// </summary>
    public void nextLevel()
    {
        string curItem = tempVariable.moneyMode;

        if(curItem == "Veg")
        {
            Application.LoadLevel("checkout-veg");
        }

        if (curItem == "Cake")
        {
            Application.LoadLevel("checkout-cake");
        }

        if (curItem == "Sweet")
        {
            Application.LoadLevel("checkout-dress");
        }

        if (curItem == "Clean")
        {
            Application.LoadLevel("checkout-party");
        }
    }
    
}//class();
