/*
 * Pages a list of child objects: Update shows only children whose index divided by childCount
 * equals page, the click handlers step page with wraparound, and addChild lays children out in
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class KYScroll : MonoBehaviour {
    
	public List<GameObject> listChildGO = new List<GameObject>();
    public Rect rectRender;
    public int offsetX;
    public int childCount;
    public int page;
    public GameObject pageGO;
    public float startX;
    public int startY;
    public int line = 1;
    void Awake() {
        rectRender = new Rect(startX,transform.position.y,startY,transform.lossyScale.y);
    }
    void Start () {
		
		page = 0;
		// Raised to 1 so Update and getLastPage never divide by zero.
		if(childCount == 0){
			childCount = 1;
		}
	}
	
	void Update () {
        if(pageGO != null) {
            pageGO.GetComponent<SpriteText>().Text = "Page " + page;
        }
        var count = 0;
		foreach(GameObject child in listChildGO) {
			if(count/childCount == page){
				child.SetActive(true);
			}else{
				child.SetActive(false);
			}
            count++;
		}
	}

    /// <summary>
    /// 10 children at 5 per page give 2, lowered to 1 as they divide evenly; 11 give 2.
    /// </summary>
    int getLastPage() {
        var max = listChildGO.Count/childCount;
        if(max != 0 && listChildGO.Count%childCount == 0) {
            max--;
        }
        return max;
    }

    public void onClickLeft() {
        page--;
        if(page < 0) {
            page = getLastPage();
        }
    }

    public void onClickRight() {
        page++;
        if(page > getLastPage()) {
            page = 0;
        }
	}

    public void addChild(GameObject childGO) {
        listChildGO.Add(childGO);
        var count = (listChildGO.Count-1)%childCount;
		Vector3 pos = new Vector3(rectRender.x,startY,transform.position.z-10);
		var countLine = count/(childCount/line);
		pos.y-=countLine*30;
		count = count % (childCount/line);
        pos.x += count * offsetX;
        childGO.transform.position = pos;
    }
}
