/*
 * Runs the sweet checkout. Start shows the first sweet that SweetCollectManager recorded in
 * tempVariable, along with the chosen character and the price prices[2]. Dragging follows the same
 * bDragItem, dragItem, dropItem sequence as the other checkouts. Because checkLevelEnd fixes rand
 * at 1, the first item dropped within 30 units of the bag ends the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutSweet : MonoBehaviour 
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
		// Only index 0 is used. The ×80 scale matches the size SweetCollectManager gives the
		// dragged sweet, so a 2×1 sprite becomes 160×80.
		for(int i=0;i<1;i++)
		{
			cake[i].sprite=tempVariable.sweetSp[i];
			cake2[i].sprite=tempVariable.sweetSp[i];
			float wdt=tempVariable.sweetSp[i].bounds.size.x*80;
			float hgt=tempVariable.sweetSp[i].bounds.size.y*80;
			cake[i].GetComponent<RectTransform>().sizeDelta=new Vector2(wdt,hgt);
			cake2[i].GetComponent<RectTransform>().sizeDelta=new Vector2(wdt,hgt);
		}
		chars[tempVariable.sweetCharNo].SetActive(true);
		barcode1.text=tempVariable.prices[2]+".00";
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
		// GameMode "Level" shows nextBtn[0]; any other mode, including null, shows nextBtn[1].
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
