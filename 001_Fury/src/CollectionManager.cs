/*
 * Runs a unit collection screen. Units from the data manager are shown two per row in a scroll
 * list and can be dragged onto six slots: slot 5 holds the target and slots 0-4 hold materials for
 * fusion or evolution. Pressing a list entry lifts the original out as the dragged object held in
 * zombie and puts a fresh copy in its place; Update then moves it with the pointer each frame and,
 * on release, claims a slot, moves it between slots or destroys it. After each drop, rearrange
 * packs the materials, places them and works out the preview result and cost. fuse spends that
 * cost and runs animate, which feeds the materials' XP to the data manager and drives the expbar1
 * through onLevelup, update and onFinish; onFinish then rebuilds the list. List buttons carry a
 * 1-based index in delay that must stay aligned with arrayButton and arrayTrooperWrapper, and
 * currIndex uses the same numbering, with -1 meaning nothing is held.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Fury;
using KYData;

public class CollectionManager : MonoBehaviour {
	public GameObject equipmentButton;
	public GameObject equipmentButton2;
	
	/// <summary>
	/// Holds each list entry's "but" button in the same order as arrayTrooperWrapper, hidden
	/// genre-2 entries included, so arrayButton[k] and arrayTrooperWrapper[k] describe the same
	/// unit and that button's delay is k+1.
	/// </summary>
	public List<UIButton> arrayButton = new List<UIButton>();
	public List<TrooperWrapper> arrayTrooperWrapper = new List<TrooperWrapper>();
	
	public UIPanel panel;
	
	public GameObject frame;
	
	public UIButton buttonUpgrade;
	
	public UIPanel panelDone;
	
	public UIPanel panelMore;
	
	/// <summary>
	/// Slot contents by slot index: 0-4 hold materials and 5 holds the target. Each element is a
	/// dragged button whose delay still points into arrayButton and arrayTrooperWrapper.
	/// </summary>
	public UIButton[] slotted = new UIButton[6];
	
	private Vector3 startdelta = Vector3.zero;
	public TrooperWrapper currTrooperWrapper;
	/// <summary>
	/// 1-based index of the unit being dragged, matching the delay values. -1 means no drag, and
	/// onClickTroop ignores new presses until Update or ee resets it.
	/// </summary>
	public int currIndex = -1;
	
	private int page = 0;
	
	public GameObject prev;
	public GameObject next;
	
	public SpriteText txt;
	public InputWrapper inputWrapper;
	
	/// <summary>
	/// Collider size of slots[0], measured in Start. It is the normal collider size for slotted
	/// buttons, and hovering over an empty slot raises it to 1.2 times this.
	/// </summary>
	public Vector3 ssize;
	
	public SkeletonAnimation sprite;
	
	private int pagemax = 12;
	public static CollectionManager instance;
	
	public expbar1 exp;
	
	private GameObject five;
	
	public UIScrollList scroll;
	
	/// <summary>
	/// True when the held unit was picked up from a slot rather than from the list. Update then
	/// moves or removes an existing slot entry instead of claiming a new slot.
	/// </summary>
	private bool dropping = false;
	
	/// <summary>
	/// buildList must run before ssize is read and before the scroll callbacks are wired, because it
	/// builds the list items those callbacks act on.
	/// </summary>
	void Start() {
		instance = this;
		this.inputWrapper = new InputWrapper();
		
		buildList();
		
		this.panel.transform.localScale = Vector3.zero;
		
		this.frame.SetActive(false);
		
		this.panelDone.transform.localScale = Vector3.zero;
		
		this.reload();
		
		ssize = slots [0].gameObject.GetComponent<Collider> ().bounds.size;
		
		// These delegates go to the scroll list: ss reports the held button, and dd and ee act on
		// zombie.
		scroll.ss = ss;
		scroll.dd = dd;
		scroll.ee = ee;
		
		this.exp = GameObject.Find ("exp").GetComponent<expbar1>();

		five = GameObject.Find ("five");
		// The target panel starts blank, with all material slots open.
		unclickfive ();
	}
	
	public UIButton ss() {
		// currIndex is 1-based, so the button is at currIndex-1; for currIndex 3 this returns
		// arrayButton[2].
		return currIndex == -1? null: arrayButton[currIndex-1];
	}
	
	public void buildList() {
		PackedSprite ps;
		int i = 0;
		KYDataManager kdm = KYDataManager.getInstance ();
		this.arrayTrooperWrapper = new List<TrooperWrapper> ();
		foreach (TrooperWrapper trooperWrapper in kdm.arrayTrooperWrapper) {
			// Units whose name contains "vester" are left off the screen entirely, so indices here
			// differ from those in the data manager's list.
			if (!trooperWrapper.name.Contains ("vester")) {
				this.arrayTrooperWrapper.Add (trooperWrapper);
			}
		}
		GameObject container = null;
		GameObject entry = null;
		foreach (TrooperWrapper trooperWrapper in this.arrayTrooperWrapper) {
			// A container that so far holds only a hidden genre-2 unit is used again.
			if (i % 2 == 0 && (entry == null || entry.activeSelf)) {
				container = Instantiate(equipmentButton) as GameObject;
				container.name = ""+i/2;
			}
			entry = Instantiate(equipmentButton2) as GameObject;
			entry.transform.parent = container.transform;
			
			if (i%2 == 0) {
				entry.name = "EquipmentButton3";
				entry.transform.localPosition = new Vector3(-1.5f,0f,0f);
			}
			else {
				entry.name = "EquipmentButton4";
				entry.transform.localPosition = new Vector3(0.7f,0f,0f);
			}
			
			
			ps = entry.GetComponent<PackedSprite>();
			ps.DoAnim(0);
			ps.PauseAnim();
			ps.SetCurFrame(trooperWrapper.indexIcon);
			
			ps.transform.Find ("but").gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
			// delay becomes the 1-based index this entry will have in arrayButton. addButton at
			// the end of the loop appends it, so the first unit gets 1, the second 2, and so on,
			// hidden entries included.
			ps.transform.Find("but").gameObject.GetComponent<UIButton>().delay = arrayButton.Count+1;
			ps.transform.Find ("gray").gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
			ps.transform.Find("gray").gameObject.GetComponent<UIButton>().delay = arrayButton.Count+1;
			
			// After a fusion rebuild, targetTrooper is the target unit. Its new list entry is grayed, and
			// slotted[5] is pointed at the new index so later delay lookups still find the target.
			if (slotted[5] != null && targetTrooper.identifier == trooperWrapper.identifier) {
				ps.gameObject.renderer.material.color = new Vector4(0.1f,0.1f,0.1f,1f);
				slotted[5].delay = arrayButton.Count+1;
			}
			
			
			entry.name = trooperWrapper.name;
			

			Fury.Database.Unit unit = Resources.Load(trooperWrapper.name.Split('_')[1]) as Fury.Database.Unit;
			
			
			// The label shows the level within its tier of ten. Level 13 shows LV 3, and level 20
			// gives 0, which is replaced by LV 10 just below.
			entry.transform.Find("cost").gameObject.GetComponent<SpriteText>().Text = "LV " + trooperWrapper.level%10;
			if (trooperWrapper.level%10 == 0) {
				entry.transform.Find("cost").gameObject.GetComponent<SpriteText>().Text = "LV 10";
			}
			
			// Stars above the tier are hidden, starting from star tier+1, where tier is
			// (level-1)/10+1. Level 15 gives j from 3 and hides star3 only; level 5 hides star2
			// and star3; level 21 and above hide none.
			for (int j = (trooperWrapper.level-1)/10+2; j <= 3; j++) {
				ps.transform.Find("star"+j).gameObject.transform.localScale = Vector3.zero;
			}
			
			container.GetComponent<UIListItemContainer>().ScanChildren();
			// Genre-2 units get a hidden entry and do not advance i. They take no visible place in
			// a row but still get a button and an index.
			if (trooperWrapper.genre == 2) {
				entry.gameObject.SetActive(false);
			}
			else {
				// A container joins the scroll list once its second visible unit is placed. i is
				// still the count before this unit, so an odd i means the right-hand spot.
				if (i%2 == 1) {
					scroll.AddItem(container);
				}
				i++;
			}
			
			this.addButton (ps.transform.Find("but").gameObject.GetComponent<UIButton>());
		}
		// An odd count of visible units leaves the last container holding one unit, so it is added
		// here.
		if (i%2 == 1) {
			scroll.AddItem(container);
		}
	}
	
	private UIButton zombie;
	
	public void dd() {
		// Clearing alo means a release now runs the slot-drop logic in Update instead of ee. The
		// held entry's sprite renderers are also turned back on.
		alo = false;
		unloop(zombie.transform.parent.gameObject, true);
	}
	
	public void ee() {
		// Called by Update when a list pick is released while alo is still set. The lifted entry
		// is destroyed with no slot change, and the held index is cleared.
		Destroy (zombie.transform.parent.gameObject);
		currIndex = -1;
		alo = false;
	}
	
	public Vector3 origin = Vector3.zero;
	
	public GameObject[] slots;	
	
	public void onClickTroop(UIButton but) {
	
		if (isBlock) {
			return;
		}
		
		// Entries at gray 0.5 accept presses. Entries darkened to 0.1 because they sit in a slot
		// fail the test, since |0.1 - 0.5| = 0.4.
		if (Mathf.Abs(but.transform.parent.renderer.material.color.r - 0.5f) >= 0.1f) {
			return;
		}
		this.onClickTroop ((int) but.delay);
	}
	
	
	public Vector3 os = Vector3.zero;
	
	public Vector3 prevv;
	public bool alo = false;
	
	private Vector3 lastFocusPoint;
	
	public void onClickTroop(int index) {
		// A second press while a unit is held is ignored.
		if (this.currIndex != -1) {
			return;
		}
		// If the unit already sits in a slot, that slot's button becomes zombie and is dragged
		// from there. No copy is made and the list is left as it is.
		for (int k = 0; k < slotted.Length; k++) {
			if (slotted[k] != null &&slotted[k].delay == index) {
				UIButton button = slotted[k];
				
				Vector3 pos = button.transform.parent.position;
				
				pos.z -= 10f;
				pos.x += 0.25f;
				
				this.frame.transform.position = pos;
				
				zombie = button;
				dropping = true;
				inputWrapper.update();
				Ray ray = Camera.main.ScreenPointToRay(inputWrapper.screenPos);
				Hud.CalculateFocus(ray);
				// os keeps the pointer's offset from the entry, so the entry follows the pointer
				// without its centre jumping onto it.
				os = Hud.FocusPoint - button.transform.parent.position;
				os.z = 0;
				currIndex = index;
				// All meshes are hidden first, then only objects named with "sprite" are shown, so
				// only the unit preview is seen while dragging.
				loop(zombie.transform.parent.gameObject);
				unloop(zombie.transform.parent.gameObject,true);
				return;
			}
		}
		// List pick: the original entry is lifted out and dragged, and a new copy, built as in
		// buildList with the same delay, takes its place in the scroll container.
		alo = true;
		dropping = false;
		currIndex = index;
		Vector3 p = arrayButton[index-1].transform.parent.position;
		p.z = -10f;
		p.x += 0.25f;
		this.frame.transform.position = p;
		// origin's z sets the drag depth in Update (origin.z - 25). It is only set on this path,
		// so a drag from a slot reuses the last value.
		origin = arrayButton[index-1].transform.parent.position;
		
		inputWrapper.update();
		Ray ray2 = Camera.main.ScreenPointToRay(inputWrapper.screenPos);
		Hud.CalculateFocus(ray2);
		os = Hud.FocusPoint - arrayButton[index-1].transform.parent.position;
		os.z = 0;
		
		GameObject entry = Instantiate(equipmentButton2) as GameObject;
			
		entry.transform.position = arrayButton[index-1].transform.parent.position;
		
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[index-1];
		PackedSprite ps = entry.GetComponent<PackedSprite>();
		ps.DoAnim(0);
		ps.PauseAnim();
		ps.SetCurFrame(trooperWrapper.indexIcon);
		
		ps.transform.Find ("but").gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		ps.transform.Find("but").gameObject.GetComponent<UIButton>().delay = index;
		ps.transform.Find ("gray").gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		ps.transform.Find("gray").gameObject.GetComponent<UIButton>().delay = index;
		
		
		entry.name = trooperWrapper.name;
		
		entry.transform.Find("cost").gameObject.GetComponent<SpriteText>().Text = "LV " + trooperWrapper.level%10;
		if (trooperWrapper.level%10 == 0) {
			entry.transform.Find("cost").gameObject.GetComponent<SpriteText>().Text = "LV 10";
		}
		
		for (int i = (trooperWrapper.level-1)/10+2; i <= 3; i++) {
			ps.transform.Find("star"+i).gameObject.transform.localScale = Vector3.zero;
		}
		
		
		// arrayButton now points at the copy, so later lookups of this index find the entry that
		// stays in the list.
		zombie = arrayButton[index-1];
		arrayButton[index-1] = entry.transform.Find("but").gameObject.GetComponent<UIButton>();
		zombie.transform.parent.gameObject.name = "zombie";
		ps = zombie.transform.parent.Find("box").gameObject.GetComponent<PackedSprite>();
		ps.RevertToStatic();
		int itemIndex = 0;
		// Finds the scroll item whose direct children include the lifted entry; the entry must be
		// in one of them.
		for (itemIndex = 0; itemIndex < scroll.items.Count; itemIndex++) {
			bool found = false;
			foreach (Transform child in scroll.items[itemIndex].gameObject.transform) {
				if (child == zombie.transform.parent) {
					found = true;
					break;
				}
			}
			if (found) {
				break;
			}
		}
		scroll.items[itemIndex].gameObject.GetComponent<UIListItemContainer>().RemoveChild(zombie.transform.parent.gameObject);
		zombie.transform.parent.parent = null;
		scroll.items[itemIndex].gameObject.GetComponent<UIListItemContainer>().MakeChild(entry);
		scroll.items[itemIndex].gameObject.GetComponent<UIListItemContainer>().ScanChildren();
		
		
		
		
		
		// Every sprite and text part of the lifted entry is unclipped.
		loop3(zombie.transform.parent.gameObject);
		
		// zombie.delay equals index here, so this loads the preview for
		// arrayTrooperWrapper[index-1] and parents it to the lifted entry.
		getSprite((int)zombie.delay-1);
	}
	
	private bool isBlock = false;
	
	private TrooperWrapper targetTrooper = null;

	public void Update() {
		string strr = string.Empty;
		for (int i = 0; i < 6; i++) {
			if (slotted[i] != null) {
				strr += slotted[i] + ":";
			}
		}	
		// All drag handling happens while zombie is set; it is cleared at the end of each drop.
		if (zombie != null) {
			inputWrapper.update();
			UIButton but = zombie;
			// While alo is set, a release destroys the copy through ee. Until then the entry
			// follows the pointer with every mesh hidden.
			if (alo) {
				if (but.m_ctrlState == UIButton.CONTROL_STATE.OVER || but.m_ctrlState == UIButton.CONTROL_STATE.NORMAL ) {
					ee();
				}
				else {
					loop(zombie.transform.parent.gameObject);
					MeshRenderer close = zombie.transform.parent.gameObject.GetComponent<MeshRenderer>();
					if (close != null) {
						close.enabled = false;
					}
					Ray ray = Camera.main.ScreenPointToRay(inputWrapper.screenPos);
					Hud.CalculateFocus(ray);
					
					// z is fixed at origin.z - 25 so the entry draws in front of the list, and the
					// pointer offset os is taken off x and y.
					Hud.FocusPoint = new Vector3(Hud.FocusPoint.x - os.x,Hud.FocusPoint.y - os.y,origin.z-25f);
					
					zombie.transform.parent.position = Hud.FocusPoint;
				}
			}
			else {
				if (but.m_ctrlState == UIButton.CONTROL_STATE.ACTIVE && this.inputWrapper.isPress) {
					Ray ray = Camera.main.ScreenPointToRay(inputWrapper.screenPos);
					Hud.CalculateFocus(ray);
					// A zero FocusPoint means the ray hit nothing. The last good position in lastFocusPoint
					// is reused, so the unit does not snap to the origin.
					if (Hud.FocusPoint == Vector3.zero) {
						Hud.FocusPoint = lastFocusPoint;
					}
					else {
						Hud.FocusPoint = new Vector3(Hud.FocusPoint.x - os.x,Hud.FocusPoint.y - os.y,origin.z-25f);
						lastFocusPoint = Hud.FocusPoint;
					}
					zombie.transform.parent.position = Hud.FocusPoint;
					
					Vector3 framePos = zombie.transform.parent.position;
					framePos.z = -35f;
					framePos.x += 0.25f;
					this.frame.transform.position = framePos;
					
					// Hover feedback: over an empty slot the entry drops to scale 1 and its
					// collider grows to ssize * 1.2. Otherwise it stays at 1.2 with collider
					// ssize. Each non-matching slot sets the larger state before the loop moves
					// on, so the result is 1 only if some empty slot overlaps.
					for (int i = 0; i < slots.Length; i++) {
						Bounds btmp = slots[i].GetComponent<Collider>().bounds;
						// Bounds are made 100 units deeper in z, so overlap is judged on x and y
						// whatever depth the dragged entry is at.
						btmp.size += new Vector3(0,0,100f);
						
						if (slotted[i] == null && btmp.Intersects(zombie.gameObject.GetComponent<Collider>().bounds)) {
							zombie.transform.parent.transform.localScale = new Vector3(1f,1f,1f);
							zombie.gameObject.GetComponent<BoxCollider>().size = ssize * 1.2f; 
							this.frame.transform.localScale = new Vector3(1f,1f,1f);
							break;
						}
						zombie.transform.parent.transform.localScale = new Vector3(1.2f,1.2f,1f);
						zombie.gameObject.GetComponent<BoxCollider>().size = ssize; 
						this.frame.transform.localScale = new Vector3(1.2f,1.2f,1f);
					}
				}
				else if (but.m_ctrlState == UIButton.CONTROL_STATE.NORMAL || but.m_ctrlState == UIButton.CONTROL_STATE.OVER || !this.inputWrapper.isPress) {
					bool onSlot = false;
					int po;
					bool isValidToAdd = false;
					bool wrongLevel = false;
					bool canDrop = true;
					// When slot 0 is inactive, the target is in evolution or max mode. A material
					// of a different level is then flagged (wrongLevel) and rejected with the "level
					// 10" message.
					if (!slots[0].activeSelf && arrayTrooperWrapper[currIndex-1].level != arrayTrooperWrapper[(int)slotted[5].delay-1].level) {
						wrongLevel = true;
						canDrop = true;
					}
					// Name of the unit in the lowest-numbered filled slot, target included. A
					// newly placed unit must share it, unless all slots are empty.
					string firstSlottedName = "none";
					for (int j = 0; j < slotted.Length; j++) {
						if (slotted[j] != null) {
							firstSlottedName = arrayTrooperWrapper[(int)slotted[j].delay-1].name;
							break;
						}
					}
					isValidToAdd = arrayTrooperWrapper[currIndex-1].name == firstSlottedName || firstSlottedName == "none";
						
					// po ends as the index of the first slot the entry lands on, or as
					// slots.Length if it lands on none.
					for (po = 0; po < slots.Length; po++) {
						Bounds btmp = slots[po].GetComponent<Collider>().bounds;
						btmp.size += new Vector3(0,0,100f);
						
						int ownSlot = -1;
						
						if (dropping) {
							for (int k = 0; k < 6; k++) {
								if (slotted[k] == zombie) {
									ownSlot = k;
									break;
								}
							}
						}
						
						// A drag from a slot may land back on its own slot (ownSlot), as well as on
						// any empty slot.
						if (slotted[po] == null || po == ownSlot) {
							if (btmp.Intersects(zombie.gameObject.GetComponent<Collider>().bounds) && slots[po].activeSelf && canDrop) {
								if (!dropping) {
									// A list pick claims the slot at once. A drag from a slot
									// changes slotted only in the branches below.
									zombie.transform.parent.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
									zombie.gameObject.GetComponent<BoxCollider>().size = zombie.gameObject.GetComponent<BoxCollider>().bounds.size * 0.8f; 
									this.frame.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
									slotted[po] = zombie;
								}
								else {
								}
								onSlot = true;
								break;
							}
						}
					}
					
					// Four outcomes follow: a list pick landing on a slot, a list pick landing
					// elsewhere, a slot drag onto a slot, and a slot drag elsewhere.
					if (onSlot && !dropping) {
						if (isValidToAdd && !wrongLevel) {
							// Dropping on slot 5 makes the unit the target: its sprite stays
							// visible, and clickfive fills the target panel and opens slots by
							// level. Other slots show the entry's frame meshes and hide its
							// sprite.
							if (po == 5) {
								unloop(zombie.transform.parent.gameObject,true);
								clickfive();
							}
							else {
								zombie.transform.parent.transform.position = slots[po].transform.position + new Vector3(-0.3f,0,-5f);
								loop2(zombie.transform.parent.gameObject);
								
								unloop(zombie.transform.parent.gameObject,false);
							}
							
							// The list entry at this index is darkened to 0.1, so
							// onClickTroop(UIButton) rejects it while the unit is slotted.
							arrayButton[currIndex-1].transform.parent.gameObject.renderer.material.color = new Vector4(0.1f,0.1f,0.1f,1f);
							zombie.Container = null;
						}
						else {
							if (!isValidToAdd) {
								panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = "Select another same type of unit.";
								
								panelDone.StartTransition("Bring in Forward");
							}
							else {
								panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = "Select another level 10 unit.";
								
								panelDone.StartTransition("Bring in Forward");
							}
							// A rejected drop frees the slot claimed above and removes the entry.
							slotted[po] = null;
							Destroy(zombie.transform.parent.gameObject);
						}
					}
					else if (!dropping) {
						Destroy(zombie.transform.parent.gameObject);
					}
					else if (onSlot && dropping) {
						
						int ownSlot = 0;
						for (ownSlot = 0; ownSlot < 6; ownSlot++) {
							if (slotted[ownSlot] == zombie)
								break;
						}
						
						// Slot moves skip the name and level checks. Moving the target into a
						// material slot empties slot 5 and clears the target panel.
						if (ownSlot == 5 && po != 5) {
							slotted[po] = zombie;
							slotted[ownSlot] = null;
							
							MeshRenderer close = slotted[po].transform.parent.gameObject.GetComponent<MeshRenderer>();
							if (close != null) {
								close.enabled = true;
							}
							
							loop2(zombie.transform.parent.gameObject);
							unloop(zombie.transform.parent.gameObject,false);
							
							unclickfive();
						}
						
						else if (ownSlot != 5) {
							// Moving a material into slot 5 makes it the target. Any other
							// landing, on its own slot or on another empty one, leaves slotted
							// unchanged, so rearrange puts it back at its own slot.
							if (po == 5) {
								slotted[po] = zombie;
								slotted[ownSlot] = null;
								clickfive();
							}
							else {
								unloop(zombie.transform.parent.gameObject,false);
							
								loop2(zombie.transform.parent.gameObject);
							}
						}
						zombie.Container = null;
					}
					else if (dropping) {
						int ownSlot = 0;
						for (ownSlot = 0; ownSlot < 6; ownSlot++) {
							if (slotted[ownSlot] == zombie)
								break;
						}
						
						if (ownSlot == 5) {
							unclickfive();
						}
						
						// DestroyImmediate is used rather than Destroy so that the button still
						// held in slotted compares equal to null when rearrange runs below in this
						// frame, and that slot counts as empty.
						DestroyImmediate(zombie.transform.parent.gameObject);
					
						// The list entry goes back to 0.5 gray so it can be picked again.
						arrayButton[currIndex-1].transform.parent.gameObject.renderer.material.color = new Vector4(0.5f,0.5f,0.5f,1f);
					}
					
					// Runs after every release, so the slot layout, preview labels and upgrade
					// button stay in step with slotted.
					rearrange();
					
					currIndex = -1;
					
					this.frame.SetActive(false);
					zombie =  null;
				}
			}
		}
	}
	
	
	public void getSprite(int index) {
		string s = arrayTrooperWrapper[index].name;
		// The prefab name is "sprite_" plus the lower-cased second underscore-separated part of
		// the unit name: x_Archer gives sprite_archer.
		string ss = "sprite_"+s.Split('_')[1].ToLower();
		
		GameObject preview = Instantiate(Resources.Load(ss) as GameObject) as GameObject;
		preview.transform.localScale = preview.transform.localScale * 0.2f;
		preview.transform.position = new Vector3(-4.2f,0.3f,-36f);
		// tier is 1 for levels 1-10, 2 for 11-20 and 3 for 21-30. It is taken from the held unit,
		// which the call in onClickTroop makes the same as index.
		int tier = (arrayTrooperWrapper[currIndex-1].level-1)/10+1;
		
		
		
		this.sprite = preview.GetComponent<SkeletonAnimation>();
		ss = this.sprite.skeletonDataAsset.name;
		// The skeleton asset is swapped for the one of this tier: an asset named archer_1 becomes
		// archer_3 for a tier-3 unit. Clear and Initialize rebuild the skeleton from the new asset
		// before the looping standby animation starts.
		this.sprite.skeletonDataAsset = Resources.Load (ss.Split('_')[0] + "_" + tier) as SkeletonDataAsset;
		this.sprite.Clear();
		this.sprite.Initialize();
		this.sprite.state.SetAnimation("standby",true);
		// Parented to the dragged entry so it moves with it.
		sprite.transform.parent = zombie.transform.parent;
		
		
		sprite.transform.localPosition = new Vector3(0.3f,-0.5f,-1f);
	}
	
	public void loop(GameObject go) {
		// Turns off every MeshRenderer in go and all of its descendants.
		MeshRenderer close = go.GetComponent<MeshRenderer>();
		
			
		if (close != null) {
			
			close.enabled = false;
		}

		foreach (Transform take in go.transform) {
			loop(take.gameObject);
		}
	}
	
	public void unloop(GameObject go , bool ss=true) {
		// Only objects whose name contains "sprite" change, and they take the given state; other
		// renderers keep theirs. Callers pair it with loop or loop2 to choose which parts show.
		if (go.name.Contains ("sprite")) {
			MeshRenderer close = go.GetComponent<MeshRenderer> ();
			close.enabled = ss;
		}
		
		foreach (Transform take in go.transform) {
			unloop(take.gameObject, ss);
		}
	}
	
	public GameObject getSprite2(GameObject go) {
		// Checks go and its direct children only, not deeper descendants, and returns null when
		// none of them has "sprite" in its name.
		if (go.name.Contains ("sprite")) {
			return go;
		}
		
		foreach (Transform take in go.transform) {
			if (take.gameObject.name.Contains ("sprite")) {
				return take.gameObject;
			}
			
		}
		return null;
	}
	
	public void loop2(GameObject go) {
		// Turns on the MeshRenderer of every object in the hierarchy whose name lacks "sprite",
		// and leaves sprite objects unchanged.
		if (!go.name.Contains ("sprite")) {
			MeshRenderer close = go.GetComponent<MeshRenderer>();
			

			if (close != null) {
				
				close.enabled = true;
			}
		}
	
		foreach (Transform take in go.transform) {
			loop2(take.gameObject);
		}
	}
	
	public void loop3(GameObject go) {
		// Per object, only the first matching kind is unclipped, checked in this order; the same
		// is then done for every descendant.
		if (go.GetComponent<AutoSpriteControlBase>()) {
			go.GetComponent<AutoSpriteControlBase>().Unclip();
		}
		else if (go.GetComponent<AutoSpriteBase>()) {
			go.GetComponent<AutoSpriteBase>().Unclip();
		}
		else if (go.GetComponent<SpriteText>()) {
			go.GetComponent<SpriteText>().Unclip();
		}
		
		foreach (Transform take in go.transform) {
			loop3(take.gameObject);
		}
	}
	
	public static int levelInTier(int lev) {
		// Maps a level to 1-10 within its tier: 20 gives 10, 23 gives 3 and 1 gives 1.
		if (lev % 10 == 0) {
			return 10;
		}
		return lev%10;
	}
	
	/// <summary>
	/// Sets up the target panel. A level that is a multiple of 10 means evolution, with only slot 1
	/// open and other materials returned unless keepMaterials is set. Other levels mean fusion, with slots
	/// 0-4 open.
	/// </summary>
	public void clickfive(bool keepMaterials = false) {
		// slotted[5] must hold the target; its delay gives the unit.
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		
		five.transform.Find ("name").gameObject.GetComponent<SpriteText>().Text = trooperWrapper.name.Split('_')[1];
		five.transform.Find("Level").gameObject.GetComponent<SpriteText>().Text = "Level" + levelInTier(trooperWrapper.level);
		
		// Stars 1 to tier are shown: level 12 is tier 2, so star1 and star2. Higher stars keep
		// whatever state they had.
		for (int i = 1; i < (trooperWrapper.level-1)/10+2; i++) {
			 five.transform.Find("star" + i).gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
		
		// fill is the share of the current level's XP already earned. The bar's _Cutoff is 1 -
		// fill, clamped to 0.02-1: 30 of 120 XP gives 0.75, and a full bar stops at 0.02.
		float fill = (float)trooperWrapper.xpCount / (float)KYDataManager.getInstance().xpForTrooper(trooperWrapper);
		
		five.transform.Find ("exp").gameObject.renderer.material.SetFloat("_Cutoff",Mathf.Clamp(1f-fill,0.02f,1f));
		
		five.transform.Find ("exp_text").gameObject.GetComponent<SpriteText>().Text = trooperWrapper.xpCount +"/" + KYDataManager.getInstance().xpForTrooper(trooperWrapper);
		
		int state = 0;
		if (trooperWrapper.level == 30) {
			state = 2;
		}
		if (trooperWrapper.level % 10 == 0) {
			state = 1;
		}
		
		if (state == 2) {
			this.slots[0].SetActive(false);
			this.slots[1].SetActive(false);
			this.slots[2].SetActive(false);
			this.slots[3].SetActive(false);
			this.slots[4].SetActive(false);
		}
		else if (state == 1) {
			five.transform.Find ("type_text").gameObject.GetComponent<SpriteText>().Text = "EVOLUTION";
			// Materials already slotted are removed and their list entries set back to 0.5 gray.
			// DestroyImmediate makes their slotted references compare null in a later rearrange.
			// onFinish passes keepMaterials because it destroys the materials itself.
			if (!keepMaterials) {
				for (int i = 0; i < 5; i++) {
					UIButton materialButton = slotted[i];
					if (materialButton != null) {
						DestroyImmediate(materialButton.transform.parent.gameObject);
						arrayButton[(int)materialButton.delay-1].transform.parent.gameObject.renderer.material.color = new Vector4(0.5f,0.5f,0.5f,1f);
					}
				}
			}
			this.slots[0].SetActive(false);
			
			this.slots[2].SetActive(false);
			this.slots[3].SetActive(false);
			this.slots[4].SetActive(false);
			
			// Level 30 also closes slot 1, leaving no material slot open. Levels 10 and 20 keep
			// slot 1 as the single evolution slot.
			if (trooperWrapper.level == 30) {
				this.slots[1].SetActive(false);	
			}
			else {
				this.slots[1].SetActive(true);
			}
		}
		else {
			// Any other level is fusion, with all five material slots open.
			five.transform.Find("type_text").gameObject.GetComponent<SpriteText>().Text = "FUSION";
			for (int i = 0; i < 5; i++) {
				this.slots[i].SetActive(true);
			}
		}
	}
	
	public void unclickfive() {
		// Resets the target panel to blank: labels are cleared, stars turned off and _Cutoff set
		// to 1 for an empty bar. Every material slot is reopened, and the upgrade button stays
		// disabled until rearrange finds materials.
		five.transform.Find ("name").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		five.transform.Find("Level").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		for (int i = 1; i < 4; i++) {
			five.transform.Find("star" + i).gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
		five.transform.Find ("exp").gameObject.renderer.material.SetFloat("_Cutoff",1f);
		
		five.transform.Find ("exp_text").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		five.transform.Find ("result_text").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		five.transform.Find ("cost_text").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		five.transform.Find ("type_text").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		for (int i = 0; i < 5; i++) {
			this.slots[i].SetActive(true);
		}
		this.buttonUpgrade.controlIsEnabled = false;
	}
	
	public void fuse() {
		
		// The cost is parsed back from cost_text, which rearrange sets to the materials' XP total
		// divided by 10, so it must hold a number when this runs. Too little dataWrapper.xpCount
		// opens panelMore through spawn and spends nothing.
		if (KYDataManager.getInstance().dataWrapper.xpCount < int.Parse (five.transform.Find ("cost_text").gameObject.GetComponent<SpriteText>().Text)) {
			spawn();
		}
		else {
			KYDataManager.getInstance().dataWrapper.xpCount -=  int.Parse (five.transform.Find ("cost_text").gameObject.GetComponent<SpriteText>().Text);
			// isBlock stops onClickTroop from starting drags until onFinish clears it.
			isBlock = true;
			buttonUpgrade.controlIsEnabled = false;
			StartCoroutine (animate());
		}
	}
	
	public IEnumerator animate(bool aaa = false) {
	
		
		Vector3[] dest = new Vector3[5];
		
		// Each material gets a destination at the target entry, 5 units further back in z, and
		// only its sprite is left visible.
		for (int i = 0; i < 5; i++) {
			if (slotted[i] != null) {
				dest[i] = slotted[5].transform.parent.position;
				dest[i].z += 5f;
				
				loop(slotted[i].transform.parent.gameObject);
				unloop(slotted[i].transform.parent.gameObject);
				
				
				
			}
		}
		
		while (true) {
			bool isBreak = true;
			for (int i = 0; i < 5; i++) {
				if (slotted[i] != null) {
					GameObject go = slotted[i].transform.parent.gameObject;
					// Each frame covers 2 * deltaTime of the remaining distance, an ease-out of
					// about 3.3% per frame at 60 fps. The loop ends once every material is within
					// 1 unit, and the next loop snaps them exactly.
					Vector3 pos = go.transform.position + (dest[i]-go.transform.position) * Time.deltaTime * 2f;
					go.transform.position = pos;
					if ((go.transform.position - dest[i]).magnitude > 1f) {
						isBreak = false;
					}
				}
			}
			if (isBreak) {
				break;
			}
			yield return null;
		}
		
		
		int count = 0;
		for (int i = 0; i < 5; i++) {
			if (slotted[i] != null) {
				GameObject go = slotted[i].transform.parent.gameObject;
				go.transform.position = dest[i];
				// count totals the materials' totalxpCount, the same sum rearrange uses for the
				// cost.
				count += arrayTrooperWrapper[(int)slotted[i].delay-1].totalxpCount;
			}
		}
		
		
		yield return null;
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		// curr and cl must be read before addTrooperXP changes the target's level and xpCount. The
		// bar then runs from those values to the fraction and level after, calling back onLevelup,
		// update and onFinish.
		exp.curr = (float)trooperWrapper.xpCount / (float)KYDataManager.getInstance().xpForTrooper(trooperWrapper);
		exp.cl = trooperWrapper.level;
		
		KYDataManager.getInstance().addTrooperXP(trooperWrapper,count);
		GAHelper.send(GAHelper.GA_Type.Design,"FusionUpgrade:" + trooperWrapper.name + ":" + trooperWrapper.level);
		
		exp.target = (float)trooperWrapper.xpCount / (float)KYDataManager.getInstance().xpForTrooper(trooperWrapper);
		
		exp.tl = trooperWrapper.level;
		
		exp.onLevelup = onLevelup;
		exp.update = update;
		exp.onFinish = onFinish;
		
		exp.start ();
		
		
		// Materials are hidden at once; onFinish destroys them later.
		for (int i = 0; i < 5; i++) {
			if (slotted[i] != null) {
				slotted[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	public ParticleSystem ps;
	
	/// <summary>
	/// Called by the bar for each level crossed. l is the level being shown, and the target's label
	/// shows it too.
	/// </summary>
	public void onLevelup(int l) {
		// This reads the target's level after addTrooperXP, so the entry's stars show the final
		// tier while the label steps through l.
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		ps.Play ();
		five.transform.Find("Level").gameObject.GetComponent<SpriteText>().Text = "Level" + levelInTier(l);
		// The XP text starts again at 0, measured against the requirement for level l.
		five.transform.Find ("exp_text").gameObject.GetComponent<SpriteText>().Text = 0 +"/" + KYDataManager.getInstance().xpForTrooper(trooperWrapper,l);
		
		// The target entry's label follows the same rule as buildList: l % 10, with 0 shown as LV
		// 10.
		slotted[5].transform.parent.Find ("cost").gameObject.GetComponent<SpriteText>().Text = "LV " + l%10;
		if (l % 10 == 0) {
			slotted[5].transform.parent.Find ("cost").gameObject.GetComponent<SpriteText>().Text = "LV 10";
		}
		
		for (int i = 1; i <= (trooperWrapper.level-1)/10+1; i++) {
			 slotted[5].transform.parent.Find("star" + i).gameObject.transform.localScale = new Vector3(0.36f,0.36f,1f);
		}
		
		// The panel's stars are hidden while the levels roll.
		for (int i = 1; i < 4; i++) {
			five.transform.Find("star" + i).gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	public void update(float x, int l) {
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		// x is the bar's fill for level l, and the shown XP is that share of level l's
		// requirement. On the final level it is capped at the real xpCount: with 200 needed, x of
		// 0.6 and 100 real XP, 120 becomes 100.
		int shownXp = (int)( KYDataManager.getInstance().xpForTrooper(trooperWrapper,l) * x);
		if (l == trooperWrapper.level) {
			if (shownXp >= trooperWrapper.xpCount) {
				shownXp = trooperWrapper.xpCount;
			}
		}
		five.transform.Find ("exp_text").gameObject.GetComponent<SpriteText>().Text = shownXp +"/" + KYDataManager.getInstance().xpForTrooper(trooperWrapper,l);
		
	}
	
	public void onFinish() {
		TrooperWrapper trooperWrapper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		// The final labels use the target's data after addTrooperXP. The cost is cleared because
		// it has been paid.
		five.transform.Find ("exp_text").gameObject.GetComponent<SpriteText>().Text = trooperWrapper.xpCount +"/" + KYDataManager.getInstance().xpForTrooper(trooperWrapper);
		five.transform.Find ("result_text").gameObject.GetComponent<SpriteText>().Text = "Level" + levelInTier(trooperWrapper.level);
		five.transform.Find ("cost_text").gameObject.GetComponent<SpriteText>().Text = string.Empty;
		
		
		// Consumed materials are collected first, then removed from the data manager, and then the
		// list is rebuilt by buildList.
		TrooperWrapper[] consumed = new TrooperWrapper[6];
		for (int i = 0; i < 5; i++) {
			if (slotted[i] != null) {
				consumed[i] = arrayTrooperWrapper[(int)slotted[i].delay-1];
				Destroy(slotted[i].transform.parent.gameObject);
			}
		}
		
		// Removal goes by wrapper object, not by index, so it matches entries exactly in the data
		// manager's list, which also holds units this screen filters out.
		for (int i = 0; i < 5; i++) {
			KYDataManager.getInstance().arrayTrooperWrapper.Remove(consumed[i]);
		}
		
		// Buttons and scroll items are dropped before buildList, which appends new ones starting
		// again from index 1.
		this.arrayButton.Clear();
		this.scroll.ClearList(true);
		// targetTrooper must be set before buildList so the rebuilt list re-links slotted[5] to the target's new
		// index.
		targetTrooper = arrayTrooperWrapper[(int)slotted[5].delay-1];
		// slotted[5].delay still holds the target's old index at this point, which is why
		// targetTrooper is read above; buildList then updates that delay.
		buildList();
		isBlock = false;
		// clickfive(true) redraws the panel for the new level without destroying the materials,
		// which have already been passed to Destroy above.
		this.clickfive(true);
		
		
		// tier comes from the target's new level, so an evolution loads the next tier's skeleton;
		// level 11 gives tier 2.
		int tier = (trooperWrapper.level-1)/10+1;
		
		GameObject targetEntry = this.slotted[5].transform.parent.gameObject;
		// Searches the target entry's direct children for the preview added by getSprite; the last
		// match wins.
		foreach (Transform child in targetEntry.transform) {
			if (child.gameObject.GetComponent<SkeletonAnimation> ()) {
				this.sprite = child.gameObject.GetComponent<SkeletonAnimation>();
			}
		}
		
		
		string ss = this.sprite.skeletonDataAsset.name;
		this.sprite.skeletonDataAsset = Resources.Load (ss.Split('_')[0] + "_" + tier) as SkeletonDataAsset;
		this.sprite.Clear();
		this.sprite.Initialize();
		this.sprite.state.SetAnimation("standby",true);
	}
	
	public void rearrange() {
		// Packs materials to the left: each empty, active slot among 0-4 takes the next filled,
		// active later slot. Slot 5 is left out because both loops stop before it. [null, A, null,
		// B, null] becomes [A, B, null, null, null].
		for (int i = 0; i < slotted.Length-1; i++) {
			if (slotted[i] == null && slots[i].activeSelf) {
				for (int j = i+1; j < slotted.Length - 1; j++) {
					if (slotted[j] != null && slots[j].activeSelf) {
						slotted[i] = slotted[j];
						slotted[j] = null;
						break;
					}
				}
			}
		}
		// Entries in active slots get the slot collider size and snap to their slot: the target at
		// scale 1.5 with x offset -0.4, materials at scale 1 with -0.3. Entries in inactive slots
		// are not moved.
		for (int i = 0; i < slotted.Length; i++) {
			if (slotted[i] != null && slots[i].activeSelf) {
				if (i != 5) {
					slotted[i].transform.parent.localScale = new Vector3(1f,1f,1f);
				}
				else {
					slotted[i].transform.parent.localScale = new Vector3(1.5f,1.5f,1f);
				}
				
				slotted[i].gameObject.GetComponent<BoxCollider>().size = ssize;
				
				if (i == 5) {	
					slotted[i].transform.parent.transform.position = slots[i].transform.position+new Vector3(-0.4f,0,-5f);
				}
				else {
					slotted[i].transform.parent.transform.position = slots[i].transform.position+new Vector3(-0.3f,0,-5f);
				}
			}
		}
		
		// Upgrading needs a target and at least one material. With no target, the labels stay as
		// they are and the button is disabled.
		bool canUpgrade = false;
		if (slotted[5] != null) {
			int materialXp = 0;
			for (int i = 0; i < 5; i++) {
				if (slotted[i] != null) {
					materialXp += arrayTrooperWrapper[(int)slotted[i].delay-1].totalxpCount;
					canUpgrade = true;
				}
			}
			// Fusion preview: fakeaddTrooperXP gives the level the target would reach, shown as a
			// raw value rather than through levelInTier. At a multiple of 10, the preview reads
			// Evolve once slot 1 holds a material.
			if (arrayTrooperWrapper[(int)slotted[5].delay-1].level % 10 != 0) {
				five.transform.Find ("result_text").gameObject.GetComponent<SpriteText>().Text = "Level" + KYDataManager.getInstance().fakeaddTrooperXP(arrayTrooperWrapper[(int)slotted[5].delay-1],materialXp);
			}
			else {
				if (slotted[1] != null) {
					five.transform.Find ("result_text").gameObject.GetComponent<SpriteText>().Text = "Evolve";
				}
				else {
					five.transform.Find ("result_text").gameObject.GetComponent<SpriteText>().Text = "Level" + levelInTier(arrayTrooperWrapper[(int)slotted[5].delay-1].level);
				}
			}
			// The cost is the materials' XP total over 10, rounded down by integer division: 95 XP
			// costs 9.
			five.transform.Find ("cost_text").gameObject.GetComponent<SpriteText>().Text = (materialXp/10).ToString();
		}
		
		if (canUpgrade) {
			this.buttonUpgrade.controlIsEnabled = true;
		}
		else {
			this.buttonUpgrade.controlIsEnabled = false;
		}
	}
	
	public void reload() {
	}
	
	/// <summary>
	/// The button, the data entry and the local entry are removed together so indices stay aligned.
	/// Later entries move up one, and their delay values are renumbered to match.
	/// </summary>
	public void sacrifice (int i) {
		Destroy (arrayButton[i].transform.parent.gameObject);
		arrayButton.Remove (arrayButton[i]);
		// The manager's list is changed first, using the local entry before the next line removes
		// it.
		KYDataManager.getInstance().arrayTrooperWrapper.Remove(arrayTrooperWrapper[i]);
		arrayTrooperWrapper.Remove (arrayTrooperWrapper[i]);
		for (int k = i; k < arrayButton.Count; k++) {
			// Keeps delay at position + 1 on both the but and gray buttons so onClickTroop lookups
			// still match: removing index 2 renumbers the old fourth entry to 3.
			arrayButton[k].delay = k+1;
			arrayButton[k].transform.parent.Find("gray").gameObject.GetComponent<UIButton>().delay = k+1;
		}
	}
	
	public void onClickSacrificeAll() {
		// The count is taken first because each sacrifice(0) removes the front entry and shrinks
		// the list.
		int i = arrayTrooperWrapper.Count;
		for (int ii = 0; ii < i; ii++) {
			sacrifice(0);
		}
		
		// Each unit adds 100 to dataWrapper.xpCount: 7 units add 700, which the message reports.
		KYDataManager.getInstance().dataWrapper.xpCount += i * 100;
		
		panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = "You have gained " + (100*i) + " golds";
		
		panelDone.StartTransition("Bring in Forward");
		
		reload();
	}
	
	public void onClickCancel3() {
		// Calls the fragment screen's comein(0), turns the overlay camera back on and dismisses
		// panelMore.
		FragmentManager.instance.comein(0);
		maincam.instance.overlaycam.enabled = true;
		panelMore.StartTransition("Dismiss Forward");
	}
	
	public void spawn() {
		panelMore.StartTransition("Bring in Forward");
	}
	
	public void onClickIAP() {
		panelMore.StartTransition("Dismiss Forward");
	}
	
	public void onClickSacrifice() {
		// currIndex is 1-based, hence the -1. sacrifice must run before onClickCancel, which
		// resets currIndex to -1.
		sacrifice (currIndex-1);
		KYDataManager.getInstance().dataWrapper.xpCount += 100;
		this.onClickCancel ();
		
		panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = "You have gained 100 golds";
		
		panelDone.StartTransition("Bring in Forward");
		
		reload();
	}
	
	public void onClickUpgrade() {
		int level = currTrooperWrapper.level;
		string unitName = currTrooperWrapper.name.Split ('_')[1];
		// Level 20 is the cap here and nothing changes. Level 0 counts as locked, so the first
		// raise is reported as an unlock.
		if (level == 20) {
			panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = unitName + " has reached the maximum level";
		
			panelDone.StartTransition("Bring in Forward");
			
			this.onClickCancel();
			return;
		}
		else if (level == 0) {
			panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = "You have unlocked " + unitName;
		}
		else {
			panelDone.transform.Find("text").gameObject.GetComponent<SpriteText>().Text = unitName + " level has been increased from " + level + " to " + (level+1);
		}
		
		currTrooperWrapper.level++;
		
		panelDone.StartTransition("Bring in Forward");
		
		// As in onClickSacrifice, sacrifice reads currIndex before onClickCancel resets it.
		sacrifice (currIndex-1);
		this.onClickCancel ();
		
		reload();
	}
	
	public void onClickCancel() {
		// Clears the held index and hides the frame and panel; zombie and slotted are left as they
		// are.
		this.frame.SetActive(false);
		currIndex = -1;
		this.currTrooperWrapper = null;
		
		panel.StartTransition("Dismiss Forward");
	}
	
	public void addButton(UIButton button) {
		this.arrayButton.Add(button);
	}
	
	public void onClickBack() {
		// This and onClickGotcha load the same scene with the same argument.
		GameController.LoadLevel("gotcha",1);
	}
	
	public void onClickGotcha() {
		GameController.LoadLevel("gotcha",1);
	}
	
	public void onClickPrev() {
		page--;
		reload();
	}
	
	public void onClickNext() {
		page++;
		reload();
	}
	
	public void onClickCancel2() {
		panelDone.StartTransition("Dismiss Forward");
	}
	
	public void onClickGem() {
		FragmentManager.instance.comein(0);
		maincam.instance.overlaycam.enabled = true;
	}
}
