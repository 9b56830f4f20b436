/*
 * Runs a variant of the feeding minigame built around the ice cream panel: after one second three
 * of the four flavour ids 0 to 3 are queued at random, and each wish re-enables the panel button.
 * Each flavour has its own cone and ice object, picked from coneEmpty and ice by curAskId, so
 * those arrays need at least four entries. The player opens the panel, drops the cone, presses the
 * machine, then drags the filled cone to the girl; endDrag plays the eating animations and
 * showNextItem follows after 3.5 seconds. When the queue is empty it sets CommonManager.beachLevel
 * to 1 and shows the next button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Shop2Manager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject girl,handItem,dummy,hand1,hand2,dream,dreamItem,panel1,Btns1,machineBtn,coneBtn,nextBtn,arrowHand,arrowPoint;
	public GameObject[]Btns,coneEmpty,ice;
	public List<int> ranItem=new List<int>();
	public List<int> ranItem2=new List<int>();
	public Sprite []handItemSp,dreamItemSp;
	int curID,curAskId;
	Vector3 Pos;
	Camera myCam;
	void Start(){
		myCam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		for(int i=0;i<4;i++)
		{
			ranItem.Add (i);
		}
		Invoke ("genRanItem", 1);
	}

	void genRanItem()
	{
		// Draws three distinct ids out of 0 to 3 without replacement, for example [3, 0, 2],
		// leaving one flavour unused.
		for(int i=0;i<3;i++)
		{
			int rand = Random.Range (0, ranItem.Count);
			ranItem2.Add (ranItem[rand]);
			ranItem.RemoveAt (rand);
		}
		showNextItem ();
	}
	void showNextItem()
	{
		hand2.SetActive(false);
		hand1.SetActive(true);
		print (ranItem2.Count);
		if(ranItem2.Count>0)
		{
			// Re-enables the panel button for each new wish; ShowPanelIceCream locks it again.
			Btns1.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			int rand = ranItem2 [Random.Range(0, ranItem2.Count)];
			dream.SetActive(true);
			dreamItem.GetComponent<Image>().sprite=handItemSp[rand];
			curAskId = rand;
			ranItem2.Remove (curAskId);

		}
		else
		{
			print ("Finished");
			CommonManager.beachLevel = 1;
			nextBtn.SetActive (true);
		}
	}

	public void beginDrag(int n)
	{
		iTween.Stop (arrowHand);
		arrowHand.SetActive (false);
		curID = n;
		Pos = dummy.transform.position;
		// Id 5 shows sprite 4, and every other id shows the wished flavour's sprite, so the
		// dragged image follows the current wish.
		if(n==5)
		{
			dummy.GetComponent<Image> ().sprite = handItemSp [4];
		}
		else
		{
			dummy.GetComponent<Image> ().sprite = handItemSp [curAskId];
		}
		if(n==4)
		{
			// Hides only the current flavour's cone while it is carried.
			coneEmpty [curAskId].GetComponent<CanvasGroup> ().alpha = 0f;
		}
	}
		

	public void onDrag()
	{
		dummy.transform.position = myCam.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void endDrag()
	{
		float dist = Vector3.Distance (girl.transform.position,dummy.transform.position);
		print (dist);
		// Any drop within 2 world units of the girl is accepted here, whatever curID is.
		if(dist<2)
		{
			if(curID!=4)
			{
				handItem.GetComponent<Image> ().sprite = dreamItemSp [curID];
				dummy.transform.position = Pos;
				dream.SetActive (false);
				hand1.SetActive (false);
				handItem.GetComponent<Animator> ().Play ("lick",0,0);
				hand2.SetActive (true);
				hand2.GetComponent<Animator> ().Play("GirlEat",0,0);
				for(int i=0;i<Btns.Length;i++)
				{
					Btns [i].GetComponent<CanvasGroup> ().blocksRaycasts = false;
				}
				Invoke ("showNextItem", 3.5f);
			}
			else
			{
				// The cone takes the wished flavour's sprite, and that flavour's cone is made
				// undraggable so it cannot be fed twice.
				handItem.GetComponent<Image> ().sprite = dreamItemSp [curAskId];
				dummy.transform.position = Pos;
				coneEmpty [curAskId].GetComponent<CanvasGroup> ().blocksRaycasts = false;
				dream.SetActive (false);
				hand1.SetActive (false);
				handItem.GetComponent<Animator> ().Play ("lick",0,0);
				hand2.SetActive (true);
				hand2.GetComponent<Animator> ().Play("GirlEat",0,0);
				Invoke ("showNextItem", 3.5f);
				panel1.SetActive (false);
			}
		}
		else
		{
			dummy.transform.position = Pos;
			if(curID==4)
			{
				// A failed cone drop makes the current flavour's cone visible again.
				coneEmpty [curAskId].GetComponent<CanvasGroup> ().alpha = 1f;
			}
		}
	}

	public void ShowPanelIceCream()
	{
		arrowHand.SetActive (true);
		iTween.Stop (arrowHand);
		arrowHand.transform.position = coneBtn.transform.position;
		// The hint always points at coneEmpty[1]'s position, whichever flavour is asked.
		iTween.MoveTo(arrowHand, iTween.Hash("position", coneEmpty[1].transform.position,"easetype",iTween.EaseType.linear,"loopType", iTween.LoopType.loop, "time", 0.8f));
		panel1.SetActive (true);
		Btns1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		coneBtn.GetComponent<CanvasGroup> ().blocksRaycasts = true;
	}

	public void endDragCone()
	{
		float dist = Vector3.Distance (panel1.transform.position,dummy.transform.position);

		if(dist<4)
		{
			arrowPoint.SetActive (true);
			dummy.transform.position = Pos;
			// Shows the cone belonging to the wished flavour.
			coneEmpty [curAskId].SetActive (true);
			coneBtn.GetComponent<CanvasGroup>().blocksRaycasts = false;
			machineBtn.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			dummy.transform.position = Pos;
		}
	}

	public void fillIce()
	{
		arrowPoint.SetActive (false);
		ice [curAskId].SetActive (true);
		// Disables the machine button's raycasts instead of hiding it, so it stays in place for
		// later wishes.
		machineBtn.GetComponent<CanvasGroup>().blocksRaycasts = false;

		// Alpha is zeroed first so the fade runs from invisible over 2 seconds, matching the 2
		// second delay before DragIce.
		ice [curAskId].GetComponent<Image>().canvasRenderer.SetAlpha(0);
		ice [curAskId].GetComponent<Image> ().CrossFadeAlpha(1f,2f,true);
		Invoke ("DragIce", 2f);
	}

	void DragIce()
	{
		// Unlocks dragging for the current flavour's filled cone only.
		coneEmpty [curAskId].GetComponent<CanvasGroup>().blocksRaycasts = true;
		print ("Drg Enabled");
		arrowHand.SetActive (true);
		iTween.Stop (arrowHand);
		arrowHand.transform.position = coneEmpty [curAskId].transform.position;
		iTween.MoveTo(arrowHand, iTween.Hash("position", girl.transform.position,"easetype", iTween.EaseType.linear,"loopType", iTween.LoopType.loop, "time", 1.5f));
	}
}
