/*
 * Runs the cake checkout. Start shows the four cake sprites, the character chosen earlier and the
 * price, all taken from tempVariable, and the player then drags table items into a bag. A drag is
 * bDragItem to pick the item and save its home position, then dragItem to follow the pointer, then
 * dropItem. checkLevelEnd always calls endLevel because rand is fixed at 1, so the first item
 * bagged finishes the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutCake : MonoBehaviour 
{
	public Image[] cake,cake2;
	public Text barcode1;
	public GameObject[] tableItem;
	public GameObject[] bagItem;
	public GameObject[] chars;
	public GameObject[] nextBtn;
	public ParticleSystem spark,flower1,flower2;
	public Vector3 pos;
	public GameObject curItem,bag,ad;
	public Camera cam;
	public AudioSource revSnd;
	 int itemNo;
	// Use this for initialization
	void Start () 
	{
		for(int i=0;i<4;i++)
		{
		cake[i].sprite=tempVariable.cakeSp[i];
		cake2[i].sprite=tempVariable.cakeSp[i];
		}
		chars[tempVariable.cakeCharNo].SetActive(true);
		barcode1.text=tempVariable.prices[1]+".00";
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
			// Resetting to the saved position means the hidden item sits back at home if it is
			// shown again.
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
		int rand=1;
		print (rand);
		if(rand==1)
		{
			endLevel();
		}
	}
	void endLevel()
	{
		print ("Finished");
		ad.SetActive(true);
		if(tempVariable.GameMode=="Level")
		{
			nextBtn[0].SetActive(true);
		}
		else
		{
			nextBtn[1].SetActive(true);
		}
		flower1.Play();
		flower2.Play();
	}
}
