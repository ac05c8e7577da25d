using System;
using System.Collections.Generic;
using System.Linq;
using Fury.General;
using UnityEngine;
using Fury.Behaviors;
using Fury.Controllers;
using Fury.Database; using Unit = Fury.Behaviors.Unit;

namespace Fury
{
    /// <summary>
    /// Per-frame mouse and selection state for the local player. Update recomputes the triggers and
    /// the selection box each frame, so they hold only until the next Update.
    /// </summary>
    public static class Hud
    {
        /// <summary>
        /// Reused by CalculateUnitsInRect so a drag selection doesn't allocate four planes each
        /// call.
        /// </summary>
        private static Plane[] PlaneBuffer = new Plane[4];

        static Hud()
        {
            SensitivityMouse = 40f;
            // Starts at the screen centre so locked-cursor deltas build from the middle; 1920x1080
            // starts at (960, 540).
            Position = new Vector2(Screen.width, Screen.height) * 0.5f;
            QueuedAbilityCasters = new ReadOnlyList<Unit>();
        }

        #region Events

        public static event General.Action<Rect> OnDragComplete;

        #endregion

        #region Properties

        public static bool Shift { get; private set; }

        /// <summary>
        /// TRUE if a left-click occurred on a unit, terrain, or anything else but not
        /// dragging. When TRUE, the user has stopped clicking this frame. A dragging 
        /// operation results in "OnDragComplete" being raised.
        /// </summary>
        public static bool TriggerLMB { get; private set; }
        public static bool TriggerRMB { get; private set; }
        public static Ability QueuedAbility { get; private set; }
        public static ReadOnlyList<Unit> QueuedAbilityCasters { get; private set; }
        private static Vector2? MouseDownAt;
        private static bool LMBDownLastFrame, RMBDownLastFrame;

        /// <summary>
        /// The last-known position of the mouse, accounting for when the
        /// cursor is locked.
        /// </summary>
        public static Vector2 Position { get; private set; }
        public static float SensitivityMouse { get; set; }

        /// <summary>
        /// Rectangle that represents the "selection box" after the user clicks and holds
        /// the mouse button while dragging.
        /// </summary>
        public static Rect? SelectionBox { get; private set; }

        /// <summary>
        /// The position last-known position the mouse was pointing at in the world.
        /// Updated each frame.
        /// </summary>
        public static Vector3 FocusPoint { get; set; }

        /// <summary>
        /// The last "Targetable" unit at which the mouse cursor was pointing at.
        /// </summary>
        public static Targetable FocusTarget { get; private set; }

        /// <summary>
        /// Layer mask for which raycasts will be run against when using various Hud 
        /// functions.
        /// </summary>
        public static LayerMask UnitMask { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Lets a handler claim this frame's click so later readers don't act on it again; Update
        /// also clears it on the next frame.
        /// </summary>
        public static void ConsumeLMB()
        {
            TriggerLMB = false;
        }

        public static void ConsumeRMB()
        {
            TriggerRMB = false;
        }

        public static void PanCameraTo(Vector3 pos, float distance = 10)
        {
            Transform camTrans = Camera.main.transform;

            // Moves the camera back along its own view direction, so pos lands at screen centre
            // and the rotation is unchanged.
            Vector3 dir = -camTrans.forward;

            camTrans.position = dir * distance + pos;
        }

        /// <summary>
        /// Move the camera toward the direction of its 'forward' and 'right' vector. These are
        /// relative to the plane on which the camera is aiming upon.
        /// </summary>
        public static void PanCamera(float dForward, float dRight)
        {
            Transform cam = Camera.main.transform;
            // Crossing with world up drops the camera's pitch, so panning stays level. If the
            // camera looks straight down, r and f are zero and panning does nothing.
            Vector3 r = Vector3.Cross(Vector3.up, cam.forward).normalized;
            Vector3 f = Vector3.Cross(r, Vector3.up);

            cam.position = cam.position + r * dRight + f * dForward;
        }

        /// <summary>
        /// Calculates the position in the world that the camera's last-known mouse 
        /// position is pointing at.
        /// </summary>
        public static void CalculateFocus(Ray ray)
        {
            FocusTarget = null;
            FocusPoint = Vector3.zero;

            RaycastHit rh;
            // Used as a bit mask, so 4 excludes layer index 2, not layer 4.
            const int UI = 4;

            // Ignores units so the focus point lands on whatever is beneath them.
            if (Physics.Raycast(ray, out rh, float.MaxValue, ~((int)UnitMask | UI)))
            {
                FocusPoint = rh.point;
            }
            // Nothing hit. Fall back on raycasting an infinite ground plane.
            else
            {
                // Ground plane at y = 0. If the ray is parallel to it or points away from it,
                // FocusPoint stays zero.
                var plane = new Plane(Vector3.up, 0f /* Distance from the origin along the normal */);
                float dist;
                if (plane.Raycast(ray, out dist))
                    FocusPoint = ray.origin + (ray.direction * dist);
            }

            // Raycast any collider and take its Targetable, or its parent's.
            if (Physics.Raycast(ray, out rh, float.MaxValue))
            {
                // This raycast uses every layer, so units can be hit here. Only the immediate
                // parent is searched for a Targetable.
                GameObject go = rh.collider.gameObject;
                FocusTarget = go.GetComponent<Targetable>();
                if (FocusTarget == null)
                {
                    Transform parent = go.transform.parent;
                    if (parent != null)
                    {
                        FocusTarget = parent.gameObject.GetComponent<Targetable>();
                    }
                }
            }
        }

        public static void CalculateUnitsInRect(Rect r, IList<Unit> buffer)
        {
            if (buffer == null)
                return;

            // Wipe buffer
            buffer.Clear();

            // A box under 3 pixels on either side counts as a click at its centre.
            if (r.width < 3 || r.height < 3)
            {
                Ray ray = Camera.main.ScreenPointToRay(new Vector3((r.xMin + r.xMax) / 2f,
                                                                   (r.yMin + r.yMax) / 2f));
                RaycastHit rh;
                if (Physics.Raycast(ray, out rh, float.MaxValue))
                {
                    Unit u = rh.transform.gameObject.GetComponent<Unit>();
                    if (rh.transform.parent != null && u == null)
                        u = rh.transform.parent.gameObject.GetComponent<Unit>();
                    if (u != null)
                        buffer.Add(u);
                }
            }
            else
            {
                // Raycast the 4 corners and define the plane
                Camera cam = Camera.mainCamera;
                
                var tl = cam.ScreenToWorldPoint(new Vector3(r.xMin, r.yMin, cam.nearClipPlane));
                var bl = cam.ScreenToWorldPoint(new Vector3(r.xMin, r.yMax, cam.nearClipPlane));
                var tr = cam.ScreenToWorldPoint(new Vector3(r.xMax, r.yMin, cam.nearClipPlane));
                var br = cam.ScreenToWorldPoint(new Vector3(r.xMax, r.yMax, cam.nearClipPlane));

                var tl2 = cam.ScreenToWorldPoint(new Vector3(r.xMin, r.yMin, cam.farClipPlane));
                var br2 = cam.ScreenToWorldPoint(new Vector3(r.xMax, r.yMax, cam.farClipPlane));

                // The point order sets each plane's facing, and the test needs all four facing
                // inward. Only side planes are used, so there is no near or far limit.
                PlaneBuffer[0] = new Plane(tl, tl2, tr);
                PlaneBuffer[1] = new Plane(tr, br2, br);
                PlaneBuffer[2] = new Plane(br, br2, bl);
                PlaneBuffer[3] = new Plane(bl, tl2, tl);

                // Gathers units from every commander, not only the local player's. Callers must
                // filter by owner.
                for (int i = 0; i < Manager.Instance.Commanders.Count; i++)
                {
                    Commander c = Manager.Instance.Commanders[i];
                    foreach(Unit u in c.Units.Values)
                    {
                        if (u == null || u.collider == null)
                            continue;

                        if (GeometryUtility.TestPlanesAABB(PlaneBuffer, u.collider.bounds))
                            buffer.Add(u);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the closest unit owned by the local player that is for the given point
        /// and can cast the ability selected by the player (QueuedAbility).
        /// </summary>
        public static Unit QueueGetCaster(Vector3 point)
        {
            // Returns null when nothing is queued or no caster is alive and able to cast right
            // now.
            if (QueuedAbility == null || QueuedAbilityCasters == null)
                return null;
            float bestDist = float.MaxValue;
            Unit bestUnit = null;

            foreach (var u in QueuedAbilityCasters)
            {
                // Check if this u can even cast the ability
                AbilityController c = u.Controllers.AbilityController;
                if (u.IsDestroyed || c == null || !c.CanCast(QueuedAbility))
                    continue;

                float dist = Vector3.Distance(u.transform.position, point);
                if (dist < bestDist)
                {
                    bestUnit = u;
                    bestDist = dist;
                }
            }
            return bestUnit;
        }

        public static void QueueAbility(Ability ability, IEnumerable<Unit> casters)
        {
            // A null ability or null casters cancels the queue. The list is cleared rather than
            // replaced, so held references see the change.
            if (ability == null || casters == null)
            {
                QueuedAbility = null;
                QueuedAbilityCasters.Clear();
                return;
            }
            QueuedAbility = ability;
            QueuedAbilityCasters.Clear();

            // Drops casters whose Properties don't list the ability.
            foreach (Unit u in casters)
            {
                if (u.Properties.Abilities.Contains(ability))
                    QueuedAbilityCasters.Add(u);
            }
        }

        internal static void Update()
        {   
            //Update last mouse position, even for when the player's cursor is locked ;P
            if (Screen.lockCursor)
            {
                // Y is negated here and again below, so moving the mouse up raises y, as with
                // Input.mousePosition. Example: Mouse X of 0.1 at sensitivity 40 moves 4 pixels,
                // clamped to the screen.
                Vector2 deltaPos
                    = new Vector2(Input.GetAxis("Mouse X"), -Input.GetAxis("Mouse Y"))
                    * SensitivityMouse;
                Position = new Vector2(Mathf.Clamp(deltaPos.x + Position.x, 0, Screen.width),
                                       Mathf.Clamp(-deltaPos.y + Position.y, 0, Screen.height));
            }
            else
                Position = Input.mousePosition;

            //Update mouse Buttons and stuff.
            TriggerLMB = false;
            Shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            if (Input.GetMouseButton(0))
            {
                //Update rectangle.
                SelectionBox = null;

                // The first pressed frame only records the drag anchor.
                if (MouseDownAt == null)
                {
                    MouseDownAt = Position;
                }
                else
                {
                    float deltaDragMag = (MouseDownAt.Value - Position).magnitude;
                    // Moves of up to 2 pixels still count as a click, not a drag.
                    if (deltaDragMag > 2)
                    {
                        // Built from the min corner and absolute sizes, so width and height are
                        // positive in any drag direction.
                        SelectionBox = new Rect(Math.Min(MouseDownAt.Value.x, Position.x),
                                                       Math.Min(MouseDownAt.Value.y, Position.y),
                                                       Math.Abs(MouseDownAt.Value.x - Position.x),
                                                       Math.Abs(MouseDownAt.Value.y - Position.y));
                    }
                }
            }
            else
            {
                // Each release gives either a click or a completed drag, never both.
                if (MouseDownAt != null)
                {
                    if (SelectionBox == null)
                    {
                        TriggerLMB = true;
                    }
                    else
                    {
                        // Handler exceptions are swallowed so the reset below still runs and the
                        // drag doesn't stick.
                        try
                        {
                            if (OnDragComplete != null)
                                OnDragComplete(SelectionBox.Value);
                        }
                        catch
                        {
                        }
                    }
                }

                SelectionBox = null;
                MouseDownAt = null;
            }
            // Right button fires on the press frame only, while the left fires on release.
            TriggerRMB = Input.GetMouseButton(1) && !RMBDownLastFrame;

            LMBDownLastFrame = Input.GetMouseButton(0);
            RMBDownLastFrame = Input.GetMouseButton(1);
        }

        #endregion
    }
}
