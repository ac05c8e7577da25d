// Stand-in for the UI kit's panels and lists (EZ GUI style): UIPanel, UIManager, UIListItemContainer, UIScrollList.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Off screen until a transition brings it in: a panel built dismissed is active (its scripts
    // start) but not seen, and its controls can't be pressed.
    public bool dismissed;

    // Whether the object is on a dismissed panel.
    public static bool Dismissed(GameObject go)
    {
        for (Transform t = go.transform; t; t = t.parent)
            if (t.GetComponent<UIPanel>() && t.GetComponent<UIPanel>().dismissed) return true;
        return false;
    }

    // Runs a transition at once: "Bring in Forward" shows the panel, "Dismiss Forward" hides it.
    public void StartTransition(string transName)
    {
        if (transName == "Bring in Forward") { dismissed = false; gameObject.SetActive(true); }
        else if (transName == "Dismiss Forward") gameObject.SetActive(false);
        else Debug.LogWarning(name + ": no transition " + transName);
    }
}

public class UIManager : MonoBehaviour
{
    static UIManager current;

    // The scene's UI manager; one is made if the scene has none.
    public static UIManager instance
    {
        get { return current ? current : current = new GameObject("UIManager").AddComponent<UIManager>(); }
    }

    void Awake() { current = this; }

    // Stops routing pointer input through the UI camera at index; the host presses controls with
    // Click(), so no camera routes input here.
    public void RemoveCamera(int index) { }
}

public class UIListItemContainer : MonoBehaviour
{
    // Makes this item the Container of the controls under it.
    public void ScanChildren()
    {
        foreach (AutoSpriteControlBase control in GetComponentsInChildren<AutoSpriteControlBase>()) control.Container = this;
    }

    public void MakeChild(GameObject go) { go.transform.parent = transform; }

    // Stops clipping the object (nothing is clipped here); its controls keep their Container until
    // the game clears it.
    public void RemoveChild(GameObject go) { }
}

public class UIScrollList : MonoBehaviour
{
    public delegate UIButton ButtonGetter();
    public delegate void Hook();

    // The game's drag hooks: ss gives the list's button of the unit the game is dragging, dd takes
    // the unit out of the list to drag it freely, ee drops it (the game calls ee itself).
    public ButtonGetter ss;
    public Hook dd;
    public Hook ee;
    public List<UIListItemContainer> items = new List<UIListItemContainer>();
    const float dragThreshold = 8; // pixels
    Vector3? pressPoint;

    public void AddItem(GameObject itemGO)
    {
        itemGO.transform.parent = transform;
        items.Add(itemGO.GetComponent<UIListItemContainer>());
    }

    public void ClearList(bool destroy)
    {
        if (destroy) foreach (UIListItemContainer item in items) Destroy(item.gameObject);
        items.Clear();
    }

    // Once the held pointer has moved past the drag threshold while the game holds a button of this
    // list (ss: the list's entry of the unit the press took up), the list hands the drag to the
    // game (dd) and lets that entry go (Container null).
    void Update()
    {
        UIButton button = ss == null ? null : ss();
        if (!button || !Input.GetMouseButton(0)
            || !(button.Container is UIListItemContainer item && items.Contains(item)))
        {
            pressPoint = null;
            return;
        }
        if (pressPoint == null) pressPoint = Input.mousePosition;
        Vector3 move = Input.mousePosition - pressPoint.Value;
        if (Mathf.Abs(move.x) + Mathf.Abs(move.y) < dragThreshold) return;
        button.Container = null;
        dd();
    }
}
