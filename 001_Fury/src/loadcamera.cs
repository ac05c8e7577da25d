/*
 * Loads the named scene from a coroutine, requesting the load before its single yield.
 */
using System.Collections;

public class loadcamera : UnityEngine.MonoBehaviour
{

    public loadcamera()
    {


    }

    public void load(string name)
    {

        StartCoroutine(loadingLevel(name));
    }

    public IEnumerator loadingLevel(string name)
    {

        UnityEngine.Application.LoadLevel(name);

        yield return null;
    }

}
