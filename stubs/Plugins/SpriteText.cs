// Stand-in for the UI kit's SpriteText (EZ GUI style): a text label of blank art.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    // Every character of the blank-art font is this wide.
    public float characterSize = 1;
    public float maxWidth;

    public string Text { get { return text; } set { text = value; } }

    public float GetWidth(string str) { return str.Length * characterSize; }

    // Takes the text out of its scroll list's clipping; nothing is clipped here.
    public void Unclip() { }
}
