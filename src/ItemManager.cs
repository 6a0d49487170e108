/*
 * Holds a draggable item's group and ID, records its starting local position for snap-back, and
 * moves it under the mouse through the camera named Camera 2.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public Camera myCamera;
    
    public int myGroup;
    public int myID;//unique id
    
    public Vector3 myStartPos;

    public GameObject myPart;

    void Start()
    {
        myStartPos = transform.localPosition;
        myCamera = GameObject.Find("Camera 2").GetComponent<Camera>();
    }//start();

    void Update()
    {

    }//update();

    public void OnDrag()
    {
        transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        transform.SetAsLastSibling();
    }//Ondrag();

}//class();
