using UnityEngine;

/// <summary>
/// Sample: a single quarter-turn with an overshooting ease.
/// </summary>
public class RotateSample : MonoBehaviour
{

    void Start()
    {
        //this sample uses RotateBy. Others like RotateTo work the same

        iTween.RotateBy(this.gameObject, iTween.Hash("z", .25, "easeType", "easeInOutBack"));
    }
}
