/*
 * Runs the vegetable checkout. Start shows six vegetable sprites, each with its own weight label
 * from tempVariable, plus the chosen character, and the player then drags each item into the bag.
 * Unlike the other checkouts, the level ends only after all six table items are hidden, and there
 * is a single next button with no game-mode choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutVeg : MonoBehaviour 
{
	public Image[] tableItem;
	public Image[] bagItem;
	public Text[] barcode1;
	public GameObject[] chars;
	public GameObject nextBtn,ad;
	public ParticleSystem spark,flower1,flower2;
	public Vector3 pos;
	public GameObject curItem,bag;
	public Camera cam;
	public AudioSource revSnd;
	 int itemNo;
	// Use this for initialization
	void Start () 
	{
		for(int i=0;i<6;i++)
		{
			barcode1[i].text=tempVariable.vegWeight[i];
			tableItem[i].sprite=tempVariable.vegSp[i];
		}
		chars[tempVariable.vegCharNo].SetActive(true);
	}

	public void bDragItem(int no)
	{
		curItem=tableItem[no].gameObject;
		pos=curItem.transform.position;
		itemNo=no;
	}
	public void dragItem()
	{
		curItem.transform.position=cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100));
	}
	public void dropItem()
	{
		float  dist = Vector3.Distance(curItem.transform.position,bag.transform.position);
		if(dist<30)
		{
			curItem.gameObject.SetActive(false);
			bagItem[itemNo].gameObject.SetActive(true);
			curItem.transform.position=pos;
			revSnd.Play();
			spark.Emit(30);
			checkLevelEnd();
		}
		else
		{
			curItem.transform.position=pos;
		}
	}
	void checkLevelEnd()
	{
		int bagged=0;
		// Counts the hidden table items. For example, after four successful drops bagged is 4 and
		// the level continues; only the sixth drop reaches 6.
		for(int i=0;i<6;i++)
		{
			if(!tableItem[i].gameObject.activeSelf)
			{
				bagged++;
			}
		}
		print (bagged);
		if(bagged==6)
		{
			endLevel();
		}
	}
	void endLevel()
	{
		print ("Finished");
		ad.SetActive(true);
		nextBtn.SetActive(true);
		flower1.Play();
		flower2.Play();
	}
}
