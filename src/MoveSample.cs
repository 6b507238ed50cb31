using UnityEngine;

/// <summary>
/// Sample: eases the object 2 units on x and back, looping forever.
/// </summary>
public class MoveSample : MonoBehaviour
{
    void Start()
    {
        //this sample uses MoveBy. Others like MoveTo, MoveFrom, Punch, and Shake work the same

        iTween.MoveBy(this.gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
    }
}
