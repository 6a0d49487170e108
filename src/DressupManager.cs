/*
 * Runs a dress-up style scene where items dragged onto model slots set that slot's sprite, with
 * some items locked behind rewarded videos. Start sizes levelsComplete from a saved string whose
 * characters ('0' locked, '1' unlocked) hold two reward slots per panel-3 part. ShowPanel3Parts
 * and ShowCurrentP3Group pick the current part, and checkRewardItems places two reward overlays
 * over locked buttons. A click on an overlay starts a video through rewardAdClick and
 * closeAndPlayAd, and onVideoComplete unlocks the button and writes the string back under the
 * PlayerPrefs key chosen by levelMode. EndDrag and CheckHit apply dropped items and show the done
 * button once every group in finalCheckAry has been used, and FromDone copies the result into
 * tempVariable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text;

public class DressupManager : MonoBehaviour
{
    public Camera myCamera;
    public GameObject[] modelParts, Panel3Parts, objs, curRewardingBtns, nextBtn;
    public GameObject model, dummyModel, panel2, panel3, p3BtnUp, p3BtnDown, doneBtn;
    public GameObject panel2G1, panel2G2, ad, reward1, reward2, curRewardBtn;
    public GameObject adPop1, adPop2;
    public Sprite[] props0Sprs, props1Sprs, props2Sprs, props3Sprs, props4Sprs, props5Sprs;
    /// <summary>
    /// hitAmnt is the maximum drop distance from the target slot; curN is the panel-3 part last
    /// opened and selects reward slots curN*2 and curN*2+1.
    /// </summary>
    public int hitAmnt, curRewardId, curN;
    public Image[] dummyModelParts, panel3PropsImg;
    public AudioSource revSnd, btnSnd;
    public ParticleSystem partcle, flower1, flower2, rewardPart;
    public Transform parentObj;
    public Text disp;
    private GameObject curG1, curG2;
    private ItemManager itemMngr;
    /// <summary>
    /// makeReward maps each reward slot to a button index in curRewardingBtns; finalCheckAry gets a
    /// 1 for each model group that has received an item.
    /// </summary>
    public int[] makeReward, finalCheckAry;
    /// <summary>
    /// One entry per character of the saved unlock string for the current levelMode.
    /// </summary>
    public string[] levelsComplete;
    private float amnt;
    public string gameMode, levelMode;
    /// <summary>
    /// Boundary in the combined button list: reward buttons with an index below it are parented to
    /// the first group, the rest to the second.
    /// </summary>
    public int curChilLength;

    private void Start()
    {
        // In CakeBox mode the preview shows the sprites held in tempVariable.cakeSp, which
        // CheckHit fills in Cake and CakeBox modes, and cakeSp1 keeps a copy.
        if (gameMode.Equals("CakeBox"))
        {
            for(int x = 0; x < dummyModelParts.Length; x++)
            {
                tempVariable.cakeSp1[x] = tempVariable.cakeSp[x];
                dummyModelParts[x].sprite = tempVariable.cakeSp[x];
                print(tempVariable.cakeSp[x]);
            }
           
        }
        if (levelMode.Equals("Dress"))
        {
            // The slot count follows the length of whatever was saved under that key.
            levelsComplete = new string[PlayerPrefs.GetString("GirlDress").Length];
        }
        else if (levelMode.Equals("Cake"))
        {
            levelsComplete = new string[PlayerPrefs.GetString("Cake1").Length];
        }
        else if (levelMode.Equals("CakeBox"))
        {
            levelsComplete = new string[PlayerPrefs.GetString("Cake2").Length];
        }
        else if (levelMode.Equals("Set"))
        {
            levelsComplete = new string[PlayerPrefs.GetString("Set").Length];
        }
    }

    /// <summary>
    /// Preloads a rewarded video and subscribes the four handlers; OnDisable removes them, so
    /// calling the pair keeps each handler subscribed once and requests a fresh preload.
    /// </summary>
    void OnEnable()
    {
        print("Enabled");
        //Heyzap
        HeyzapHandler.Instance.PreloadRewardedVideoAd();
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
        // Availability is cleared here and only set again by videoAvailable, so after a failed
        // fetch rewardAdClick shows adPop2 until a new video is reported.
        isAvailable = false;
    }
    /// <summary>
    /// Starts true, so a first click opens the ad prompt before any availability callback has
    /// arrived.
    /// </summary>
    bool isAvailable = true;
    void videoAvailable(string tag)
    {
        isAvailable = true;
    }

    /// <summary>
    /// Refreshes panel 3 for part curN: every prop image is unlocked, then each of the two reward
    /// slots whose saved character is '0' locks its button and covers it with reward1 or reward2.
    /// Example: curN 1 uses slots 2 and 3; if makeReward[2] is 7 and character 2 is '0', button 7
    /// is locked and reward1, named "7", is placed over it.
    /// </summary>
    void checkRewardItems()
    {
        for(int x = 0; x < panel3PropsImg.Length; x++)
        {
            panel3PropsImg[x].GetComponent<CanvasGroup>().interactable = true;
            panel3PropsImg[x].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        int n = curN*2;
        string curPrefs = string.Empty;
        if (levelMode.Equals("Dress"))
        {
            curPrefs = PlayerPrefs.GetString("GirlDress");
        }
        else if (levelMode.Equals("Cake"))
        {
            curPrefs = PlayerPrefs.GetString("Cake1");
        }
        else if (levelMode.Equals("CakeBox"))
        {
            curPrefs = PlayerPrefs.GetString("Cake2");
        }
        else if (levelMode.Equals("Set"))
        {
            curPrefs = PlayerPrefs.GetString("Set");
        }
        for (int x = 0; x < levelsComplete.Length;x++)
        {
            // Reloaded from PlayerPrefs on each call, so the saved string must be at least as long
            // as levelsComplete.
            levelsComplete[x] = curPrefs[x].ToString();
        }
        int r1 = makeReward[n];
        int r2 = makeReward[n+1];

        // Parenting the overlay to the group holding its button makes it show and hide with that
        // group.
        if (r1 < curChilLength)
        {
            reward1.transform.SetParent(curG1.transform);
        }
        else
        {
            reward1.transform.SetParent(curG2.transform );
        }

        if (r2 < curChilLength)
        {
            reward2.transform.SetParent(curG1.transform);
        }
        else
        {
            reward2.transform.SetParent(curG2.transform);
        }

        if (levelsComplete[n] == "0")
        {
            reward1.SetActive(true);
            reward1.name = makeReward[n].ToString();
            curRewardingBtns[makeReward[n]].GetComponent<CanvasGroup>().interactable = false;
            curRewardingBtns[makeReward[n]].GetComponent<CanvasGroup>().blocksRaycasts = false;
            reward1.transform.position = curRewardingBtns[makeReward[n]].transform.position;
            // After matching the button's position, shifts the overlay 20 left and 45 down in
            // anchored units.
            reward1.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward1.GetComponent<RectTransform>().anchoredPosition.x-20f, reward1.GetComponent<RectTransform>().anchoredPosition.y - 45f);
        }
        else
        {
            reward1.SetActive(false);
            curRewardingBtns[makeReward[n]].GetComponent<CanvasGroup>().interactable = true;
            curRewardingBtns[makeReward[n]].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }

        if (levelsComplete[n + 1] == "0")
        {
            reward2.SetActive(true);
            reward2.name = makeReward[n + 1].ToString();
            reward2.transform.position = curRewardingBtns[makeReward[n + 1]].transform.position;
            reward2.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward2.GetComponent<RectTransform>().anchoredPosition.x-20f, reward2.GetComponent<RectTransform>().anchoredPosition.y - 45f);
            curRewardingBtns[makeReward[n + 1]].GetComponent<CanvasGroup>().interactable = false;
            curRewardingBtns[makeReward[n + 1]].GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else
        {
            reward2.SetActive(false);
            curRewardingBtns[makeReward[n + 1]].GetComponent<CanvasGroup>().interactable = true;
            curRewardingBtns[makeReward[n + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    /// <summary>
    /// rew is one of the reward overlays; its name, set by checkRewardItems, is the button index
    /// parsed here and used later by onVideoComplete.
    /// </summary>
    public void rewardAdClick(GameObject rew)
    {
        if (isAvailable)
        {
            adPop1.SetActive(true);
            curRewardId = int.Parse(rew.name);
            curRewardBtn = rew;
        }
        else
        {
            adPop2.SetActive(true);
        }
        print("Ad Status: Started");
    }

    public void closeAndPlayAd()
    {
        adPop1.SetActive(false);
        // The outcome arrives through the handlers subscribed in OnEnable.
        HeyzapHandler.Instance.ShowRewardedVideoAds();
    }

    void adFecthFailed(string tag)
    {
        print("Ad Status: Ad Fetch Failed");
        // Resubscribing through OnDisable and OnEnable also requests a new preload.
        OnDisable(); OnEnable();

    }
    void adInComplete(string tag)
    {
        print("Ad Status: InComplete");
    }
    /// <summary>
    /// Unlocks the button picked in rewardAdClick, marks whichever of the current part's two slots
    /// maps to it as "1", and saves the joined string under the key for levelMode. Example: entries
    /// "0","1","0","0" with slot 2 matched are saved as "0110".
    /// </summary>
    void onVideoComplete(string tag)
    {
        print("Ad Status: Completed");
        curRewardingBtns[curRewardId].GetComponent<CanvasGroup>().interactable = true;
        curRewardingBtns[curRewardId].GetComponent<CanvasGroup>().blocksRaycasts = true;
        rewardPart.transform.position = curRewardingBtns[curRewardId].transform.position;
        curRewardBtn.SetActive(false);
        int m = curN * 2;
        // Only slots curN*2 and curN*2+1 are checked, so the clicked overlay must belong to the
        // part still shown.
        for(int x = m;x <= m+1;x++)
        {
            print(x);
            if (curRewardId == makeReward[x])
            {
                levelsComplete[x] = "1";
            }
        }

        string str = string.Empty;
        for (int x = 0; x < levelsComplete.Length; x++)
        {
            str += levelsComplete[x];
        }
        if (levelMode.Equals("Dress"))
        {
            PlayerPrefs.SetString("GirlDress", str);
        }
        else if (levelMode.Equals("Cake"))
        {
            PlayerPrefs.SetString("Cake1", str);
        }
        else if (levelMode.Equals("CakeBox"))
        {
            PlayerPrefs.SetString("Cake2", str);
        }
        else if (levelMode.Equals("Set"))
        {
            PlayerPrefs.SetString("Set", str);
        }
        // Resubscribes and preloads the next video.
        OnDisable(); OnEnable();
        print("Ad Status: Completed + Rewared" + str);
        rewardPart.Play();
    }





    /// <summary>
    /// Reverses the panel animations, shows the next button matching tempVariable.GameMode, and for
    /// Dress or Set copies the first five model sprites into tempVariable, so modelParts needs at
    /// least five entries.
    /// </summary>
    public void FromDone()
    {
        doneBtn.SetActive(false);
        flower1.Play();
        flower2.Play();
        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        if (tempVariable.GameMode.Equals("Level"))
        {
            nextBtn[0].SetActive(true);
        }
        else
        {
            nextBtn[1].SetActive(true);
        }
        if (gameMode.Equals("Dress"))
        {
            ad.SetActive(true);
            for (int x = 0; x < 5; x++)
            {
                tempVariable.dressSp[x] = modelParts[x].GetComponent<Image>().sprite;
            }

        }
        else if (gameMode.Equals("Set"))
        {
            for (int x = 0; x < 5; x++)
            {
                tempVariable.hallSp[x] = modelParts[x].GetComponent<Image>().sprite;
            }
        }
    }
    /// <summary>
    /// Only 0 and 1 switch groups; any other value leaves both as they are.
    /// </summary>
    public void ShowPanel2G(int n)
    {
        if(n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if(n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }
    }
    public void ShoeCakeBox()
    {
        dummyModel.SetActive(false);
        panel2.SetActive(true);
        model.SetActive(true);
    }
    /// <summary>
    /// Spawns a copy of objs[myID] at the clicked item's position under parentObj; scale is reset
    /// to 1 after parenting, and size is taken from the sprite bounds at 120 per unit, so a 1 by 2
    /// unit sprite becomes 120 by 240.
    /// </summary>
    public void CreateGameObject(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();
        GameObject temp = Instantiate(objs[itemMngr.myID], obj.transform.position, Quaternion.identity);
        temp.transform.SetParent(parentObj);
        temp.transform.localScale = new Vector3(1f,1f,1f);
        Sprite sp = temp.GetComponent<Image>().sprite;
        float wdt, hgt;
        wdt = sp.bounds.size.x * 120f;
        hgt = sp.bounds.size.y * 120f;
        temp.GetComponent<RectTransform>().sizeDelta = new Vector2(wdt, hgt);
    }

    /// <summary>
    /// 0 shows the first group of the current part, any other value the second; checkRewardItems
    /// then reparents the overlays. Needs ShowPanel3Parts to have set curG1 and curG2 first.
    /// </summary>
    public void ShowCurrentP3Group(int n)
    {
        if(n == 0)
        {
            curG1.SetActive(true);
            curG2.SetActive(false);
            p3BtnUp.SetActive(false);
            p3BtnDown.SetActive(true);
            checkRewardItems();
        }
        else
        {
            curG2.SetActive(true); 
            curG1.SetActive(false);
            p3BtnDown.SetActive(false);
            p3BtnUp.SetActive(true);
            checkRewardItems();
        }
        btnSnd.Play();
    }

    /// <summary>
    /// Opens part n of panel 3, whose first two children are taken as its two groups.
    /// </summary>
    public void ShowPanel3Parts(int n)
    {
        curN = n;
        HideAllPanel3Parts();
        Panel3Parts[n].SetActive(true);
        curG1 = Panel3Parts[n].transform.GetChild(0).gameObject;
        curG2 = Panel3Parts[n].transform.GetChild(1).gameObject;
        // Moving the overlays under panel3 first detaches them from the previous part's groups
        // until checkRewardItems places them again.
        reward1.transform.SetParent(panel3.transform);
        reward2.transform.SetParent(panel3.transform);
        // Buttons from both groups are concatenated: with 6 in the first group and 4 in the
        // second, indices 0 to 5 are first-group children and 6 to 9 are second-group children 0
        // to 3.
        curRewardingBtns = new GameObject[curG1.transform.childCount + curG2.transform.childCount];
        for (int x = 0; x < curG1.transform.childCount + curG2.transform.childCount; x++)
        {
            if (x < curG1.transform.childCount)
            {
                curRewardingBtns[x] = curG1.transform.GetChild(x).gameObject;
            }
            else
            {
                curRewardingBtns[x] = curG2.transform.GetChild(x - curG1.transform.childCount).gameObject;
            }
        }
        checkRewardItems();
        curG1.SetActive(true);
        curG2.SetActive(false);
        p3BtnUp.SetActive(false);
        p3BtnDown.SetActive(true);
        panel3.GetComponent<Animator>().Play("Pane3Anim");
        btnSnd.Play();
    }

    void HideAllPanel3Parts()
    {
        panel3.SetActive(true);
        for(int x = 0; x < Panel3Parts.Length;x++)
        {
            Panel3Parts[x].SetActive(false);
        }
    }

    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    /// <summary>
    /// Tests the drop against the slot for the item's group, then always returns the item to its
    /// start position; the slot takes its sprite instead.
    /// </summary>
    public void EndDrag(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();
        float dist = Vector3.Distance(modelParts[itemMngr.myGroup].transform.position, obj.transform.position);
        CheckHit(dist);
        obj.transform.localPosition = itemMngr.myStartPos;
    }

    /// <summary>
    /// Within hitAmnt, shows the group's slot and gives it the sprite from that group's props array
    /// at the item's ID.
    /// </summary>
    private void CheckHit(float dist)
    {
        print(dist);
        if (dist <= hitAmnt)
        {
            modelParts[itemMngr.myGroup].SetActive(true);
            print(itemMngr.myGroup);
            if (itemMngr.myGroup == 0)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props0Sprs[itemMngr.myID];
                if (gameMode.Equals("Cake") || gameMode.Equals("CakeBox"))
                {
                    // Kept in tempVariable for the CakeBox preview set up in Start.
                    tempVariable.cakeSp[0] = props0Sprs[itemMngr.myID];
                }
            }
            else if(itemMngr.myGroup == 1)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props1Sprs[itemMngr.myID];
                if (gameMode.Equals("Cake") || gameMode.Equals("CakeBox"))
                {
                    tempVariable.cakeSp[1] = props1Sprs[itemMngr.myID];
                }
            }
            else if(itemMngr.myGroup == 2)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props2Sprs[itemMngr.myID];
                if (gameMode.Equals("Cake") || gameMode.Equals("CakeBox"))
                {
                    tempVariable.cakeSp[2] = props2Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 3)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props3Sprs[itemMngr.myID];
                if (gameMode.Equals("Cake") || gameMode.Equals("CakeBox"))
                {
                    tempVariable.cakeSp[3] = props3Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 4)
            {
                print(itemMngr.myGroup);
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props4Sprs[itemMngr.myID];
                // In Set mode group 4 also fills modelParts[5] with the same sprite.
                if (levelMode.Equals("Set"))
                {
                    modelParts[5].SetActive(true);
                    modelParts[5].GetComponent<Image>().sprite = props4Sprs[itemMngr.myID];
                }
            }
            else if(itemMngr.myGroup == 5)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props5Sprs[itemMngr.myID];
            }
            partcle.gameObject.transform.position = modelParts[itemMngr.myGroup].transform.position;
            partcle.Emit(30);
            int usedGroups = 0;
            // Setting 1 instead of adding means repeat drops on one group count once: with four
            // groups, using 0, 1 and 3 sums to 3, and only group 2 raises it to 4 and shows the
            // done button.
            finalCheckAry[itemMngr.myGroup] = 1;
            for(int x = 0; x < finalCheckAry.Length; x++)
            {
                usedGroups = usedGroups + finalCheckAry[x];
            }
            if(usedGroups >= finalCheckAry.Length)
            {
                print("Level Finished");
                doneBtn.SetActive(true);
                
            }

        }
    }
}
