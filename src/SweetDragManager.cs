using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a sprite array set in the Inspector and has no behaviour of its own.
/// </summary>
public class SweetDragManager : MonoBehaviour 
{

	public Sprite[] itemSprs;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
