/*
 * Runs the sweet-collecting round. Each order shows a shuffled subset of item sprites on a panel,
 * and the player drags those items into a basket until all are collected. GenerateRandDragItems
 * fills the panel and calls customerEntry, which walks a random, not-yet-used character in and
 * then opens the panel. OnDrag and HitTest are the public entry points for a drag's start and its
 * drop, and the chosen sprites and character number go into tempVariable for checkoutSweet to
 * read. With levelC starting at zero, clearing the first order ends the game; otherwise
 * customerExit and GotoNextCustomer reset the round and start another.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SweetCollectManager : MonoBehaviour 
{

	public Camera myCamera;
	public GameObject dragObj,basket,nextBtn;
	public GameObject panel1;
	public GameObject charPos1,charPos2,charPos3;
	public GameObject customer;
	public ParticleSystem partcle;
	public GameObject[] panelProps,basketProps,btns;
	public Sprite[] itemSprs;
	public AudioSource revSnd;
	/// <summary>
	/// Items still wanted for the current order. HitTest removes each one as it is dropped, and an
	/// empty list means the order is complete.
	/// </summary>
	public List<int> curItemList=new List<int>();
	public int dragSuccessCount;
	public List<GameObject> chars=new List<GameObject>();
	public int rand;
	public List<int> vegList2=new List<int>();
	public int curItemID;
	List<int> itemList=new List<int>();
	public int levelC;
	GameObject curChar;


	ItemManager dragObjMngr;
	ItemManager destObjMngr;
	int[] itemAry;
	// Use this for initialization
	void Start () 
	{
		basket.SetActive(false);
		panel1.SetActive(false);
		// The index names let customerEntry recover each character's number after removals, so
		// chars must hold at least four entries.
		for(int i=0;i<4;i++)
		{
			chars[i].name=i.ToString();
		}
		GenerateRandDragItems();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void customerExit()
	{
		basket.SetActive(false);
		panel1.SetActive(false);
		iTween.MoveTo(customer,charPos3.transform.position,5);
		// GotoNextCustomer is scheduled after 3 seconds, while the 5-second walk out is still
		// running.
		Invoke("GotoNextCustomer",3);
	}
	void customerEntry()
	{
		int charIndex=Random.Range(0,chars.Count);
		print (charIndex);
		if(curChar!=null)
		{
			curChar.SetActive(false);
		}
		// The name is used, not charIndex, because removals shift later entries down. After
		// removing index 1, the old index 2 sits at 1 but is still named "2".
		tempVariable.sweetCharNo=int.Parse(chars[charIndex].name);
		chars[charIndex].SetActive(true);
		curChar=chars[charIndex];
		// Removing the character means each one appears at most once per session.
		chars.RemoveAt(charIndex);

		customer.transform.position=charPos1.transform.position;
		iTween.MoveTo(customer,charPos2.transform.position,2);
		// The panel opens after 2 seconds, matching the 2-second walk to charPos2.
		Invoke("ShowPopups",2);
	}
	void ShowPopups()
	{
		panel1.SetActive(true);
	}
	void GotoNextCustomer()
	{
		dragSuccessCount=0;
		for(int i=0;i<basketProps.Length;i++)
		{
			basketProps[i].SetActive(false);
		}
		for(int i=0;i<panelProps.Length;i++)
		{
			panelProps[i].GetComponent<ItemManager>().myPart.SetActive(false);
		}
		GenerateRandDragItems();
	}
	void GenerateRandDragItems()
	{
		// Shuffles the indices 0..itemSprs.Length-1 by drawing each slot from the shrinking pool.
		// For example, with 4 sprites and rand=2, index 2 goes first and [0,1,3] remain. Only the
		// first panelProps.Length entries are used, so itemSprs needs at least that many sprites.
		itemAry=new int[itemSprs.Length];
		itemList.Clear();
		for(int i=0;i<itemAry.Length;i++)
		{
			itemList.Add(i);
		}

		for(int i=0;i<itemAry.Length;i++)
		{
			rand=Random.Range(0,itemList.Count);
			itemAry[i]=itemList[rand];
			itemList.RemoveAt(rand);

		}

		for(int i=0;i<panelProps.Length;i++)
		{
			float wdt=0;
			float hgt=0;

			Sprite spr=itemSprs[itemAry[i]];
			panelProps[i].GetComponent<Image>().sprite=spr;
			panelProps[i].GetComponent<ItemManager>().myID=itemAry[i];
			// curItemList is appended to here, not cleared. After a finished order, it is already
			// empty when this is reached through GotoNextCustomer.
			curItemList.Add(itemAry[i]);

			// World-space sprite bounds are scaled to UI size: ×50 on the panel, ×80 while
			// dragging and ×100 in the basket. A 2×1 sprite is therefore 100×50, 160×80 and
			// 200×100.
			wdt=spr.bounds.size.x*50;
			hgt=spr.bounds.size.y*50;
			panelProps[i].GetComponent<RectTransform>().sizeDelta=new Vector2(wdt,hgt);
			// checkoutSweet reads sweetSp[0] to show the ordered item.
			tempVariable.sweetSp[i]=spr;
		}
		customerEntry();
	

	}

	public void OnDrag(int n)
	{
		curItemID=n;
		dragObj.GetComponent<Image>().sprite=itemSprs[n];
		Sprite spr=dragObj.GetComponent<Image>().sprite;
		float wdt=spr.bounds.size.x*80;
		float hgt=spr.bounds.size.y*80;
		dragObj.GetComponent<RectTransform>().sizeDelta=new Vector2(wdt,hgt);
		dragObj.SetActive(true);
		// z=100 places the dragged image 100 units in front of the camera.
		dragObj.transform.position=myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100));
	}

	public void HitTest()
	{
		float  dist = Vector3.Distance(basket.transform.position,dragObj.transform.position);
		// Drops are ignored once every panel item is collected, which keeps
		// basketProps[dragSuccessCount] in range as long as basketProps has at least
		// panelProps.Length entries.
		if(dragSuccessCount<panelProps.Length)
		{
			bool correctItem=false;
			int index=0;
			// A drop counts only if the item is still in the current order, so repeating a
			// collected item does nothing; index keeps the last match.
			for(int i=0;i<curItemList.Count;i++)
			{
				if(curItemID==curItemList[i])
				{
					correctItem=true;
					index=i;

				}
			}
			print ("hit1");
			// 30 is a world-space distance between the centres of the basket and the dragged
			// image.
			if (dist < 30 && correctItem) 
			{
				print ("hit2");
				basket.SetActive(true);
				curItemList.RemoveAt(index);
				for(int i=0;i<panelProps.Length;i++)
				{
					if(curItemID==panelProps[i].GetComponent<ItemManager>().myID)
					{
						panelProps[i].GetComponent<ItemManager>().myPart.SetActive(true);
					}
				}
				basketProps[dragSuccessCount].GetComponent<Image>().sprite=itemSprs[curItemID];
				Sprite spr=basketProps[dragSuccessCount].GetComponent<Image>().sprite;
				float wdt=spr.bounds.size.x*100;
				float hgt=spr.bounds.size.y*100;
				basketProps[dragSuccessCount].GetComponent<RectTransform>().sizeDelta=new Vector2(wdt,hgt);

				basketProps[dragSuccessCount].SetActive(true);
				dragSuccessCount++;
				partcle.Emit(30);
				revSnd.Play();
				if(curItemList.Count<=0)
				{
					levelC++;
					// After the increment this holds whenever levelC was zero or more, so the
					// customerExit branch runs only if levelC started negative.
					if(levelC>=1)
					{
						iTween.MoveTo(customer,charPos3.transform.position,5);
						print ("Game Finished");
						for(int i=0;i<btns.Length;i++)
						{
							// Turning off interaction and raycasts on every button stops further
							// drags once the game is finished.
							btns[i].GetComponent<CanvasGroup>().interactable=false;
							btns[i].GetComponent<CanvasGroup>().blocksRaycasts=false;
						}
						panel1.SetActive(false);
						nextBtn.SetActive(true);
					}
					else
					{
						Invoke("customerExit",0.5f);
					}
				}
			}
		}
		// The drag image is hidden on every drop, hit or miss.
		dragObj.SetActive(false);
	}
}
