/*
 * Runs an item-feeding minigame: after a one-second delay three of five item ids are queued,
 * always including id 4, and each is shown in turn in a dream bubble as the girl's wish. The
 * player drags a shared dummy image onto the girl, and endDrag accepts it only if it matches the
 * wish, plays the eating animations and calls showNextItem again after 3.5 seconds. Id 4 takes a
 * longer route: ShowPanelIceCream opens a panel, the cone is dragged in (endDragCone), the machine
 * button runs fillIce, and DragIce then unlocks the filled cone for the final drag. curID,
 * curAskId and Pos carry state between these callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Shop1Manager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject girl,handItem,dummy,hand1,hand2,dream,dreamItem,panel1,Btns1,coneEmpty,machineBtn,coneBtn,ice,nextBtn,arrowHand,arrowPoint,lever;
	public GameObject[]Btns;
	public List<int> ranItem=new List<int>();
	public List<int> ranItem2=new List<int>();
	public Sprite []handItemSp,dreamItemSp,leverSpr;
	/// <summary>
	/// curID is the item being dragged, set in beginDrag; curAskId is the current wish, set in
	/// showNextItem.
	/// </summary>
	int curID,curAskId;
	/// <summary>
	/// Start position of the dummy, saved on each beginDrag so that every drop can snap it back.
	/// </summary>
	Vector3 Pos;
	Camera myCam;
	void Start(){
		myCam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		for(int i=0;i<5;i++)
		{
			ranItem.Add (i);
		}
		Invoke ("genRanItem", 1);
	}

	void genRanItem()
	{
		// Id 4 is forced into the queue so every round includes the ice cream route; removing it
		// from ranItem keeps the two random picks among 0 to 3, giving for example [4, 2, 0].
		ranItem2.Add (4);
		ranItem.Remove (4);
		for(int i=0;i<2;i++)
		{
			int rand = Random.Range (0, ranItem.Count);
			ranItem2.Add (ranItem[rand]);
			ranItem.RemoveAt (rand);
		}
		showNextItem ();
	}
	void showNextItem()
	{
		for(int i=0;i<Btns.Length;i++)
		{
			Btns [i].GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}
		hand2.SetActive(false);
		hand1.SetActive(true);
		print (ranItem2.Count);
		if(ranItem2.Count>0)
		{
			// Picks a random remaining id rather than the next in queue order; the Remove below
			// drops it so each id is asked once.
			int rand = ranItem2 [Random.Range(0, ranItem2.Count)];
			dream.SetActive(true);
			dreamItem.GetComponent<Image>().sprite=handItemSp[rand];
			curAskId = rand;
			ranItem2.Remove (curAskId);
			// For id 4 the item buttons are locked and only Btns1, which opens the ice cream
			// panel, stays clickable.
			if(rand==4)
			{
				Btns1.GetComponent<CanvasGroup> ().blocksRaycasts = true;
				for(int i=0;i<Btns.Length;i++)
				{
					Btns [i].GetComponent<CanvasGroup> ().blocksRaycasts = false;
				}
			}
		}
		else
		{
			print ("Finished");
			nextBtn.SetActive (true);
		}
	}

	public void beginDrag(int n)
	{
		iTween.Stop (arrowHand);
		arrowHand.SetActive (false);
		curID = n;
		Pos = dummy.transform.position;
		dummy.GetComponent<Image> ().sprite = handItemSp [n];
		if(n==4)
		{
			coneEmpty.GetComponent<CanvasGroup> ().alpha = 0f;
		}
	}

	public void onDrag()
	{
		// Depth 100 sets how far in front of the camera the pointer position is projected.
		dummy.transform.position = myCam.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}

	public void endDrag()
	{
		float dist = Vector3.Distance (girl.transform.position,dummy.transform.position);
		print (dist);
		// Only the wished item dropped within 2 world units of the girl counts; any other drop
		// goes back to its start.
		if(dist<2 && curID == curAskId)
		{
			if(curID == curAskId)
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
					// The 3.5 second wait lets the eating animations play before the next wish;
					// the item buttons stay locked until showNextItem re-enables them.
					Invoke ("showNextItem", 3.5f);
				}
				else
				{
					handItem.GetComponent<Image> ().sprite = dreamItemSp [curID];
					dummy.transform.position = Pos;
					dream.SetActive (false);
					hand1.SetActive (false);
					handItem.GetComponent<Animator> ().Play ("lick",0,0);
					hand2.SetActive (true);
					hand2.GetComponent<Animator> ().Play("GirlEat",0,0);
					Invoke ("showNextItem", 3.5f);
					// Closes the ice cream panel; the item buttons were already locked when id 4
					// was asked.
					panel1.SetActive (false);
				}
			}
		}
		else
		{
			dummy.transform.position = Pos;
			if(curID==4)
			{
				// A failed cone drop makes the cone visible at its slot again.
				coneEmpty.GetComponent<CanvasGroup> ().alpha = 1f;
			}
		}
	}

	public void ShowPanelIceCream()
	{
		arrowHand.SetActive (true);
		iTween.Stop (arrowHand);
		arrowHand.transform.position = coneBtn.transform.position;
		// Loops the hint hand from the cone button to the empty cone's slot every 0.8 seconds.
		iTween.MoveTo(arrowHand, iTween.Hash("position", coneEmpty.transform.position,"easetype",iTween.EaseType.linear,"loopType", iTween.LoopType.loop, "time", 0.8f));
		panel1.SetActive (true);
		// Locks Btns1 so the panel is not opened again mid-sequence.
		Btns1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	public void endDragCone()
	{
		float dist = Vector3.Distance (panel1.transform.position,dummy.transform.position);

		// A looser 4 unit radius around the panel's centre counts as placing the cone.
		if(dist<4)
		{
			arrowPoint.SetActive (true);
			dummy.transform.position = Pos;
			coneEmpty.SetActive (true);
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
		ice.SetActive (true);
		machineBtn.SetActive (false);

		// Alpha is zeroed first so CrossFadeAlpha fades in from invisible over 2 seconds, ignoring
		// time scale; DragIce is timed to run when the fade ends.
		ice.GetComponent<Image>().canvasRenderer.SetAlpha(0);
		ice.GetComponent<Image> ().CrossFadeAlpha(1f,2f,true);
		Invoke ("DragIce", 2f);
		CommonManager.SetSprite (lever, leverSpr [1], 100);
	}

	void DragIce()
	{
		CommonManager.SetSprite (lever, leverSpr [0], 100);
		// Only now can the filled cone be dragged, finishing the id 4 route through beginDrag(4)
		// and endDrag.
		coneEmpty.GetComponent<CanvasGroup>().blocksRaycasts = true;
		arrowHand.SetActive (true);
		iTween.Stop (arrowHand);
		arrowHand.transform.position = coneEmpty.transform.position;
		iTween.MoveTo(arrowHand, iTween.Hash("position", girl.transform.position,"easetype",iTween.EaseType.linear,"loopType", iTween.LoopType.loop, "time", 1.5f));

	}
			
}
