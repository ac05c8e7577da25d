/// <summary>
/// A pooled floating marker. It rises and fades in for one second, holds for half a second, fades
/// out over one more second, then returns itself to GameController's poolVT. Callers choose the
/// image with SetCurFrame.
/// </summary>
public class vt : UnityEngine.MonoBehaviour
{
    public static UnityEngine.GameObject prefab;

    public PackedSprite sprite;

    public float timer;

    /// <summary>
    /// Loads the "vt" prefab from Resources once and caches it in prefab.
    /// </summary>
    public static vt createInstance()
    {

        if (prefab == null)
        {

            prefab = (UnityEngine.Resources.Load("vt") as UnityEngine.GameObject);

        }
        UnityEngine.GameObject damageText = (UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject);

        return damageText.GetComponent<vt>();

    }

    float alpha;

    void Awake()
    {

        sprite = this.gameObject.GetComponent<PackedSprite>();

        // The animation is paused on its first entry, so frames change only when callers set them.
        sprite.DoAnim(0);

        sprite.PauseAnim();

    }

    void OnEnable()
    {

        // Reset on every enable, so a reused marker restarts its timing.
        timer = 0;
        alpha = 0;

    }


    // Update is called once per frame
    void Update()
    {

        timer += UnityEngine.Time.deltaTime;

        float grey = 0.6f;
        if (timer < 1)
        {


            alpha += 1 * UnityEngine.Time.deltaTime;

            transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y + 1 * UnityEngine.Time.deltaTime, transform.position.z);

            gameObject.renderer.material.color = new UnityEngine.Color(grey, grey, grey, alpha);


        }
        else if (timer < 1.5)
        {
        }
        else if (timer < 2.5f)
        {

            alpha -= 1 * UnityEngine.Time.deltaTime;


            gameObject.renderer.material.color = new UnityEngine.Color(grey, grey, grey, alpha);

        }
        else
        {

            GameController.instance.poolVT.putback(this);
        }


    }



}
