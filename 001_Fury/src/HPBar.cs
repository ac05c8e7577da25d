/*
 * Keeps a two-part health bar in sync with percent. A green child is stretched over a red child,
 * and the green part is rescaled only when percent changes. Both renderers stay hidden from Awake
 * until Start has coloured and placed them.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
    GameObject greenGO;
    GameObject redGO;

    public float percent = 0;
    private float oldPercent = -1;

    void Awake()
    {
        greenGO = transform.Find("Green").gameObject;
        redGO = transform.Find("Red").gameObject;
        greenGO.renderer.enabled = false;
        redGO.renderer.enabled = false;
    }

    void Start()
    {
        greenGO.renderer.enabled = true;
        redGO.renderer.enabled = true;
        var pos = greenGO.transform.localPosition;
        pos.y -= 1;
        greenGO.transform.localPosition = pos;

		greenGO.renderer.material.color = Color.green;
        redGO.renderer.material.color = Color.red;

        redGO.transform.localScale = new Vector3(1, 1, 1);
        greenGO.transform.localScale = new Vector3(percent, 1, 1);
        // Centring the green part at -0.5 + percent/2 keeps its left edge at -0.5: with percent
        // 0.6 it spans -0.5 to 0.1.
        greenGO.transform.localPosition = new Vector3(-0.5f + percent / 2, 1, -1);
        greenGO.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnEnable()
    {
        // Enabling resets the bar upright and then tilts it to -45 degrees around x.
        transform.up = Vector3.up;
        var tmp = transform.localEulerAngles;
        tmp.x = -45;
        transform.localEulerAngles = tmp;
    }

    void Update()
    {
        // oldPercent starts at -1, so the first Update always applies the current percent.
        if (percent != oldPercent) {
            greenGO.transform.localScale = new Vector3(percent, 1, 1);
            greenGO.transform.localPosition = new Vector3(-0.5f + percent / 2, 1, 0);
        }
        oldPercent = percent;
    }
}
