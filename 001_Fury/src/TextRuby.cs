using UnityEngine;

/// <summary>
/// Shows the player's rubies on its SpriteText; while isPress is set (a ruby is flying in) the
/// count shown is held.
/// </summary>
public class TextRuby : MonoBehaviour
{
    public bool isPress;

    void Update()
    {
        if (!isPress) {
            GetComponent<SpriteText>().Text = "" + KYDataManager.getInstance().dataWrapper.rubyCount;
        }
    }
}
