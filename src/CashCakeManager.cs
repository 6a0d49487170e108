/*
 * Runs a one-item checkout. After a one-second delay the table item appears, and the player drags
 * it onto the scanner to price it and then into the basket, which runs showNextItem again. Because
 * Count is 1 by then, that call finishes instead: it sets tempVariable.moneyMode to "Cake" and
 * shows the printer. Dragging the printer to the basket reveals barCode2 and nextBtn. Each drag
 * calls a begin method, then a move method, then a drop method, and the begin method saves the
 * position the object snaps back to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class CashCakeManager : MonoBehaviour {

	public Image[] tableItem,cake, cake2;
	public Text barTxt1, barTxt2,rateDisp;
	public Camera cam;
	public GameObject scanner,nextBtn, tItem, basketItem, printer, barCode1, barCode2;
	public AudioSource revSnd, scanSnd;
	public GameObject[] chars, ar;
	/// <summary>
	/// ar1 and ar2 become 1 once ar[1] and ar[2] have been activated, so each of those objects is
	/// switched on at most once.
	/// </summary>
	public int ar1A, ar1,ar2;
	public ParticleSystem spark;
	/// <summary>
	/// scanned lets dropItem accept the item, and scan2 stops the scanner from re-pricing it. Both
	/// are cleared only when showNextItem shows an item.
	/// </summary>
	private bool scanned, scan2;
	private int Count;
	private Vector3 pos;
	private float total;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 4; i++) {
			cake [i].sprite = tempVariable.cakeSp [i];
			cake2 [i].sprite = tempVariable.cakeSp [i];
		}
		chars [tempVariable.cakeCharNo].SetActive (true);
		scan2 = false;
		StartCoroutine (showNextItem (1f));
	}

	IEnumerator showNextItem(float time)
	{
		yield return new WaitForSeconds(time);
		if (Count != 1) {
			scanned = false;
			scan2 = false;
			tableItem [Count].gameObject.SetActive (true);
		}
		else {
			if (ar2 == 0) {
				ar2 = 1;
				ar [2].SetActive (true);
			}
			print ("Finsihed");
			tempVariable.moneyMode = "Cake";
			printer.SetActive (true);
			barCode1.SetActive (true);
		}
	}

	public void bDragItem2(){
		pos = printer.transform.position;
		ar [2].SetActive (false);
	}

	public void dragItem2(){
		// The z of 100 sets the depth at which the pointer's screen point is turned into a world
		// position.
		printer.transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void dropItem2(){
		float dis = Vector3.Distance (printer.transform.position,basketItem.transform.position );
		if (dis < 30){
			barCode2.SetActive (true);
			printer.SetActive (false);
			nextBtn.SetActive (true);
		}
		printer.transform.position = pos;
	}

	public void bDragItem(){
		pos = tItem.transform.position;
		scanner.SetActive (true);
		ar [1].SetActive (false);
		ar [0].SetActive (false);
	}

	public void dragItem(){
		tItem.transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
		float dis = Vector3.Distance (tItem.transform.position,scanner.transform.position );
		if (dis < 10 && !scan2) {
			scan2 = true;
			scanned = true;
			// The int overload of Random.Range excludes its top value and gives 50 to 99, so
			// Mathf.Round leaves it unchanged; for example, 73 shows as "73.00" and is stored in
			// prices[1].
			total = Random.Range (50, 100);
			total = Mathf.Round (total);
			rateDisp.text = total.ToString () + ".00";
			barTxt1.text = total.ToString () + ".00";
			barTxt2.text = total.ToString () + ".00";
			tempVariable.prices [1] = (int)total;
			scanSnd.Play ();
			if (ar1 == 0) {
				ar1 = 1;
				ar [1].SetActive (true);
			}
		}
	}

	public void dropItem(){
		float dis = Vector3.Distance (tItem.transform.position,basketItem.transform.position );
		if (scanned) {
			if (dis < 30) {
				basketItem.gameObject.SetActive (true);
				tItem.transform.position = pos;
				tItem.gameObject.SetActive (false);
				Count++;
				StartCoroutine (showNextItem (0.5f));
				scanner.SetActive (false);
				revSnd.Play ();
				spark.Emit (30);
				scanner.SetActive (false);
				tItem.transform.position = pos;
				ar [1].SetActive (false);
			} else {
				tItem.transform.position = pos;
				scanner.SetActive (false);
			}
		} 
		else {
			tItem.transform.position = pos;
			scanner.SetActive (false);
		}
	}
}
