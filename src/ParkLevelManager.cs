/*
 * Drives six park mini-games. tempVar.playLevelPark picks the panel: 0 cup, 1 merry, 2 seesaw, 3
 * horse, 4 swing, 5 slide. The player drags girls onto the ride's HitArea, and EndDragObj seats
 * them according to the level. Slider callbacks, or Update, then fill progress bars until endLevel
 * marks the level in tempVar.Levels and shows the next button for the current mode. slideCount,
 * sclVal, SwingSpeed, cupGirlSit and the isUp/isDown pair are shared between levels, since only
 * one level runs per scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParkLevelManager : MonoBehaviour {

	public SettingsManager settingsMngr;
	public GameObject[] levelPanels, nextBtn, SliderGirls, HitArea;
	public GameObject[] SeeSawGirls, arrSeeSaw;
	public GameObject[] horseGirls, horseBar;
	public GameObject[] swingSlide, swingGirls, swingLoader, swingBar;
	public GameObject[] cupGirls, merryGirls;
	public GameObject[] startPos, endPos;
	public Animator[] Swing, Rope1, Rope2;
	public GameObject SeeSaw, bar1, bar2;
	public GameObject sliderSeeSaw, loaderSeeSaw,barSeeSaw;
	public GameObject horse, spring,horseSlider;
	public GameObject cupGirl, cupSlider, cupLoader, cupBar,merryGirl, merryLoader, merryBar, merrySlider;
	public GameObject arrowHand;
	public Sprite[] cupGirlSp, merryGirlSp;
	int curParkLevel, charNo;

	/// <summary>
	/// Holds progress for each girl, used as a bar's x scale. Indices 0 and 1 serve the slide and
	/// horse levels, and index 2 the seesaw.
	/// </summary>
	float[] slideCount = new float[10];
	/// <summary>
	/// Holds the drop radius for each level index; for example, a girl dropped within 6 units of
	/// HitArea[2] seats on the seesaw.
	/// </summary>
	float[] hitDist = new float[] {4f,4f,6f,2.5f,3f,3f};
	/// <summary>
	/// isUp and isDown form a latch. Reaching one end of a slider arms it and reaching the other
	/// end counts one stroke, so moving back and forth at a single end adds nothing.
	/// </summary>
	bool isUp = true;
	bool isDown = true;
	/// <summary>
	/// Holds fill from 0 to about 1 for the two swing bars, or for the single rotation bar in index
	/// 0.
	/// </summary>
	float[] sclVal;
	float[] SwingSpeed;
	bool[] isSwinging = new bool[2];
	/// <summary>
	/// Records which girl, by the name "1" or any other, is already seated in the cup or merry
	/// ride; the second arrival starts the rotation.
	/// </summary>
	int[] cupGirlSit;
	GameObject curObj;
	bool isSliding;
	bool isRotateCup;
	bool isEnd;
	Vector3 Pos;
	Camera myCam;


	// Use this for initialization
	void Start () {
		SwingSpeed = new float[2];
		sclVal = new float[2];
		cupGirlSit = new int[2];
		myCam = GameObject.Find("Main Camera").GetComponent<Camera>();
		for(int i=0; i < levelPanels.Length; i++){
			levelPanels[i].SetActive(false);
		}
		// The stored level index must be valid for levelPanels, startPos and endPos.
		curParkLevel = tempVar.playLevelPark;
		
		levelPanels[curParkLevel].SetActive(true);
		arrowHand.SetActive(true);
		iTween.Stop(arrowHand);
		arrowHand.transform.position = startPos[curParkLevel].transform.position;
		// The hint pointer moves back and forth between the level's start and end markers, taking
		// 0.8 seconds each way.
		iTween.MoveTo(arrowHand,iTween.Hash("position",endPos[curParkLevel].transform.position,"easetype",iTween.EaseType.easeInOutSine,"loopType",iTween.LoopType.pingPong,"time",0.8f));
	}

	void Update(){
		if(curParkLevel == 4){
		if(isSwinging[0]){
				if(sclVal[0] <= 1){
					// Each frame the fill grows by speed * deltaTime * 0.02. At the starting speed
					// of 1, the bar fills in about 50 seconds.
					sclVal[0] += (SwingSpeed[0] * Time.deltaTime) * 0.02f;

					swingBar[0].transform.localScale = new Vector3(sclVal[0],1f,1f);
				}
				else
				{
					// Once the bar passes 1, the girl on the swing is swapped for her finished
					// figure and the animators return to "New State". Turning off raycasts keeps
					// the finished figure from being dragged again.
					isSwinging[0] = false;
					swingGirls[0].SetActive(false);
					swingGirls[2].SetActive(true);
					swingSlide[0].SetActive(false);
					Swing[0].Play("New State");
					Rope1[0].Play("New State");
					Rope2[0].Play("New State");
					swingLoader[0].SetActive(false);
					swingGirls[2].GetComponent<CanvasGroup>().blocksRaycasts = false;

				}
			}

			if(isSwinging[1]){
				if(sclVal[1] <= 1){
					sclVal[1] += (SwingSpeed[1] * Time.deltaTime) * 0.02f;
					swingBar[1].transform.localScale = new Vector3(sclVal[1],1f,1f);
				}
				else
				{
					isSwinging[1] = false;
					swingGirls[1].SetActive(false);
					swingGirls[3].SetActive(true);
					swingSlide[1].SetActive(false);
					Swing[1].Play("New State");
					Rope1[1].Play("New State");
					Rope2[1].Play("New State");
					swingLoader[1].SetActive(false);
					swingGirls[3].GetComponent<CanvasGroup>().blocksRaycasts = false;

				}
			}
			// isEnd makes sure endLevel runs only once even though both bars stay at or above 1 on
			// later frames.
			if(sclVal[0] >= 1 && sclVal[1] >= 1 && !isEnd){
				isEnd = true;
				endLevel(4);
			}
		}


		if(curParkLevel == 0){
		if(isRotateCup){
				if(sclVal[0] <= 1){
					// Rotation fills at speed * deltaTime * 0.05. At the starting speed of 0.5
					// that takes about 40 seconds; at speed 1 it takes about 20 seconds.
					sclVal[0] += (SwingSpeed[0] * Time.deltaTime) * 0.05f;
					cupBar.transform.localScale = new Vector3(sclVal[0],1f,1f);
				}
				else
				{
					isRotateCup = false;
					cupLoader.SetActive(false);					
					cupGirl.GetComponent<Animator>().Play("New State");
					cupGirls[0].SetActive(true);
					cupGirls[1].SetActive(true);
					cupSlider.SetActive(false);
					endLevel(0);
				}
			}

		}
		if(curParkLevel == 1){
		if(isRotateCup){
				if(sclVal[0] <= 1){
					sclVal[0] += (SwingSpeed[0] * Time.deltaTime) * 0.05f;
					merryBar.transform.localScale = new Vector3(sclVal[0],1f,1f);
				}
				else
				{
					isRotateCup = false;
					merryLoader.SetActive(false);					
					merryGirl.GetComponent<Animator>().Play("New State");
					merryGirls[0].SetActive(true);
					merryGirls[1].SetActive(true);
					merrySlider.SetActive(false);
					endLevel(1);
				}
			}
		}
	}

	public void swingSlider(Slider slide){
		// The slider value sets the speed of the swing and rope animations and also the fill rate
		// Update uses, so a faster swing finishes sooner.
		Swing[0].speed = slide.value;
		Rope1[0].speed = slide.value;
		Rope2[0].speed = slide.value ;
		Swing[0].Play("Swing2Anim");
		Rope1[0].Play("rope1Anim");
		Rope2[0].Play("rope2Anim");
		SwingSpeed[0] = slide.value;
	}

	public void swingSlider2(Slider slide){
		Swing[1].speed = slide.value;
		Rope1[1].speed = slide.value;
		Rope2[1].speed = slide.value;
		Swing[1].Play("Swing2Anim");
		Rope1[1].Play("rope1Anim");
		Rope2[1].Play("rope2Anim");
		SwingSpeed[1] = slide.value;
	}
	public void cupSliderSpeed(Slider slide){
		cupGirl.GetComponent<Animator>().speed = slide.value ;
		// The same value drives both the animation speed and the bar's fill rate, keeping the two
		// in step.
		SwingSpeed[0] = slide.value;
	}
	public void merrySliderSpeed(Slider slide){
		merryGirl.GetComponent<Animator>().speed = slide.value;
		SwingSpeed[0] = slide.value;
	}
	public void seeSawSlider(Slider slide){
		// The slider value is used directly as the seesaw's z rotation in degrees.
		SeeSaw.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,slide.value));
		// At -16 the latch is armed. The arrows advance as play goes on: the first time 16 is
		// reached, arrow 0 is swapped for arrow 1, and arrow 1 is hidden once arrow 0 is gone.
		if(slide.value == -16f){
			if(!arrSeeSaw[0].activeSelf){
				arrSeeSaw[1].SetActive(false);
			}
			if(isDown){
				isUp = false;	
			}
		}
		if(slide.value == 16f){
			if(arrSeeSaw[0].activeSelf){
				arrSeeSaw[1].SetActive(true);
				arrSeeSaw[0].SetActive(false);
			}
			else{
				arrSeeSaw[1].SetActive(false);
			}
			if(!isUp){
				isDown = true;
				isUp = true;
				loaderSeeSaw.SetActive(true);
				// Each completed -16 then 16 stroke adds 0.1, so about ten strokes fill the bar
				// and end level 2.
				slideCount[2] += 0.1f;
				barSeeSaw.transform.localScale = new Vector3(slideCount[2],1f,1f);
				if(slideCount[2] >= 1){
					SeeSaw.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,0f));
					loaderSeeSaw.SetActive(false);
					sliderSeeSaw.SetActive(false);
					endLevel(2);
				}
			}
		}
	}
	public void horseSliding(Slider slide){
		horse.transform.localPosition = new Vector3(horse.transform.localPosition.x, slide.value, 0);
		// The spring stretches with the horse's height, mapped by SetRange into the range 0.8 to
		// 1.3.
		spring.transform.localScale = new Vector3(1f,SetRange(slide.value, slide.minValue, slide.maxValue),1f);
		// Reaching 19 arms the latch; reaching -40 afterwards counts one bounce and adds 0.1 for
		// the girl selected by charNo.
		if(slide.value == 19f){
			print("-40f");
			if(isDown){
				isUp = false;	
			}
		}
		if(slide.value == -40f){
			print("19f");
			if(!isUp){
				isDown = true;
				isUp = true;
				print("Hi");
				slideCount[charNo] += 0.1f;
				horseBar[charNo].transform.localScale = new Vector3(slideCount[charNo],1f,1f);
	
				if(charNo == 0){
					if(slideCount[0] >= 1){
						horseGirls[0].SetActive(false);
						horseGirls[2].SetActive(true);
						horseGirls[2].GetComponent<CanvasGroup>().blocksRaycasts = false;
						horseSlider.SetActive(false);
						// When a girl finishes, the other girl's figure becomes draggable again
						// only if she has not ridden yet, meaning her count is still 0 or less.
						if(slideCount[1] <= 0){
							horseGirls[3].GetComponent<CanvasGroup>().blocksRaycasts = true;
							}
					}
				}
				else
				{
					if(slideCount[1] >= 1){
						horseGirls[1].SetActive(false);
						horseGirls[3].SetActive(true);
						horseGirls[3].GetComponent<CanvasGroup>().blocksRaycasts = false;
						horseSlider.SetActive(false);
						if(slideCount[0] <= 0){
						horseGirls[2].GetComponent<CanvasGroup>().blocksRaycasts = true;
						}
					}
				}
				if(slideCount[0] >= 1 && slideCount[1] >= 1){
					endLevel(3);
				}
			}
		}
	}
	public void beginDrag(GameObject obj){
		iTween.Stop(arrowHand);
		arrowHand.SetActive(false);
		// While a slide animation is playing, only the hint pointer reacts; the dragged object and
		// its start position stay as they were.
		if(!isSliding){
			curObj = obj;
			Pos = curObj.transform.position;
		}
	}
	public void onDragObj(){
		if(!isSliding){
			curObj.transform.position = myCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100f));
		}
	}
	/// <summary>
	/// Lvl indexes both HitArea and hitDist. A drop outside the radius just returns the object to
	/// the position where the drag began.
	/// </summary>
	public void EndDragObj(int Lvl){
		if(!isSliding){
			if(Vector3.Distance(curObj.transform.position, HitArea[Lvl].transform.position) < hitDist[Lvl])
			{
				if(Lvl == 5){
					curObj.SetActive(false);
					curObj.transform.position = Pos;
					if(curObj.name == "1"){
						// Each slide run adds 0.2, so five runs fill a girl's bar. The object
						// named "1" maps to girl 0 and any other name to girl 1.
						slideCount[0] += 0.2f;
						isSliding = true;
						SliderGirls[0].SetActive(true);
						SliderGirls[0].GetComponent<Animator>().Play("Girl1SliderAnim",0,0f);
						// EnableCurObjects runs after 1.75 seconds to update the bars and let the
						// next drag happen.
						Invoke("EnableCurObjects",1.75f);
					}
					else
					{
						slideCount[1] += 0.2f;
						isSliding = true;
						SliderGirls[1].SetActive(true);
						SliderGirls[1].GetComponent<Animator>().Play("Girl1SliderAnim",0,0f);
						Invoke("EnableCurObjects",1.75f);
					}
				}
				if(Lvl == 2){
					curObj.SetActive(false);
					curObj.transform.position = Pos;
					if(curObj.name =="1"){
						SeeSawGirls[0].SetActive(true);
						// A single seated girl tilts the seesaw to her side; once both are seated
						// it levels out and the slider appears.
						SeeSaw.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,16f));
					}
					else if(curObj.name== "2"){
						SeeSawGirls[1].SetActive(true);
						SeeSaw.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-16f));
					}

					if(SeeSawGirls[0].activeSelf && SeeSawGirls[1].activeSelf){
						SeeSaw.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,0f));
						sliderSeeSaw.SetActive(true);
					}
				}

				if(Lvl == 3){
					curObj.SetActive(false);
					curObj.transform.position = Pos;
					if(curObj.name =="1"){
						horseGirls[0].SetActive(true);
						// The other girl's figure stops taking raycasts while this one rides.
						// charNo tells horseSliding which bar to fill.
						horseGirls[3].GetComponent<CanvasGroup>().blocksRaycasts = false;
						horseSlider.SetActive(true);
						charNo = 0;
					}
					else
					{
						horseGirls[1].SetActive(true);
						horseGirls[2].GetComponent<CanvasGroup>().blocksRaycasts = false;
						horseSlider.SetActive(true);
						charNo = 1;
					}
				}
				if(Lvl == 4){
					curObj.SetActive(false);
					curObj.transform.position = Pos;

					if(curObj.name == "1"){
					swingGirls[0].SetActive(true);
					swingSlide[0].SetActive(true);
					Swing[0].Play("Swing2Anim");
					Rope1[0].Play("rope1Anim");
					Rope2[0].Play("rope2Anim");
						swingLoader[0].SetActive(true);
						isSwinging[0] = true;
						// The swing starts at speed 1 at once, and Update fills its bar from then
						// on.
						SwingSpeed[0] = 1f;
						
					}
					else
					{
						swingGirls[1].SetActive(true);
						swingSlide[1].SetActive(true);
						Swing[1].Play("Swing2Anim");
						Rope1[1].Play("rope1Anim");
						Rope2[1].Play("rope2Anim");
						swingLoader[1].SetActive(true);
						isSwinging[1] = true;
						SwingSpeed[1] = 1f;
					}
				}

				if(Lvl == 0){
					curObj.SetActive(false);
					curObj.transform.position = Pos;
					if(curObj.name == "1"){
						// The first girl to arrive only changes the ride sprite and is recorded.
						// When the other girl is already seated, the full animation starts at
						// speed 0.5 and rotation progress begins.
						if(cupGirlSit[1] != 1){
							print(cupGirlSit[0] + " / " + cupGirlSit[1]);
							cupGirl.GetComponent<Image>().sprite = cupGirlSp[0];
							cupGirlSit[0] = 1;
						}
						else
						{
							Animator anim = cupGirl.GetComponent<Animator>();
							anim.enabled = true;
							anim.speed = 0.5f;
							anim.Play("cupAniFull");
							
							cupSlider.SetActive(true);
							isRotateCup = true;
							SwingSpeed[0] = 0.5f;
							cupLoader.SetActive(true);
						}
					}
					else
					{
						if(cupGirlSit[0] != 1){
							cupGirl.GetComponent<Image>().sprite = cupGirlSp[1];
							cupGirlSit[1] = 1;
							}
						else
						{
							Animator anim = cupGirl.GetComponent<Animator>();
							anim.enabled = true;
							anim.speed = 0.5f;
							anim.Play("cupAniFull");
							cupSlider.SetActive(true);
							isRotateCup = true;
							SwingSpeed[0] = 0.5f;
							cupLoader.SetActive(true);

						}
					}
				}

				if(Lvl == 1){
					curObj.SetActive(false);
					curObj.transform.position = Pos;
					// Works the same way as the cup level with the merry objects, and shares the
					// cupGirlSit record with it.
					if(curObj.name == "1"){
						if(cupGirlSit[1] != 1){
							print(cupGirlSit[0] + " / " + cupGirlSit[1]);
							merryGirl.GetComponent<Image>().sprite = merryGirlSp[0];
							cupGirlSit[0] = 1;
						}
						else
						{
							Animator anim = merryGirl.GetComponent<Animator>();
							anim.enabled = true;
							anim.speed = 0.5f;
							anim.Play("merryAniFull");
							
							merrySlider.SetActive(true);
							isRotateCup = true;
							SwingSpeed[0] = 0.5f;
							merryLoader.SetActive(true);
						}
					}
					else
					{
						if(cupGirlSit[0] != 1){
							merryGirl.GetComponent<Image>().sprite = merryGirlSp[1];
							cupGirlSit[1] = 1;
							}
						else
						{
							Animator anim = merryGirl.GetComponent<Animator>();
							anim.enabled = true;
							anim.speed = 0.5f;
							anim.Play("merryAniFull");
							merrySlider.SetActive(true);
							isRotateCup = true;
							SwingSpeed[0] = 0.5f;
							merryLoader.SetActive(true);

						}
					}
				}
			}
			else
			{
				curObj.transform.position = Pos;
			}
		}
		


	}

	void EnableCurObjects(){
		bar1.transform.localScale = new Vector3(slideCount[0],1f,1f);
		bar2.transform.localScale = new Vector3(slideCount[1],1f,1f);
		// Finished girls stop taking raycasts so they can't be dragged again. endLevel needs both
		// counts to equal exactly 1.
		if(slideCount[0] >=1){
			SliderGirls[2].GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		if(slideCount[1] >= 1){
			SliderGirls[3].GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		if(slideCount[0] == 1 && slideCount[1] == 1){
			endLevel(5);
		}
		curObj.SetActive(true);
		isSliding = false;
		SliderGirls[0].SetActive(false);
		SliderGirls[1].SetActive(false);
	}

	/// <summary>
	/// Marks the level as done and shows nextBtn[0] in Story mode or nextBtn[1] otherwise. It also
	/// increments the shared play counter that the park menu reads.
	/// </summary>
	void endLevel(int lvl){
		tempVar.Levels[lvl] = 1;
		if(tempVar.GameMode == "Story"){
			nextBtn[0].SetActive(true);
		}
		else
		{
			nextBtn[1].SetActive(true);
		}
		CommonManager.playCount++;
	}
	public void switchScene(){
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// Maps Val linearly from the range orgS to orgE onto 0.8 to 1.3. For example, with a range of
	/// -40 to 19, the value -40 gives 0.8 and 19 gives 0.8 + 59 * 0.5 / 59 = 1.3.
	/// </summary>
	public float SetRange(float Val, float orgS, float orgE){
		float modS = 0.8f;
		float modE = 1.3f;
		float val = (Val - orgS) * (modE - modS) / (orgE - orgS);
		return modS + val;
	}


}
