/*
 * Moves an object in a repeating two-leg path at 15 units per second. The first leg runs from its
 * start to a point halfway to finalDest, shifted 15 units toward negative z; the second runs on to
 * finalDest; then it jumps back to the start. Pitch runs from 270 to 360 degrees over the first
 * leg and from 0 to 90 over the second, by the fraction of the leg covered. finalDest must be set
 * before Start runs.
 */
using System;

public class cp : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 startPoint;

    private float speed;

    public UnityEngine.Vector3 dest;
    public UnityEngine.Vector3 finalDest;

    public float firstmag;

    int index;
    /// <summary>
    /// Yaw of -90 or 90 degrees, facing the side where finalDest lies.
    /// </summary>
    float kahyen = -90;
    public void Start()
    {

        startPoint = transform.position;

        dest = (finalDest + startPoint) / 2;

        dest.z += -15;


        if (finalDest.x - transform.position.x < 0)
        {

            kahyen = -90;

        }
        else
        {

            kahyen = 90;

        }

        transform.eulerAngles = new UnityEngine.Vector3(270, kahyen, 0);

        speed = 15;

        firstmag = (transform.position - dest).magnitude;
    }



    // Update is called once per frame
    public void Update()
    {
        UnityEngine.Vector3 direction = dest - transform.position;
        // The vertical offset is dropped, so movement and arrival use horizontal distance only and
        // height never changes.
        direction.y = 0;

        UnityEngine.Vector3 v3 = new UnityEngine.Vector3(0, kahyen, 0);

        float tan = UnityEngine.Mathf.Atan(direction.z / direction.x) * 180 / (float)Math.PI;

        if (direction.x > 0)
        {

            v3.x = tan;

        }
        else
        {

            v3.x = -tan;

        }

        v3.x = 225;

        if (index == 0)
        {

            // Rotating by the difference puts the pitch on the target angle; halfway along the
            // first leg it is 315.
            float delta = UnityEngine.Mathf.Lerp(270, 360, 1 - direction.magnitude / firstmag) - transform.eulerAngles.x;

            transform.Rotate(delta, 0, 0);

        }
        else
        {



            float delta = UnityEngine.Mathf.Lerp(0, 90, 1 - direction.magnitude / firstmag) - transform.eulerAngles.x;

            transform.Rotate(delta, 0, 0);

        }

        // Arrival counts when less than one frame's step remains, about 0.25 units at 60 frames
        // per second, so the object stops short rather than passing the point.
        if (direction.magnitude < speed * UnityEngine.Time.deltaTime)
        {

            if (index == 0)
            {

                dest = finalDest;

                firstmag = (transform.position - dest).magnitude;


                index = 1;

            }
            else if (index == 1)
            {

                // The cycle restarts from the original start point with the first leg's settings.
                transform.position = startPoint;

                dest = (finalDest + startPoint) / 2;

                dest.z += -15;


                if (finalDest.x - transform.position.x < 0)
                {

                    kahyen = -90;

                }
                else
                {

                    kahyen = 90;

                }

                index = 0;
                
                transform.eulerAngles = new UnityEngine.Vector3(270, kahyen, 0);

                firstmag = (transform.position - dest).magnitude;

            }

        }
        else
        {

            transform.position += direction.normalized * speed * UnityEngine.Time.deltaTime;

        }

    }

}
