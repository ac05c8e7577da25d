using UnityEngine;
using System.Collections.Generic;
using Fury;
using Fury.Behaviors;
using Fury.Controllers;

/// <summary>
/// The Fury sample's HUD: a click on a unit (the focus under the pointer) selects it, and what is
/// drawn during a frame is shown through pooled GUITexture/GUIText children (in top-left screen
/// coordinates); those not drawn again are hidden at the end of the frame.
/// </summary>
public class SimpleHUD : MonoBehaviour
{
    public static SimpleHUD Instance;
    public SelectionController Selection = new SelectionController();

    List<GUITexture> textures = new List<GUITexture>();
    List<GUIText> texts = new List<GUIText>();
    int texturesUsed, textsUsed;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Hud.CalculateFocus(Camera.main.ScreenPointToRay(Hud.Position));
        if (Hud.TriggerLMB && Hud.FocusTarget is Unit) {
            Selection.Clear();
            Selection.Add(Hud.FocusTarget as Unit);
        }
    }

    void LateUpdate()
    {
        hideUnused(textures, ref texturesUsed);
        hideUnused(texts, ref textsUsed);
    }

    public void DrawTexture(Texture2D tex, Rect r, Color col)
    {
        GUITexture t = take(textures, ref texturesUsed);
        t.pixelInset = new Rect(r.x - Screen.width * 0.5f, Screen.height * 0.5f - r.height - r.y, r.width, r.height);
        t.texture = tex;
        t.color = col;
    }

    public void DrawText(string str, Font font, float x, float y, TextAnchor anchor)
    {
        GUIText t = take(texts, ref textsUsed);
        t.text = str;
        t.font = font;
        t.anchor = anchor;
        t.pixelOffset = new Vector2(x - Screen.width * 0.5f, Screen.height * 0.5f - y);
    }

    T take<T>(List<T> pool, ref int used) where T : Behaviour
    {
        if (used == pool.Count) {
            GameObject go = new GameObject();
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            pool.Add(go.AddComponent<T>());
        }
        T item = pool[used++];
        item.enabled = true;
        return item;
    }

    static void hideUnused<T>(List<T> pool, ref int used) where T : Behaviour
    {
        for (int i = used; i < pool.Count; i++) {
            pool[i].enabled = false;
        }
        used = 0;
    }
}
