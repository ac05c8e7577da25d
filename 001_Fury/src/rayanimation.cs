using UnityEngine;

/// <summary>
/// Pulses the sprite between its original scale and a reduced scale, keeping its bottom edge in place.
/// </summary>
public class rayanimation : MonoBehaviour
{
    public Vector3 originalScale;//defualt scale.

    public Vector3 targetScale;//target scale.

    /// <summary>
    /// When false, which is the default, the first half-cycle grows from targetScale to
    /// originalScale.
    /// </summary>
    public bool direction;

    /// <summary>
    /// use for calculating the lerp value
    /// </summary>
    public float elapsed = 0f;

    /// <summary>
    /// The size of the height.
    /// </summary>
    public float h;

    /// <summary>
    /// The size of the width.
    /// </summary>
    public float w;

    /// <summary>
    /// The origianl position.
    /// </summary>
    public Vector3 originalPos;

    // Use this for initialization
    void Start()
    {

        originalScale = transform.localScale;//store the defualt scale

        targetScale = originalScale;//target scale start off equals to the original scale

        targetScale *= .3f;//at 30 percent of the original scale

        h = GetComponent<PackedSprite>().height;//store the size of the height.

        w = GetComponent<PackedSprite>().width;//store the size of the width.

        originalPos = transform.position;//store the original position.
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;//achieve lerp value

        // The divisor sets the length of each half-cycle in seconds.
        float lerpVal = elapsed / 1f;//lerp value

        //simple decide if need to move to the target or original
        if (direction)
        {
            transform.localScale = Vector3.Lerp(originalScale, targetScale, lerpVal);//lerping
        }
        else
        {
            transform.localScale = Vector3.Lerp(targetScale, originalScale, lerpVal);//lerping
        }

        // Starting from originalPos every frame keeps the offsets from adding up over time.
        Vector3 calPosVal = originalPos;//store the original position so it wont keep on calculating.

        // The shift is (1 - scale.y) * h / 2, measured against a scale of 1 rather than
        // originalScale. For example, with h = 100 and scale.y = 0.3, the sprite moves down by 35.
        calPosVal.y -= (1 - transform.localScale.y) * h / 2;//this will change the origianl position on y axis with the current height.

        transform.position = calPosVal;//set the sprite position to the newly calculated position.

        //done animation, flip the direction to meet target animation or defualt animation
        if (lerpVal > 1f)
        {
            direction = !direction;
            elapsed = 0f;
        }
    }
}
