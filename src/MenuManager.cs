/*
 * Sets up the main menu. It counts finished levels in tempVar.Levels to show completion markers.
 * In Level mode it either opens the level panel or, once 5 are complete, clears those five flags
 * and loads the Birthday scene. The level play button stays locked until the PlayerPrefs key
 * "lock" is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	public GameObject lock1;
	public GameObject panel1, panel2,levelPlyBtn;
	public GameObject[] Completed;
	public string DressLock,CakeLock1,CakeLock2,SetLock;
	public int lvl;
	// Use this for initialization
	void Start () {
		lvl = 0;
		print(tempVar.GameMode);
		for(int i = 0; i < Completed.Length; i++){
			// Completed must not be longer than tempVar.Levels, since both are read with the same
			// index.
			if(tempVar.Levels[i] == 1){
				lvl ++;
				Completed[i].SetActive(true);
			}
		}

		if(tempVar.GameMode == "Level"){
			// lvl counts only the indices covered by Completed, so reaching 5 needs at least five
			// markers.
			if(lvl == 5){
				for(int x =0; x < 5; x++){
					tempVar.Levels[x] = 0;
				}				
				SceneManager.LoadScene("Birthday");
			}
			else
			{
				panel1.SetActive(false);
				panel2.SetActive(true);
			}
		}

		if(PlayerPrefs.GetInt("lock",0) == 0){
			lock1.SetActive(true);
			levelPlyBtn.GetComponent<CanvasGroup>().interactable = false;
			levelPlyBtn.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		else
		{
			lock1.SetActive(false);
			levelPlyBtn.GetComponent<CanvasGroup>().interactable = true;
			levelPlyBtn.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
	}

	public void ShowPanel(string str){
		panel1.SetActive(false);
		if(str == "Panel1"){
			// Story mode goes straight to the Info1 scene, while Level mode stays here and shows
			// the level panel.
			tempVar.GameMode = "Story";
			SceneManager.LoadScene("Info1");
		}
		else if(str == "Panel2"){
			panel2.SetActive(true);
			tempVar.GameMode = "Level";
		}

	}
	
}
