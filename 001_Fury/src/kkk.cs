/// <summary>
/// Keeps this child scaled 0.4 by 0.6 by 0.6, mirrored on x while the parent KYAgent's Spine sprite
/// winding is non-zero.
/// </summary>
public class kkk : UnityEngine.MonoBehaviour
{

    public KYAgent.SpineSpriteWrapper spriteWrapper;

    // Use this for initialization
    void Start()
    {

		// The parent must carry a KYAgent whose sprite is a SpineSpriteWrapper.
		spriteWrapper = transform.parent.gameObject.GetComponent<KYAgent>().sprite as KYAgent.SpineSpriteWrapper;
        transform.localScale = new UnityEngine.Vector3(0.4f * (spriteWrapper.winding == 0 ? 1 : -1), 0.6f, 0.6f);

    }

    // Update is called once per frame
    void Update()
    {

        transform.localScale = new UnityEngine.Vector3(0.4f * (spriteWrapper.winding == 0 ? 1 : -1), 0.6f, 0.6f);

    }

}
