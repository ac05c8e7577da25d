/*
 * A Spine texture loader that sizes every atlas page from one material's main texture, whatever
 * path is requested.
 */
using System;
using UnityEngine;
using Spine;

public class SingleTextureLoader : TextureLoader
{
    private Material material;

    public SingleTextureLoader(Material material)
    {
        this.material = material;
    }

	public void Load(AtlasPage page, String path) {
        page.width = material.mainTexture.width;
        page.height = material.mainTexture.height;
	}

	/// <summary>
	/// Unloading does nothing, so the material and its texture stay as they are.
	/// </summary>
	public void Unload (object texture) {
		
    }
}
