public class priestlizheng : UnityEngine.MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
    }

}
