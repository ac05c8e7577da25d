/*
 * Shows one of five tower meshes according to tLevel, on a GameObject that carries a Unit. Start
 * hides every renderer under the object. Each Update then turns the render flags into the enabled
 * state of the five MeshRenderers, so the chosen mesh reappears from the first frame on. Without a
 * Unit component, Update does nothing and the tower stays hidden.
 */
using UnityEngine;
using Fury;
using System.Collections;
using System.Collections.Generic;
using Fury.Controllers;
using Fury.Behaviors;

public class TowerController : MonoBehaviour {
    public bool isBase = true;
    public MeshRenderer towerBase;
    public MeshRenderer towerLv1;
    public MeshRenderer towerLv2;
    public MeshRenderer towerLv3;
    public MeshRenderer towerLv4;

    /// <summary>
    /// These flags are rewritten every frame whenever tLevel has a matching case below, so values
    /// set in the Inspector last only while no case matches.
    /// </summary>
    public bool renderTB;
    public bool renderT1;
    public bool renderT2;
    public bool renderT3;
    public bool renderT4;
    public int tLevel;
    private float Timer;

    private Unit self;

    private Unit attackTarget;

    public bool attackEnabled = true;    // Allow/disallow tower attack

    // Use this for initialization
    void Start () {
        // Everything is hidden before the mesh choice runs. Update re-enables only the selected
        // mesh, so every other child renderer stays hidden.
        ToggleRenderers(gameObject, false);
        self = GetComponent<Unit>();
	}
	
	// Update is called once per frame
	void Update () {
        

            if (self != null)
            {
                // Level 0 shows the base only when isBase is set. With isBase false, or with
                // tLevel outside 0 to 4, the flags keep their last values and the previous mesh
                // stays visible. For example, tLevel 2 leaves towerLv2 as the only one of the five
                // that is enabled.
                if (tLevel == 0)
                {
                    if (isBase)
                    {
                        renderTB = true;
                        renderT1 = false;
                        renderT2 = false;
                        renderT3 = false;
                        renderT4 = false;
                    }
                        
                }
                else if (tLevel == 1)
                {
                    renderTB = false;
                    renderT1 = true;
                    renderT2 = false;
                    renderT3 = false;
                    renderT4 = false;
                }
                else if (tLevel == 2)
                {
                    renderTB = false;
                    renderT1 = false;
                    renderT2 = true;
                    renderT3 = false;
                    renderT4 = false;
                }
                else if (tLevel == 3)
                {
                    renderTB = false;
                    renderT1 = false;
                    renderT2 = false;
                    renderT3 = true;
                    renderT4 = false;
                }
                else if (tLevel == 4)
                {
                    renderTB = false;
                    renderT1 = false;
                    renderT2 = false;
                    renderT3 = false;
                    renderT4 = true;
                }
                // Each renderer is written from its flag every frame, so enabling one of these
                // meshes elsewhere is undone on the next Update.
                if (renderTB)
                {
                    towerBase.enabled = true;
                }
                else if (!renderTB)
                {
                    towerBase.enabled = false;
                }
                
                if (renderT1)
                {
                    towerLv1.enabled = true;
                }
                else if (!renderT1)
                {
                    towerLv1.enabled = false;
                }
                if (renderT2)
                {
                    towerLv2.enabled = true;
                }
                else if (!renderT2)
                {
                    towerLv2.enabled = false;
                }
                if (renderT3)
                {
                    towerLv3.enabled = true;
                }
                else if (!renderT3)
                {
                    towerLv3.enabled = false;
                }
                if (renderT4)
                {
                    towerLv4.enabled = true;
                }
                else if (!renderT4)
                {
                    towerLv4.enabled = false;
                }
            }



    }

    /// <summary>
    /// Sets enabled on every Renderer on root and its children. Unity's default
    /// GetComponentsInChildren skips inactive objects, so renderers on inactive children keep their
    /// current state.
    /// </summary>
    public static void ToggleRenderers(GameObject root, bool enabled)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
        foreach (Renderer curRend in renderers)
        {
            curRend.enabled = enabled;
        }
    }

    /// <summary>
    /// Waits one second and then ends.
    /// </summary>
    IEnumerator ModifyNavMeshAgent()
    {
        yield return new WaitForSeconds(1.0f);
    }

}
