/*
 * Runs one battle stage. Awake loads prefabs, unit templates and buff statuses, builds a static
 * table of ability costs and cooldowns, and creates two Player records from LevelManager values
 * (index 0 for the user, index 1 for the enemy). It then calls loadAll to build both castles.
 * Start instantiates the result and options panels and points their buttons back at this object's
 * methods by name. Update accrues gold each frame and watches isEnd; when it becomes 1, 2 or 3 it
 * runs the win, lose or quit ending once, then fills the result panel after a delay. The static
 * collections are filled only while null, so they are built once and reused across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// using Fury.Manager;
using Fury.Database;

public class GameController : MonoBehaviour{

	/// <summary>
	/// Start replaces both with instantiated prefabs, so inspector values are overwritten. WinPanel
	/// shows the result for win, lose and quit endings. LosePanel is the options panel opened by
	/// Pausing.
	/// </summary>
	public UIPanel WinPanel;//reference the panel you wish to switch to
	public UIPanel LosePanel;//reference the panel you wish to switch to
	
	/// <summary>
	/// The outer key is an ability name. Each inner table always has GoldCost, Cooldown,
	/// AbilityType and CooldownLeft; only the passive entries add Val1. Awake fills it once, while
	/// it is null.
	/// </summary>
	public static Dictionary<string, Dictionary<string, int> > dictionaryAbilityData;
	
	
	public GameObject textGO;
	public GameObject labelGO;
	public SpriteText textGold1, textGold2;
	public Unit unitResourceA;
	public Unit unitResourceB;
	/// <summary>
	/// Awake loads these from Unit resources: unitss is Crusader, units is Harvester, unitssss is
	/// Griffin, unitsssss is Swordman, unitssssss is Cyclops and unitsssssss is Priest; unitsss
	/// below is Archer.
	/// </summary>
	public Unit unitss, units, unitssss, unitsssss, unitssssss, unitsssssss ;
	public Ability source;
	/// <summary>
	/// Index 0 is the user's side: it gets userInitialGold, the gold label and loadData. Index 1 is
	/// the enemy: it gets initialGold and the enemy tower level. Both are recreated in every Awake.
	/// </summary>
	public Player[] arrayPlayer = new Player[2];
	
	/// <summary>
	/// Set in Awake before loadAll runs, because loadAll reads instance.arrayPlayer.
	/// </summary>
	public static GameController instance;
	
	
	/// <summary>
	/// Besides the values listed, Close sets 3 to start the quit ending. Update sets 10 once an
	/// ending has started, which stops the ending from repeating and makes Pausing do nothing.
	/// </summary>
	private int _isEnd = 0; // 0 : going on, 1: win, 2 : lose
    public Unit unitsss;
    public GameObject stunGO;
    public GameObject arrowGO;
    public GameObject goodTextGO;
    public Fury.Database.Status stunBuff;
    public Fury.Database.Status shieldBuff;
    public Fury.Database.Status levelBuff;
    public Fury.Database.Status towerLevelBuff;
    public GameObject ringPrefab;
    public GameObject ringPrefab2;
    public GameObject bombPrefab;
    public GameObject frozenPrefab;
    public GameObject healPrefab;
    /// <summary>
    /// Holds nine unit templates in load order; nameForUnit searches it from the front.
    /// </summary>
    public static List<Unit> arrayUnit;
    public UIStateToggleBtn[] bottomTower;
    public UIStateToggleBtn[] topTower;
    
    public UIStateToggleBtn[] door;
    public SkeletonAnimation[] bottomArcher;
    public SkeletonAnimation[] topArcher;
    public GameObject dummy;
    public GameObject cameraOverlay;
    public GameObject arrowShower;
    public Fury.Database.Status resourceBuff;

    /// <summary>
    /// Every place that resumes play (Pausing, Quit, Restart, Close) writes this value into
    /// Time.timeScale. Resuming therefore returns to 2 by default, not to whatever speed was active
    /// before.
    /// </summary>
    public static float timeScale = 2.0f;

    public UIStateToggleBtn btnBGM;
    public UIStateToggleBtn btnSFX;
    /// <summary>
    /// Base star count for analytics and for the win rating. The win ending lowers it by one at
    /// most: any number of failed conditions still gives star - 1.
    /// </summary>
    public static int star = 1;
    
    
    public GameObject pauseGO;
    public AtlasAsset[] atlass;
    public Shader coloredShader;
	public int isEnd {get{return _isEnd;}set{_isEnd = value;}}

    public Pool<vt> poolVT;
    public GameObject launch;
    public WarningText warningText;
    public WarningText warningText2;
	/// <summary>
	/// The order matters. LevelManager must exist before its level and gold values are read, and
	/// loadAll comes last because it needs instance and both players.
	/// </summary>
	void Awake(){
        ringPrefab = Resources.Load("-Ring") as GameObject;
        ringPrefab2 = Resources.Load("-Ring2") as GameObject;

        coloredShader = Shader.Find("Sprite/Vertex Colored");
        atlass = new AtlasAsset[2];
        atlass[0] = Resources.Load("characteratlas1") as AtlasAsset;
        atlass[1] = Resources.Load("characteratlas2") as AtlasAsset;
		// Keeps the device screen from dimming during the battle.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // When the scene is opened without a LevelManager, the stage number is taken from the
        // scene name after its first five characters. For example, a six-character name ending in
        // "7" parses to 7. Stage 21 is mapped to level 4. The name must be five characters
        // followed by digits, otherwise Substring or int.Parse throws.
        if (LevelManager.instance == null) {

            string sceneName = Application.loadedLevelName;

            int stageNumber = int.Parse(sceneName.Substring(5, sceneName.Length - 5));
            LevelManager.createInstance(stageNumber == 21 ? 4 : stageNumber);
        }

        // Reports the stage start to analytics with the level number and the current star value.
        GAHelper.send(GAHelper.GA_Type.Design, "Stage:Start:"+LevelManager.instance.level, star, string.Empty, 0.0f, 0.0f, 0.0f);
        levelBuff = Resources.Load("LevelBuff") as Fury.Database.Status;
        resourceBuff = Resources.Load("ResourceBuff") as Fury.Database.Status;
        towerLevelBuff = Resources.Load("TowerLevelBuff") as Fury.Database.Status;
        // Cleared here so an ending value left over from earlier does not fire on the first
        // Update.
        isEnd = 0;
        instance = this;
        // The pool is created with 20 instances made through vt.createInstance, here in Awake,
        // because palms take one in their Start.
        poolVT = new Pool<vt>(20, new Pool<vt>.DelegateCreateInstance(vt.createInstance));
		unitResourceA = Resources.Load("ResourceA") as Unit;
		unitResourceB = Resources.Load("ResourceB") as Unit;
		unitssss = Resources.Load("Griffin") as Unit;
		unitsss = Resources.Load("Archer") as Unit;
		unitss = Resources.Load("Crusader") as Unit;
		units = Resources.Load("Harvester") as Unit;
		unitsssss = Resources.Load("Swordman") as Unit;
		unitsssssss = Resources.Load("Priest") as Unit;
		unitssssss = Resources.Load("Cyclops") as Unit;
        bombPrefab = Resources.Load("ammo") as GameObject;
		healPrefab = Resources.Load("heal") as GameObject;
        arrowGO = Resources.Load("-arrow") as GameObject;
        arrowShower = Resources.Load("arrowshower") as GameObject;
        // Filled once per run, since the list is static. The order matters to nameForUnit, which
        // returns the first template whose name appears in its argument.
        if (arrayUnit == null) {
            arrayUnit = new List<Unit>();
            Unit unit;
            unit = Resources.Load("ResourceA") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("ResourceB") as Unit;
            arrayUnit.Add(unit);

            unit = Resources.Load("Griffin") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Archer") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Crusader") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Harvester") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Swordman") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Priest") as Unit;
            arrayUnit.Add(unit);
            unit = Resources.Load("Cyclops") as Unit;
            arrayUnit.Add(unit);
        }
		// Dictionary.Add throws on a repeated key, so each ability name may appear only once in
		// this block. The Call_ entries all use AbilityType 0.
		if(dictionaryAbilityData == null){
			dictionaryAbilityData = new Dictionary<string, Dictionary<string, int>>() ;
			// GoldCost : required gold
			// Cooldown : type 3 and 2 only '----CAUTION! these data were presented to UI It's used for floating label too '----
			// AbilityType : 3 : ACTIVE, 2: PASSIVE, 1 : WORKING ALL THE TIME
			// CooldownLeft : 기본 쿨타임.
			
			Dictionary<string, int> subDictionary;
			
			
			// Summon entries differ only in GoldCost and Cooldown. For example, Swordman costs 5
			// with no cooldown, while Cyclops costs 10 with a cooldown of 5.
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 5);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Swordman", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 5);
			subDictionary.Add("Cooldown", 3);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_RifleJack", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 5);
			subDictionary.Add("Cooldown", 3);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Archer", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 7);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Pryss", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 10);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Cyclops", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 7);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Griffin", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 7);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Crusader", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 3);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Harvester", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 7);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 0);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("Call_Priest", subDictionary );
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 1);
			subDictionary.Add("CooldownLeft", 50);
			// ActiveC4 is the only entry with AbilityType 1 and the only one whose CooldownLeft
			// starts above zero, at 50.
			dictionaryAbilityData.Add("ActiveC4", subDictionary );
            
            subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveArmageddon", subDictionary );
            
            subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveAddGold", subDictionary );
            
            subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveBlizzard", subDictionary );
            
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 2);
			subDictionary.Add("CooldownLeft", 0);
			// Val1 is present only on the two passive entries: 1 for PassiveBash and 30 for
			// PassiveCritical.
			subDictionary.Add("Val1", 1);
			dictionaryAbilityData.Add("PassiveBash", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 2);
			subDictionary.Add("CooldownLeft", 0);
			subDictionary.Add("Val1", 30);
			dictionaryAbilityData.Add("PassiveCritical", subDictionary );
			
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 7);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveAOEStun", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 5);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveCritical", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 10);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveHeal", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 10);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveArrowShower", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 10);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveGriffinShout", subDictionary );
			
			subDictionary = new Dictionary<string, int>();
			subDictionary.Add("GoldCost", 0);
			subDictionary.Add("Cooldown", 0);
			subDictionary.Add("AbilityType", 3);
			subDictionary.Add("CooldownLeft", 0);
			dictionaryAbilityData.Add("ActiveCrusaderShield", subDictionary );
			
		}
		textGO = Resources.Load("Text") as GameObject;
        goodTextGO = Resources.Load("GoodText") as GameObject;
        // Creates the user's gold label, starting at "0" and hidden. Update rewrites its text
        // whenever the whole-gold amount changes.
        textGold1 = (Instantiate(Resources.Load("labelCoin1") as GameObject) as GameObject).GetComponent<SpriteText>() ;
        
        textGold1.Text = "0";
		textGold1.gameObject.SetActive(false);
		
		
		// Income is added per second of scaled game time. At the default timeScale of 2, the
		// user's 0.2 rate gives 0.4 gold per real second, and the enemy's 0.3 rate gives 0.6.
		arrayPlayer[0] = new Player();
		arrayPlayer[0].amountGold = LevelManager.instance.userInitialGold ;
		arrayPlayer[0].prevAmountGold = 0 ;
		arrayPlayer[0].incomeRate = 0.2f ;
		arrayPlayer[0].loadData();
		
		arrayPlayer[1] = new Player();
		arrayPlayer[1].amountGold = LevelManager.instance.initialGold ;
		arrayPlayer[1].prevAmountGold = 0 ;
		arrayPlayer[1].incomeRate = 0.3f ;
		arrayPlayer[1].towerLevel = LevelManager.instance.enemyLevel;
        pauseGO = GameObject.Find("but_pause");

        // Fixes the rotation and position of the scene's level_art object before the castles are
        // built.
        GameObject.Find("level_art").transform.eulerAngles = new Vector3(90, 315, 0);
        GameObject.Find("level_art").transform.localPosition = new Vector3(-5, -110, -100);

        // Runs last, because it reads arrayPlayer[0].towerLevel and
        // LevelManager.instance.enemyLevel.
        loadAll();
	}
    public void fast()
    {
        // Each call changes the engine time scale by one step; slow goes no lower than 1, as zero
        // would freeze the game and a value below zero makes Unity throw.
        Time.timeScale++;
    }
    public void slow()
    {
        if (Time.timeScale > 1)
            Time.timeScale--;
    }
    /// <summary>
    /// The first yield waits one frame, so the collider removal and camera change run after the
    /// other scene objects' Start calls this frame.
    /// </summary>
    public IEnumerator secondLoad() {
        yield return null;
        
        Destroy(GameObject.Find("level_art").GetComponent<Collider>());
        
        UIManager.instance.RemoveCamera(0);

        // Both warning objects come from the same prefab and start hidden. Only the second gets a
        // fixed message here.
        warningText = (Instantiate(Resources.Load("warningtext") as GameObject) as GameObject).GetComponent<WarningText>();
        warningText.gameObject.SetActive(false);

        warningText2 = (Instantiate(Resources.Load("warningtext") as GameObject) as GameObject).GetComponent<WarningText>();
        warningText2.gameObject.GetComponent<SpriteText>().Text = "Get spell at magic shop.";
        warningText2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Builds the user castle (castle1, slot 0) and the enemy castle (castle2, slot 1). topArcher,
    /// bottomArcher and door must each have at least two slots. The level picks both the wall
    /// sprite frame and the tower skeleton asset.
    /// </summary>
    public void loadAll() {
        int i = 0;
        int level = instance.arrayPlayer[0].towerLevel;
        // Only the top is clamped, so the level must be 0 or more when it reaches towerAsset and
        // SetCurFrame. For example, towerLevel 2 gives "towerstoneskeleton", and 7 becomes 4,
        // giving "towergoldskeleton".
        if (level > 4) level = 4;
        GameObject go = loadResource("castle1");
        
        topArcher[i] = go.transform.Find("top_tower").gameObject.GetComponent<SkeletonAnimation>();
        bottomArcher[i] = go.transform.Find("bottom_tower").gameObject.GetComponent<SkeletonAnimation>();


        door[i] = go.transform.Find("door").gameObject.GetComponent<UIStateToggleBtn>();
        launch = go.transform.Find("launch").gameObject;
        launch.SetActive(false);

        PackedSprite ps;

        ps = go.transform.Find("bottom_wall").gameObject.GetComponent<PackedSprite>();

        // Starting the animation, pausing it and then jumping to a frame uses one frame of the
        // wall animation as a static image for the level.
        ps.DoAnim(0);
        ps.PauseAnim();
        ps.SetCurFrame(level);

        ps = go.transform.Find("top_wall").gameObject.GetComponent<PackedSprite>();

        ps.DoAnim(0);
        ps.PauseAnim();
        ps.SetCurFrame(level);

        // go now refers to castle2, but topArcher[0] and bottomArcher[0] were stored earlier, so
        // the next lines still change castle1's towers.
        go = loadResource("castle2");
        string[] towerAsset = new string[] { "wood", "brick", "stone", "finebrick", "gold" };
        string str = "tower"+towerAsset[level]+"skeleton";
        SkeletonAnimation sa = topArcher[i];
        sa.skeletonDataAsset = Resources.Load(str) as SkeletonDataAsset;
        // Clear followed by Initialize rebuilds the skeleton from the data asset assigned just
        // above.
        sa.Clear();
        sa.Initialize();
        sa = bottomArcher[i];
        sa.skeletonDataAsset = Resources.Load(str) as SkeletonDataAsset;
        sa.Clear();
        sa.Initialize();
        i = 1;
        topArcher[i] = go.transform.Find("top_tower").gameObject.GetComponent<SkeletonAnimation>();
        bottomArcher[i] = go.transform.Find("bottom_tower").gameObject.GetComponent<SkeletonAnimation>();
        
        door[i] = go.transform.Find("door").gameObject.GetComponent<UIStateToggleBtn>();
        // The enemy level is one below enemyLevel, so enemyLevel 1 gives index 0 ("wood").
        // enemyLevel must be at least 1 here.
        level = LevelManager.instance.enemyLevel-1;
        if (level > 4) level = 4;

        ps = go.transform.Find("bottom_wall").gameObject.GetComponent<PackedSprite>();

        ps.DoAnim(0);
        ps.PauseAnim();
        ps.SetCurFrame(level);

        ps = go.transform.Find("top_wall").gameObject.GetComponent<PackedSprite>();

        ps.DoAnim(0);
        ps.PauseAnim();
        ps.SetCurFrame(level);

        str = "tower"+towerAsset[level]+"skeleton";
        sa = topArcher[i];
        sa.skeletonDataAsset = Resources.Load(str) as SkeletonDataAsset;
        sa.Clear();
        sa.Initialize();
        sa = bottomArcher[i];
        sa.skeletonDataAsset = Resources.Load(str) as SkeletonDataAsset;
        sa.Clear();
        sa.Initialize();

        Vector3 po = go.transform.position;
        po.x = po.x;
        go.transform.position = po;
    }
    /// <summary>
    /// Instantiates the named prefab from Resources at the prefab's own position and rotation.
    /// </summary>
    public GameObject loadResource(string name) {
        GameObject go = Instantiate(Resources.Load(name) as GameObject) as GameObject;

        return go;
    }
    /// <summary>
    /// Disables at most one camera: the object named "Main Camera" if it exists, otherwise
    /// Camera.main.
    /// </summary>
    public static void hideAllCameras() {
        if(GameObject.Find("Main Camera")) {
            GameObject.Find("Main Camera").GetComponent<Camera>().enabled = false;
        }
        else if(Camera.main != null) {
            Camera.main.enabled = false;
        }
    }
    public static void showAllCameras() {
        // Camera.allCameras lists only enabled cameras, so this activates the objects of cameras
        // that are already enabled. It does not turn a disabled Camera component back on.
        foreach (Camera c in Camera.allCameras) {
            c.gameObject.SetActive(true);
        }   
    }
    public static void showCamera(Camera cam) {
        cam.enabled = true;
    }
    /// <summary>
    /// A name containing "level" first destroys the MapResource object. Type 0 goes through the
    /// loadcamera prefab, with every enabled camera switched off so only the load camera renders;
    /// any other type loads the scene directly. Quit and Restart use type 0, and Summon uses type
    /// 1.
    /// </summary>
    public static void LoadLevel(string name, int type) {
        if(name.Contains("level") && MapResource.instance != null) {
            GameObject.Destroy(MapResource.instance.gameObject);
        }

        if (type == 0) {
            hideAllCameras();
            foreach(Camera c in Camera.allCameras) {
                c.enabled = false;
            }
            
            GameObject go = Instantiate(Resources.Load("loadcamera") as GameObject) as GameObject;
            go.GetComponent<loadcamera>().load(name);
        }
        else {
            Application.LoadLevel(name);
        }
    }
    /// <summary>
    /// Matches by substring, so for example a name like "Archer(Clone)" returns the Archer
    /// template. Returns null when no template name occurs in the argument.
    /// </summary>
    public Unit nameForUnit(string name) {
        foreach (Unit u in arrayUnit) {
            if (name.Contains(u.name)) {
                return u;
            }
        }
        return null;
    }
	/// <summary>
	/// Spawns a copy at the world origin with no rotation; the overload below takes a position
	/// instead.
	/// </summary>
	public GameObject instantiateGO(GameObject go){
		
		GameObject newGO = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
		
		return newGO;
	}
	public GameObject instantiateGO(GameObject go, Vector3 pos){
		
		GameObject newGO = Instantiate(go, pos, Quaternion.identity) as GameObject;
		
		return newGO;
	}
	/// <summary>
	/// labelGO is not loaded by Awake, so it must already be set before this is called.
	/// </summary>
	public SpriteText createLabel(){
		
		GameObject newGO = Instantiate(labelGO, Vector3.zero, Quaternion.identity) as GameObject;
	
		return newGO.GetComponent<SpriteText>();
		
	}
	
	/// <summary>
	/// The label is rewritten only when the whole-gold part changes. For example, prev 4.9 and
	/// amount 5.1 give 4 - 5, which is not zero, so the label shows "$5" and prev becomes 5.1.
	/// Income is added after the check, so the label trails the amount by one frame.
	/// </summary>
	void Update(){
		Player player;

        player = arrayPlayer[0];
        if ((int)player.prevAmountGold - (int)player.amountGold != 0) {
            textGold1.Text = "$" + (int)player.amountGold + "";
            player.prevAmountGold = player.amountGold;
        }
        player.amountGold += Time.deltaTime * player.incomeRate;
        player = arrayPlayer[1];

        // The enemy's previous amount is tracked the same way, but nothing is displayed for it.
        if ((int)player.prevAmountGold - (int)player.amountGold != 0) {
            player.prevAmountGold = player.amountGold;
        }
        // Each ending waits while the game is paused (timeScale 0), then sets isEnd to 10, so its
        // body runs only once.
        if (isEnd == 1 && Time.timeScale != 0f) {
            // Zooms the camera out to a fixed view and hides the pause button and spell UI for the
            // result screen.
            Camera.main.orthographicSize = 32;

            Vector3 po = Camera.main.transform.position;
            po.y = 50;
            po.x = -5;
            Camera.main.transform.position = po;
            GameObject.Find("but_pause(Clone)").SetActive(false);
            KYHUD.Instance.spelll.SetActive(false);
            // WaitForSeconds uses scaled time, so at timeScale 2 this 2-second delay is 1 real
            // second.
            waitAndExecute(2, () =>
            {
                sfx.getInstance().play("victory");
            });
            isEnd = 10;
            
            // Starts true and becomes false when any enemy tower (an instance2) is still standing.
            // Those towers are then removed with a -9999999 health change credited to
            // TowerAgent2.instance1's weapon, and a still-false flag later costs a star if
            // TitleController.isDestroyTower is set.
            bool isDestroyTower = true;
            if (TowerAgent.instance2 != null) {
                TowerAgent.instance2.unit.ModifyHealth(-9999999, null, TowerAgent2.instance1.unit.Controllers.WeaponController.Properties);
                isDestroyTower = false;
            }
            if (TowerAgent3.instance2 != null) {
                TowerAgent3.instance2.unit.ModifyHealth(-9999999, null, TowerAgent2.instance1.unit.Controllers.WeaponController.Properties);
                isDestroyTower = false;
            }
            
            // Stops further waves while the ending plays out.
            WaveManager.instance.enabled = false;
            waitAndExecute(5, () =>
            {
                // The left and right buttons are hidden for a win, leaving only the centre button.
                GameObject badge = WinPanel.transform.Find("but").Find("but_left").Find("dialog").gameObject;
                badge.SetActive(false);
                WinPanel.transform.Find("but").Find("but_left").gameObject.SetActive(false);
                WinPanel.transform.Find("but").Find("but_right").gameObject.SetActive(false);
                fakedata.instance.showAds();
                GameObject.Find("overlayscreen2(Clone)").renderer.enabled = true;
                WinPanel.StartTransition("Bring in Forward");
                KYData.LevelWrapper wrapper = KYDataManager.getInstance().levelNumForWrapper(LevelManager.instance.level);
                // Sets TitleController.isFlag when the level has no saved record or its record has
                // 0 stars.
                if (wrapper == null || wrapper.star == 0) {
                    TitleController.isFlag = true;
                }
                // Each check below sets star to GameController.star - 1 rather than subtracting
                // again. For example, star 3 with a lost tower and too many dead harvesters still
                // gives 2.
                int star = GameController.star;
                int reducedStar = GameController.star - 1;
                // With loseAnyTower set, losing either of the user's towers (TowerAgent.instance1
                // or TowerAgent3.instance1 being null) costs the star.
                if (TitleController.loseAnyTower) {
                    if (TowerAgent.instance1 == null) {
                        star = reducedStar;
                    }
                    if (TowerAgent3.instance1 == null) {
                        star = reducedStar;
                    }
                }
                if (TitleController.isDestroyTower && isDestroyTower == false) {
                    star = reducedStar;
                }
                
                // A positive TitleController.useGold costs the star when KYHUD's useGold is at or
                // below it.
                if (TitleController.useGold > 0 && KYHUD.Instance.useGold <= TitleController.useGold) {
                    star = reducedStar;
                }
                // A deadHarvester limit of 0 or more costs the star when more of the user's
                // harvesters died than the limit; a negative limit turns the check off. The next
                // check costs the star when a positive killHarvester target was not reached.
                if (TitleController.deadHarvester >= 0 && MinionController.deadHarvester[0] > TitleController.deadHarvester) {
                    star = reducedStar;
                }
                if (TitleController.killHarvester > 0 && MinionController.deadHarvester[1] < TitleController.killHarvester) {
                    star = reducedStar;
                }
                // A ruby is given only when an existing record had fewer or more than 3 stars and
                // this win earns 3; a level with no record gives none.
                if (wrapper != null && wrapper.star != 3 && star == 3) {
                    KYDataManager.getInstance().dataWrapper.rubyCount++;
                    TitleController.isStar = true;
                }
                KYDataManager.getInstance().addLevel(LevelManager.instance.level, star);
                // The XP base is the record's count, or LevelManager.exp when that is 0. The gain
                // adds 1 to 3 percent, truncated: a base of 100 gives 101 to 103.
                int exp = KYDataManager.getInstance().levelNumForWrapper(LevelManager.instance.level).count;
                if (exp == 0) exp = LevelManager.instance.exp;
                int gainedExp = exp + (int)(exp * Random.Range(0.01f, 0.03f));
                WinPanel.transform.Find("GoodText").gameObject.GetComponent<SpriteText>().Text = "You've gained " + gainedExp + " xps.";
                WinPanel.transform.Find("GoodText2").gameObject.GetComponent<SpriteText>().Text = "Congratulation!";
                KYDataManager.getInstance().dataWrapper.xpCount += gainedExp;
                WinPanel.transform.Find("lose").gameObject.SetActive(false);

                WinPanel.transform.Find("victory").gameObject.GetComponent<AnimateText>().doit();
                WinPanel.transform.Find("but").transform.position += new Vector3(0, -40, 0);
                

                QUAVONOAgent kyaa =null;
                // Stars 1 to star each play the "smallbig" animation, starting 0.8 s apart. The
                // rest up to 3 are hidden, and a 0-star result hides all three.
                for (int i = 1; i <= star; i++) {
                    kyaa = WinPanel.transform.Find("starcollector").Find("star" + i).gameObject.GetComponent<QUAVONOAgent>();
                    kyaa.aname = "smallbig";
                    kyaa.transform.localScale = Vector3.zero;
                    kyaa.Animate((i - 1) * 0.8f, false);
                }
                for (int i = star + 1; i <= 3; i++) {
                    WinPanel.transform.Find("starcollector").Find("star" + i).gameObject.SetActive(false);
                }
                // The stored base drops to 95 percent after each win, truncated: 100 becomes 95,
                // then 90. Replaying the level gives less XP each time.
                exp = (int)(exp * 0.95f);
                KYDataManager.getInstance().levelNumForWrapper(LevelManager.instance.level).count = exp;
                GAHelper.send(GAHelper.GA_Type.Design, "Stage:Complete:" + LevelManager.instance.level, star, string.Empty, 0.0f, 0.0f, 0.0f);
            });
            
        }
        else if (isEnd == 2 && Time.timeScale != 0f) {
            Camera.main.orthographicSize = 32;

            Vector3 po = Camera.main.transform.position;
            po.y = 50;
            po.x = -5;
            Camera.main.transform.position = po;
            GameObject.Find("but_pause(Clone)").SetActive(false);
            KYHUD.Instance.spelll.SetActive(false);
            
            fakedata.instance.showAds();
            
            isEnd = 10;
            
            if (TowerAgent.instance1 != null) {
                TowerAgent.instance1.unit.ModifyHealth(-9999999, null, TowerAgent2.instance2.unit.Controllers.WeaponController.Properties);
            }
            if (TowerAgent3.instance1 != null) {
                TowerAgent3.instance1.unit.ModifyHealth(-9999999, null, TowerAgent2.instance2.unit.Controllers.WeaponController.Properties);
            }
            WaveManager.instance.enabled = false;
            // After 5 scaled seconds, the victory panel is rebuilt as a loss screen.
            // UIBtnChangePanel calls these method names on this object, because Start routed the
            // panel's buttons here.
            waitAndExecute(5, () =>
            {
                GameObject badge = WinPanel.transform.Find("but").Find("but_left").Find("dialog").gameObject;
                
                WinPanel.transform.Find("but").Find("but_center").Find("ok").gameObject.GetComponent<SpriteText>().Text = "RESTART";
                WinPanel.transform.Find("but").Find("but_left").Find("ok").gameObject.GetComponent<SpriteText>().Text = "SUMMON";
                WinPanel.transform.Find("but").Find("but_right").Find("ok").gameObject.GetComponent<SpriteText>().Text = "HOME";

                WinPanel.transform.Find("but").Find("but_right").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Quit";
                WinPanel.transform.Find("but").Find("but_center").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Restart";
                WinPanel.transform.Find("but").Find("but_left").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Summon";

                QUAVONOAgent kya = badge.GetComponent<QUAVONOAgent>();
                kya.aname = "bigsmall";
                kya.isLoop = true;
                kya.Animate(1f, true);
                GameObject.Find("overlayscreen2(Clone)").renderer.enabled = true;
                WinPanel.StartTransition("Bring in Forward");
                WinPanel.transform.Find("victory").gameObject.SetActive(false);
                WinPanel.transform.Find("lose").gameObject.GetComponent<AnimateText>().doit();
                WinPanel.transform.Find("box_A").gameObject.SetActive(false);
                // Records the level with 0 stars and hides every star object on the panel.
                KYDataManager.getInstance().addLevel(LevelManager.instance.level, 0);
                WinPanel.transform.Find("starcollector").gameObject.SetActive(false);
                WinPanel.transform.Find("star4").gameObject.SetActive(false);
                WinPanel.transform.Find("star5").gameObject.SetActive(false);
                WinPanel.transform.Find("star6").gameObject.SetActive(false);
            });
            // Sent right away rather than inside the delayed callback, so the analytics event does
            // not wait for the panel.
            GAHelper.send(GAHelper.GA_Type.Design, "Stage:Fail:" + LevelManager.instance.level, GameController.star, string.Empty, 0.0f, 0.0f, 0.0f);
        }
        else if (isEnd == 3 && Time.timeScale != 0f) {
            WinPanel.transform.Find("but").Find("but_center").Find("ok").gameObject.GetComponent<SpriteText>().Text = "RESTART";
            WinPanel.transform.Find("but").Find("but_left").Find("ok").gameObject.GetComponent<SpriteText>().Text = "SUMMON";
            WinPanel.transform.Find("but").Find("but_right").Find("ok").gameObject.GetComponent<SpriteText>().Text = "HOME";

            WinPanel.transform.Find("but").Find("but_right").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Quit";
            WinPanel.transform.Find("but").Find("but_center").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Restart";
            WinPanel.transform.Find("but").Find("but_left").gameObject.GetComponent<UIBtnChangePanel>().methodToInvoke = "Summon";

            Camera.main.orthographicSize = 32;

            Vector3 po = Camera.main.transform.position;
            po.y = 50;
            po.x = -5;
            Camera.main.transform.position = po;
            GameObject.Find("but_pause(Clone)").SetActive(false);
            KYHUD.Instance.spelll.SetActive(false);
            
            fakedata.instance.showAds();
            
            isEnd = 10;
            
            if (TowerAgent.instance1 != null) {
                TowerAgent.instance1.unit.ModifyHealth(-9999999, null, TowerAgent2.instance2.unit.Controllers.WeaponController.Properties);
            }
            if (TowerAgent3.instance1 != null) {
                TowerAgent3.instance1.unit.ModifyHealth(-9999999, null, TowerAgent2.instance2.unit.Controllers.WeaponController.Properties);
            }
            WaveManager.instance.enabled = false;
            waitAndExecute(2, () =>
            {
                GameObject badge = WinPanel.transform.Find("but").Find("but_left").Find("dialog").gameObject;

                QUAVONOAgent kya = badge.GetComponent<QUAVONOAgent>();
                kya.aname = "bigsmall";
                kya.isLoop = true;
                kya.Animate(1f, true);
                GameObject.Find("overlayscreen2(Clone)").renderer.enabled = true;
                WinPanel.StartTransition("Bring in Forward");
                WinPanel.transform.Find("victory").gameObject.SetActive(false);
                WinPanel.transform.Find("lose").gameObject.GetComponent<AnimateText>().doit();
                WinPanel.transform.Find("box_A").gameObject.SetActive(false);
                KYDataManager.getInstance().addLevel(LevelManager.instance.level, 0);
                WinPanel.transform.Find("starcollector").gameObject.SetActive(false);
                WinPanel.transform.Find("star4").gameObject.SetActive(false);
                WinPanel.transform.Find("star5").gameObject.SetActive(false);
                WinPanel.transform.Find("star6").gameObject.SetActive(false);
            });
            GAHelper.send(GAHelper.GA_Type.Design, "Stage:Quit:" + LevelManager.instance.level, GameController.star, string.Empty, 0.0f, 0.0f, 0.0f);
        
        }
	}
    /// <summary>
    /// Network.Disconnect runs first, then the battle music starts before the panels are built.
    /// </summary>
    void Start() {
        Network.Disconnect();
        sfx.getInstance().play("battlebgm");

        WinPanel = (Instantiate(Resources.Load("panel_victory") as GameObject) as GameObject).GetComponent<UIPanel>();
        // Subtracting -500 on x moves the result panel 500 units along positive x from where the
        // prefab placed it.
        WinPanel.transform.position -= new Vector3(-500, 0, 0);
        
        // Buttons at the panel root and under "but" are pointed at this object, so method names
        // such as Quit, Restart and Summon resolve to the methods below.
        foreach (Transform t in WinPanel.transform) {
            if (t.gameObject.GetComponent<UIButton>()) {
                t.gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
            }
        }
        foreach (Transform t in WinPanel.transform.Find("but")) {
            if (t.gameObject.GetComponent<UIButton>()) {
                t.gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
            }
        }
        LosePanel = (Instantiate(Resources.Load("panel_options") as GameObject) as GameObject).GetComponent<UIPanel>();
        
        foreach (Transform t in LosePanel.transform) {
            if (t.gameObject.GetComponent<UIButton>()) {
                t.gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
            }
        }
        btnBGM = LosePanel.transform.Find("toggle_bgm").gameObject.GetComponent<UIStateToggleBtn>();
        btnBGM.scriptWithMethodToInvoke = this;

        btnSFX = LosePanel.transform.Find("toggle_sfx").gameObject.GetComponent<UIStateToggleBtn>();
        btnSFX.scriptWithMethodToInvoke = this;

        // A missing preference reads as "null", which counts as on. Only "no" sets the toggle to
        // state 1, which means off.
        string musicString = PlayerPrefs.GetString("IsMusic", "null");
        if (musicString =="no") {
            btnBGM.SetToggleState(1);
        } else {
            btnBGM.SetToggleState(0);
        }
        string soundString = PlayerPrefs.GetString("IsSound", "null");
        if (soundString == "no") {
            btnSFX.SetToggleState(1);
        } else {
            
            btnSFX.SetToggleState(0);
        }
        
        // Created once here. Update and Pausing later find it by its "(Clone)" name to show or
        // hide the overlay.
        GameObject.Instantiate(Resources.Load("overlayscreen2") as GameObject);
        
        StartCoroutine(secondLoad());
    }
	/// <summary>
	/// Does nothing once an ending has started. ConsumeLMB keeps the click from also acting on the
	/// battlefield. It toggles between pause (timeScale 0, overlay and options panel shown) and
	/// resume.
	/// </summary>
	void Pausing(){
        if (isEnd == 10) { 
            return; 

        }
        Fury.Hud.ConsumeLMB();
        if(Time.timeScale == 0) {
            // On resume, the overlay is hidden only when KYHUD's break1 is set; otherwise it stays
            // visible.
            if (KYHUD.Instance.break1) {
                GameObject.Find("overlayscreen2(Clone)").renderer.enabled = false;
            }
            LosePanel.StartTransition("Dismiss Forward");
            
            Time.timeScale = timeScale; 
        }
        else {
            
            GameObject.Find("overlayscreen2(Clone)").renderer.enabled = true;
            LosePanel.StartTransition("Bring in Forward");
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// The coroutine runs on this component, so the callback is dropped if this GameObject is
    /// deactivated or destroyed first. While timeScale is 0, the wait does not advance.
    /// </summary>
    public void waitAndExecute(float seconds, System.Action callback) {
        StartCoroutine(execute(seconds, callback));
    }
    public IEnumerator execute(float seconds, System.Action callback) {
        yield return new WaitForSeconds(seconds);
        callback();
    }
    /// <summary>
    /// Static, so it cannot start itself; the caller must pass it to some MonoBehaviour's
    /// StartCoroutine.
    /// </summary>
    public static IEnumerator execute2(float seconds, System.Action callback) {
        yield return new WaitForSeconds(seconds);
        callback();
    }
    /// <summary>
    /// State 1 means off. Each call flips the state, stores "yes" or "no" for Start to read next
    /// time, and sets the music volume to 1 or 0. ToggleSFX does the same for sound effects.
    /// </summary>
    public void ToggleBGM() {
        if (btnBGM.StateNum == 1) {
            PlayerPrefs.SetString("IsMusic", "yes");
            btnBGM.SetToggleState(0);
            sfx.instance.onMusic(1f);
        }
        else {
            PlayerPrefs.SetString("IsMusic", "no");
            btnBGM.SetToggleState(1);
            sfx.instance.onMusic(0f);
        }
    }
    public void ToggleSFX() {
        if (btnSFX.StateNum == 1) {
            PlayerPrefs.SetString("IsSound", "yes");
            btnSFX.SetToggleState(0);
            sfx.instance.onSound(1f);
        }
        else {
            PlayerPrefs.SetString("IsSound", "no");
            
            btnSFX.SetToggleState(1);
            sfx.instance.onSound(0f);
        }
    }
    /// <summary>
    /// Restores the time scale first, since this can be reached from a paused screen. It then turns
    /// off the two named UI cameras, saves player data, and loads the title scene through the
    /// loading camera.
    /// </summary>
    public void Quit() {
        Time.timeScale = timeScale;
        if (GameObject.Find("buttonCamera")) {
            GameObject.Find("buttonCamera").GetComponent<Camera>().enabled = false;
        }
        if (GameObject.Find("GUI camera")) {
            GameObject.Find("GUI camera").GetComponent<Camera>().enabled = false;
        }
        KYDataManager.getInstance().save();
        
        LoadLevel("title",0);
    }
    /// <summary>
    /// Loads the "gotcha" scene directly, without the loading camera.
    /// </summary>
    public void Summon() {
        LoadLevel("gotcha",1);
    }
    /// <summary>
    /// Reloads the current scene through the loading camera. The static unit list and ability table
    /// are kept, so Awake does not rebuild them.
    /// </summary>
    public void Restart() {
        Time.timeScale = timeScale;
        LoadLevel(Application.loadedLevelName,0);
    }
    /// <summary>
    /// Resumes if paused, dismisses the options panel, and sets isEnd to 3 so the next Update runs
    /// the quit ending.
    /// </summary>
    public void Close() {
        Fury.Hud.ConsumeLMB();
        if (Time.timeScale == 0) {
            Time.timeScale = timeScale;
        }
        LosePanel.StartTransition("Dismiss Forward");
            isEnd = 3;
        // Update does not run while this component is disabled, so the quit ending would never
        // start; Quit is called directly instead.
        if (!this.enabled) Quit();
    }
    /// <summary>
    /// Writes the music and sound preferences to disk before the application exits.
    /// </summary>
    void OnApplicationQuit() {
        PlayerPrefs.Save();
    }
}
