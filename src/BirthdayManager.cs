/*
 * Fills the scene's images from sprites held on tempVariable, starts two eye animations and saves
 * the PlayerPrefs key "lock" as 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirthdayManager : MonoBehaviour {
	public Image []cake;
	public Image []dress;
	public Image []hall;
	public GameObject[] eye;
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("lock" , 1);
		for (int i = 0; i < 4; i++){
			cake[i].sprite = tempVariable.cakeSp1[i];	
		}
		eye[0].GetComponent<Animator>().Play ("eye blink 2");
		eye[1].GetComponent<Animator>().Play ("eye blink 3");
		for (int i = 0; i < 5; i++){
			dress[i].GetComponent<Image>().sprite = tempVariable.dressSp[i];
			hall[i].GetComponent<Image>().sprite = tempVariable.hallSp [i];
		}
		// hall has six slots but hallSp supplies five, so the sixth slot reuses the fifth sprite.
		hall[5].GetComponent<Image>().sprite = tempVariable.hallSp [4];
	}
	
	// Update is called once per frame
	void Update () {

	}
}
