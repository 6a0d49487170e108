/*
 * Runs the cleaning-products checkout. Start fills six table images and six bag images with the
 * sprites and size pairs stored in tempVariable, then shows the chosen character and the price
 * prices[0]. bDragItem saves the home position, dragItem follows the pointer, and dropItem bags
 * the item when it lands within 30 units of the bag.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutClean : MonoBehaviour 
{
	public Image[] tableItem;
	public Image[] bagItem;
	public Text barcode1;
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
		for(int i=0;i<6;i++)
		{
			bagItem[i].sprite=tempVariable.cleanSp[i];
			tableItem[i].sprite=tempVariable.cleanSp[i];
			// cleanSize holds the widths and cleanSize2 the heights, indexed the same way as
			// cleanSp.
			tableItem[i].GetComponent<RectTransform>().sizeDelta=new Vector2(tempVariable.cleanSize[i],tempVariable.cleanSize2[i]);
			bagItem[i].GetComponent<RectTransform>().sizeDelta=new Vector2(tempVariable.cleanSize[i],tempVariable.cleanSize2[i]);
		}

		chars[tempVariable.cleanCharNo].SetActive(true);
		barcode1.text=tempVariable.prices[0]+".00";
	}

	public void bDragItem(int no)
	{
		// curItem is not reassigned here, so the saved position and later moves apply to whatever
		// object curItem already refers to.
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
			// One successful drop shows all six bag items at once.
			for(int i=0;i<6;i++)
			{
				bagItem[i].gameObject.SetActive(true);
			}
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
		// endLevel runs on every call, whatever bagged counts.
		for(int i=0;i<1;i++)
		{
			if(!tableItem[i].gameObject.activeSelf)
			{
				bagged++;
			}
		}
		{
			endLevel();
		}
	}
	void endLevel()
	{
		ad.SetActive(true);
		print ("Finished");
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
