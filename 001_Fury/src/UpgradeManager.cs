/*
 * Builds an upgrade shop screen. Start reads upgrade definitions from a JSON text resource,
 * creates one panel per upgrade line holding five level icons, and fades the panels in one after
 * another by index. refresh repaints every icon from the player's current level in each line, and
 * clicking an icon turns its stored number back into a line and level to fill the detail view. The
 * buy button is enabled only for a line's next level when the star count covers it; buying spends
 * stars, plays an effect and repaints.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour {
	private KYData.UpgradeWrapper currUpgradeData;
	public UIStateToggleBtn iconUpgrade;
	public SpriteText textDescription,textName;
	public SpriteText textCost;
	public UIButton buttonBuy;
	public GameObject pan;
	public List<UIStateToggleBtn> arrayButton;
	public GameObject frame;
	public ParticleSystem ps;

	List<KYData.UpgradeWrapper> arrayUpgradeData=new List<KYData.UpgradeWrapper>();

	/// <summary>
	/// Maps a line's position in the list to a block of five sprite states: state = block*5 + slot
	/// + 1, plus 20 for the locked look. For position 1 (block 3) and slot 2 that is "State 18", or
	/// "State 38" when locked.
	/// </summary>
	int[] arrayStateBlock={1,3,2,0};

	/// <summary>
	/// World position of the last clicked icon, reused to place the selection frame and the
	/// purchase effect.
	/// </summary>
	Vector3 pos=Vector3.zero;
	void Start () {
		arrayButton=new List<UIStateToggleBtn>();

		arrayUpgradeData=LitJson.JsonMapper.ToObject<List<KYData.UpgradeWrapper>>((Resources.Load("upgrade_json") as TextAsset).text);

		GameObject iconPrefab=Resources.Load("icon_upgradeinfo") as GameObject;
		GameObject icon=null;
		UIStateToggleBtn button;
		Vector3 vec;
		KYDataManager kyg=KYDataManager.getInstance();
		pan=Resources.Load("bigpanel") as GameObject;
		for(int i=0;i<arrayUpgradeData.Count;i++){
			GameObject bigPanel=GameObject.Instantiate(this.pan) as GameObject;

			// Panels sit 1.6 apart by data index: index 1 at x=-4.36, index 3 at x=-1.16.
			vec.x=-4.36f+(arrayUpgradeData[i].index-1)*1.6f;
			vec.y=0;
			vec.z=-1;
			bigPanel.transform.position=vec;
			for(int j=0;j<5;j++){
				icon=GameObject.Instantiate(iconPrefab,Vector3.zero,Quaternion.identity) as GameObject;
				icon.transform.parent=bigPanel.transform.Find("panel1");

				vec.x=0;
				vec.y=-3f+j*1.2f;
				vec.z=-2f;
				icon.transform.localPosition=vec;

				button=icon.GetComponent<UIStateToggleBtn>();
				button.scriptWithMethodToInvoke=this;
				button.methodToInvoke="onClickUpgrade";
				button.delay=i*5+j+1;
				button.isPass=true;
				// refresh relies on arrayButton holding five buttons per line, in the same order
				// as arrayUpgradeData.
				arrayButton.Add(button);
			}
			// bigPanel is a fresh local per iteration, so each delayed callback activates its own
			// panel, not the last one.
			bigPanel.SetActive(false);
			// Each panel appears (index-1)*0.5 seconds after start.
			StartCoroutine(GameController.execute2((arrayUpgradeData[i].index-1)*0.5f,()=>{
				bigPanel.SetActive(true);
				bigPanel.transform.Find("panel1").GetComponent<UIPanel>().StartTransition("Bring in Forward");
				return ;
			}));
		}
		buttonBuy.controlIsEnabled=false;


		refresh(true);

		frame.SetActive(false);
	}


	/// <summary>
	/// The returned level marks the next buyable slot. Slots below it are owned (frame "State 3"),
	/// the slot equal to it gets frame "State 1", and slots above are locked. A level of 2 gives
	/// owned slots 0 and 1, next slot 2, and locked slots 3 and 4.
	/// </summary>
	public void refresh(bool selectLater=false,bool selectNow=false){
		int index=0;
		for(int j=0;j<arrayUpgradeData.Count;j++){
			int level=KYDataManager.getInstance().upgradeNameForLevel(arrayUpgradeData[j].name);

			for(int i=0;i<5;i++){
				UIStateToggleBtn button=arrayButton[index];
				if(i<=level){
					button.SetToggleState("State "+(arrayStateBlock[j]*5+i+1));
					if(i==level){
						button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().SetToggleState("State 1");
						button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().transform.localScale=new Vector3(1,1,1);
						// Only the line with data index 1 is auto-selected. The delayed form waits
						// until every panel has faded in, and both flags are cleared so it runs
						// once.
						if(selectLater||selectNow){
							if(arrayUpgradeData[j].index==1){
								if(selectLater){
									StartCoroutine(GameController.execute2(arrayUpgradeData.Count*0.5f+1.5f,()=>{
										onClickUpgrade(button);
										return ;
									}));
								}else{
									onClickUpgrade(button);
								}
								selectLater=false;
								selectNow=false;
							}
						}
					}else{
						button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().SetToggleState("State 3");
						button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().transform.localScale=new Vector3(1,1,1);
					}
				}else{
					button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().SetToggleState("State 2");
					button.transform.Find("frame").gameObject.GetComponent<UIStateToggleBtn>().transform.localScale=new Vector3(1,1,1);
					button.SetToggleState("State "+(arrayStateBlock[j]*5+i+1+20));
				}

				index++;
			}
		}
	}

	public void onClickUpgrade(UIStateToggleBtn btn){
		onClickUpgrade((int)btn.delay);

		frame.SetActive(true);
		pos=btn.transform.position;
		pos.z=-10;
		frame.transform.position=pos;
	}
	public void onClickUpgrade(int index){
		// Icon 14 decodes to level (13%5)+1 = 4 in list position 13/5 = 2.
		int level=(index-1)%5+1;
		int position=(index-1)/5;
		KYData.UpgradeWrapper data=arrayUpgradeData[position];

		// Only the level right after the owned one can be bought, at cost*level stars.
		if(KYDataManager.getInstance().upgradeNameForLevel(data.name)+1==level){
			buttonBuy.controlIsEnabled=true;
			if(KYDataManager.getInstance().getStarCount()>=data.cost*level){
				buttonBuy.controlIsEnabled=true;
			}else{
				buttonBuy.controlIsEnabled=false;
			}
			textCost.transform.parent.gameObject.SetActive(true);
		}else{
			buttonBuy.controlIsEnabled=false;
			textCost.transform.parent.gameObject.SetActive(false);
		}

		iconUpgrade.gameObject.SetActive(true);
		iconUpgrade.SetToggleState("State "+(arrayStateBlock[position]*5+level));
		currUpgradeData=data;
		textDescription.Text=currUpgradeData.description;
		textName.Text=currUpgradeData.name+"(Lv "+level+")";
		textCost.Text=""+(currUpgradeData.cost*level);
	}
	public void onClickPurchase(){
		if(currUpgradeData!=null){
			// Always buys the selected line's next level and checks stars again, since the count
			// may have changed since selection.
			int level=KYDataManager.getInstance().upgradeNameForLevel(currUpgradeData.name)+1;

			if(KYDataManager.getInstance().getStarCount()>=currUpgradeData.cost*level){
				KYDataManager.getInstance().addUpgrade(currUpgradeData);
				KYDataManager.getInstance().dataWrapper.usedStar+=currUpgradeData.cost*level;

				buttonBuy.controlIsEnabled=false;

				GameObject effect=Instantiate(ps.gameObject) as GameObject;
				effect.transform.position=pos+new Vector3(0,1.2f,-20);
				effect.AddComponent<CFX_AutoDestructShuriken>();
				effect.GetComponent<ParticleSystem>().Play();

				// Repaints with no selection, so buying stays disabled until another icon is
				// clicked.
				refresh();

				GAHelper.send(GAHelper.GA_Type.Design,"Upgrade:"+currUpgradeData.name+":"+currUpgradeData.level,0,"",0,0,0);
			}
		}
	}

	public void onClickReset(){
		KYDataManager.getInstance().arrayUpgradeWrapper=new List<KYData.UpgradeWrapper>();
		KYDataManager.getInstance().dataWrapper.usedStar=0;

		// The selectNow flag reselects the first line immediately so the detail panel matches the
		// cleared state.
		refresh(false,true);
	}

	void onClickBack(){
		GameController.LoadLevel("title",1);
		currUpgradeData=null;
	}
}
