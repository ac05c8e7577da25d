/*
 * Runs the level-select map. After a one-frame delay, lateStart walks the numbered level markers
 * to the first one without stars, attaches a speech bubble there, places the cursor and camera,
 * and hides all later markers. Update pans the camera by drag within bounds that lateStart
 * computes from the orthographic size and aspect ratio. Clicking a level opens the options panel
 * and fills its star frames from saved data. onClickStar then copies that star tier's mission
 * settings from a LevelAsset into static fields, and process turns them into the mission text.
 * isBlocking and the overlay camera stay set while a panel is open; other buttons load scenes,
 * open the fragment panel or copy server-sent stats into loaded assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Fury.Utility;
using Fury.Database;

public class TitleController : MonoBehaviour
{
	/// <summary>
	/// Shared by setUnit and setLevel, each of which stores its pending request here.
	/// </summary>
	WWW www;
	public InputWrapper inputWrapper;
	public Transform transformLevelParent;
	public SpriteText text;
	public UIPanel panel;
	/// <summary>
	/// While true, Update stops panning and onClickLevel ignores clicks; onClickCancel clears it.
	/// </summary>
	public bool isBlocking;
	/// <summary>
	/// Camera position limits set in lateStart: a 12.8 by 7.2 half-extent minus the camera's
	/// half-view. With orthographicSize 5 on a 16:9 screen, h = 2.2 and w = 12.8 - 5 * 1.778 ≈
	/// 3.91.
	/// </summary>
	public float w,h;
	/// <summary>
	/// Built in lateStart from the panel's frame1..frame3 and fake1..fake3 children; index is star
	/// tier minus one, so onClickLevel and onClickStar need lateStart to have run.
	/// </summary>
	public GameObject[] unlocks;
	public GameObject[] locks;
	
	/// <summary>
	/// Read once by lateStart to call cursor.move and step the bubble back a marker, then cleared.
	/// </summary>
	public static bool isFlag = false;
	public MapAgent cursor;
	
	public class WeeWrapper
	{
		public string created_at;
        public string name;
        public string updated_at;
        public int damage;
        public float ms;
        public int hp;
        public int id;
        public int speed;
		public int cost;
		public int maximum;
        public int trigger;
	}
	
	public class LevelWrapper
	{
		public string created_at;
        public string updated_at;
        public int id;
        public int levelNum;
        public string unit;
		public int initialGold;
		public float rightX;
		public int harvesterCount;
	}
	
	/// <summary>
	/// Filled by setUnit and setLevel from the server's JSON arrays.
	/// </summary>
	List<WeeWrapper> arrayWeeWrapper = new List<WeeWrapper>();
	List<LevelWrapper> arrayLevelWrapper = new List<LevelWrapper>();
	public Camera overlay {
        get { return maincam.instance.overlaycam; }
    }
	public static TitleController instance;
	
	/// <summary>
	/// When true at lateStart, moveRuby plays and resets it at the end.
	/// </summary>
	public static bool isStar = false;
	
	public GameObject ruby;
	
	/// <summary>
	/// Loops run while i &lt; maxLevel, so only markers level1 to level21 are examined.
	/// </summary>
	public static int maxLevel = 22;
	
	/// <summary>
	/// Level number of the last onClickLevel; onClickStar loads its LevelAsset and bans with it.
	/// </summary>
	public int lll = 0;
	
	// Star Mission
	public static bool loseAnyTower = false;
	/// <summary>
	/// Set by onClickStar for the chosen tier and read by process; ban keeps the last built text.
	/// </summary>
	public static bool isDestroyTower = false;
	public static int killHarvester = 0;
	public static int deadHarvester = 0;
	public static int useGold = 0;
	public static string ban = string.Empty;
	
	void Awake() 
    {
        // Ruby1 is hidden here, before any Start runs; GameObject.Find returns null if it is
        // absent, and SetActive would then throw.
        KYDataManager.getInstance();
		ruby = GameObject.Find("ruby1");
		ruby.SetActive(false);
    }
	
	void Start () 
	{
		panel = GameObject.Find("panel_options").GetComponent<UIPanel>();
		// instance is published here, while the map setup itself is deferred to lateStart.
		instance = this;
		inputWrapper = new InputWrapper();
	    StartCoroutine(lateStart());
	}
	
	

	public IEnumerator lateStart()
	{
		// Waiting one frame lets every other object's Start run before the markers and cursor are
		// read.
		yield return 0;
		transformLevelParent.gameObject.SetActive(true);
		
		sfx.getInstance().play("titlebgm");
		Transform child = null;
		flag f = null;
		int i = 1;
		// Stops at the first level whose star count is 0; a level with no saved record counts as
		// 0. If a marker is missing, i and child step back to the previous marker. Example: levels
		// 1 to 3 have stars, level 4 has none, so the loop breaks with i = 4 and child = level4.
		// If all 21 have stars, i ends at 22 and child stays level21.
		for(i = 1;i < maxLevel;i++){
			child = transformLevelParent.Find("level" + i);
			KYData.LevelWrapper levelWrapper = KYDataManager.getInstance().levelNumForWrapper(i);
			if(child != null && levelWrapper != null){
				f = child.gameObject.GetComponent<flag>();
				f.star = levelWrapper.star;
				if(f.star == 0)
				{
					break;
				}
			}
			else if(child != null){
				f = child.gameObject.GetComponent<flag>();
				f.star = 0;
				if(f.star == 0)
				{
					break;
				}
			}
			else if(child == null)
			{
				i--;
				child = transformLevelParent.Find("level" + i);
				break;
			}
			
		}
		
		// i of 1 means even the first level is unstarred, so the bubble reads "Start here."
		if(i == 1)
		{
			GameObject dialog = GameObject.Find("dialog");
			SpriteText textDialog = dialog.transform.Find("text").gameObject.GetComponent<SpriteText>();
			textDialog.maxWidth = dialog.GetComponent<PackedSprite>().width-0.5f;
			textDialog.Text = "Start here.";
			dialog.transform.parent = child;
			dialog.transform.localPosition = new Vector3(0.5f,1.5f,0f);
			QUAVONOAgent animAgentDialog = dialog.GetComponent<QUAVONOAgent>();
			animAgentDialog.aname = "bigsmall";
			animAgentDialog.isLoop = true;
			animAgentDialog.Animate();
		}
		else
		{
			if(isFlag)
			{
				// cursor.move gets the new level, then i and child step back one, so the bubble
				// and the cursor placement below use the previous marker.
				cursor.move(i);
				i--;
				child = transformLevelParent.Find("level" + i);
				isFlag = false;
			}
				
			GameObject dialog = GameObject.Find("dialog");
			SpriteText textDialog = dialog.transform.Find("text").gameObject.GetComponent<SpriteText>();
			textDialog.maxWidth = dialog.GetComponent<PackedSprite>().width-0.5f;
			textDialog.Text = "You're here.";
			dialog.transform.parent = child;
			dialog.transform.localPosition = new Vector3(0.5f,1.5f,0f);
			Vector3 position = dialog.transform.position;
			// Only this branch forces the bubble to world z -1, nearer the camera at z -10.
			position.z = -1;
			dialog.transform.position = position;
			QUAVONOAgent animAgentDialog = dialog.GetComponent<QUAVONOAgent>();
			animAgentDialog.aname = "bigsmall";
			animAgentDialog.isLoop = true;
			animAgentDialog.Animate();
		}
		
		
		
		// iss[i] is a 1-based index into the path points vs. If iss[i] is 5, the cursor goes to
		// vs[4] and faces right (scale x 0.3) when vs[4] lies right of vs[3], otherwise it is
		// mirrored.
		cursor.transform.position = MapResource.instance.vs[MapResource.instance.iss[i]-1];
		if(MapResource.instance.iss[i] > 1)
		{
			if(cursor.transform.position.x > MapResource.instance.vs[MapResource.instance.iss[i]-2].x)				
				cursor.transform.localScale = new Vector3(0.3f,0.3f,1.0f);
			else
				cursor.transform.localScale = new Vector3(-0.3f,0.3f,1.0f);
		}
		
		h = 7.2f - Camera.main.orthographicSize;
    	w = 12.8f - Camera.main.orthographicSize * ((float)Screen.width / (float)Screen.height);
    	
    	Vector3 pos = cursor.transform.position;
		// Vertical range runs from -h - 14.4 up to h; with h = 2.2 that is -16.6 to 2.2.
		// Horizontal range is -w to w.
		if (pos.y > h) {
            pos.y = h;
        } else if (pos.y < -h - 14.4f) {
            pos.y = -h - 14.4f;
        }
        if (pos.x > w) {
            pos.x = w;
        } else if (pos.x < -w) {
            pos.x = -w;
        }
		pos.z = -10;
		Camera.mainCamera.transform.position = pos;
		
		// Deactivates every marker after i, up to level21.
		for(i = i + 1;i < maxLevel;i++){
			child = transformLevelParent.Find("level" + i);
			if(child != null)
			{
				child.gameObject.SetActive(false);
			}
		}
		
		unlocks = new GameObject[3];
		for(i = 0;i <= 2;i++)
		{
			unlocks[i] = panel.transform.Find("frame"+(i+1)).gameObject;
		}
		
		locks = new GameObject[3];
		for(i = 0;i <= 2;i++)
		{
			locks[i] = panel.transform.Find("fake"+(i+1)).gameObject;
		}
		
		if(isStar)
		{
			StartCoroutine(moveRuby());
		}
		
		
		yield break;
	}
	
	public IEnumerator moveRuby()
	{
		GameObject.Find("text_ruby").GetComponent<TextRuby>().isPress = true;
		ruby.transform.parent = Camera.main.transform;
		ruby.transform.localPosition = new Vector3(0,-100,2);
		overlay.enabled = true;
		// Awake left the ruby inactive, so this toggle normally shows it.
		ruby.SetActive(!ruby.activeSelf);
		Vector3[] points = {new Vector3(0,-100,2),new Vector3(0,0,2)};  
		// Slides the ruby up from local y -100 to 0 over one second, punches it, holds three
		// seconds, then flies it to the upper right while shrinking it over 1.5 seconds. The
		// overlay camera stays on until one second after that.
		iTween.MoveTo(ruby,iTween.Hash("movetopath",false,"path",points,"time",1,"easetype","linear","islocal",true));
		yield return new WaitForSeconds(1f);
		ruby.transform.GetChild(0).gameObject.SetActive(true);
		PunchPosition.Do(ruby, new Vector3(0,20,0),1,0);
		yield return new WaitForSeconds(3f);
		points = new Vector3[]{new Vector3(0,0,2),new Vector3(50,80,2),new Vector3(130,95,2)};
		iTween.MoveTo(ruby,iTween.Hash("movetopath",false,"path",points,"time",1.5f,"easetype","linear","islocal",true));
		AnimateScale.Do (ruby,EZAnimation.ANIM_MODE.By,new Vector3(50,50,1),new Vector3(0,0,1),EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear));
		yield return new WaitForSeconds(1.5f);
		GameObject.Find("text_ruby").GetComponent<TextRuby>().isPress = false;
		yield return new WaitForSeconds(1f);
		overlay.enabled = false;
		isStar = false;
	}
	
		
	
	public void Update () 
	{
	    inputWrapper.update();
		// Triggers do nothing here; only a press moves the camera.
		if(inputWrapper.isTrigger)
		{
		}
        else if (inputWrapper.isPress)
        {
			if(!isBlocking)
				if(Mathf.Abs(inputWrapper.deltaMove.x) > 2 || Mathf.Abs(inputWrapper.deltaMove.y) > 2)
				{
					Vector3 pos = Camera.mainCamera.transform.position;
	                pos.x -= inputWrapper.deltaMove.x/75;
	                pos.y -= inputWrapper.deltaMove.y/75;
					if (pos.y > h) {
		                pos.y = h;
		            } else if (pos.y < -h - 14.4f) {
		                pos.y = -h - 14.4f;
		            }
		            if (pos.x > w) {
		                pos.x = w;
		            } else if (pos.x < -w) {
		                pos.x = -w;
		            }
		            Camera.mainCamera.transform.position = pos;
				}
        }
	}
	
	

	public void loadPVE(int level)
	{
		// The LevelManager is created before the scene load so it exists when the level scene
		// starts.
		LevelManager.createInstance(level);
		string levelname = "level" + level;
		GameObject.Find("levelcamera").SetActive(false);
		GameController.LoadLevel(levelname, 0);
	}
	
	/// <summary>
	/// Ignored while blocking. A level with no record locks tiers 2 and 3 and hides lock 1, leaving
	/// frame1 as it was. With a record, tiers 1 to star+1 are unlocked, capped at 3. Example: star
	/// 1 unlocks frames 1 and 2 and locks 3; star 3 unlocks all three. Then the next unearned tier
	/// is preselected: 1 with no record, star+1 below 3, else 3.
	/// </summary>
	public void onClickLevel(int level)
	{
		if(isBlocking)
			return;
		GameController.star = 1;
		panel.transform.Find("description").gameObject.GetComponent<SpriteText>().Text = "Stage " + level;
		lll = level;
		// The go button's delay field carries the level number.
		panel.transform.Find("but_go").gameObject.GetComponent<UIButton>().delay = level;
		panel.StartTransition("Bring in Forward");
		KYData.LevelWrapper levelWrapper = KYDataManager.getInstance().levelNumForWrapper(level);
		int i;
		if(levelWrapper == null)
		{
			for(i = 1;i < 3;i++)
			{
				unlocks[i].SetActive(false);
				locks[i].SetActive(true);
			}
			locks[0].SetActive(false);
		}
		else
		{
			for(i = 0;i <= levelWrapper.star;i++)
			{
				if(i == 3)
					break;
				unlocks[i].SetActive(true);
				locks[i].SetActive(false);
			}
			
			for(;i <= 2;i++)
			{
				unlocks[i].SetActive(false);
				locks[i].SetActive(true);
			}
		}
		
		isBlocking = true;
		overlay.enabled = true;
		
		if(levelWrapper == null)
			onClickStar(1);
		else if(levelWrapper.star < 3)
			onClickStar(levelWrapper.star+1);
		else
			onClickStar(levelWrapper.star);
	}
	
	public bool isDone(AsyncOperation async)
	{
		Debug.Log(async.isDone);
		return async.isDone;
	}
	
	public void loadUpgrade()
	{
		GameController.LoadLevel("upgrade", 1);
	}
	
	public void loadShop()
	{
		GameController.LoadLevel("shop", 1);
	}
	
	public void loadSetting()
	{
		GameController.LoadLevel("setting", 1);
	}
	
	public void onClickDelete()
	{
		// Wipes every PlayerPrefs key, reinitializes the data manager and reloads the title scene.
		PlayerPrefs.DeleteAll();
		KYDataManager.getInstance().initialize();
		GameController.LoadLevel("title", 1);
	}
	
	public void loadEquipment()
	{
		GameController.LoadLevel("equipment", 1);
	}
	
	public void loadFragment()
	{
		// Opens fragment panel 0 and blocks the map like the level panel does.
		FragmentManager.instance.comein(0);
		overlay.enabled = true;
		isBlocking = true;
	}
	
	public void loadGatcha()
	{
		GameController.LoadLevel("gotcha", 1);
	}
	
	public void onClickLogin()
    {
		FacebookAndroid.loginWithReadPermissions(new string[] { "email", "user_birthday" });
    }
    
    public void onClickLogout()
    {
        FacebookAndroid.logout();
	}
    
    public void onClickPost()
    {
        Dictionary<string,string> props = new Dictionary<string,string>();
		props.Add( "link", @"http://prime31.com" );
		props.Add( "name", "link name goes here" );
		props.Add( "picture", @"http://prime31.com/assets/images/prime31logo.png" );
		props.Add( "caption", "the caption for the image is here" );

		FacebookAndroid.showDialog( "stream.publish", props );
    }
    
    
    public void onClickCancel()
    {
        panel.StartTransition("Dismiss Forward");
		isBlocking = false;
		overlay.enabled = false;
    }
    
    public void onClickGo(int level)
    {
        loadPVE(level);
    }
	
	public void onClickRuby()
    {
		KYDataManager.getInstance().dataWrapper.rubyCount += 3000;
    }
	
	
	public void onClickXP()
    {
		FragmentManager.instance.comein(0);
		overlay.enabled = true;
		isBlocking = true;
    }
	
	/// <summary>
	/// Builds mission text from the statics. Example: useGold 500, killHarvester 1, deadHarvester
	/// 0, bans {"Archer", ""} gives "\nWin the game.\nUse more than 500 golds in game.\nKill more
	/// than 1 harvester.\nDon't lost any harvester.\nDon't use Archer.\n". A negative deadHarvester
	/// adds no harvester-loss line, and empty ban entries are skipped.
	/// </summary>
	public static string process(string[] bans)
	{	
		
		
		string str = "\nWin the game.\n";
		if(useGold > 0)
		{
			str += "Use more than " + useGold + " golds in game.\n";
		}
		if(killHarvester == 1)
        {
            str += "Kill more than " + killHarvester + " harvester.\n";
        }
        else if(killHarvester > 1)
        {
            str += "Kill more than " + killHarvester + " harvesters.\n";
        }
		
		if(deadHarvester == 0)
        {
            str += "Don't lost any harvester.\n";
        }
		else if(deadHarvester == 1)
        {
            str += "Don't lost more than " + deadHarvester + " harvester.\n";
        }
        else if(deadHarvester > 1)
        {
            str += "Don't lost more than " + deadHarvester + " harvesters.\n";
        }
		
		if(loseAnyTower)
        {
            str += "Don't lost any tower.\n";
        }
		
		if(isDestroyTower)
        {
            str += "Destroy all enemy's tower.\n";
        }
		
		for(int i =0;i < bans.Length;i++)
		{
			if(bans[i] != string.Empty)
				str += "Don't use " + bans[i] + ".\n";
		}
		
		return str;
	}
	
	/// <summary>
	/// Uses lll, so onClickLevel must come first. Tiers 1 and 2 read their own fields, and any
	/// other value reads tier 3. The icon is cloned from unlocks[star - 1], so star must be 1 to 3.
	/// </summary>
	public void onClickStar(int star)
	{
		
		KYData.LevelWrapper levelWrapper = KYDataManager.getInstance().levelNumForWrapper(lll);
		string[] bans = LevelManager.getBan(lll,star);
		GameController.star = star;
		LevelAsset l = Resources.Load("LevelAsset" + lll) as LevelAsset;
		if(star == 1)
		{
			loseAnyTower = l.loseAnyTower1;
			isDestroyTower = l.isDestroyTower1;
			killHarvester = l.killHarvester1;
			deadHarvester = l.deadHarvester1;
			useGold = l.useGold1;
		}
		else if(star == 2)
		{
			loseAnyTower = l.loseAnyTower2;
			isDestroyTower = l.isDestroyTower2;
			killHarvester = l.killHarvester2;
			deadHarvester = l.deadHarvester2;
			useGold = l.useGold2;
		}
		else
		{
			loseAnyTower = l.loseAnyTower3;
			isDestroyTower = l.isDestroyTower3;
			killHarvester = l.killHarvester3;
			deadHarvester = l.deadHarvester3;
			useGold = l.useGold3;
		}
        ban = process(bans);
		panel.transform.Find("description2").gameObject.GetComponent<SpriteText>().Text = ban;
		// Removes the previous tier's icon copy before adding a new one.
		if(panel.transform.Find("iccon"))
		{
			Destroy(panel.transform.Find("iccon").gameObject);
		}
		GameObject iccon = Instantiate(unlocks[star - 1].transform.Find("icon").gameObject)as GameObject;
		iccon.name = "iccon";
		iccon.transform.parent = panel.transform;
		iccon.transform.localPosition = new Vector3(0,1,-1);
		iccon.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		// star1 shows when this tier is already earned, star2 when it is not yet earned or the
		// level has no record.
		if(levelWrapper == null)
		{
			panel.transform.Find("star1").gameObject.SetActive(false);
			panel.transform.Find("star2").gameObject.SetActive(true);
		}
		else if(levelWrapper.star >= star)
		{
			panel.transform.Find("star1").gameObject.SetActive(true);
			panel.transform.Find("star2").gameObject.SetActive(false);
		}
		else
		{
			panel.transform.Find("star1").gameObject.SetActive(false);
			panel.transform.Find("star2").gameObject.SetActive(true);
		}
	}
	
	public void onClickCheck()
	{
		bool isSessionValid = FacebookAndroid.isSessionValid();
        text.Text  = isSessionValid + string.Empty;
	}
	
	public void buyRuby()
	{
		FragmentManager.instance.comein(0);
		overlay.enabled = true;
		isBlocking = true;
	}
	
	public void buyHarvester()
	{
		// Same as buyRuby except it opens fragment panel 1.
		FragmentManager.instance.comein(1);
		overlay.enabled = true;
		isBlocking = true;
	}
	
	public void buyXP()
	{
		FragmentManager.instance.comein(0);
		overlay.enabled = true;
		isBlocking = true;
	}
	
	public void onClickStar()
	{
		// This parameterless overload sets starCount to 100.
		KYDataManager.getInstance().dataWrapper.starCount = 100;
	}
	
	public void onClickSet()
    {
        StartCoroutine(setUnit());
    }
    
    
    public void onClickSetLevel()
    {
        StartCoroutine(setLevel());
    }
	
	/// <summary>
	/// Hides all cameras while the request is pending and then restores the main camera. On error
	/// it stops without changes. Each of the nine loaded Unit assets takes stats from every record
	/// whose name matches, so a later duplicate overrides an earlier one. Damage is copied only
	/// when the unit has a weapon.
	/// </summary>
	IEnumerator setUnit()
	{
		www = new WWW ("http://game-server.example/unit/go");
		Camera cam = Camera.mainCamera;
		GameController.hideAllCameras();
        yield return www;
		GameController.showCamera(cam);
		if (www.error != null) yield break;
		arrayWeeWrapper = JsonMapper.ToObject<List<WeeWrapper>>(www.text);
		List<Unit> arrayUnit = new List<Unit>();
		Unit unit = Resources.Load("ResourceA") as Unit;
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
		foreach(Unit u in arrayUnit)
		{
			foreach(WeeWrapper record in arrayWeeWrapper)
			{
				if(record.name == u.name)
				{
					u._MoveRate = record.ms;
					u._Health = record.hp;
					if(u._Weapon)
					{
						u._Weapon._Damage = record.damage;
					}
					u._cost = record.cost;
					u.maximum = record.maximum;
					u.trigger = record.trigger;
				}
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Loads LevelAsset1, LevelAsset2 and so on until the first missing number, then copies fields
	/// from each record with the same levelNum.
	/// </summary>
	IEnumerator setLevel()
	{
		www = new WWW ("http://game-server.example/level/go");
		Camera cam = Camera.mainCamera;
        GameController.hideAllCameras();
        yield return www;
		GameController.showCamera(cam);
		if (www.error != null) yield break;
		arrayLevelWrapper = JsonMapper.ToObject<List<LevelWrapper>>(www.text);
		List<LevelAsset> arrayLevelAsset = new List<LevelAsset>();
		int i = 1;
		while(true)
		{
			LevelAsset levelAsset = Resources.Load("LevelAsset"+i) as LevelAsset;
			if(levelAsset == null)
				break;
			arrayLevelAsset.Add(levelAsset);
			i++;
		}
		
		foreach(LevelAsset l in arrayLevelAsset)
		{
			foreach(LevelWrapper record in arrayLevelWrapper)
			{
				if(l.levelNum == record.levelNum)
				{
					l.initialGold = record.initialGold;
					l.unit = record.unit;
					l.rightX = record.rightX;
					l.harvesterCount = record.harvesterCount;
				}
			}
		}
	}
	
	IEnumerator showLast(int index)
	{
		yield return null;
	}
	
	/// <summary>
	/// Never ends; it yields every frame.
	/// </summary>
	IEnumerator co()
	{
		while(true)
		{
			yield return null;
		}
	}
}
