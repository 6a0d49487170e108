/*
 * Sets up the main menu. It seeds missing unlock strings in PlayerPrefs, locks or enables the
 * level play button from a saved flag, and switches between three panels while recording the
 * chosen mode in tempVariable.GameMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject lock1;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject levelPlyBtn;

    public string DressLock;
    public string CakeLock1;
    public string CakeLock2;
    public string SetLock;

    void Start()
    {
        HeyzapHandler.Instance.PreloadRewardedVideoAd();
        // Each category gets a string of '0' flags only when none is stored yet, so saved progress
        // is never overwritten; RandItemManager reads Veg one character per reward slot.
        if (PlayerPrefs.GetString("GirlDress") == string.Empty)
        {
            PlayerPrefs.SetString("GirlDress", "0000000000");
        }

        if (PlayerPrefs.GetString("Cake1") == string.Empty)
        {
            PlayerPrefs.SetString("Cake1", "00000000");
        }

        if (PlayerPrefs.GetString("Cake2") == string.Empty)
        {
            PlayerPrefs.SetString("Cake2", "00000000");
        }

        if (PlayerPrefs.GetString("Set") == string.Empty)
        {
            PlayerPrefs.SetString("Set", "0000000000");
        }

        if (PlayerPrefs.GetString("Veg") == string.Empty)
        {
            PlayerPrefs.SetString("Veg", "000000");
        }

        if (PlayerPrefs.GetString("Cleaning") == string.Empty)
        {
            PlayerPrefs.SetString("Cleaning", "000000");
        }

        DressLock = PlayerPrefs.GetString("GirlDress");
        CakeLock1 = PlayerPrefs.GetString("Cake1");
        CakeLock2 = PlayerPrefs.GetString("Cake2");
        SetLock = PlayerPrefs.GetString("Set");


		// A missing lock key reads as 0, so the play button stays locked and ignores clicks until
		// the key is set to nonzero.
		if (PlayerPrefs.GetInt ("lock",0) == 0) 
		{
			lock1.SetActive (true);
			levelPlyBtn.GetComponent<CanvasGroup> ().interactable = false;
			levelPlyBtn.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
		else 
		{
			lock1.SetActive (false);
			levelPlyBtn.GetComponent<CanvasGroup> ().interactable = true;
			levelPlyBtn.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}


        // Returning to the menu with GameMode Level reopens the second panel instead of the first.
        if(tempVariable.GameMode == "Level")
        {
            panel1.SetActive(false);
            panel2.SetActive(true);
        }
    }//start();

    /// <summary>
    /// Hides all three panels before showing obj; object names other than Panel2 and Panel3 leave
    /// GameMode unchanged.
    /// </summary>
    public void ShowPanel(GameObject obj)
    {
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(false);

        obj.SetActive(true);

        string tempNm = obj.name;

        if(tempNm == "Panel3")
        {
            tempVariable.GameMode = "Story";
        }

        if(tempNm == "Panel2")
        {
            tempVariable.GameMode = "Level";
        }
    }//showpanel();

}//class();
