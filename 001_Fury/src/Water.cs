/*
 * Scrolls a water material's textures by Velocity. The main texture moves at half speed with y
 * inverted, and the bump map moves at full speed.
 */
using UnityEngine;

class Water : MonoBehaviour
{
    Material WaterMaterial;
    Vector2 Offset;

    public Vector2 Velocity = Vector2.zero;

    void Update()
    {
        // The material is fetched on first Update and reused after that.
        if (WaterMaterial == null) {
            WaterMaterial = renderer.material;
        }

        Offset += Velocity * Time.deltaTime;

        WaterMaterial.mainTextureOffset = new Vector2(Offset.x, -Offset.y) * 0.5f;
        WaterMaterial.SetTextureOffset("_BumpMap", Offset);
    }
}
