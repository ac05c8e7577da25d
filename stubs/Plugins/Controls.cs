// Stand-in for the UI kit's controls (EZ GUI style): AutoSpriteControlBase, UIButton, UIBtnChangePanel, UIStateToggleBtn.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase
{
    public bool controlIsEnabled { get; set; } = true;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;
    // The game's payload for the handler (a level, an upgrade id, a troop index); no wait.
    public float delay;
    // The list item holding this control (UIListItemContainer.ScanChildren sets it).
    public object Container { get; set; }

    // The host's way to press this control (pointer input is not simulated). A press on a disabled
    // control, an inactive object or a dismissed panel is ignored and logged; otherwise the control
    // reacts, then calls scriptWithMethodToInvoke's methodToInvoke: the overload taking the control
    // (it checks and marks the pressed control before the int overload's work), else one taking an
    // int (given delay), else one without parameters.
    public void Click()
    {
        string why = !controlIsEnabled ? "disabled" : !gameObject.activeInHierarchy ? "hidden" : UIPanel.Dismissed(gameObject) ? "on a dismissed panel" : null;
        if (why != null)
        {
            Debug.Log("Click on " + name + " ignored: it is " + why);
            return;
        }
        Pressed();
        if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
        MethodInfo handler = scriptWithMethodToInvoke.GetType()
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(method => method.Name == methodToInvoke && Rank(method) >= 0).OrderBy(Rank).FirstOrDefault();
        if (handler == null)
        {
            Debug.LogWarning(name + ": " + scriptWithMethodToInvoke.GetType().Name + " has no method " + methodToInvoke);
            return;
        }
        int rank = Rank(handler);
        object[] args = rank == 2 ? null : new object[] { rank == 0 ? (object)this : (int)delay };
        handler.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // 0: takes this control, 1: takes an int, 2: takes nothing, -1: cannot be called.
    int Rank(MethodInfo method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length == 0) return 2;
        if (parameters.Length > 1) return -1;
        Type type = parameters[0].ParameterType;
        return type.IsInstanceOfType(this) ? 0 : type == typeof(int) ? 1 : -1;
    }

    protected virtual void Pressed() { }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL = 0, OVER = 1, ACTIVE = 2 }

    public CONTROL_STATE m_ctrlState;

    // A press holds the button ACTIVE until the pointer's button is released.
    protected override void Pressed() { m_ctrlState = CONTROL_STATE.ACTIVE; }

    void Update()
    {
        if (m_ctrlState == CONTROL_STATE.ACTIVE && !Input.GetMouseButton(0)) m_ctrlState = CONTROL_STATE.NORMAL;
    }
}

public class UIBtnChangePanel : UIButton
{
}

// A button with numbered, named states; a click steps to the next state.
public class UIStateToggleBtn : AutoSpriteControlBase
{
    // The state names by number: "State 1" is state 0, as the game names them (up to "State 40").
    public string[] states = Enumerable.Range(1, 40).Select(n => "State " + n).ToArray();
    // Set by the game on buttons whose handler sets the state itself: a click leaves the state alone.
    public bool isPass;

    public int StateNum { get; private set; }

    public void SetToggleState(int s) { StateNum = s; }

    public void SetToggleState(string stateName)
    {
        int s = Array.IndexOf(states, stateName);
        if (s >= 0) StateNum = s;
        else Debug.LogWarning(name + ": no toggle state " + stateName);
    }

    protected override void Pressed()
    {
        if (!isPass) StateNum = (StateNum + 1) % states.Length;
    }
}
