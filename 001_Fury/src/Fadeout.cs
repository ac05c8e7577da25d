/*
 * Fades an object's grey material from alpha 0.8 by 0.4 per second, so it reaches zero after two
 * seconds.
 */
using UnityEngine;

class Fadeout : MonoBehaviour
{
    public float alp = 1f;
    static float grey = 0.6f;

    void Start()
    {
        // The shader comes from the shared GameController instance, which must exist by Start.
        renderer.material.shader = GameController.instance.coloredShader;
        alp = 0.8f;
        gameObject.renderer.material.color = new Color(grey, grey, grey, 0.8f);
    }

    void Update()
    {
        alp -= 0.4f * Time.deltaTime;
        gameObject.renderer.material.color = new Color(grey, grey, grey, alp);
    }
}
