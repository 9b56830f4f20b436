/*
 * Runs the beach activities: Start reads CommonManager.beachLevel and sets up one of three scenes
 * (0 sand scooping, 1 boat ride, 2 line tracing), and UI drag events call the Begin, Drag and End
 * handlers. Each Begin handler stores the dragged object, its start position and its ObjManager in
 * shared fields, so it must run before the matching Drag and End handlers. Progress moves through
 * flags and counters (isCompleted, isCracked, isSml, sandCount, shellCount), while Invoke delays
 * and iTween oncomplete callbacks chain the timed steps. arrowHand is a looping hint that each
 * step stops and moves to a new start and target. Unlocked rewards are saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeachManager : MonoBehaviour {

	/// <summary>
	/// isProcessing and isProcessing1 mark a sand piece sitting on the scoop in the first and the
	/// cracked sand phase. isCracked is set when the tenth trace point is reached and routes
	/// ToolDrag, EndDrag and BucketEndDrag to their second branches. isSml is set by EnableBucket
	/// and takes priority in BucketEndDrag.
	/// </summary>
	public bool isProcessing, isProcessing1, isCracked, isSml;
	public Camera myCamera;
	public SettingsManager settingsMngr;
	/// <summary>
	/// Indices used here: 0 and 1 for the sand-phase hint, 2, 3 and 4 for the boat waypoints, 5
	/// near the bucket in the cracked phase, 6 as the drop target for the small bucket.
	/// </summary>
	public Transform[] handAnimPoints;

	public GameObject progressBar, progresssBar1;
	public GameObject nextBtn, doneBtn, doneBtn1;
	/// <summary>
	/// sands are scooped in the first phase and sandds after cracking. In sands11, 1 and 8 hold the
	/// two fill lines, 3 to 7 and 10 to 14 are the trace points for each line, and 0, 2 and 9 are
	/// shown or hidden as the tracing goes on.
	/// </summary>
	public GameObject[] tools, sands, sandds, sands11 ;
	public GameObject[] girls;
	/// <summary>
	/// shells1 to shells3 are rows of slots filled one per drop. shellProps[0] is the drop target,
	/// [1] the jewel panel, and [2] to [4] each show one chosen jewel (curID + 2).
	/// </summary>
	public GameObject[] bucketSParts, shellB, shellI,shellProps, shells1, shells2, shells3;
	public GameObject flowerP, bucket, sands1, sandB, sandBig;
	public GameObject panel2, panel2S, popup, panel2G1, panel2G2, castelModel, arrowHand;
	public GameObject boatGirl;
	public GameObject boat, popupBtn, popupBtn1;

	public ParticleSystem[] particles;

	/// <summary>
	/// dist is scratch space that each distance check overwrites.
	/// </summary>
	private float dist, tUp;
	/// <summary>
	/// curSandID lets a missed delivery put back the right piece. curJwellID comes from
	/// ObjManager.myGroup and picks the shell row. shellCount is the next free slot in that row.
	/// </summary>
	private int curSandID, curJwellID, shellCount;
	/// <summary>
	/// sandCount counts pieces delivered to the bucket and is reset by each Start level method.
	/// curID is parsed from the dragged object's name.
	/// </summary>
	private int sandCount, curID;
	private bool isDone, shake;
	public Sprite[] castelSprs, popupSprs;
	public Sprite[] bgSprs, shellSprs;
	public Image bg, popupImg;
	private Image lineImg, line1Img;
	/// <summary>
	/// Ten trace points that must be hit in order: 0 to 4 fill lineImg and 5 to 9 fill line1Img.
	/// </summary>
	public bool[] isCompleted = new bool[10];
	/// <summary>
	/// sandBPos is captured in Start so that StartA3 can lower the sand pile, which EndDrag raises
	/// on each delivery.
	/// </summary>
	private Vector3 startPos, sandBPos;
	private GameObject curObj;
	public Animator handAnim;
	private ObjManager objMngr, curObjMngr;
	/// <summary>
	/// Sized in Start to match sands and sandds. An entry is true once that piece has been picked
	/// up, and is cleared again if the delivery misses.
	/// </summary>
	private bool[] isSandS, isSanddS;

	// Use this for initialization
	void Start () {
		
		// Must be read before any level setup, because StartA3 writes it back.
		sandBPos = sandB.transform.localPosition;
		isSandS = new bool[sands.Length];
		isSanddS = new bool[sandds.Length];

		// Cached before StartA3 runs, because that method resets both fill amounts.
		lineImg = sands11[1].GetComponent<Image>();
		line1Img = sands11[8].GetComponent<Image>();
		// A level value other than 0, 1 or 2 runs no scene setup.
		if(CommonManager.beachLevel == 0){
			StartA1 ();
		}
		else if(CommonManager.beachLevel == 1){
			StartA2 ();
		}
		else if(CommonManager.beachLevel == 2){
			StartA3 ();
		}
		// Only sets the availability flag.
		VideoAdAvailable();
	}
	// Level A1
	void StartA1()	{
		sandCount = 0;
		bucket.GetComponent<Animator>().enabled = false;
		bucket.transform.rotation = Quaternion.Euler(Vector3.zero);
		castelModel.SetActive(false);
		popup.SetActive(false);
		panel2.SetActive(false);
		CommonManager .SetSprite(bg.gameObject, bgSprs[0], 100f);
		boat.SetActive(true);
		boatGirl.SetActive(false);
		sands1.SetActive(true);
		sands11[0].SetActive(false);
		// Bucket position for this scene; StartA3 places it elsewhere.
		bucket.SetActive(true);	bucket.GetComponent<RectTransform>().anchoredPosition = new Vector2(-212, -116);
		bucketSParts[0].SetActive(false);
		arrowHand.SetActive(true);
		tools[0].SetActive(true);
		tools[1].SetActive(false);
		girls[0].SetActive(true);
		girls[1].SetActive(false);
		CommonManager.CGControl(girls[0], false);
		iTween.Stop(arrowHand);
		arrowHand.transform.position = tools[0].transform.position;
		// Hint loops from the scoop to the first sand piece, taking 0.8 s per pass.
		iTween.MoveTo(arrowHand, iTween.Hash("position", sands[0].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
	}
	// Level A2
	void StartA2()	{
		sandCount = 0;
		bucket.GetComponent<Animator>().enabled = false;
		bucket.transform.rotation = Quaternion.Euler(Vector3.zero);
		castelModel.SetActive(false);
		doneBtn.SetActive(false);
		// The popup opens with popupSprs[0], and GirlBeginDreag closes it when dragging starts.
		popup.SetActive(true);
		CommonManager.SetSprite(popupImg.gameObject, popupSprs[0], 100);

		CommonManager .SetSprite(bg.gameObject, bgSprs[0], 100f);

		boat.SetActive(true);
		boatGirl.SetActive(false);
		sands1.SetActive(false);
		sands11[0].SetActive(false);
		bucket.SetActive(false);
		bucketSParts[0].SetActive(false);
		tools[0].SetActive(false);
		tools[1].SetActive(false);
		girls[0].SetActive(true);
		girls[1].SetActive(false);
		CommonManager.CGControl(girls[0], true);
		arrowHand.SetActive(true);
		iTween.Stop(arrowHand);
		arrowHand.transform.position = girls[0].transform.position;
		// Hint loops from the girl to the boat.
		iTween.MoveTo(arrowHand, iTween.Hash("position", boat.transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
	}
	// Level A3
	void StartA3()	{
		sandCount = 0;
		// Moves the pile back to its starting height from an earlier run.
		sandB.transform.localPosition = sandBPos;
		bucket.GetComponent<Animator>().enabled = false;
		bucket.transform.rotation = Quaternion.Euler(Vector3.zero);
		castelModel.SetActive(false);
		doneBtn.SetActive(false);
		popup.SetActive(false);

		CommonManager .SetSprite(bg.gameObject, bgSprs[1], 100f);

		boat.SetActive(false);
		sands1.SetActive(false);
		sands11[0].SetActive(true);
		sands11[1].SetActive(true);
		// Both lines start empty; Tool1Drag raises each one in steps of 0.2.
		lineImg.fillAmount = 0;
		line1Img.fillAmount = 0;
		sands11[2].SetActive(false);
		sands11[9].SetActive(false);
		bucket.SetActive(false);

		// The bucket gets this scene's position but stays hidden until the second line is
		// finished.
		bucket.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 110);
		bucketSParts[0].SetActive(false);
		tools[0].SetActive(false);
		tools[1].SetActive(true);
		// Tool1Drag only moves the tool while isDragable is true.
		tools[1].GetComponent<ObjManager>().isDragable = true;
		girls[0].SetActive(true);
		girls[1].SetActive(false);
		CommonManager.CGControl(girls[0], false);
		arrowHand.SetActive(true);
		iTween.Stop(arrowHand);
		arrowHand.transform.position = tools[1].transform.position;
		// Hint loops from the tracing tool toward sands11[4].
		iTween.MoveTo(arrowHand, iTween.Hash("position", sands11[4].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
	}

	// Update is called once per frame
	void Update () {
		if(shake){
			tUp += 0.2f;
			// shake stays true from StartShack until EnableBucket two seconds later. During that
			// time X swings with a sine of time while y and z stay in place.
			bucketSParts[0].transform.localPosition = new Vector3(Mathf.Sin(Time.time*50 + 50), bucketSParts[0].transform.localPosition.y, bucketSParts[0].transform.localPosition.z);
		}
	}

	// Boat
	public void GirlBeginDreag()
	{
		popup.SetActive(false);
		curObj = girls[0];
		startPos = curObj.transform.position;
	}
	public void GirlDrag()
	{
		// ScreenToWorldPoint with z = 100 puts the dragged object 100 units in front of the
		// camera. Every drag handler here uses the same depth.
		curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}
	public void GirlEndDrag()
	{
		dist =  Vector3.Distance(curObj.transform.position, boat.transform.position);
		print(dist);
		// A drop within 5 units of the boat counts as boarding.
		if(dist < 5){
			iTween.Stop(arrowHand);
			arrowHand.SetActive(false);
			boatGirl.SetActive(true);
			girls[0].SetActive(false);
			CommonManager.CGControl(girls[0], false);
			// Boat chain: moves to point 2 in 2.5 s, BoatAnim1 turns it and goes to point 3,
			// BoatAnim2 turns back toward point 2, BoatAnim3 goes to point 4 with a spring ease,
			// then GotoNextActivity runs. Each step's oncomplete calls the next method on this
			// object.
			iTween.MoveTo(boat, iTween.Hash("position", handAnimPoints[2].transform.position, "easetype", iTween.EaseType.easeInBack, "time", 2.5f, "oncomplete", "BoatAnim1", "oncompletetarget", this.gameObject));
		}
		// The girl always snaps back. On success she is hidden and boatGirl is shown in her place.
		curObj.transform.position = startPos;
	}
	void BoatAnim1()
	{
		// A 180° turn around Y mirrors the boat so it faces its new direction of travel.
		boat.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		iTween.MoveTo(boat, iTween.Hash("position", handAnimPoints[3].transform.position, "easetype", iTween.EaseType.linear, "time", 2f, "oncomplete", "BoatAnim2", "oncompletetarget", this.gameObject));
	}
	void BoatAnim2()
	{
		boat.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		iTween.MoveTo(boat, iTween.Hash("position", handAnimPoints[2].transform.position, "easetype", iTween.EaseType.linear, "time", 3f, "oncomplete", "BoatAnim3", "oncompletetarget", this.gameObject));
	}
	void BoatAnim3()
	{
		boat.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		iTween.MoveTo(boat, iTween.Hash("position", handAnimPoints[4].transform.position, "easetype", iTween.EaseType.spring, "time", 2f, "oncomplete", "GotoNextActivity", "oncompletetarget", this.gameObject));
	}
	void GotoNextActivity()
	{
		print("Next");
		girls[0].SetActive(true);
		girls[1].SetActive(false);
		popup.SetActive(true);
		popupBtn1.SetActive(true);
		// Brings the girl back and shows popupSprs[5] together with popupBtn1.
		CommonManager.SetSprite(popupImg.gameObject, popupSprs[5], 100);
	}
	// Level A1
	public void CastelBeginDreag(GameObject obj)
	{
		curObj = obj;
		startPos = obj.transform.position;
		// The object's name must be a plain integer, or int.Parse throws. The value indexes
		// castelSprs and shellSprs and picks shellProps[curID + 2].
		curID = int.Parse(obj.name);
		// Objects with no ObjManager leave curJwellID at its previous value.
		if(obj.GetComponent<ObjManager>() != null){
			curJwellID = obj.GetComponent<ObjManager>().myGroup;
		}
	}
	public void CastelDrag()
	{
		curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}
	public void CastelEndDrag()
	{
		dist =  Vector3.Distance(curObj.transform.position, sandBig.transform.position);
		
		// A castle piece counts if dropped within 4 units of sandBig.
		if(dist < 4){
			CommonManager.SetSprite(castelModel, castelSprs[curID], 100);
			sandBig.SetActive(true);
			// Cancelling first means quick repeat drops restart a single 2 s timer instead of
			// queueing several hides.
			CancelInvoke("HIideSandBig");
			Invoke("HIideSandBig", 2);
			// The 2 s fade matches the 2 s HIideSandBig delay, so the sand is hidden once it has
			// faded out.
			sandBig.GetComponent<Image>().CrossFadeAlpha(0, 2, true);
			castelModel.SetActive(true);
			castelModel.GetComponent<Animator>().Play("FillTo1", 0, 0);
			handAnim.Play("HandAnimG", 0, 0);
			particles[1].Play();
			settingsMngr.RevealSnd();
		}
		curObj.transform.position = startPos;
	}
	// A1 2
	public void JwellEndDrag()
	{
		dist =  Vector3.Distance(curObj.transform.position, shellProps[0].transform.position);
		print(curID+"-"+curJwellID);
		if(dist < 4){
			doneBtn1.SetActive(false);
			// curID 0, 1 or 2 clears shells1, shells2 or shells3, ready for a new set of shells.
			if(curID == 0){
				HideJwellsShells(shells1);
			}
			else if(curID == 1){
				HideJwellsShells(shells2);
			}
			else if(curID == 2){
				HideJwellsShells(shells3);
			}
			// Hides all three jewel props so that only the one picked by curID + 2 is shown.
			shellProps[2].SetActive(false);
			shellProps[3].SetActive(false);
			shellProps[4].SetActive(false);
			popup.SetActive(false);
			shellProps[curID+2].SetActive(true);
			for(int x = 0; x < shellI.Length; x++){
				CommonManager.CGControl(shellI[x], true);
			}
		}
		curObj.transform.position = startPos;
	}
	void HideJwellsShells(GameObject[] shellAry)
	{
		// Resetting the count makes ShellEndCheck refill from slot 0.
		shellCount = 0;
		for(int x = 0; x < shellAry.Length; x++){
			shellAry[x].SetActive(false);
		}
	}
	public void ShellEndDrag()
	{
		dist =  Vector3.Distance(curObj.transform.position, shellProps[0].transform.position);
		if(dist < 4){
			// This uses the shell's group (curJwellID) to pick the row, while JwellEndDrag uses
			// curID to clear one.
			if(curJwellID == 0){
				ShellEndCheck(shells1);
			}
			else if(curJwellID == 1){
				ShellEndCheck(shells2); 
			}
			else if(curJwellID == 2){
				ShellEndCheck(shells3);
			}
		}
		curObj.transform.position = startPos;
	}
	void ShellEndCheck(GameObject[] shellAry)
	{
		// Example for a 3-slot row: drops 1 to 3 fill slots 0 to 2 using shellSprs[curID]. The
		// third drop makes shellCount 3 and shows doneBtn1. Later drops fill nothing but show the
		// button again.
		if(shellCount < shellAry.Length){
			shellAry[shellCount].SetActive(true);
			CommonManager.SetSprite(shellAry[shellCount], shellSprs[curID], 50f);
			shellCount++;
		}
		if(shellCount >= shellAry.Length){
			print("Shell Finished");
			doneBtn1.SetActive(true);
		}
	}
	void HIideSandBig()
	{
		// Runs 2 s after a castle drop. It shows doneBtn and puts the hand animator back to "New
		// State".
		sandBig.SetActive(false);
		doneBtn.SetActive(true);
		handAnim.Play("New State");
	}
	public void ShowPanel2Group(int n)
	{
		// Any n other than 0 or 1 leaves both groups as they are, but the click sound still plays.
		if(n == 0){
			panel2G1.SetActive(true);
			panel2G2.SetActive(false);
		}
		else if(n == 1){
			panel2G1.SetActive(false);
			panel2G2.SetActive(true);
		}
		settingsMngr.BtnClickSnd();
	}
	// A2
	public void BucketBeginDreag(GameObject obj)
	{
		curObj = obj;
		startPos = curObj.transform.position;
	}
	public void BucketDrag()
	{
		curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}
	public void BucketEndDrag()
	{
		// The branches are checked in order: small bucket after shaking (isSml), then pouring
		// cracked sand (isCracked), then the first pour onto sandBig.
		if(isSml){
			// The distance is measured from curObj, but a miss resets bucketSParts[0], so this
			// branch expects the small bucket to be the dragged object.
			dist =  Vector3.Distance(curObj.transform.position, handAnimPoints[6].transform.position);
			if(dist < 5){
				arrowHand.SetActive(false);
				bucketSParts[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-180, 250);
				bucketSParts[0].GetComponent<Animator>().enabled = true;
				bucketSParts[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				sands11[1].SetActive(false);
				sands11[8].SetActive(false);
				bucketSParts[3].SetActive(false);
				// After 1 s, ShowShellPanel starts the shell tweens.
				Invoke("ShowShellPanel", 1);
			}
			else{
				bucketSParts[0].transform.position = startPos;
			}
		}
		else if(isCracked){
			// The big bucket must be within 5 units of the small bucket. The pour leads to
			// StartShack 2 s later.
			dist =  Vector3.Distance(bucket.transform.position, bucketSParts[0].transform.position);
			if(dist < 5){
				arrowHand.SetActive(false);
				bucket.GetComponent<RectTransform>().anchoredPosition = new Vector2(56, 140);
				bucket.GetComponent<Animator>().enabled = true;
				bucket.GetComponent<Animator>().Play("RotateZTo-70", 0, 0);
				bucketSParts[1].GetComponent<Animator>().Play("SandSAnim", 0, 0);
				Invoke("StartShack", 2);
				particles[3].Play();
			}
			else{
				bucket.transform.position = startPos;
			}
		}
		else{
			// Pouring onto sandBig leads to ShowGirl1 after 2 s.
			dist =  Vector3.Distance(bucket.transform.position, sandBig.transform.position);
			if(dist < 5){
				arrowHand.SetActive(false);
				bucket.GetComponent<RectTransform>().anchoredPosition = new Vector2(-47, 112);
				bucket.GetComponent<Animator>().enabled = true;
				bucket.GetComponent<Animator>().Play("RotateZTo-70", 0, 0);
				sandBig.SetActive(true);
				particles[2].Play();
				Invoke("ShowGirl1", 2);
			}
			else{
				bucket.transform.position = startPos;
			}
		}
	}
	void ShowShellPanel()
	{
		print("Shell");
		panel2S.SetActive(true);
		for(int x = 0; x < shellB.Length; x++){
			// Each shellB piece moves to the matching shellI, so shellI needs at least as many
			// entries as shellB. Every tween calls ShowShell when it finishes.
			iTween.MoveTo(shellB[x], iTween.Hash("position", shellI[x].transform.position, "easetype", iTween.EaseType.linear, "time", 1.3f, "oncomplete", "ShowShell", "oncompletetarget", this.gameObject));
		}
	}
	void ShowShell()
	{
		// With N shellB tweens this method runs N times, and so do RewardCheck and the 2 s
		// ShowJwellPanel invoke.
		RewardCheck();
		for(int x = 0; x < shellI.Length; x++){
			shellI[x].SetActive(true);
			shellB[x].SetActive(false);
		}
		bucketSParts[0].SetActive(false);
		shellProps[0].SetActive(true);
		print(curJwellID);
		Invoke("ShowJwellPanel", 2f);
	}
	void ShowJwellPanel()
	{
		shellProps[1].SetActive(true);
	}
	void StartShack()
	{
		// Fades bucketSParts[2] over 2 s, plays the sand animation in reverse, swaps the big
		// bucket for bucketSParts[3], then shakes for 2 s until EnableBucket.
		bucketSParts[2].GetComponent<Image>().CrossFadeAlpha(0, 2, true);
		bucketSParts[1].GetComponent<Animator>().Play("SandSAnimR", 0, 0);
		bucket.SetActive(false);
		bucketSParts[3].SetActive(true);
		shake = true;
		particles[4].Play();
		Invoke("EnableBucket", 2);
	}	
	void EnableBucket()
	{
		shake = false;
		// isSml makes the next BucketEndDrag use the small-bucket branch. The hint then loops from
		// the small bucket to point 6.
		isSml = true;
		CommonManager.CGControl(bucket, false);
		CommonManager.CGControl(bucketSParts[0], true);
		arrowHand.SetActive(true);
		iTween.Stop(arrowHand);
		arrowHand.transform.position = bucketSParts[0].transform.position;
		iTween.MoveTo(arrowHand, iTween.Hash("position", handAnimPoints[6].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
	}
	void ShowGirl1()
	{
		// Hides the pour effects and the bucket, swaps girls[0] for girls[1], and opens panel2.
		particles[2].gameObject.SetActive(false);
		bucket.SetActive(false);
		girls[0].SetActive(false);
		girls[1].SetActive(true);
		panel2.SetActive(true);
	}
	// level A3
	public void Tool1BeginDrag()
	{
		curObj = tools[1];
		// curObjMngr is shared with ToolBeginDrag, and whichever Begin handler ran last decides
		// which tool later handlers affect.
		curObjMngr = curObj.GetComponent<ObjManager>();
		startPos = curObj.transform.position;
	}
	public void Tool1Drag()
	{
		if(curObjMngr.isDragable){
			// Moves the manager's obj child rather than curObj itself.
			curObjMngr.obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
		}
		// Each branch needs an exact set of completed points, so only the next point in order can
		// register. A hit means myPart is within 1 unit of it. Example: once points 0 and 1 are
		// done, only sands11[5] counts, and it sets the fill to 0.6.
		if(!isCompleted[0] && !isCompleted[1] && !isCompleted[2] && !isCompleted[3] && !isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[3].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				iTween.Stop(arrowHand);
				arrowHand.SetActive(false);
				isCompleted[0] = true;
				lineImg.fillAmount = 0.2f;
			}
		}
		else if(isCompleted[0] && !isCompleted[1] && !isCompleted[2] && !isCompleted[3] && !isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[4].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[1] = true;
				lineImg.fillAmount = 0.4f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && !isCompleted[2] && !isCompleted[3] && !isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[5].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[2] = true;
				lineImg.fillAmount = 0.6f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && !isCompleted[3] && !isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[6].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[3] = true;
				lineImg.fillAmount = 0.8f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && !isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[7].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[4] = true;
				lineImg.fillAmount = 1;
				// Finishing the first line reveals sands11[2].
				sands11[2].SetActive(true);
				print("Laast");
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			// The second line uses sands11[10] to [14] and fills line1Img in the same 0.2 steps.
			dist =  Vector3.Distance(sands11[10].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				iTween.Stop(arrowHand);
				arrowHand.SetActive(false);
				isCompleted[5] = true;
				line1Img.fillAmount = 0.2f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[11].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[6] = true;
				line1Img.fillAmount = 0.4f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && isCompleted[5] && isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[12].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[7] = true;
				line1Img.fillAmount = 0.6f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && isCompleted[5] && isCompleted[6] && isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[13].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[8] = true;
				line1Img.fillAmount = 0.8f;
			}
		}
		else if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && isCompleted[5] && isCompleted[6] && isCompleted[7] && isCompleted[8] && !isCompleted[9]){
			
			dist =  Vector3.Distance(sands11[14].transform.position, curObjMngr.myPart.transform.position);
			if(dist < 1){
				isCompleted[9] = true;
				line1Img.fillAmount = 1;
				// The last point shows the bucket and sands11[9], swaps the tracing tool for the
				// scoop, and sets isCracked. The hint then loops from the scoop to the first
				// sandds piece.
				bucket.SetActive(true);
				sands11[9].SetActive(true);
				tools[1].SetActive(false);
				tools[0].SetActive(true);
				curObjMngr.obj.transform.localPosition = curObjMngr.objStartPos;
				print("Laast");
				isCracked = true;
				arrowHand.SetActive(true);
				iTween.Stop(arrowHand);
				arrowHand.transform.position = tools[0].transform.position;
				iTween.MoveTo(arrowHand, iTween.Hash("position", sandds[0].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
			}
		}
	}
	void EnableDrag()
	{
		// Uses whatever curObjMngr a Begin handler stored last.
		CommonManager.CGControl(tools[1], true);
		curObjMngr.isDragable = true;
	}
	public void Tool1EndDrag()
	{
		// The tool snaps back on every release.
		curObjMngr.obj.transform.localPosition = curObjMngr.objStartPos;

		// Only when exactly the first line is done does the hint move on to the start of the
		// second line (sands11[10]).
		if(isCompleted[0] && isCompleted[1] && isCompleted[2] && isCompleted[3] && isCompleted[4] && !isCompleted[5] && !isCompleted[6] && !isCompleted[7] && !isCompleted[8] && !isCompleted[9]){
			dist =  Vector3.Distance(sands11[7].transform.position, curObjMngr.myPart.transform.position);
			arrowHand.SetActive(true);
			iTween.Stop(arrowHand);
			arrowHand.transform.position = tools[1].transform.position;
			iTween.MoveTo(arrowHand, iTween.Hash("position", sands11[10].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
		}
	}
	public void ToolBeginDrag()
	{
		curObj = tools[0];
		startPos = curObj.transform.position;
		curObjMngr = curObj.GetComponent<ObjManager>();
	}
	public void ToolDrag()
	{
		curObjMngr.obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
		// isCracked chooses between the two piece sets, each with its own taken flags and
		// processing flag.
		if(isCracked){
			if(!isProcessing1){
				for(int x = 0; x < sandds.Length; x++){
					dist =  Vector3.Distance(sandds[x].transform.position, curObjMngr.myPart.transform.position);
					// A piece is picked up when the scoop tip (myPart) is within 0.8 units of it,
					// the piece has not been taken, and nothing is already on the scoop. Once
					// isProcessing1 is set, the rest of the loop skips every other piece.
					if(dist < 0.8f && !isSanddS[x] &&!isProcessing1){
						if(!isSanddS[x]){
							iTween.Stop(arrowHand);
							// The hint now points from the sand toward handAnimPoints[5] to guide
							// the delivery.
							arrowHand.transform.position = sandds[1].transform.position;
							iTween.MoveTo(arrowHand, iTween.Hash("position", handAnimPoints[5].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
						}
						curSandID = x;
						isSanddS[x] = true;
						isProcessing1 = true;
						sandds[x].SetActive(false);
						// The piece is hidden and myPart shows the sand carried on the scoop.
						curObjMngr.myPart.SetActive(true);
					}
				}
			}
		}
		else{
			if(!isProcessing){
				for(int x = 0; x < sands.Length; x++){
					dist =  Vector3.Distance(sands[x].transform.position, curObjMngr.myPart.transform.position);
					if(dist < 0.8f && !isSandS[x] &&!isProcessing){
						if(!isSandS[x]){
							iTween.Stop(arrowHand);
							arrowHand.transform.position = sands[0].transform.position;
							iTween.MoveTo(arrowHand, iTween.Hash("position", handAnimPoints[0].position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
						}
						curSandID = x;
						isSandS[x] = true;
						isProcessing = true;
						sands[x].SetActive(false);
						curObjMngr.myPart.SetActive(true);
					}
				}
			}
		}
		
	}
	public void EndDrag()
	{
		if(isCracked){
			if(isProcessing1){
				dist =  Vector3.Distance(bucket.transform.position, curObjMngr.myPart.transform.position);
				// A loaded scoop released within 2.5 units of the bucket counts as a delivery, and
				// the pile rises by 0.5 each time. A miss puts the piece back, clears its taken
				// flag and points the hint at it again.
				if(dist < 2.5f){
					iTween.Stop(arrowHand);
					arrowHand.SetActive(false);
					sandCount ++;
					sandB.transform.position = new Vector3(sandB.transform.position.x, sandB.transform.position.y+0.5f, sandB.transform.position.z);
				}
				else{
					iTween.Stop(arrowHand);
					arrowHand.transform.position = startPos;
					iTween.MoveTo(arrowHand, iTween.Hash("position", sandds[curSandID].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
					isSanddS[curSandID] = false;
					sandds[curSandID].SetActive(true);						
				}
			}
			// The scoop is emptied and the tool returned on every release, whether it hit or
			// missed.
			isProcessing1 = false;
			curObjMngr.myPart.SetActive(false);
			curObjMngr.obj.transform.localPosition = curObjMngr.objStartPos;
			
			// Example with 4 sandds: the fourth delivery hides the scoop button, calls CGControl
			// on the bucket, shows the small bucket, and points the hint at it.
			if(sandCount >= sandds.Length){
				curObjMngr.btn.SetActive(false);
				CommonManager.CGControl(bucket, true);
				bucketSParts[0].SetActive(true);
				iTween.Stop(arrowHand);
				arrowHand.SetActive(true);
				arrowHand.transform.position = handAnimPoints[5].transform.position;
				iTween.MoveTo(arrowHand, iTween.Hash("position", bucketSParts[0].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
			}
		}
		else{
			if(isProcessing){
				dist =  Vector3.Distance(bucket.transform.position, curObjMngr.myPart.transform.position);
				// Same delivery rule as the cracked phase, but the pile rises by 0.2 per piece.
				if(dist < 2.5f){
					iTween.Stop(arrowHand);
					arrowHand.SetActive(false);
					sandCount ++;
					sandB.transform.position = new Vector3(sandB.transform.position.x, sandB.transform.position.y+0.2f, sandB.transform.position.z);
				}
				else{
					iTween.Stop(arrowHand);
					arrowHand.transform.position = tools[0].transform.position;
					iTween.MoveTo(arrowHand, iTween.Hash("position", sands[0].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
					isSandS[curSandID] = false;
					sands[curSandID].SetActive(true);						
				}
			}
			isProcessing = false;
			curObjMngr.myPart.SetActive(false);
			curObjMngr.obj.transform.localPosition = curObjMngr.objStartPos;
			
			// Once every sands piece is delivered, the hint loops from point 0 to point 1.
			if(sandCount >= sands.Length){
				curObjMngr.btn.SetActive(false);
				CommonManager.CGControl(bucket, true);
				iTween.Stop(arrowHand);
				arrowHand.SetActive(true);
				arrowHand.transform.position = handAnimPoints[0].transform.position;
				iTween.MoveTo(arrowHand, iTween.Hash("position", handAnimPoints[1].transform.position, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "time", 0.8f));
			}
		}
	}
	public void GotoBoatLevel()
	{
		panel2.SetActive(false);
		castelModel.SetActive(false);
		doneBtn.SetActive(false);
		settingsMngr.LevelFinishSnd();
		panel2.GetComponent<Animator>().Play("Pane2AnimR");
		settingsMngr.BtnClickSnd();
		girls[0].SetActive(true);
		girls[1].SetActive(false);
		popup.SetActive(true);
		popupBtn.SetActive(true);
		// Closes the castle panel, plays the finish and click sounds, and opens the popup with
		// popupSprs[4] and popupBtn.
		CommonManager.SetSprite(popupImg.gameObject, popupSprs[4], 40);
	}
	public void LevelFinished()
	{
		shellProps[1].GetComponent<Animator>().Play("Pane2AnimR");
		panel2S.SetActive(false);
		doneBtn1.SetActive(false);
		nextBtn.SetActive(true);
		flowerP.SetActive(true);
		settingsMngr.LevelFinishSnd();
		settingsMngr.BtnClickSnd();
		// Saves "lock" = 1 in PlayerPrefs.
		PlayerPrefs.SetInt("lock", 1);
	}
	// VideoAdsSetup
	public GameObject videoAdObj;
	private bool isVideoAdAvailable;
	public GameObject curRewardBtn;
	public GameObject[] popups, rewardBtns, rewardObjs;
	private VideoAdsManager videoAdsMngr;

	public void VideoAdAvailable()
	{
		// Sets the flag only.
		isVideoAdAvailable = true;
		print("Video Available");
	}
	public void InitiateVideoAds()
	{
		if(videoAdObj != null){
			videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
			// Turning the object off and on again runs its OnDisable and OnEnable, which restarts
			// it.
			videoAdObj.SetActive(false);
			videoAdObj.SetActive(true);
		}
	}
	public void UnlockReward(GameObject obj)
	{
		// VideoAdComplete is called straight away, so the reward is granted as soon as this runs.
		curRewardBtn = obj;
		VideoAdComplete();
	}
	public void VideoAdComplete()
	{
		RewardUnlock(curRewardBtn);
	}
	void RewardUnlock(GameObject rewdBtn)
	{
		objMngr = rewdBtn.GetComponent<ObjManager>();
		// Saves "Beach" + myID as 1. RewardCheck reads these keys for ids 0 to 2.
		PlayerPrefs.SetInt("Beach"+objMngr.myID, 1);
		particles[0].transform.position = objMngr.myPart.transform.position;
		// The particle object is toggled off and on so the burst restarts at the reward's
		// position.
		particles[0].gameObject.SetActive(false);
		particles[0].gameObject.SetActive(true);
		particles[0].Play();
		objMngr.Iam.name = "Reward-1";
		objMngr.Iam.SetActive(false);
		objMngr.myPart.GetComponent<CanvasGroup>().interactable = true;
		objMngr.myPart.GetComponent<CanvasGroup>().blocksRaycasts = true;
		// After the part is enabled for input, the manager's myPart link is cleared and its id set
		// to -1.
		objMngr.myPart = null;
		objMngr.myID = -1;
		settingsMngr.RevealSnd();
	}
	void RewardCheck()
	{
		print("sssssdsfsfdfsgdfdsdsfdsfds");
		// The count of 3 is fixed, so rewardBtns and rewardObjs need at least three entries. A
		// saved 1 hides the button and calls CGControl on the object with true; otherwise the
		// button is shown and false is passed.
		for(int x = 0; x < 3; x++){
			if(PlayerPrefs.GetInt("Beach"+x, 0) == 1){
				rewardBtns[x].SetActive(false);
				CommonManager.CGControl(rewardObjs[x], true);
			}
			else{
				rewardBtns[x].SetActive(true);
				CommonManager.CGControl(rewardObjs[x], false);
			}
		}
	}
}
