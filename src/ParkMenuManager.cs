/*
 * Builds the park menu. popup1 shows once per run of the game. Once two or more mini-games have
 * been completed, popup shows and playCount resets. The next button appears when all six
 * tempVar.Levels flags are set. Two extra rewards are unlocked by video ads: UnlockReward
 * remembers the button, VideoAdComplete unlocks it and saves a "Park" key that RewardCheck
 * restores on each Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParkMenuManager : MonoBehaviour {

	public SettingsManager settingsMngr;
	public GameObject popup, popup1;
	public GameObject[] nextBtn;
	public ParticleSystem[] particles;
	bool isVideoAdAvailable = false;	
	public GameObject videoAdObj, curRewardBtn;
	public GameObject[] popups, rewardBtns, rewardObjs;
	VideoAdsManager videoAdsMngr;
	int rewID;
	// Use this for initialization
	void Start () {
		if(!CommonManager.isFirst){
			popup1.SetActive(true);
			CommonManager.isFirst = true;
		}
		print("ccccc " + CommonManager.playCount);
		// playCount rises in endLevel, so this popup appears after every second completed
		// mini-game.
		if(CommonManager.playCount >= 2)
		{
			CommonManager.playCount = 0;
			popup.SetActive(true);

		}
		int val = 0;
		// Only indices 0 to 5 are checked, matching the six park levels.
		for(int i = 0; i < 6; i++){
			print("ssss");
			if(tempVar.Levels[i] == 1){
				val++;
			}
		}
		if(val == 6){
			if(tempVar.GameMode == "Story"){
				nextBtn[0].SetActive(true);
			}
			else
			{
				nextBtn[1].SetActive(true);
			}
		}
		RewardCheck();
	}

	public void selectPlayLevel(int n){
		print("nnnnn");
		// The chosen index is read by ParkLevelManager.Start after the ParkLevels scene loads.
		tempVar.playLevelPark = n;
		SceneManager.LoadScene("ParkLevels");
	}

	public void VideoAdAvailable()
	{
		isVideoAdAvailable = true;
		print("Video Available");
	}


	public void InitiateVideoAds()
	{
		if(videoAdObj != null){
		videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
		// Deactivating and then reactivating the object makes Unity run its OnDisable and OnEnable
		// again.
		videoAdObj.SetActive(false);
		videoAdObj.SetActive(true);
		}
	}


	public void UnlockReward(GameObject obj){
		curRewardBtn = obj;
		// popups[0] is shown once VideoAdAvailable has been called; until then popups[1] is shown.
		if(isVideoAdAvailable){
			popups[0].SetActive(true);
		}
		else
		{
			popups[1].SetActive(true);
		}
	}

	public void VideoAdComplete(){

		RewardUnlock(curRewardBtn);

	}

	void RewardUnlock(GameObject rewdBtn)
	{
		// The reward button's name must be a number that indexes rewardObjs; int.Parse throws a
		// FormatException otherwise.
		rewID = int.Parse(rewdBtn.name);
		PlayerPrefs.SetInt("Park" + rewID,1);
		particles[0].transform.position = rewardObjs[rewID].transform.position;
		// Turning the particle object off and on at the reward's position restarts the effect
		// there.
		particles[0].gameObject.SetActive(false);
		particles[0].gameObject.SetActive(true);
		particles[0].Play();
		rewdBtn.SetActive(false);
		rewardObjs[rewID].GetComponent<CanvasGroup>().interactable = true;
		rewardObjs[rewID].GetComponent<CanvasGroup>().blocksRaycasts = true;
		settingsMngr.RevealSnd();

	}

	void RewardCheck(){
		// Only rewards 0 and 1 exist, so rewardBtns and rewardObjs need at least two entries.
		for(int i = 0; i < 2; i++){
			if(PlayerPrefs.GetInt("Park"+i,0) == 1){
				rewardBtns[i].SetActive(false);
				CommonManager.CGControl(rewardObjs[i],true);
			}
			else
			{
				rewardBtns[i].SetActive(true);
				CommonManager.CGControl(rewardObjs[i],false);
			}	
		}
	}
}
