using System;

/// <summary>
/// Rises 0.05 units per frame and destroys itself after 1 second.
/// </summary>
public class bbb : UnityEngine.MonoBehaviour
{

    float timer;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {


        transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);

        timer += UnityEngine.Time.deltaTime;

        if (timer > 1)
        {

            UnityEngine.Object.Destroy(gameObject);
        }

    }
}
