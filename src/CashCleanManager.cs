/*
 * Runs a six-item checkout in which Count also picks the item being handled: tableItem[Count] is
 * the active item and basketItem[Count] is its basket copy. Each scan adds that slot's price from
 * tempVariable.cleanRs to a running total. The total is shown on the display and on both barcode
 * labels and saved in prices[0]. When Count reaches 6, showNextItem switches to the printer stage,
 * which ends by showing nextBtn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class CashCleanManager : MonoBehaviour {

	public Image[] basketItem, tableItem;
	public Text rateDisp;
	public Camera cam;
	public GameObject scanner,nextBtn, printer, barCode1, barCode2;
	public Text barTxt1, barTxt2;
	public AudioSource revSnd, scanSnd;
	public GameObject[] chars, ar;
	public int ar1A, ar1,ar2;
	public ParticleSystem spark;
	private bool scanned, scan2;
	private int Count;
	private Vector3 pos;
	private float total;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 6; i++){
			basketItem [i].sprite = tempVariable.cleanSp [i];
			tableItem [i].sprite = tempVariable.cleanSp [i];
			// Sizes come from cleanSize and cleanSize2, which CleaningManager.dropItem2 fills per
			// slot, so the table and basket copies get the size the item was dragged at.
			tableItem [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (tempVariable.cleanSize [i], tempVariable.cleanSize2[i]);
			basketItem [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (tempVariable.cleanSize [i], tempVariable.cleanSize2[i]);
		}
		chars [tempVariable.cleanCharNo].SetActive (true);
		scan2 = false;
		StartCoroutine (showNextItem (1f));
		total = 0;
	}

	IEnumerator showNextItem(float time)
	{
		yield return new WaitForSeconds(time);
		if (Count != 6) {
			scanned = false;
			scan2 = false;
			tableItem [Count].gameObject.SetActive (true);
		}
		else {
			if (ar2 == 0) {
				ar2 = 1;
				ar [2].SetActive (true);
			}
			tempVariable.moneyMode = "Clean";
			printer.SetActive (true);
			barCode1.SetActive (true);
		}
	}

	public void bDragItem2(){
		pos = printer.transform.position;
		ar [2].SetActive (false);
	}

	public void dragItem2(){
		printer.transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void dropItem2(){
		// The position of basketItem[1] is the drop target for the printer and for every item.
		float dis = Vector3.Distance (printer.transform.position,basketItem [1].transform.position );
		if (dis < 30){
			barCode2.SetActive (true);
			printer.SetActive (false);
			nextBtn.SetActive (true);
		}
		printer.transform.position = pos;
	}

	public void bDragItem(){
		// The return position is read from the item at Count, so this must run before dragItem
		// moves it.
		pos = tableItem[Count].transform.position;
		scanner.SetActive (true);
		ar [1].SetActive (false);
		ar [0].SetActive (false);
	}

	public void dragItem(){
		tableItem[Count].transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
		float dis = Vector3.Distance (tableItem[Count].transform.position,scanner.transform.position );
		if (dis < 10 && !scan2) {
			scan2 = true;
			scanned = true;
			// Prices accumulate: with cleanRs values of 20 then 35, the display reads "20.00"
			// after the first scan and "55.00" after the second.
			total += tempVariable.cleanRs [Count];
			rateDisp.text = total.ToString () + ".00";
			barTxt1.text = total.ToString () + ".00";
			barTxt2.text = total.ToString () + ".00";
			tempVariable.prices [0] = (int)total;
			scanSnd.Play ();
			if (ar1 == 0) {
				ar1 = 1;
				ar [1].SetActive (true);
			}
		}
	}

	public void dropItem(){
		float dis = Vector3.Distance (tableItem[Count].transform.position,basketItem [1].transform.position );
		if (scanned) {
			if (dis < 30) {
				basketItem [Count].gameObject.SetActive (true);
				tableItem[Count].transform.position = pos;
				tableItem[Count].gameObject.SetActive (false);
				Count++;
				StartCoroutine (showNextItem (0.5f));
				scanner.SetActive (false);
				revSnd.Play ();
				spark.Emit (30);
				scanner.SetActive (false);
				// Count has already advanced, so Count-1 still names the item just placed.
				tableItem [Count-1].transform.position = pos;
				ar [1].SetActive (false);
			} else {
				tableItem[Count].transform.position = pos;
				scanner.SetActive (false);
			}
		} else {
			tableItem[Count].transform.position = pos;
			scanner.SetActive (false);
		}
	}
}
