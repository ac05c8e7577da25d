/*
 * Drives the in-game HUD for the local commander. Update waits until the game is Playing to bind
 * the commander, then handles camera zoom and follow and tracks mouse press, release and hold
 * time. LateUpdate picks a tower agent as the selection, draws a left-hand panel of its abilities,
 * and turns presses into spawn purchases, charge orders or a change of tower. Drawing goes through
 * pooled GUITexture and GUIText objects claimed by per-frame cursors; the end of LateUpdate hides
 * every unclaimed object and resets the cursors, so a draw shows only until the next commit.
 * Static helpers batch unit spacing orders and keep engage pairs between KYControllers consistent.
 */
using UnityEngine;
using System.Collections.Generic;
using Fury.Util;
using Fury.Behaviors;
using Fury.Database;
using Fury.Controllers;
using Fury.Upgrades;
using Fury.Properties;
using Fury; using Unit = Fury.Behaviors.Unit;

public class KYHUD : MonoBehaviour{
    //--------------------------------
    //
    // Custom
    //
    //--------------------------------

    public static KYHUD Instance;
    // The spell panel that GameController hides when the stage ends; set in the scene.
    public GameObject spelll;
    // Whether resuming from the pause panel hides the dark overlay again.
    public bool break1 = true;
    // Gold the player has spent on summons this stage; the "use more than" star mission reads it.
    public int useGold;

    public Unit CrystalTower;
    public Unit Hero;
    public Unit Hero2;
    /// <summary>
    /// Current input mode. Default lets a press outside the panel pick an own tower, Summon waits
    /// for a press outside the panel to release all queued spawns, and Charge waits for a release
    /// outside the panel to fire queuedAbility; each returns to Default after acting.
    /// </summary>
    private ControlState controlState = ControlState.Default;

	public Texture2D IconFrame;
	/// <summary>
	/// Indexed by the aura level cast to int, so it needs an entry for every level an aura can
	/// reach.
	/// </summary>
	public Texture2D[] Numbers;
	
    /// <summary>
    /// Set when a Charge icon is pressed and ordered on the next release outside the panel.
    /// </summary>
    public Ability queuedAbility = null;
	
	public Texture2D panel;

    /**
     * Camera follow target
     */
    public GameObject FollowObject;

    /**
     * Camera limiter
     */
    public Bounds CameraConstraint = new Bounds(Vector3.zero, Vector3.one * float.MaxValue);

    /// <summary>
    /// Scroll zoom keeps DesiredDistanceFromGround between MinDistanceFromGround and
    /// MaxDistanceFromGround.
    /// </summary>
    public float MaxDistanceFromGround = 12;
    public float MinDistanceFromGround =  7;

    public float DesiredDistanceFromGround = 10;

    /**
     * Material for selection ring
     */
    public Material MaterialSelect;

    /**
     * Material for hover ring
     */
    public Material MaterialHover;

    public Material MaterialArrow;
    public Material MaterialArrowSelected;

    /**
     * The mask for unit dragging.
     */
    public LayerMask UnitMask = new LayerMask();

    public LayerMask IgnoreMask = new LayerMask();

    /**
     * Targeting indicators.
     */
    public GameObject TargetPrefab;

    public GameObject RingPrefab;

    public GameObject ArrowPrefab;

    /**
     * Ring used to hover over units.
     */
    private GameObject HoverObject;

    /**
     * The mouse-targeting object.
     */
    private GameObject MouseTargetObject;

    //--------------------------------
    //
    // Fury-related stuff
    //
    //--------------------------------

    // Testing textures for drawing.
    public Texture2D Green;
    public Texture2D Green25;
    public Texture2D Black50;
    /// <summary>
    /// Black75 is the cooldown shade laid over ability icons; all six of these are 1x1 solid
    /// textures built in Initialize.
    /// </summary>
    public Texture2D Black75;
    public Texture2D Blue;
    public Texture2D Purple;

    public SelectionController Selection;
    /// <summary>
    /// Tower agent whose abilities fill the panel. While it is null, LateUpdate takes the index-0
    /// instance of TowerAgent2, then TowerAgent, then TowerAgent3; a press on a tower owned by
    /// commander 0 replaces it.
    /// </summary>
    public KYAgent Selection1;
    /// <summary>
    /// Local commander; null until Initialize finds one, and Update and LateUpdate return at their
    /// first check until then.
    /// </summary>
    private Commander          Owner;

    // Textures and Texts
    public List<GUITexture> Textures;
    /// <summary>
    /// Draw pools, reused from frame to frame; only entries below TexturePosition and TextPosition
    /// are in use in the current frame.
    /// </summary>
    public List<GUIText>    Texts;

    /// <summary>
    /// Up to five simultaneous touches are tracked; a slot is free when its touch has Ended or was
    /// Canceled, or its timeElapsed is -1.
    /// </summary>
    public TouchWrapper[] arrayTouchWrapper = new TouchWrapper[5];
    /// <summary>
    /// Slot claimed by a touch that began this frame, or null; isTouch reads it on handhelds.
    /// </summary>
    public TouchWrapper newTouchWrapper;
    /// <summary>
    /// Slot of a touch that ended or was canceled this frame, or null; isRelease reads it on
    /// handhelds.
    /// </summary>
    public TouchWrapper finishedTouchWrapper;
    List<int> touchIndex = new List<int>();

    /// <summary>
    /// Next free index in Textures; GetTexture advances it and the commit at the end of LateUpdate
    /// resets it to 0.
    /// </summary>
    int TexturePosition;
    int TextPosition;

    /// <summary>
    /// Seconds the press was held. With a mouse it counts from button down in Update; with touch
    /// finishTouch copies the slot's timeElapsed. A charge travels chargeTime * 50 units.
    /// </summary>
    public float chargeTime = 0;
    /// <summary>
    /// True from mouse button down until button up, while chargeTime accumulates.
    /// </summary>
    public bool prevLMB;
    public bool isMouseRelease;

    int tab = 0;

    /// <summary>
    /// Sets the singleton as early as Awake.
    /// </summary>
    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Marks all five slots free with timeElapsed -1; a new wrapper's default Touch is neither
    /// Ended nor Canceled, so without -1 newTouch would find no free slot.
    /// </summary>
    void Start() {
        controlState = ControlState.Default;
        for(int i = 0; i < 5; i++) {
            arrayTouchWrapper[i] = new TouchWrapper();
            arrayTouchWrapper[i].timeElapsed = -1;
        }
    }

    /// <summary>
    /// Stores a just-began touch in the first free slot, restarts its timer and records it as
    /// newTouchWrapper. If all five slots hold live touches it returns false and the touch is not
    /// tracked.
    /// </summary>
    bool newTouch(Touch touch) {
        foreach(TouchWrapper wrapper in arrayTouchWrapper) {
            if(wrapper.touch.phase == TouchPhase.Ended || wrapper.touch.phase == TouchPhase.Canceled || wrapper.timeElapsed == -1) {
                wrapper.touch = touch;
                wrapper.timeElapsed = 0;
                newTouchWrapper = wrapper;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first slot with the ending touch's fingerId, stores the Ended or Canceled touch
    /// there, which frees the slot for a later newTouch, records it as finishedTouchWrapper and
    /// copies its elapsed time into chargeTime. Returns false when no slot has that finger.
    /// </summary>
    bool finishTouch(Touch touch) {
        foreach(TouchWrapper wrapper in arrayTouchWrapper) {
            if(wrapper.touch.fingerId == touch.fingerId) {
                wrapper.touch = touch;
                finishedTouchWrapper = wrapper;
                chargeTime = wrapper.timeElapsed;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handhelds only. Per-frame pointers are cleared, touches are handled in Input.touches order
    /// with Began ones claiming slots and ended ones finishing them, then every live slot gains
    /// Time.deltaTime. At 0.02 s per frame a touch beginning in frame 1 reads 0.02, then 0.04 after
    /// frame 2, and ending in frame 3 sets chargeTime to 0.04, a 2-unit charge.
    /// </summary>
    void updateTouch() {
        if(SystemInfo.deviceType == DeviceType.Handheld) {
            newTouchWrapper = null;
            finishedTouchWrapper = null;
            foreach(Touch touch in Input.touches) {
                if(touch.phase == TouchPhase.Began) {
                    newTouch(touch);
                }
                else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    finishTouch(touch);
                }
            }

            foreach(TouchWrapper wrapper in arrayTouchWrapper) {
                if(wrapper.touch.phase != TouchPhase.Ended && wrapper.touch.phase != TouchPhase.Canceled && wrapper.timeElapsed != -1)
                    wrapper.timeElapsed += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// On handhelds true in the frame a tracked touch ended; elsewhere it is the isMouseRelease
    /// flag Update set this frame.
    /// </summary>
    bool isRelease() {
        if(SystemInfo.deviceType == DeviceType.Handheld) {
            if(finishedTouchWrapper == null)
                return false;
            return true;
        }
        return isMouseRelease;
    }

    /// <summary>
    /// On handhelds true in the frame a touch claimed a slot; elsewhere it defers to
    /// Hud.TriggerLMB.
    /// </summary>
    bool isTouch() {
        if(SystemInfo.deviceType == DeviceType.Handheld) {
            if(newTouchWrapper != null) {
                return true;
            }
            return false;
        }
        return Hud.TriggerLMB;
    }

    /// <summary>
    /// Binds the first local commander and stops; if none is local, Owner stays null and Update
    /// retries on later Playing frames. It also creates the draw pools, the 1x1 colour textures and
    /// the mouse target.
    /// </summary>
    void Initialize() {
        foreach(var comm in Manager.Instance.Commanders) {
            // Only the local commander matters.
            if(!comm.IsLocal) {
                continue;
            }

            Owner = comm;

            Textures = new List<GUITexture>();
            Texts    = new List<GUIText>();

            Hud.UnitMask = UnitMask;

            Green       = new Texture2D(1, 1);
            Green.SetPixel(0, 0, new Color(0.0f, 0.5f, 0.0f));
            Green.Apply();

            Green25     = new Texture2D(1, 1);
            Green25.SetPixel(0, 0, new Color(0.0f, 0.5f, 0.0f, 0.25f));
            Green25.Apply();

            Black50     = new Texture2D(1, 1);
            Black50.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.5f));
            Black50.Apply();

            Black75     = new Texture2D(1, 1);
            Black75.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.75f));
            Black75.Apply();

            Blue        = new Texture2D(1, 1);
            Blue.SetPixel(0, 0, new Color(0.25f, 0.25f, 1.0f));
            Blue.Apply();

            Purple        = new Texture2D(1, 1);
            Purple.SetPixel(0, 0, new Color(1.0f, 0.25f, 1.0f));
            Purple.Apply();

            // Created once here; LateUpdate scrolls its texture while it is active and deactivates
            // it when the offset drops below zero.
            MouseTargetObject = (GameObject)GameObject.Instantiate(TargetPrefab);
            MouseTargetObject.name = "!MouseTarget";

            break;
        }
    }

    /// <summary>
    /// Runs before LateUpdate in each frame, so the mouse flags and chargeTime it sets are current
    /// when LateUpdate reads them.
    /// </summary>
    void Update() {
        if(Manager.Instance.GameState == GameStates.Playing && Owner == null) {
            Initialize();
        }

        if(Owner == null) {
            return;
        }

        // One step per frame against the wheel's sign, whatever the scroll amount: from 10,
        // scrolling up gives 9, and repeated scrolling stops at 7 or 12 with the default limits.
        DesiredDistanceFromGround = Mathf.Clamp(DesiredDistanceFromGround + System.Math.Sign(Input.GetAxis("Mouse ScrollWheel")) * -1.0f, MinDistanceFromGround, MaxDistanceFromGround);

        // Moves a tenth of the remaining gap each frame toward a point DesiredDistanceFromGround
        // behind the target along the camera's forward axis, so the camera eases in without
        // changing its rotation.
        if(FollowObject != null)
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, FollowObject.transform.position - Camera.main.transform.forward * DesiredDistanceFromGround, 0.1f);

        /**
         * Because mouse and touch input work differently, one of which (the mouse)
         * the order of operations matter, taking in a different press/release
         * order (release then press) for example, in which case the mouse input doesn't
         * process the touchrelease and invokes it even if no press has been registered.
         */
        isMouseRelease = false;
        // Button down restarts chargeTime and arms prevLMB, button up raises isMouseRelease for
        // this one frame, and frames in between add Time.deltaTime, so a release reports the hold
        // length in seconds.
        if(SystemInfo.deviceType != DeviceType.Handheld) {
            if(Input.GetMouseButtonDown(0)) {
                chargeTime = 0;
                prevLMB = true;
            }
            else if(Input.GetMouseButtonUp(0)) {
                isMouseRelease = true;
                prevLMB = false;
            }
            else if(prevLMB) {
                chargeTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Runs in a fixed order: choose the selection, update touches and focus, draw the panel and
    /// handle icon presses, apply the control state to the world, then commit the draw pools.
    /// </summary>
    void LateUpdate() {
        if(Owner == null) {
            return;
        }

        if(Selection1 == null) {
            if(TowerAgent2.getInstanceForIndex(0)) {

                Selection1 = TowerAgent2.getInstanceForIndex(0);
                // KYAgent leaves the player's summons out of the tower's list; the HUD lists each once.
                foreach(Ability ab in Selection1.unit.Properties.Abilities)
                    if((AbilityType)GameController.dictionaryAbilityData[ab.name]["AbilityType"] == AbilityType.Spawn && !Selection1.listAbilityWrapper.Exists(w => w.ability == ab))
                        Selection1.listAbilityWrapper.Add(new KYAgent.SpawnAbilityWrapper(ab));
            }
            else if(TowerAgent.getInstanceForIndex(0)) {

                Selection1 = TowerAgent.getInstanceForIndex(0);
            }
            else if(TowerAgent3.getInstanceForIndex(0)) {

                Selection1 = TowerAgent3.getInstanceForIndex(0);
            }
            else
                Selection1 = null;
        }

        // Selection is rebuilt every frame to hold only Selection1's unit. When no tower agent is
        // found LateUpdate returns here, before the commit, so whatever the last full frame drew
        // stays on screen.
        Selection.Clear();
        if(Selection1 != null)
            Selection.Add(Selection1.unit);
        else
            return;
        Selection.Prune();

        touchIndex.Clear();

        updateTouch();

        Vector3 eyePoint;

        // On handhelds the focus ray is cast only in the frame a touch begins; otherwise eyePoint
        // is parked off screen and CalculateFocus is not called. With a mouse it is cast every
        // frame from Hud.Position.
        if(SystemInfo.deviceType == DeviceType.Handheld) {
            if(newTouchWrapper != null) {
                eyePoint = (Vector3)newTouchWrapper.touch.position;
                Ray eye = Camera.main.ScreenPointToRay(eyePoint);
                Fury.Hud.CalculateFocus(eye);
            }
            else {
                eyePoint = new Vector3(-100, -100, -100);
            }
        }
        else {
            eyePoint = Hud.Position;
            Ray eye = Camera.main.ScreenPointToRay(eyePoint);
            Fury.Hud.CalculateFocus(eye);
        }

        // Hover
        if(HoverObject == null) {
            HoverObject = (GameObject)GameObject.Instantiate(RingPrefab);
        }
        // The hover ring is created once and hidden every frame.
        HoverObject.renderer.enabled = false;
        // Hud.Position is a screen point with its origin at the bottom, as ScreenPointToRay needs,
        // while the panel rects count y from the top, so y is flipped before the hit tests.
        Vector2 center = new Vector2(Hud.Position.x, Screen.height-Hud.Position.y);
        
        int iconSize = 64;
        int slot = 0;

        // Presses inside this strip, 150 wide and taller than the screen, are kept out of every
        // world action below.
        Rect panelRect = new Rect(0, -250, 150, Screen.height+300);

        // Each draw claims the next pooled object, and later draws sit above earlier ones, so the
        // panel drawn first lies under the icons.
        DrawTexture(panel, panelRect, Color.grey);

        KYAgent.SpawnWrapper spawnSelection = null;

		foreach(KYAgent.AbilityWrapper abilityWrapper in Selection1.listAbilityWrapper) {
			Ability ab = abilityWrapper.ability;
            // Icons stack down the panel 104 pixels apart: slot 0 at y 20, slot 2 at y 228.
            Rect coor = new Rect(10,20 + (slot * (iconSize+40)),iconSize,iconSize);
            bool contains = coor.Contains(center);
            if(abilityWrapper.abilityType == AbilityType.Spawn) {
                // Spawn entries show their level, cost and the count queued for the next summon.
                spawnSelection = (abilityWrapper as KYAgent.SpawnAbilityWrapper).spawnWrapper;
			    DrawTexture(ab.Icon, coor, Color.gray);
			    DrawText("Lv " + abilityWrapper.level + "      " + abilityWrapper.cost + "",coor.x,coor.y+iconSize,15);
                DrawText(spawnSelection.count+"",coor.x+10,coor.y+10);

            }
            else {
				DrawTexture(ab.Icon, coor, Color.gray);
            }
            // Fraction of cooldown left, 0 when the cooldown is 0 so nothing divides by zero. With
            // cooldown 10 and 4 left it is 0.4, so the shade covers the bottom of a 64-pixel icon,
            // starting 38.4 below its top and 25.6 tall, and shrinks as the cooldown runs out.
            var abilityCooldown = abilityWrapper.cooldown == 0 ? 0.0f: Mathf.Clamp01(abilityWrapper.cooldownLeft / abilityWrapper.cooldown);
			Rect coorBlack = coor;
			coorBlack.y += coorBlack.height*(1 - abilityCooldown);
			coorBlack.height *= abilityCooldown;
			DrawTexture(Black75, coorBlack, new Color(0.5f,0.5f,0.5f,0.5f));
			
			//draw border
			coor = new Rect(coor.x - 2, coor.y - 2, coor.width + 4, coor.height+4);
			// The aura level is read from the index-0 TowerAgent, not Selection1, and is 0 when
			// that agent has no entry for the aura's buff.
			if(ab.name.Contains("Aura")){
				TowerAgent tower = TowerAgent.getInstanceForIndex(0);
				float auraLevel = tower.dictionaryAuraLevel.ContainsKey((ab as PassiveAura).auraBuff)?tower.dictionaryAuraLevel[(ab as PassiveAura).auraBuff]:0;
				DrawTexture(Numbers[(int)auraLevel], new Rect(coor.xMax-32,coor.yMax-32, 32, 32), Color.grey);
			}
			
            // A press on an icon acts only when it is off cooldown, the game is unpaused and
            // player 0 has gold for its cost; the press is consumed either way.
            if(contains && isTouch()) {
                if(abilityCooldown == 0.0f && Time.timeScale != 0.0f && GameController.instance.arrayPlayer[0].amountGold >= abilityWrapper.cost) {
                    if(abilityWrapper.abilityType == AbilityType.Spawn) {
                        // Harvesters are capped: existing harvester identifiers plus those queued
                        // must stay below 3. With 2 existing and none queued one more is bought;
                        // the next press sees 2 + 1 and buys nothing.
                        if(spawnSelection.unit.Prefab.tag != "harvester" || (Selection1 as TowerAgent2).minionController.listHarvesterIdentifier.Count + spawnSelection.count < 3) {
                            spawnSelection.incrementCount();
                            GameController.instance.arrayPlayer[0].amountGold -= abilityWrapper.cost;
                            useGold += (int)abilityWrapper.cost;
                        }
                        // The mode turns to Summon even when the cap refused the purchase.
                        controlState = ControlState.Summon;

                    }
                    else if(abilityWrapper.abilityType == AbilityType.Charge) {
                        controlState = ControlState.Charge;
                        queuedAbility = abilityWrapper.ability;
                    }
                }
                Hud.ConsumeLMB();
            }
            slot += 1;
        }

        // Paused frames skip this whole block, including its ConsumeLMB.
        if(Time.timeScale != 0.0f) {

            if(controlState == ControlState.Default && isTouch() && !panelRect.Contains(center)) { //default state
                // Only a tower unit owned by commander 0 becomes the new selection; any other
                // press in Default mode does nothing.
                if(Hud.FocusTarget != null && Hud.FocusTarget is Unit && Hud.FocusTarget.gameObject.tag == "tower") { // click tower
					Unit focusUnit = Hud.FocusTarget as Unit;
					if(focusUnit.Owner.Identifier == 0) {//click own tower
                        Selection1 = focusUnit.agent;
                        tab = 0;
                    }
                }
            }
            else if(controlState == ControlState.Summon && isTouch()) {
                // A press outside the panel launches every queued spawn through the tower's
                // MinionController at x = leftX + 2 and the focus point's z, sets a cooldown of
                // count times fixedCooldown (3 queued with fixedCooldown 2 give 6), clears the
                // count and returns to Default. A press inside the panel keeps Summon so more can
                // be queued.
                if(!panelRect.Contains(center)) {
                    foreach(KYAgent.AbilityWrapper abilityWrapper in Selection1.listAbilityWrapper) {
                        spawnSelection = (abilityWrapper as KYAgent.SpawnAbilityWrapper).spawnWrapper;
                        if(spawnSelection.count > 0) {
                            MinionController minionController = (Selection1 as TowerAgent2).minionController;
                            minionController.CreateSpawn(spawnSelection.unit, spawnSelection.count, new Vector3(LevelManager.instance.leftX + 2, 0, Hud.FocusPoint.z), spawnSelection.level);
                            abilityWrapper.cooldown = spawnSelection.count * abilityWrapper.fixedCooldown;
                            abilityWrapper.cooldownLeft = abilityWrapper.cooldown;
                            spawnSelection.resetCount();
                        }
                    }
                    controlState = ControlState.Default;
                }
            }

            else if(controlState == ControlState.Charge && isRelease() && !panelRect.Contains(center)) {
                Vector3 dir = (Selection1.unit.transform.position - Hud.FocusPoint).normalized;
                Vector3 dest = Selection1.unit.transform.position + -dir * chargeTime * 50;
                dest.y = Selection1.unit.transform.position.y;
                Selection1.unit.Order(queuedAbility, Selection1.unit, dest);
                controlState = ControlState.Default;
            }
            Hud.ConsumeLMB();
        }



        // Targeting indicator
        if(MouseTargetObject.active) {
            Vector2 offsetPosition = MouseTargetObject.renderer.material.mainTextureOffset + new Vector2(-Time.deltaTime * 2, 0);
            
            if(offsetPosition.x < 0) {
                MouseTargetObject.SetActive(false);
            }
            MouseTargetObject.renderer.material.mainTextureOffset = offsetPosition;
        }
        
        
        // Commit
        for(int i = TexturePosition; i < Textures.Count; i++) {
            Textures[i].enabled = false;
            Textures[i].gameObject.GetComponent<GUIText>().enabled = false;
        }
        for(int i = TextPosition; i < Texts.Count; i++) {
            Texts[i].enabled = false;
        }
        TexturePosition = 0;
        TextPosition = 0;

        // Pooled children sit at local (0.5, 0.5), the viewport centre their pixel insets and
        // offsets are measured from, which holds only while this transform stays at the identity.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    //----------------------------------------------------------
    // Units
    //----------------------------------------------------------
    public static void spaceUnits(Vector3 position, int commanderIdentifier) {
		
		// Gathers walkable, non-harvester units within 6 of position that are not casting, flags
		// them as spacing and orders them to position in groups of at most six. The commander used
		// is Commanders[0] when commanderIdentifier is 1 and Commanders[1] otherwise.
		int maxSpace = 6;
        List<Unit> units = new List<Unit>();
        Commander comm;
        comm = Manager.Instance.Commanders[commanderIdentifier == 0 ? 0 : 1];
        comm = Manager.Instance.Commanders[commanderIdentifier == 1 ? 0 : 1];
        foreach(Unit unit in comm.Units) {
            WalkableAgent agent = unit.gameObject.GetComponent<WalkableAgent>();
            if(agent != null && agent.gameObject.tag != "harvester"){
                if((unit.transform.position-position).magnitude < 6f && agent.unit.State != UnitStates.CastingAbility) {
                    units.Add(unit);
                    agent.isSpacing = true;
                }
            }
            // A full group is sent at once; 14 qualifying units go out as 6, 6 and, after the
            // loop, 2.
            if(units.Count == maxSpace) {
                units[0].Owner.OrderGroupToPosition(units,position);
                units.Clear();
            }
        }
        if(units.Count > 0){
            units[0].Owner.OrderGroupToPosition(units,position);
        }
    }

    /**
     * Removes the _# suffix from passives.
     */
    public static string abilityNameForUnitName(string abilityName) {
        // Returns what follows the first underscore; see stringFromChar.
        return stringFromChar(abilityName, '_');
    }

    /// <summary>
    /// Returns every character after the first delimiter, keeping later ones: "a_b_c" gives "b_c",
    /// and a string with no delimiter, or ending in one, gives an empty string.
    /// </summary>
    public static string stringFromChar(string str, char delimiter) {
        string result = string.Empty;
        bool delimiterFound = false;
        foreach(char ch in str) {
            if(delimiterFound) {
                result += ch;
            }
            if(ch == delimiter) {
                delimiterFound = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Ends source's current engagement and does nothing when there is none. The engaged unit is
    /// ordered to its own position and source's link cleared. If that unit was engaged back with
    /// source, it is ordered at its nextEngageUnit, which becomes its engageUnit, or its engageUnit
    /// is cleared when none is queued; otherwise its nextEngageUnit is cleared.
    /// </summary>
    public static void consumeEngageTarget(Unit source) {
        KYController controller = source.gameObject.GetComponent<KYController>();
        if(controller.engageUnit) {
            KYController engageController = controller.engageUnit.gameObject.GetComponent<KYController>();
            controller.engageUnit.Order(engageController.transform.position);
            controller.engageUnit = null;
            if(engageController.engageUnit == source) {
                if(engageController.nextEngageUnit) {
                    engageController.gameObject.GetComponent<Unit>().Order(engageController.nextEngageUnit);
                    engageController.engageUnit = engageController.nextEngageUnit;
                    engageController.nextEngageUnit = null;
                }
                else {
                    engageController.engageUnit = null;
                }
            }
            else {
                engageController.nextEngageUnit = null;
            }
        }
    }

    /// <summary>
    /// A target holds at most two engagers, engageUnit and nextEngageUnit. When both are other
    /// units the call is ignored; when only engageUnit is another unit, source becomes the queued
    /// next; otherwise source becomes the primary. Either way source first drops its old engagement
    /// and resets sss.
    /// </summary>
    public static void attack(Unit source, Unit target) {
        KYController controller = source.gameObject.GetComponent<KYController>();
        KYController engageController = target.gameObject.GetComponent<KYController>();

        if(engageController.engageUnit && engageController.nextEngageUnit && engageController.engageUnit != source && engageController.nextEngageUnit != source) {
            return;
        }
        // If target has engager slot free
        else if(engageController.engageUnit && engageController.engageUnit != source) {
            consumeEngageTarget(source);
            controller.engageUnit = target;
            controller.sss = 0;
            engageController.nextEngageUnit = source;
        }
        // default
        else {
            consumeEngageTarget(source);
            controller.engageUnit = target;
            controller.sss = 0;
            engageController.engageUnit = source;
        }
    }

    //----------------------------------------------------------
    // Drawing
    //----------------------------------------------------------
    private GUITexture GetTexture() {
        // Grows the pool by one when the cursor has reached its end. New objects have zero scale,
        // so pixelInset alone sets their size, and each carries a GUIText that the four-argument
        // DrawTexture uses as its label.
        if(TexturePosition >= Textures.Count) {
            GameObject NewTextureObject = new GameObject();
            NewTextureObject.transform.parent = transform;
            NewTextureObject.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            NewTextureObject.transform.localScale = new Vector3(0,0,1);
            NewTextureObject.transform.localRotation = Quaternion.identity;

            Textures.Add(NewTextureObject.AddComponent<GUITexture>());
            NewTextureObject.AddComponent<GUIText>();
        }
        var texture = Textures[TexturePosition];
        texture.enabled = true;
        // z is the pool index, so later draws in a frame layer above earlier ones.
        texture.transform.localPosition = new Vector3(0.5f, 0.5f, (float) TexturePosition);
        TexturePosition++;
        return texture;
    }

    private GUIText GetText() {
        if(TextPosition >= Texts.Count) {
            GameObject NewTextObject = new GameObject();
            NewTextObject.transform.parent = transform;
            NewTextObject.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            NewTextObject.transform.localScale = new Vector3(0, 0, 1);
            NewTextObject.transform.localRotation = Quaternion.identity;

            Texts.Add(NewTextObject.AddComponent<GUIText>());
        
        }
        var text = Texts[TextPosition];
        text.enabled = true;
        // Text z adds both cursors, placing a text at or beyond every texture drawn before it.
        text.transform.localPosition = new Vector3(0.5f, 0.5f, TextPosition+TexturePosition);
        TextPosition++;
        return text;
    }

    /**
     * Drawing functions.
     */
    public void DrawTexture(Texture2D tex, Rect r, Color col) {
        // A null texture draws nothing and claims no pool entry.
        if(tex == null) {
            return;
        }
        GUITexture t = GetTexture();
        // Converts a top-left rect to a pixel inset from the screen centre with y up. On a
        // 1024x768 screen, r = (10, 20, 64, 64) gives an inset at (-502, 300).
        t.pixelInset = new Rect(r.x-Screen.width* 0.5f, Screen.height*0.5f - r.height - r.y, r.width, r.height);
        t.texture = tex;
        t.color = col;
        var label = t.gameObject.GetComponent<GUIText>();
        label.enabled = false;
    }

    public void DrawTexture(Texture2D tex, Rect r, Color col, string str) {
        if(tex == null) {
            return;
        }
        GUITexture t = GetTexture();
        t.pixelInset = new Rect(r.x-Screen.width* 0.5f, Screen.height*0.5f - r.height - r.y, r.width, r.height);
        t.texture = tex;
        t.color = col;
        var label = t.gameObject.GetComponent<GUIText>();
        // The label uses the texture's corner offset and stays on until the slot is redrawn by the
        // other overload or hidden at commit.
        label.enabled = true;
        label.text = str;
        label.pixelOffset = new Vector2(r.x - Screen.width * 0.5f, Screen.height * 0.5f - r.height - r.y);
    }

    /// <summary>
    /// Font size 30, centred; offsetY counts down from the top of the screen. A null string draws
    /// nothing.
    /// </summary>
    public void DrawText(string str, float offsetX, float offsetY) {
        if(str == null) {
            return;
        }

        GUIText t = GetText();
        t.text = str;
        t.fontSize = 30;
        t.alignment = TextAlignment.Center;
        t.pixelOffset = new Vector2(offsetX - Screen.width * 0.5f, Screen.height * 0.5f - offsetY);
    }
    
    public void DrawText(string str, float offsetX, float offsetY, int fontSize) {
        if(str == null) {
            return;
        }

        GUIText t = GetText();
        t.text = str;
        t.fontSize = fontSize;
        t.alignment = TextAlignment.Center;
        t.pixelOffset = new Vector2(offsetX - Screen.width * 0.5f, Screen.height * 0.5f - offsetY);
    }

    /// <summary>
    /// The border fills the whole rect and the fill sits 1 pixel inside with its width scaled by p:
    /// w 102 and p 0.5 give a 50-pixel fill. p is not clamped.
    /// </summary>
    public void DrawBar(Texture2D border, Texture2D fill, float x, float y, float w, float h, float p) {
        Rect r0 = new Rect(x,y, w, h);
        Rect r1 = new Rect(x + 1,y + 1, (w - 2) * p, h - 2);
        Color alpha = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        if(border != null) {
            DrawTexture(border, r0, alpha);
        }

        DrawTexture(fill, r1, alpha);
    }

    //----------------------------------------------------------
    // Immediate drawing
    //----------------------------------------------------------
    private void PlaceRing(GameObject ring, float radius, Color col, Vector3 position) {
        // Detaches the ring into world space at position, scaled radius * 0.2, so a radius of 5
        // gives scale 1.
        ring.renderer.enabled = true;

        ring.transform.parent = null;
        ring.renderer.material.color = col;
        ring.transform.localRotation = Quaternion.identity;
        ring.transform.localScale = Vector3.one * radius * 0.2f;
        ring.transform.localPosition = position;
    }

    /// <summary>
    /// Parents the ring to the follower, colours it green for team or neutral and red otherwise,
    /// spins it 30 degrees per second since level load, and divides out the follower's scale so its
    /// size follows Radius * 0.2.
    /// </summary>
    private void PlaceRing(GameObject ring, Targetable follower) {
        ring.renderer.enabled = true;
        
        ring.transform.parent = follower.transform;
        ring.renderer.material.color = follower.IsTeamOrNeutral(Owner) ?  new Color(0.0f, 0.5f, 0.0f) : new Color(1.0f, 0.0f, 0.0f);
        ring.transform.localPosition = Vector3.up * 0.01f;
        ring.transform.localRotation = Quaternion.AngleAxis(Time.timeSinceLevelLoad*30, Vector3.up);
        ring.transform.localScale = new Vector3(1.0f / follower.transform.localScale.x, 1.0f / follower.transform.localScale.y, 1.0f / follower.transform.localScale.z) * follower.Radius * 0.2f;
    }

    private void PlaceArrow(GameObject ring, Targetable follower) {
        ring.renderer.enabled = true;
        
        ring.transform.parent = follower.transform;
        // The arrow sits 15 units above the follower in its local space, so it also scales with
        // the follower.
        ring.transform.localPosition = Vector3.up * 5.0f + new Vector3(0,10,0);
        
    }

    private void OnFollowerDead(Unit target, Unit killer) {
        Selection.Remove(target);
    }

    private void OnFollowerSelected(Unit obj) {
        // Units named Crystal_Spire get no arrow; the object's name is what OnFollowerDeselected
        // searches for when destroying it.
        if(obj.name != "Crystal_Spire") {
            GameObject NewRingObject = (GameObject)GameObject.Instantiate(ArrowPrefab);
            NewRingObject.renderer.material = MaterialArrowSelected;
            NewRingObject.name = "Selection Ring";
            PlaceArrow(NewRingObject, obj);
        }
    }

    /// <summary>
    /// Only a direct child named "Selection Ring" is found and destroyed.
    /// </summary>
    private void OnFollowerDeselected(Unit obj) {
        Transform ringTransform =  obj.transform.FindChild("Selection Ring");
        if(ringTransform != null) {
            GameObject.Destroy(ringTransform.gameObject);
        }
    }

    public class TouchWrapper {
        public Touch touch;
        /// <summary>
        /// Seconds the touch has been held; -1 marks a slot never used.
        /// </summary>
        public float timeElapsed = 0;
    }

    public interface IAbilityInfo {
        float Radius { get; }
        bool SnapToGrid { get; }
        string Description { get; }
    }

    /// <summary>
    /// Default is -1, so a zero-valued ControlState is Summon; the field initializer and Start set
    /// Default explicitly.
    /// </summary>
    public enum ControlState {
        Summon,
        Charge,
        Default = -1
    }
}
