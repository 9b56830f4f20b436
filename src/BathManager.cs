/*
 * Runs a step-by-step bathing minigame in which the player drags tools onto a character model. For
 * each drag, BeginDrag, Drag and EndDrag are called in that order. BeginDrag caches the dragged
 * object's ObjManager. Drag moves the object under the pointer and, while it is near the model at
 * the matching step, fades overlay CanvasGroups and stretches a progress bar. EndDrag snaps the
 * object back to its start. curStep advances from 1 to 7, and EnableBtn leaves only the next
 * tool's button usable at each stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BathManager : MonoBehaviour
{

	public SettingsManager settingsMngr;


	public Camera myCamera;
	public Animator eyeAC;
	public GameObject model;
	public GameObject panel2;
	public GameObject arrowHand;
	public GameObject progressBar;
	public GameObject progressBar1;
	public GameObject drops;
	public GameObject shampAnim;
	public GameObject shampBubble;
	public GameObject soapBubble;
	public GameObject flowerP1;
	public GameObject flowerP2;

	public GameObject curObj;

	public Color btnClr;

	public Sprite towel;
	public Sprite towel1;

	/// <summary>
	/// Current stage, 1 to 7. A tool acts only at its own stages: ID 0 at 1, 4 and 6, ID 1 at 2, ID
	/// 2 at 3, ID 3 at 5 and ID 4 at 7.
	/// </summary>
	public int curStep;

	public GameObject[] btns;
	public GameObject[] objs;
	public GameObject[] nextBtn;

	float dist;
	float scaleVal;

	ObjManager itemMngr;
	ObjManager curItemMngr;

	void Start()
	{
		// curItemMngr is still null here, and EnableBtn checks for that before touching its
		// particle.
		curStep = 1;
		EnableBtn (0);
	}

	void Update()
	{
	}

	public void BeginDrag(GameObject obj)
	{
		// Hides the hint hand that ShowObj placed over the tool.
		arrowHand.SetActive (false);
		curObj = obj;
		curItemMngr = obj.GetComponent<ObjManager> ();
		if (curItemMngr.myParticle != null)
			curItemMngr.myParticle.gameObject.SetActive (true);

		// Chooses a sound by tool ID. ID 1 gets no particle sound.
		if (curItemMngr.myID == 0)
			settingsMngr.PlayParticleSnd (2);
		else if (curItemMngr.myID == 2)
			settingsMngr.PlayParticleSnd (4);
		else if (curItemMngr.myID == 3)
			settingsMngr.PlayParticleSnd (4);
		else if (curItemMngr.myID == 4)
			settingsMngr.PlayParticleSnd (5);

		// The ID 0 tool is straightened while held. It is set back to -90 degrees on z when
		// released or when its step completes.
		if (curItemMngr.myID == 0)
			curObj.transform.rotation = Quaternion.Euler (Vector3.zero);

		// ID 1 finishes on release rather than by holding, so it gets no progress bar.
		if(curItemMngr.myID!=1)
		progressBar.SetActive (true);

		if (curItemMngr.myID == 4)
			CommonManager.SetSprite (curObj, towel, 120f);


	}

	public void Drag()
	{
		// The z of 100 sets how far from the camera the screen point is placed in world space.
		curObj.transform.position = myCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x,Input.mousePosition.y,100f));

		if (curItemMngr.myID == 0)
		{
			if (curStep == 1)
			{
				// Within 4 units, each Drag call adds 0.002 to alpha, so going from 0 to 1 takes
				// about 500 calls. Progress therefore depends on how often Drag is invoked, not on
				// elapsed time. The bar's x scale follows alpha.
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					if (drops.GetComponent<CanvasGroup> ().alpha < 1f)
					{
						drops.GetComponent<CanvasGroup> ().alpha += 0.002f;
						scaleVal = drops.GetComponent<CanvasGroup> ().alpha;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						// When full, the step advances, the next button is enabled, the tool is
						// hidden and reset, and the bar shrinks back to 0.01.
						curStep = 2;
						EnableBtn (1);
						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						curObj.transform.rotation = Quaternion.Euler (new Vector3 (0,0,-90));
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}
			else if (curStep == 4)
			{
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					if (shampBubble.GetComponent<CanvasGroup> ().alpha > 0f)
					{
						shampBubble.GetComponent<CanvasGroup> ().alpha -= 0.002f;
						scaleVal = shampBubble.GetComponent<CanvasGroup> ().alpha;
						// At step 4 the same tool rinses. The bubbles fade from 1 to 0 and the bar
						// shows 1 - alpha, so alpha 0.75 gives a bar of 0.25.
						scaleVal = 1f - scaleVal;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						curStep = 5;
						EnableBtn (3);
						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						curObj.transform.rotation = Quaternion.Euler (new Vector3 (0,0,-90));
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}

			else if (curStep == 6)
			{
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					if (soapBubble.GetComponent<CanvasGroup> ().alpha > 0f)
					{
						soapBubble.GetComponent<CanvasGroup> ().alpha -= 0.002f;
						scaleVal = soapBubble.GetComponent<CanvasGroup> ().alpha;
						scaleVal = 1f - scaleVal;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						curStep = 7;
						EnableBtn (4);
						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						curObj.transform.rotation = Quaternion.Euler (new Vector3 (0,0,-90));
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}
		}
		else if (curItemMngr.myID == 2)
		{
			if (curStep == 3)
			{
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					if (shampBubble.GetComponent<CanvasGroup> ().alpha < 1f)
					{
						shampBubble.GetComponent<CanvasGroup> ().alpha += 0.002f;
						// The shampoo animation fades out as the bubbles build up.
						shampAnim.GetComponent<CanvasGroup> ().alpha -= 0.002f;
						scaleVal = shampBubble.GetComponent<CanvasGroup> ().alpha;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						curStep = 4;
						// Re-enables button 0 because the ID 0 tool performs the next step, the
						// rinse at step 4.
						EnableBtn (0);
						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}
		}

		else if (curItemMngr.myID == 3)
		{
			if (curStep == 5)
			{
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					if (soapBubble.GetComponent<CanvasGroup> ().alpha < 1f)
					{
						soapBubble.GetComponent<CanvasGroup> ().alpha += 0.002f;
						scaleVal = soapBubble.GetComponent<CanvasGroup> ().alpha;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						curStep = 6;
						EnableBtn (0);
						// Finishing the soap step also hides objs[3], not just the dragged tool.
						objs [3].SetActive (false);
						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}
		}


		else if (curItemMngr.myID == 4)
		{
			if (curStep == 7)
			{
				dist = Vector3.Distance (model.transform.position, curObj.transform.position);
				if (dist < 4f)
				{
					CommonManager.EyeControl (eyeAC, "EyeClose");
					// At step 7 the towel reverses step 1 by fading the drops from 1 back to 0.
					if (drops.GetComponent<CanvasGroup> ().alpha > 0f)
					{
						drops.GetComponent<CanvasGroup> ().alpha -= 0.002f;
						scaleVal = drops.GetComponent<CanvasGroup> ().alpha;
						scaleVal = 1f - scaleVal;
						progressBar1.transform.localScale = new Vector3 (scaleVal, 1f,1f);
					}
					else
					{
						print ("LevelFinished");
						// EnableBtn(-1) locks every button. The next button is chosen by game
						// mode: index 0 for "Story", index 1 otherwise.
						EnableBtn (-1);
						flowerP1.SetActive (true);
						flowerP2.SetActive (true);
						settingsMngr.LevelFinishSnd ();
						if (tempVar.GameMode == "Story")
							nextBtn [0].SetActive (true);
						else
							nextBtn [1].SetActive (true);

						curObj.SetActive (false);
						curObj.transform.localPosition = curItemMngr.myStartPos;
						progressBar.SetActive (false);
						progressBar1.transform.localScale = new Vector3 (0.01f, 1f,1f);
						panel2.GetComponent<Animator> ().Play ("Pane2AnimR");
					}
				}
				else
					CommonManager.EyeControl (eyeAC, "EyeBlink");
			}
		}
	}

	public void EndDrag()
	{
		settingsMngr.StopSounds ();
		if (curItemMngr.myParticle != null)
			curItemMngr.myParticle.gameObject.SetActive (false);

		// The distance is measured before the object snaps back, so it reflects where the tool was
		// released.
		dist = Vector3.Distance (model.transform.position, curObj.transform.position);
		curObj.transform.localPosition = curItemMngr.myStartPos;
		if (curItemMngr.myID == 0)
			curObj.transform.rotation = Quaternion.Euler (new Vector3 (0,0,-90));

		else if (curItemMngr.myID == 1)
		{
			if (curStep == 2)
			{
				print (dist);
				// ID 1 uses a wider 10-unit radius and is checked only on release. Step 3 begins
				// 1.5 s later through Invoke by method name, so renaming GotoStep3 would stop that
				// call.
				if (dist < 10f)
				{
					settingsMngr.DropSnd();
					objs [1].SetActive (false);
					shampAnim.SetActive (true);
					Invoke ("GotoStep3", 1.5f);
				}

			}
				
		}

		// Restores the towel1 sprite, undoing the swap made in BeginDrag.
		if (curItemMngr.myID == 4)
			CommonManager.SetSprite (curObj, towel1, 100f);
	}

	/// <summary>
	/// Uses whatever curObj and curItemMngr hold when the delayed call fires, then unlocks button 2
	/// for the ID 2 tool.
	/// </summary>
	void GotoStep3()
	{
		curStep = 3;
		EnableBtn (2);
		curObj.SetActive (false);
		curObj.transform.localPosition = curItemMngr.myStartPos;
	}

	/// <summary>
	/// Stops sounds, hides the current tool's particle, then dims every button to btnClr and blocks
	/// its input. When n &gt;= 0, btns[n] becomes interactive and white, so n must be below
	/// btns.Length. A negative n leaves every button locked.
	/// </summary>
	public void EnableBtn(int n)
	{
		settingsMngr.StopSounds ();
		if (curItemMngr != null)
		if (curItemMngr.myParticle != null)
			curItemMngr.myParticle.gameObject.SetActive (false);

		for (int x = 0; x < btns.Length; x++)
		{
			btns [x].GetComponent<CanvasGroup> ().interactable = false;
			btns [x].GetComponent<CanvasGroup> ().blocksRaycasts = false;
			btns [x].GetComponent<Image> ().color = btnClr;
		}
		if(n>=0)
		{
			btns [n].GetComponent<CanvasGroup> ().interactable = true;
			btns [n].GetComponent<CanvasGroup> ().blocksRaycasts = true;
			btns [n].GetComponent<Image> ().color = Color.white;
		}
		eyeAC.Play("EyeBlink");
		
	}

	/// <summary>
	/// Shows only objs[n], or none when n is negative. It indexes btns with the same n, so objs and
	/// btns must line up.
	/// </summary>
	public void ShowObj(int n)
	{
		for (int x = 0; x < objs.Length; x++)
		{
			objs [x].SetActive (false);
		}
		if(n>=0)
		{
			objs [n].SetActive (true);
			arrowHand.transform.position = objs [n].transform.position;
			// The arrow is raised by the button's height plus a quarter of its own height. For
			// example, a 100-tall button and an 80-tall arrow give a lift of 120.
			float y = btns [n].GetComponent<RectTransform> ().rect.height + arrowHand.GetComponent<RectTransform> ().rect.height / 4f;
			arrowHand.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (arrowHand.GetComponent<RectTransform> ().anchoredPosition.x, arrowHand.GetComponent<RectTransform> ().anchoredPosition.y + y);
			arrowHand.SetActive (true);
		}
	}
}
