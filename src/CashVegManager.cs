/*
 * Runs a six-item checkout whose prices are the strings in tempVariable.vegWeight, which also
 * label each item's two barcode texts. Each scan parses the current item's string, adds it to a
 * running total and shows that total. After the sixth item reaches the basket, showNextItem sets
 * moneyMode to "Veg" and shows nextBtn, with no printer stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class CashVegManager : MonoBehaviour {
	public Image[] basketItem, tableItem;
	public Text[] barcode1, barcode2;
	public Text rateDisp;
	public Camera cam;
	public GameObject scanner,nextBtn;
	public AudioSource revSnd, scanSnd;
	public GameObject[] chars;
	public ParticleSystem spark;
	private bool scanned, scan2;
	private int Count;
	private Vector3 pos;
	private float total;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 6; i++) {
			barcode1 [i].text = tempVariable.vegWeight [i];
			barcode2 [i].text = tempVariable.vegWeight [i];
			basketItem [i].sprite = tempVariable.vegSp [i];
			tableItem [i].sprite = tempVariable.vegSp [i];
		}
		chars [tempVariable.vegCharNo].SetActive (true);
		scan2 = false;
		StartCoroutine (showNextItem (1f));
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
			print ("Finsihed");
			tempVariable.moneyMode = "Veg";
			nextBtn.SetActive (true);
		}
	}

	public void bDragItem(){
		pos = tableItem [Count].transform.position;
		scanner.SetActive (true);
	}

	public void dragItem(){
		tableItem [Count].transform.position = cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 100));
		float dis = Vector3.Distance (tableItem[Count].transform.position,scanner.transform.position );
		if (dis < 10 && !scan2) {
			scan2 = true;
			scanned = true;
			// float.Parse throws on text that is not a number in the current culture's format, so
			// every vegWeight entry must parse.
			float testPrice = float.Parse (tempVariable.vegWeight [Count]);
			total += testPrice;
			// Rounding to two decimals keeps float error off the display: 1.25 plus 0.5 shows as
			// 1.75.
			total = Mathf.Round (total * 100) / 100;
			rateDisp.text = total.ToString ();
			scanSnd.Play ();
		}
	}

	public void dropItem(){
		// Items of every slot are dropped against the position of basketItem[1].
		float dis = Vector3.Distance (tableItem[Count].transform.position,basketItem [1].transform.position );
		if (scanned) {
			if (dis < 30) {
				basketItem [Count].gameObject.SetActive (true);
				tableItem [Count].transform.position = pos;
				tableItem [Count].gameObject.SetActive (false);
				Count++;
				StartCoroutine (showNextItem (0.5f));
				scanner.SetActive (false);
				revSnd.Play ();
				spark.Emit (30);
				scanner.SetActive (false);
				// Count was already incremented, so Count-1 is the item just dropped.
				tableItem [Count-1].transform.position = pos;
			} else {
				tableItem [Count].transform.position = pos;
				scanner.SetActive (false);
			}
		} else {
			tableItem [Count].transform.position = pos;
			scanner.SetActive (false);
		}
	}
}
