using UnityEngine;

/// <summary>
/// Keeps the camera at its starting offset from the character while enabled.
/// </summary>
public class followCamera : MonoBehaviour
{
    public GameObject gameObje;

    Vector3 offset;

    void Start()
    {
        // Taken when first enabled, after tapToPlay has turned the camera to its path.
        offset = transform.position - gameObje.transform.position;
    }

    void LateUpdate()
    {
        transform.position = gameObje.transform.position + offset;
    }
}
