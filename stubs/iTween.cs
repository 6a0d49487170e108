// Stand-in for the iTween animation library: with no clock, MoveTo puts the object there at once.
using UnityEngine;

public class iTween
{
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        target.transform.position = position;
    }
}
