/*
 * Runs a scripted phone-call scene. Two seconds after start the phone shakes and a looping pointer
 * shows the player where to drag it, onto the girl. Dropping it within 2 units of her starts a
 * dialogue that changes line every 2 seconds and alternates between two bubbles, reading from
 * babyConv. After that, CallMom plays momConv the same way, using the mom's bubble. Both dialogues
 * share the count and baby1 fields: count is reset to 0 between them, and baby1 decides which
 * bubble speaks next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Conversation : MonoBehaviour {

	public GameObject phone, phone1, phoneParent;
	public GameObject curObj, callDisp;


	public GameObject girlChar;
	public GameObject conv1Disp, conv2Disp, secondBaby;
	public GameObject momChar, conv3Disp;
	public GameObject nextBtn, arrowHand;
	public GameObject mouth2;
	public Animator mouthAnim;
	public Sprite[] girlSp;
	public Text conv1Text, conv2Text, conv3Text;
	int sibInd;
	int count;
	Camera myCam;
	bool baby1;
	bool isRinging;
	Vector3 Pos;

	string[] babyConv = new string[]{" 嗨 "," 嗨，你好吗？"," 我很好", "在家好无聊呀", " 是呀, 真的 好....无...聊", " 我们去公园玩吧？", "好啊，那一定很有趣" , " 好的，那我们一会在公园见！"};
	string[] momConv = new string[]{"妈妈"," 怎么啦，宝贝"," 我可以去公园吗", " 宝贝你还太小了，我不希望以一个人去"," 不妈妈，我不是一个人"," 哦？", " 我的小伙伴打电话邀请我和她去公园呢"," 哦!"," 妈妈，请让我去嘛....","好的宝贝，注意安全"," 知道了，妈妈，谢谢你.. 我要去做准备啦"};

	// Use this for initialization
	void Start () {
		myCam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Invoke("phoneRinging", 2f);
	}

	void Update(){
		if(isRinging){
			// Sin(Time.time * 70) swings x between -1 and 1 local units very quickly, so the phone
			// jitters sideways while y and z stay put.
			phone.transform.localPosition = new Vector3(Mathf.Sin(Time.time * 70),phone.transform.localPosition.y,phone.transform.localPosition.z);

		}
	}

	void phoneRinging(){
		phone1.SetActive(true);
		isRinging = true;
		callDisp.SetActive(true);
		phone.GetComponent<CanvasGroup>().blocksRaycasts = true;
		arrowHand.SetActive(true);
		iTween.Stop(arrowHand);
		iTween.MoveTo(arrowHand,iTween.Hash("position",girlChar.transform.position,"easetype",iTween.EaseType.easeInOutSine,"loopType",iTween.LoopType.pingPong,"time",0.8f));

	}
	public void beginDrag(GameObject obj){
		phone1.SetActive(false);
		iTween.Stop(arrowHand);
		arrowHand.SetActive(false);
		isRinging = false;
		// The old sibling index is stored so a failed drop can restore draw order; moving the
		// object to last sibling draws it above the others while dragged.
		sibInd = obj.transform.GetSiblingIndex();
		obj.transform.SetAsLastSibling();
		curObj = obj;
		Pos = curObj.transform.position;
	}
	public void onDragObj(){
		// The z of 100 is the distance from the camera used to turn the mouse position into a
		// world point.
		curObj.transform.position = myCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100f));
	}
	public void DropObj(){

		// A drop counts only within 2 world units of the girl; otherwise the object snaps back to
		// where the drag began.
		if(Vector3.Distance(curObj.transform.position, girlChar.transform.position) < 2f){
			
			curObj.transform.position = Pos;
			curObj.SetActive(false);
			girlChar.GetComponent<Image>().sprite = girlSp[1];
			secondBaby.SetActive(true);
			// StartTalk runs at once and then every 2 seconds until CancelInvoke stops it.
			InvokeRepeating("StartTalk",0f,2f);
		}
		else
		{
			curObj.transform.position = Pos;
			curObj.transform.SetSiblingIndex(sibInd);
		}
	}

	void StartTalk(){
		print(count);
		mouth2.SetActive(true);
		// Every tick hides both bubbles and resets the mouths first, so only the current line's
		// bubble is visible.
		mouthAnim.gameObject.SetActive(false);

		conv1Disp.SetActive(false);
		conv2Disp.SetActive(false);


		// baby1 flips on each tick. With 8 lines, indices 0, 2, 4 and 6 go to conv1 with the mouth
		// animation and 1, 3, 5 and 7 go to conv2. The ninth tick arrives here with count 8 and
		// ends the call.
		if(!baby1){
			baby1 = true;
			if(count < babyConv.Length){
			conv1Disp.SetActive(true);
			conv1Text.text = babyConv[count];
			count++;
				mouthAnim.gameObject.SetActive(true);
				mouthAnim.Play("Open");
				mouth2.SetActive(false);
			}
			else{
				secondBaby.SetActive(false);
				girlChar.GetComponent<Image>().sprite = girlSp[0];
				// CancelInvoke with no arguments cancels every pending Invoke on this component,
				// including the repeating StartTalk.
				CancelInvoke();
				callDisp.SetActive(false);
				
				phone.SetActive(true);
				Invoke("CallMom",1f);
				// count restarts so CallMom reads momConv from index 0. baby1 is left true, so the
				// first StartTalk2 tick uses the conv3 bubble.
				count = 0;
			}
		}
		else
		{
			baby1 = false;
			if(count < babyConv.Length){
				conv2Disp.SetActive(true);
				conv2Text.text = babyConv[count];
				count++;

			}
			else{
				CancelInvoke();
			}
		}
	}

	void CallMom(){
		conv1Disp.SetActive(true);
		conv1Text.text = momConv[count];
		count++;
		Invoke("momEnter",1f);
		InvokeRepeating("StartTalk2",2f,2f);

	}
	void momEnter(){
		momChar.SetActive(true);
	}

	void StartTalk2(){
		conv1Disp.SetActive(false);
		conv3Disp.SetActive(false);

		// The first tick takes this branch's else side, so odd indices go to conv3 and even ones
		// to conv1. With 11 lines, index 10 appears in conv1 and the next tick reaches the closing
		// branch below.
		if(!baby1){
			baby1 = true;
			if(count < momConv.Length){
				conv1Disp.SetActive(true);
				conv1Text.text = momConv[count];
				count++;
			}
			else{
				CancelInvoke();

			}
		}
		else
		{
			baby1 = false;
			if(count < momConv.Length){
				conv3Disp.SetActive(true);
				conv3Text.text = momConv[count];
				count++;
			}
			else{
				CancelInvoke();
				momChar.GetComponent<Animator>().Play("momOut");
				nextBtn.SetActive(true);
			}
		}
	}




}
