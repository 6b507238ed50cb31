/*
 * Animates the eye overlay of the "MovedEye" character. Each frame the container follows Player's
 * x and y, keeps its own z, and eases its rotation toward targetRotation. BlinkThenRotate resets
 * the eye parts, hides the container for 0.08 s, and then, unless the game is over, shows it again
 * with a target rotated stepAngle degrees clockwise. SetUpInitProperties restores the start state
 * and also runs on every enable.
 */
using UnityEngine;
using System.Collections;

namespace HopIn
{
public class Eye : MonoBehaviour
{

    private float targetZ;

    public float smooth = 0.08f;
    public Transform eyeContainer;
    public Transform eye;
    public Transform eyeIn;    
    public float stepAngle;
    GameObject player;
    Vector3 initEyePos;
    Vector3 initEyeInPos;
    Quaternion targetRotation;

    void Awake()
    {

        // The start positions are captured once, before any movement, so eye and eyeIn must be
        // assigned in the inspector.
        initEyePos = eye.transform.localPosition;
        initEyeInPos  = eyeIn.transform.localPosition;

    }
    void OnEnable()
    {
        SetUpInitProperties();
    }
    void Update()
    {
        eyeContainer.position = new Vector3(GameManager.instance.Player.transform.position.x, GameManager.instance.Player.transform.position.y, eyeContainer.position.z);

        // The interpolation factor is deltaTime times smooth; with the default 0.08 at 60 fps it
        // is about 0.0013 per frame, so the turn eases in slowly.
        eyeContainer.rotation = Quaternion.Lerp(eyeContainer.rotation, targetRotation, Time.deltaTime * smooth);

    }
    public void SetUpInitProperties()
    {
       
        eyeContainer.gameObject.SetActive(true);
        eye.localPosition = initEyePos;
        eyeIn.localPosition = initEyeInPos;
        targetRotation = Quaternion.Euler(0, 0, 0);
    }
    public void BlinkThenRotate()
    {
        if (eye.localPosition != initEyePos)
        {
            eye.localPosition = initEyePos;
        }
        if (eyeIn.localPosition != initEyeInPos)
        {
            eyeIn.localPosition = initEyeInPos;
        }
        eyeContainer.gameObject.SetActive(false);
        StartCoroutine(WaitAndRotate());
    }

    IEnumerator WaitAndRotate()
    {
        yield return new WaitForSeconds(0.08f);
        if (!GameManager.instance.IsGameOver)
        {
            eyeContainer.gameObject.SetActive(true);
            // The target is counted from the current angle, not from the previous target; for
            // example, from 350 degrees with stepAngle 30 it becomes 320.
            targetZ = eyeContainer.transform.eulerAngles.z - stepAngle;

            targetRotation = Quaternion.Euler(0, 0, targetZ);
        }
        }
    public void EyeInCenter()
    {
        // Centres both parts on x and y while keeping their original depth.
        eye.transform.localPosition = new Vector3(0f, 0f, initEyePos.z);
        eyeIn.transform.localPosition = new Vector3(0f, 0f, initEyeInPos.z);
    }
    public void DeActive()
    {
        eyeContainer.gameObject.SetActive(false);
    }
    
}
}
