using UnityEngine;

/// <summary>
/// A stage marker on the world map, holding the best stars of its stage and showing them as "*"
/// on its label (blank art).
/// </summary>
public class flag : MonoBehaviour
{
    public int star;
    public SpriteText stars;

    void Update()
    {
        stars.Text = new string('*', star);
    }
}
