/*
 * Drives a cleaning-shop round. A guest enters, six random items out of twelve are listed on a
 * tray with ticks, and the player drags the matching items into the basket. Each pick stores its
 * sprite, price and size on tempVariable, where CashCleanManager reads them. The level ends when
 * every tick is gone. Separately, an item dragged onto its stand spot turns that spot gColor; once
 * all seven spots in arr2 are coloured, the girl leaves and another guest enters. Six reward slots
 * unlock items after a rewarded video, and progress is saved under PlayerPrefs "Cleaning".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class CleaningManager : MonoBehaviour {

	public List<int> arr1 = new List<int>();
	public List<int> arr2 = new List<int>();
	public List<int> arr3 = new List<int>();
	public List<int> arr4 = new List<int>();
	public List<GameObject> chars = new List<GameObject>();
	public List<GameObject> tick = new List<GameObject>();
	public List<GameObject> tick2 = new List<GameObject>();
	private int[] makeReward = new int[] {2,13,17,12,8,4};
	/// <summary>
	/// lockNo maps reward slot i to an item index; slot 1, for example, locks dragItem4[13] and its
	/// stand spot.
	/// </summary>
	private int[] lockNo = new int[] {2,13,17,12,8,4};
	public Image[] standItem, trayItem, trayItem2;
	public Color myColor, gColor;
	public int[] itemRs;
	public Sprite[] itemSp;
	public Animator tray, tray2;
	public ParticleSystem Spark, rewardPart;
	public Camera cam;
	public GameObject curItem,girlChar, guestChar, girlPosInObj, girlPosOutObj,charPos1Obj,charPos2Obj, charPos3Obj,basket,dummy,dragI,curChar,nextBtn,popup,adPop1,adPop2,curRewardBtn;
	public GameObject[] basketItem, dragItem4, rewardBtn;
	private int itemNo,count,player,charNo,curRewardId;
	public Vector3 pos,girlposIn, girlPosOut,charPos1,charPos2, charPos3;
	public AudioSource revSnd;
	public Image[] panel3PropsImg = new Image[24];
	/// <summary>
	/// Holds one "0" or "1" per reward slot, read from and saved back to the "Cleaning" preference.
	/// </summary>
	public string[] levelsComplete = new string[6];
	private bool isAvailable = true;

	// Use this for initialization
	void Start () {
		tray2.Play ("New State");
		for (int i = 0; i < arr1.Count; i++) {
			arr1 [i] = i; 
			// arr4 keeps a copy of the index list that setRandomItems rebuilds arr1 from each
			// round, so it must hold at least twelve entries.
			this.arr4[i] = this.arr1[i];
		}
		for (int i = 0; i < 4; i++) {
			// The names carry each character's original index, because charEnter removes
			// characters from the list and reads the index back from the name.
			this.chars [i].name = i.ToString ();
		}
		for (int i = 0; i < 6; i++) {
			this.tick2 [i] = this.tick [i]; 
		}
		girlposIn = girlPosInObj.transform.position;
		girlPosOut = girlPosOutObj.transform.position;
		charPos1 = charPos1Obj.transform.position;
		charPos2 = charPos2Obj.transform.position;
		charPos3 = charPos3Obj.transform.position;
		player = 0;
		charEnter ();
		checkRewardItems ();
	}

	void OnEnable(){
		print ("Enabled");
		HeyzapHandler.Instance.PreloadRewardedVideoAd ();
		HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += onVideoComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed += adFecthFailed;
		HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete += adInComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdAvailable += videoAvailable;
	}

	void OnDisable(){
		print ("Disabled");
		HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= onVideoComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed -= adFecthFailed;
		HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete -= adInComplete;
		HeyzapHandler.Instance.OnRewardedVideoAdAvailable -= videoAvailable;
		isAvailable = false;
	}

	private void videoAvailable(string tag){
		isAvailable = true;
	}


	private void checkRewardItems(){
		for (int i = 0; i < 19; i++) {
			dragItem4 [i].GetComponent<CanvasGroup> ().interactable = true;
			dragItem4 [i].GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}
		// The saved string needs one character per entry of levelsComplete, or the indexing below
		// throws.
		string lvString = PlayerPrefs.GetString ("Cleaning");
		for (int i = 0; i < levelsComplete.Length; i++) {
			levelsComplete [i] = lvString [i].ToString ();
		}
		for (int i = 0; i < levelsComplete.Length; i++) {
			if (levelsComplete [i] == "0") {
				rewardBtn [i].SetActive (true);
				// A "0" leaves the item visible but blocks pointer input to it until its reward is
				// claimed.
				dragItem4 [lockNo [i]].GetComponent<CanvasGroup> ().interactable = false;
				dragItem4 [lockNo [i]].GetComponent<CanvasGroup> ().blocksRaycasts = false;
			} else {
				rewardBtn [i].SetActive (false);
				dragItem4 [lockNo [i]].GetComponent<CanvasGroup> ().interactable = true;
				dragItem4 [lockNo [i]].GetComponent<CanvasGroup> ().blocksRaycasts = true;
			}
		}
	}

	public void rewardAdClick(int val){
		// isAvailable is set by the handler's availability event and cleared by OnDisable.
		if (isAvailable) {
			adPop1.SetActive (true);
			curRewardId = val;
		} else {
			adPop2.SetActive (true);
		}
	}

	public void closeAndPlayAd(){
		adPop1.SetActive (false);
		HeyzapHandler.Instance.ShowRewardedVideoAds ();
	}

	private void adFecthFailed(string tag){
		print ("Ad Status: Ad Fetch Failed");
		// Unsubscribing before resubscribing keeps each handler attached once and asks the handler
		// to preload another video.
		OnDisable ();
		OnEnable ();
	}

	private void adInComplete(string tag){
		print ("Ad Status: InComplete");
	}

	private void onVideoComplete(string tag){
		print ("Ad Status: Completed");
		dragItem4 [lockNo[curRewardId]].GetComponent<CanvasGroup> ().interactable = true;
		dragItem4 [lockNo[curRewardId]].GetComponent<CanvasGroup> ().blocksRaycasts = true;
		rewardPart.transform.position = standItem [lockNo[curRewardId]].transform.position;
		rewardBtn [curRewardId].SetActive (false);
		// For slot 0 with a saved "010111", the string becomes "110111" and is saved.
		levelsComplete [curRewardId] = "1";
		string sendVal = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++) {
			sendVal = sendVal + levelsComplete [i];
		}
		PlayerPrefs.SetString ("Cleaning", sendVal);
		OnDisable ();
		OnEnable ();
		print ("Ad Status: Completed + Rewared"+sendVal);
		rewardPart.Play ();

	}

	public void bDragItem(GameObject no){
		curItem = no;
		// The dragged object's name must be an integer, because it indexes standItem.
		itemNo = int.Parse (curItem.name);
		pos = curItem.transform.position;
	}

	public void dragItem(){
		curItem.transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void dropItem(){
		float dis = Vector3.Distance (curItem.transform.position,standItem [itemNo].transform.position );
		// Closer than 10 units counts as placed, and gColor on the stand spot is what checkTrayEnd
		// counts.
		if (dis < 10) {
			Spark.transform.position = standItem [itemNo].transform.position;
			Spark.Emit (30);
			standItem [itemNo].color = gColor;
			curItem.gameObject.SetActive (false);
			curItem.transform.position = pos;
			revSnd.Play ();
		} else {
			curItem.transform.position = pos;
		}
		checkTrayEnd ();
	}

	void checkTrayEnd(){
		int count = 0;
		// Only the first seven entries of arr2 are checked, so arr2 must hold at least seven stand
		// indices.
		for (int i = 0; i < 7; i++) {
			if (standItem [arr2 [i]].color == gColor) {
				count++;
			}
		}
		if (count == 7) {
			tray.Play ("tray out");
			iTween.MoveTo (girlChar, girlPosOut, 1);
			Invoke ("charEnter", 1);
		}
	}

	void charEnter(){
		if (curChar != null) {
			curChar.SetActive (false);
		}
		for (int i = 0; i < 6; i++) {
			basketItem [i].SetActive (false);
		}
		// Picking from a list that loses each chosen character means no guest appears twice while
		// this object lives.
		int charIndex = Random.Range (0, chars.Count);
		chars [charIndex].SetActive (true);
		tempVariable.cleanCharNo = int.Parse(chars [charIndex].name);
		curChar = chars [charIndex];
		chars.RemoveAt (charIndex);
		guestChar.transform.position = charPos1;
		iTween.MoveTo (guestChar, charPos2, 2);
		// Items are set up one second into the guest's two-second walk from charPos1 to charPos2.
		Invoke ("setRandomItems", 1);
	}

	void setRandomItems(){
		tray2.Play ("tray in");
		for (int i = 0; i < arr1.Count; i++) {
			arr1 [i] = i; 

		}
		arr1.Clear ();
		arr3.Clear ();
		tick.Clear ();
		for (int i = 0; i < 12; i++) {
			arr1.Insert (i, arr4 [i]);
			dragItem4 [i].SetActive (true);
		}
		for (int i = 0; i < 6; i++) {
			tick2 [i].SetActive (false);
			tick.Insert (i, tick2 [i]);
			// Each pick removes its index from arr1, so the six listed items all differ; picking
			// 7, for example, leaves eleven candidates.
			int n = Random.Range (0, arr1.Count);
			arr3.Insert (i, arr1 [n]);
			arr1.RemoveAt (n);
			trayItem2 [i].sprite = itemSp [arr3 [i]];
			trayItem2 [i].gameObject.name = arr3 [i].ToString ();
			// Slot i of cleanNo, cleanSp and cleanRs all describe the same picked item.
			tempVariable.cleanNo [i] = arr3 [i];
			tempVariable.cleanSp [i] = itemSp [arr3 [i]];
			tempVariable.cleanRs [i] = itemRs [arr3 [i]];
		}
		count = 0;
		dragI.SetActive (true);
	}



	public void bDragItem2(int no){
		dummy.GetComponent<Image>().sprite = itemSp [no];
		// Sprite bounds times 100 set the dragged image's size; a sprite 0.8 by 1.2 units becomes
		// 80 by 120.
		dummy.GetComponent<RectTransform> ().sizeDelta = itemSp [no].bounds.size * 100;
		itemNo = no;
		pos = dummy.transform.position;
	}

	public void dragItem2(){
		dummy.transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void dropItem2(){
		float dis = Vector3.Distance (dummy.transform.position,basket.transform.position );
		if (dis < 20) {
			for (int i = 0; i < arr3.Count; i++) {
				if (itemNo == arr3 [i]) {
					// arr3 and tick lose the entry at the same index, so their remaining entries
					// stay paired.
					arr3.RemoveAt(i);
					tick [i].SetActive (true);
					tick.RemoveAt(i);
					// Sizes are stored at the item's place in cleanNo, beside its sprite and price.
					int picked = System.Array.IndexOf (tempVariable.cleanNo, itemNo);
					tempVariable.cleanSize [picked] = dummy.GetComponent<RectTransform> ().sizeDelta.x;
					tempVariable.cleanSize2 [picked] = dummy.GetComponent<RectTransform> ().sizeDelta.y;
					Spark.transform.position = basket.transform.position;
					Spark.Emit (30);
					basketItem [count].SetActive (true);
					dragItem4 [itemNo].SetActive (false);
					basketItem [count].GetComponent<Image> ().sprite = itemSp [itemNo];
					dummy.transform.position = pos;
					revSnd.Play ();
					count++;
					break;
				} else {
					dummy.transform.position = pos;
				}
			}
		} else {
			dummy.transform.position = pos;
		}

		checkPlayerEnd ();
	}

	void checkPlayerEnd(){
		if (tick.Count == 0) {
			player++;
			tray2.Play ("tray out");
			iTween.MoveTo (guestChar, charPos3, 5);
			// player is incremented from 0 before this test, so the first guest to finish ends the
			// level.
			if (player < 1) {
				for (int i = 0; i < 6; i++) {
					tick2 [i].gameObject.SetActive (false);
					tick.Insert (i, tick2 [i]);
				}
				Invoke ("charEnter", 3);
			} else {
				endLevel ();
			}
		}
	}
	void endLevel(){
		print ("Level Ended");
		nextBtn.SetActive (true);
	}
}
