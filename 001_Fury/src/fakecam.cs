/// <summary>
/// Deactivates itself on its first Update, so it copies the main camera position at most once.
/// </summary>
public class fakecam : UnityEngine.MonoBehaviour
{

    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

        gameObject.SetActive(false);

        if (maincam.instance != null)
        {

            transform.position = maincam.instance.transform.position;

        }

    }

}
