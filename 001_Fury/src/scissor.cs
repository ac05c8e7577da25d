/// <summary>
/// Each frame, limits this camera's drawing to the rectangle x, y, w, h in viewport units while
/// keeping the full-screen framing, so that region is cropped rather than squeezed.
/// </summary>
public class scissor : UnityEngine.MonoBehaviour
{

    public float x;
    public float y;
    public float h;
    public float w;



    public void Update()
    {

        SetScissorRect(gameObject.GetComponent<UnityEngine.Camera>(), new UnityEngine.Rect(x, y, w, h));

    }

    public static void SetScissorRect(UnityEngine.Camera cam, UnityEngine.Rect r)
    {
        // Clamps the rectangle to the 0 to 1 viewport; for example, x -0.2 with width 0.5 becomes
        // x 0 with width 0.3.
        if (r.x < 0)
        {
            r.width += r.x;
            r.x = 0;
        }

        if (r.y < 0)
        {
            r.height += r.y;
            r.y = 0;
        }
        r.width = UnityEngine.Mathf.Min(1 - r.x, r.width);
        r.height = UnityEngine.Mathf.Min(1 - r.y, r.height);

        // The full-screen projection is captured before cam.rect shrinks.
        cam.rect = new UnityEngine.Rect(0, 0, 1, 1);
        cam.ResetProjectionMatrix();
        UnityEngine.Matrix4x4 p1 = cam.projectionMatrix;
        cam.rect = r;

        // Modify p for scissoring

        // simulate glOrtho 
        UnityEngine.Matrix4x4 m1 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(r.x, r.y, 0),
        UnityEngine.Quaternion.identity, new UnityEngine.Vector3(r.width, r.height, 1));

        // simulate gluPickMatrix
        UnityEngine.Matrix4x4 m2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(1 / r.width - 1, 1 / r.height - 1, 0),
               UnityEngine.Quaternion.identity, new UnityEngine.Vector3(1 / r.width, 1 / r.height, 1));


        UnityEngine.Matrix4x4 m3 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(-r.x * 2 / r.width, -r.y * 2 / r.height, 0),
                   UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);

        // For r of 0, 0, 0.5, 0.5, the result scales by 2 and shifts by 1, so the lower-left
        // quarter of the full view fills the viewport.
        UnityEngine.Matrix4x4 p = m3 * m2 * p1;
        cam.projectionMatrix = p;
    }





}
