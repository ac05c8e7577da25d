// Stand-in for Cartoon FX's CFX_AutoDestructShuriken: destroys its object once its particle system has stopped.
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    void OnEnable() { StartCoroutine(CheckIfAlive()); }

    IEnumerator CheckIfAlive()
    {
        do yield return new WaitForSeconds(0.5f);
        while (GetComponent<ParticleSystem>().isPlaying);
        Destroy(gameObject);
    }
}
