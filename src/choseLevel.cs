using UnityEngine;

/// <summary>
/// Paints splash marks with the colour of the current level.
/// </summary>
public class choseLevel : MonoBehaviour
{
    // One colour per index playerScript can pick (0 to 3).
    public Color[] colors;

    public void randomColor(GameObject splashTexture, int index)
    {
        splashTexture.GetComponent<SpriteRenderer>().color = colors[index];
    }
}
