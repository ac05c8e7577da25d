using UnityEngine;

public class expbar1 : MonoBehaviour
{

    /// <summary>
    /// Fills one whole bar in 2 seconds.
    /// </summary>
    float speed = 0.5f;
    public float curr , target;
    public int cl, tl;

    bool isStart;
    public System.Action onFinish;
    public System.Action<int> onLevelup;
    public System.Action<float, int> update;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", Mathf.Clamp(1 - curr, 0.02F, 1.0F));
            if (curr < target || cl < tl)
            {
                curr += speed * Time.deltaTime;
                if (curr >= 1f)
                    if (cl < tl)
                    {
                        // At 1 the bar wraps to 0 and counts a level while levels remain; any
                        // overshoot past 1 is dropped. On the last level it stops at the target.
                        curr = 0;
                        cl++;
                        onLevelup(cl);
                    }
                    else
                    {
                        update(curr, cl);
                    }
                else
                    update(curr, cl);

            }
            else
            {
                onFinish();
                // onFinish runs before curr snaps to target, so it sees the last animated value.
                curr = target;
                isStart = false;
            }
        }

    }

    public void start()
    {
        isStart = true;
    }
}
