/*
 * Drives a multi-step tidying scene through UI drag callbacks. PunInDustpin counts props dropped
 * near the dustpin and, once all are in, opens the tool panel and unlocks tool button 0. Each tool
 * dragged through OnDragObj then fades (or, for ID 1, fills) a set of CanvasGroup overlays. When
 * every tracked overlay is done, it unlocks the next tool via EnableBnt, and ID 4 ends by showing
 * the truck. Separately, EndDrag counts boxes dropped on the rack and unlocks them one after
 * another until seven are placed. The isCleared flags, progressCount and the progress bar are
 * shared by every tool stage, so each stage resets them before handing over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CleanupManager : MonoBehaviour
{
    /// <summary>
    /// Turns the pointer position into a world point 100 units in front of the camera while
    /// dragging.
    /// </summary>
    public Camera myCamera;
    //Gameobjects
    public GameObject dustpin;
    public GameObject propsPanel, panel3, rack;
    public GameObject truck, progressBar, progressBar1, progressBarObj, nextBtn, popup;
    public GameObject mainGirl, ad;
    //Scripts
    private ItemManager itemMngr;
    public Text dustpinTxt;
    public ParticleSystem partcle, flower1, flower2, dustPart, dustPart2, sprayPart, machinePart;
    /// <summary>
    /// putCount counts props binned by PunInDustpin; boxCount counts boxes placed on the rack by
    /// EndDrag, and seven placements end the game.
    /// </summary>
    public int putCount, boxCount;
    public GameObject[] dustpinProps, panelProps, objBtns, objs;
    //Task Related
    public GameObject[] waters;
    public GameObject[] soils, soils1;
    public GameObject[] dusts, drops;
    public GameObject[] boxes, dragBoxes;
    public GameObject[] popups;
    /// <summary>
    /// Per-overlay completion flags shared by all tools; OnDragObj reads indices 0 to 4 (0 to 3 for
    /// the water tool), so it needs at least five entries.
    /// </summary>
    public bool[] isCleared;
    public Sprite[] progressBarObjSprs;
    public AudioSource revSnd, wipe, vaccum, spray, rub;
    /// <summary>
    /// Last distance measured, reused as scratch by OnDragObj and EndDrag.
    /// </summary>
    public float dist;
    /// <summary>
    /// progressCount holds the current average overlay alpha; the four lengths are cached as floats
    /// in Start so the average is a float division.
    /// </summary>
    public float progressCount, watersL, soilsL, dustsL, dropsL;
    public Color btnClr;

    private void Start()
    {
        // Cached once, so resizing these arrays after Start leaves the divisor unchanged.
        watersL = waters.Length;
        soilsL = soils.Length;
        dustsL = dusts.Length;
        dropsL = drops.Length;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Called repeatedly while a tool is dragged; the tool's ItemManager.myID chooses which
    /// overlays it works on and which button is unlocked when they are done. Each call within 15
    /// units of an overlay changes its alpha by 0.01, so one overlay needs about 100 drag events to
    /// go from 1 to 0.
    /// </summary>
    public void OnDragObj(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        itemMngr = obj.GetComponent<ItemManager>();
        // ID 0 fades the dust overlays.
        if (itemMngr.myID.Equals(0))
        {

            for (int x = 0; x < dusts.Length; x++)
            {
                // Every overlay in range is processed in the same call, so hovering where two
                // overlap works on both.
                dist = Vector3.Distance(dusts[x].transform.position, obj.transform.position);
                if (dist < 15f)
                {
                    if (dusts[x].GetComponent<CanvasGroup>().alpha > 0f)
                    {
                        dusts[x].GetComponent<CanvasGroup>().alpha -= 0.01f;
                        progressCount = 0f;
                        for (int y = 0; y < dusts.Length; y++)
                        {
                            // Average alpha left: with five dusts at 1, 1, 0.5, 0 and 0 the sum is
                            // 2.5, progressCount is 0.5 and the bar is scaled to 0.5 wide.
                            progressCount += dusts[y].GetComponent<CanvasGroup>().alpha;
                        }
                        progressCount = progressCount / dustsL;
                        progressBar1.transform.localScale = new Vector3(1f - progressCount, 1f, 1f);
                    }
                    else
                    {
                        // An overlay is only flagged on a later drag event after its alpha has
                        // reached zero, while the tool is still within range.
                        isCleared[x] = true;
                    }
                }
            }
            if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
            {
                // Flags and bar are reset before the next tool starts, since both are shared.
                isCleared[0] = isCleared[1] = isCleared[2] = isCleared[3] = isCleared[4] = false;
                progressCount = 0f;
                progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                progressBar.SetActive(false);
                obj.SetActive(false);
                // Hands over to tool button 1; EnableBnt also stops tool sounds and hides tool
                // particles.
                EnableBnt(1);
            }
        }
        else if (itemMngr.myID.Equals(1))
        {
            // ID 1 measures against soils1 positions but fills the matching drops overlays, so
            // drops needs at least as many entries as soils1.
            for (int x = 0; x < soils1.Length; x++)
            {
                dist = Vector3.Distance(soils1[x].transform.position, obj.transform.position);
                if (dist < 15f)
                {
                    if (drops[x].GetComponent<CanvasGroup>().alpha < 1f)
                    {
                        drops[x].GetComponent<CanvasGroup>().alpha += 0.01f;
                        progressCount = 0f;
                        for (int y = 0; y < drops.Length; y++)
                        {
                            progressCount += drops[y].GetComponent<CanvasGroup>().alpha;
                        }
                        progressCount = progressCount / dropsL;
                        // Here the bar grows with the average alpha directly, because this tool
                        // raises alpha instead of lowering it.
                        progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                    }
                    else
                    {
                        isCleared[x] = true;
                    }
                }
            }
            if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
            {
                isCleared[0] = isCleared[1] = isCleared[2] = isCleared[3] = isCleared[4] = false;
                progressCount = 0f;
                progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                progressBar.SetActive(false);
                obj.SetActive(false);
                EnableBnt(2);
            }

        }
        else if (itemMngr.myID.Equals(2))
        {
            // ID 2 fades the drops and the soil under them at the same rate, but progress and
            // completion follow only drops.
            for (int x = 0; x < soils1.Length; x++)
            {
                dist = Vector3.Distance(soils1[x].transform.position, obj.transform.position);
                if (dist < 15f)
                {
                    if (drops[x].GetComponent<CanvasGroup>().alpha > 0f)
                    {
                        drops[x].GetComponent<CanvasGroup>().alpha -= 0.01f;
                        soils1[x].GetComponent<CanvasGroup>().alpha -= 0.01f;
                        progressCount = 0f;
                        for (int y = 0; y < drops.Length; y++)
                        {
                            progressCount += drops[y].GetComponent<CanvasGroup>().alpha;
                        }
                        progressCount = progressCount / dropsL;
                        progressBar1.transform.localScale = new Vector3(1f - progressCount, 1f, 1f);
                    }
                    else
                    {
                        isCleared[x] = true;
                    }
                }
            }
            if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
            {
                isCleared[0] = isCleared[1] = isCleared[2] = isCleared[3] = isCleared[4] = false;
                progressCount = 0f;
                progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                progressBar.SetActive(false);
                obj.SetActive(false);
                EnableBnt(3);
            }

        }
        else if (itemMngr.myID.Equals(3))
        {
            // ID 3 fades the soils overlays.
            for (int x = 0; x < soils.Length; x++)
            {
                dist = Vector3.Distance(soils[x].transform.position, obj.transform.position);
                if (dist < 15f)
                {
                    if (soils[x].GetComponent<CanvasGroup>().alpha > 0f)
                    {
                        soils[x].GetComponent<CanvasGroup>().alpha -= 0.01f;
                        progressCount = 0f;
                        for (int y = 0; y < soils.Length; y++)
                        {
                            progressCount += soils[y].GetComponent<CanvasGroup>().alpha;
                        }
                        progressCount = progressCount / soilsL;
                        progressBar1.transform.localScale = new Vector3(1f - progressCount, 1f, 1f);
                    }
                    else
                    {
                        isCleared[x] = true;
                    }
                }
            }
            if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
            {
                isCleared[0] = isCleared[1] = isCleared[2] = isCleared[3] = isCleared[4] = false;
                progressCount = 0f;
                progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                progressBar.SetActive(false);
                obj.SetActive(false);
                EnableBnt(4);
            }

        }
        else if (itemMngr.myID.Equals(4))
        {
            // ID 4 fades the water overlays and checks only four flags.
            for (int x = 0; x < waters.Length; x++)
            {
                dist = Vector3.Distance(waters[x].transform.position, obj.transform.position);
                if (dist < 15f)
                {
                    if (waters[x].GetComponent<CanvasGroup>().alpha > 0f)
                    {
                        waters[x].GetComponent<CanvasGroup>().alpha -= 0.01f;
                        progressCount = 0f;
                        for (int y = 0; y < waters.Length; y++)
                        {
                            progressCount += waters[y].GetComponent<CanvasGroup>().alpha;
                        }
                        progressCount = progressCount / watersL;
                        progressBar1.transform.localScale = new Vector3(1f - progressCount, 1f, 1f);
                    }
                    else
                    {
                        isCleared[x] = true;
                    }
                }
            }
            if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3])
            {
                isCleared[0] = isCleared[1] = isCleared[2] = isCleared[3]  = false;
                // Final tool stage: closes the tool panel, locks every tool button with -1 and
                // brings in the truck and main character.
                panel3.SetActive(false);
                obj.SetActive(false);
                progressCount = 0f;
                progressBar1.transform.localScale = new Vector3(progressCount, 1f, 1f);
                progressBar.SetActive(false);                
                EnableBnt(-1);
                truck.SetActive(true);
                mainGirl.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the popup for step n, puts that step's icon on the progress bar and shows only
    /// objs[n]; popups, progressBarObjSprs and objs are indexed in parallel.
    /// </summary>
    public void ShowObjs(int n)
    {
        popups[n].SetActive(true);
        progressBarObj.GetComponent<Image>().sprite = progressBarObjSprs[n];
        Sprite sp = progressBarObj.GetComponent<Image>().sprite;
        float wdt, hgt;
        // Converts the sprite's world-unit bounds to UI size at 100 per unit, so a sprite 1.5 by
        // 0.8 units becomes 150 by 80.
        wdt = sp.bounds.size.x * 100f;
        hgt = sp.bounds.size.y * 100f;
        progressBarObj.GetComponent<RectTransform>().sizeDelta = new Vector2 (wdt, hgt);
        progressBar.SetActive(true);
        ShowThisFromThisArray(n, objs);
    }

    public void BeginDrag( GameObject obj)
    {
        // Last sibling draws the dragged item above the others under the same parent.
        obj.transform.SetAsLastSibling();
    }

    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    /// <summary>
    /// Within 150 units of the rack, shows the matching placed box, hides the dragged one and
    /// unlocks dragBoxes[myID + 1], so boxes are placed in ID order. A drop farther away leaves the
    /// box where it was released.
    /// </summary>
    public void EndDrag(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();
        dist = Vector3.Distance(rack.transform.position, obj.transform.position);
        if (dist < 150f)
        {
            boxes[itemMngr.myID].SetActive(true);
            obj.SetActive(false);
            revSnd.Play();
            boxCount++;
            // Seven placements finish the game and show the next button and ad object.
            if (boxCount >= 7)
            {
                print("Game Finished");
                nextBtn.SetActive(true);
                ad.SetActive(true);
                flower1.Play();
                flower2.Play();
            }
            else
            {
                dragBoxes[itemMngr.myID + 1].GetComponent<CanvasGroup>().interactable = true;
                dragBoxes[itemMngr.myID + 1].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }

    /// <summary>
    /// Within 20 units of the dustpin the prop is swapped for its binned version and counted;
    /// otherwise it snaps back to ItemManager.myStartPos.
    /// </summary>
    public void PunInDustpin(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();
        float dist = Vector3.Distance(dustpin.transform.position, obj.transform.position);
        if(dist < 20f)
        {            
            dustpinProps[itemMngr.myID].SetActive(true);
            panelProps[itemMngr.myID].SetActive(false);
            partcle.Emit(30);
            revSnd.Play();
            obj.SetActive(false);
            putCount++;
            // Shows for example "3/8" after the third of eight props.
            dustpinTxt.text = putCount + "/" + dustpinProps.Length;
            if(putCount >= dustpinProps.Length)
            {
                dustpin.SetActive(false);
                propsPanel.SetActive(false);
                panel3.SetActive(true);
                // Once every prop is binned, the tool panel opens with only tool button 0 usable.
                EnableBnt(0);
            }
        }
        else
        {
            obj.transform.localPosition = itemMngr.myStartPos;
        }
    }

    /// <summary>
    /// Hides every element of ary, then shows ary[n]; a negative n leaves all hidden.
    /// </summary>
    void ShowThisFromThisArray(int n, GameObject[] ary)
    {
        for (int x = 0; x < ary.Length; x++)
        {
            ary[x].SetActive(false);
        }
        if (n >= 0)
        {
            ary[n].SetActive(true);
        }
    }

    /// <summary>
    /// Locks every tool button, stops all tool sounds and hides tool particles, then unlocks button
    /// n; n of -1 leaves everything locked.
    /// </summary>
    public void EnableBnt(int n)
    {
        for(int x = 0; x < objBtns.Length;x++)
        {
            objBtns[x].GetComponent<CanvasGroup>().interactable = false;
            objBtns[x].GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        wipe.Stop();
        spray.Stop();
        vaccum.Stop();
        rub.Stop();
        dustPart.gameObject.SetActive(false);
        dustPart2.gameObject.SetActive(false);
        sprayPart.gameObject.SetActive(false);
        machinePart.gameObject.SetActive(false);
        if (n >= 0)
        {
            objBtns[n].GetComponent<CanvasGroup>().interactable = true;
            objBtns[n].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }
}
