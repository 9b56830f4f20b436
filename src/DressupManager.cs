/*
 * Runs a dress-up screen where the player drags prop images from a side panel onto a model. Start
 * builds the list of prop slots from one of two panel layouts. ShowPanel3Props then fills those
 * slots for the chosen part and group, covers reward items that are still locked with reward
 * buttons, and marks listed IDs as not draggable. BeginDrag, OnDrag and EndDrag move one slot, and
 * a drop within hitValue of the current part's model image swaps in the matching sprite and
 * records it. Once every part has received a drop the done button appears, and LevelFinished shows
 * the next button. Reward unlocks persist through PlayerPrefs, and some references are shared
 * through CommonManager's static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressupManager : MonoBehaviour
{

    public SettingsManager settingsMngr;

    public Camera myCamera;

    public GameObject model, panel2, panel2S, panel3, panel3S, p2BtnUp, p2BtnDown, p3BtnUp, p3BtnUpS, p3BtnDown, p3BtnDownS;
    public GameObject panel2G1, panel2G2, Panel3PropsParent, doneBtn, rewardBtnsParent, videoAdObj;

    public RectTransform panel2Content, panel3Content;
    /// <summary>
    /// Stride of one part's block in panel3PropsSpr: a part's props start at curPartID *
    /// panel3PropsCount.
    /// </summary>
    public int panel3PropsCount;
    public float propsGap;
    /// <summary>
    /// Largest distance between a dropped prop and the current model part that still counts as a
    /// hit in EndDrag.
    /// </summary>
    public float hitValue;

    public string levelMode;

    public bool isRewardAvailable;
    public bool isScrollAvailable;

    public GameObject[] modelParts, popups, nextBtn;
    /// <summary>
    /// One string per part, with one digit per group giving that group's item count, e.g. "43"
    /// means a group of 4 followed by a group of 3. Only single-digit counts can be expressed.
    /// </summary>
    public string[] p3Groups;

    public ParticleSystem[] particles;
    public float[] propsGaps;

    /// <summary>
    /// rewardChecks runs parallel to rewardIds, where 1 means unlocked and 0 means locked, and it
    /// is rebuilt from PlayerPrefs in RewardSetup.
    /// </summary>
    public int[] rewardIds, rewardChecks;
    public int[] nonDragableIds;

    public Sprite[] modelPropsSpr;
    public Sprite[] panel3PropsSpr;

    /// <summary>
    /// curP3GID is the group index within the current part's p3Groups string, and curPartID indexes
    /// modelParts, propsGaps and p3Groups.
    /// </summary>
    private int noOfPartCompleted, P3PropsCount, p3ContentPropsCount, curP3GID, curPartID;

    private int curItemCount, rewardBtnCount;

    private Vector3 startPos;

    private bool isVideoAdAvailable, scrollable;

    private GameObject curObj, curRewardBtn;
    private GameObject[] rewardBtns;

    /// <summary>
    /// One flag per model part, set when a prop is dropped on that part. Flags are never cleared,
    /// so dropping on the same part again does not add to the count.
    /// </summary>
    private bool[] isPartsCompleted;
    private Image[] panel3PropsImg;
    private VideoAdsManager videoAdsMngr;
    private ObjManager objMngr;
    private ObjManager curObjMngr;

    void Start()
    {

        // The child counts must be read before LevelInitiate, which sizes the slot array from
        // them.
        isPartsCompleted = new bool[modelParts.Length];
        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;

        panel3.SetActive(false);
        panel3S.SetActive(false);

        LevelInitiate();

        VideoAdAvailable();
        if (isRewardAvailable)
        {
            // Both reward steps run only when rewards are enabled, so rewardChecks keeps its
            // serialized value otherwise.
            InitiateVideoAds();
            RewardSetup();
        }
    }

    public void InitiateVideoAds()
    {
        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            // Deactivating and then reactivating the object makes Unity run its OnDisable and
            // OnEnable again.
            videoAdObj.SetActive(false);
            videoAdObj.SetActive(true);
        }
    }

    public void VideoAdAvailable()
    {
        isVideoAdAvailable = true;
        print("Video Available");
    }

    private void RewardSetup()
    {
        if (isRewardAvailable)
        {
            rewardChecks = new int[rewardIds.Length];
            for (int n = 0; n < rewardChecks.Length; n++)
            {
                // The key is levelMode followed by the reward's index, e.g. "Dress2" for index 2,
                // and a missing key reads as 0 (locked).
                rewardChecks[n] = PlayerPrefs.GetInt(levelMode + (n), 0);
            }
        }
    }

    public void UnlockReward(GameObject obj)
    {
        // VideoAdComplete unlocks whatever curRewardBtn holds, so this field has to be set before
        // it is called.
        curRewardBtn = obj;
        VideoAdComplete();
    }

    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        if (videoAdsMngr != null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
    }

    public void VideoAdComplete()
    {
        RewardUnlock(curRewardBtn);
    }

    private void RewardUnlock(GameObject rewdBtn)
    {
        // rewdBtn is a reward button whose myPart was pointed at the covered prop slot by
        // RewardCheck, and whose myID is that prop's ID.
        objMngr = rewdBtn.GetComponent<ObjManager>();
        for (int n = 0; n < rewardIds.Length; n++)
        {
            if (objMngr.myID == rewardIds[n])
            {
                rewardChecks[n] = 1;
                PlayerPrefs.SetInt(levelMode + (n), 1);
                break;
            }
        }
        // The reveal particle is moved to the slot and restarted; toggling the object off and on
        // makes it replay even if it was already running.
        particles[1].transform.position = objMngr.myPart.transform.position;
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
        // The button goes back, hidden, under rewardBtnsParent so the next RewardCheck can reuse
        // it. The slot's input is turned back on and both directions of the link are cleared.
        objMngr.Iam.name = "Reward-1";
        objMngr.Iam.SetActive(false);
        objMngr.Iam.transform.SetParent(rewardBtnsParent.transform);
        objMngr.myPart.GetComponent<CanvasGroup>().interactable = true;
        objMngr.myPart.GetComponent<CanvasGroup>().blocksRaycasts = true;
        objMngr.myPart.GetComponent<ObjManager>().myPart = null;
        objMngr.myPart = null;
        objMngr.myID = -1;
        settingsMngr.RevealSnd();
    }

    public void ShowPanel3Props(int partID)
    {
        // partID >= 0 opens a part at its first group, -1 moves to the next group and -2 to the
        // previous one. Any other negative value keeps the current group.
        if (partID >= 0)
        {
            curP3GID = 0;
            curPartID = partID;
        }
        else if (partID == -1)
        {
            curP3GID += 1;
        }
        else if (partID == -2)
        {
            curP3GID -= 1;
        }

        // Each slot is reset first: reward buttons are hidden and returned, and input and dragging
        // are turned back on. Only slots that get a sprite below become visible again.
        for (int n = 0; n < panel3PropsImg.Length; n++)
        {
            objMngr = panel3PropsImg[n].gameObject.GetComponent<ObjManager>();
            if (n < rewardBtns.Length)
            {
                rewardBtns[n].SetActive(false);
                rewardBtns[n].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[n].GetComponent<ObjManager>().myPart = null;
            }
            objMngr.isDragable = true;
            objMngr.myCanvasGroup.interactable = true;
            objMngr.myCanvasGroup.blocksRaycasts = true;
            objMngr.Iam.SetActive(false);
        }

        SetPanel3PropsSprites(partID);

        // RewardCheck and DragCheck match on the myID values that SetPanel3PropsSprites has just
        // assigned, so they must run after it.
        RewardCheck();

        DragCheck();

        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
        }
        else
        {
            // Arrow buttons for the grouped layout. With p3Groups "43", group 0 shows only the
            // down arrow, and group 1 (the last) shows only the up arrow. A part with one group
            // shows neither.
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(p3Groups[curPartID].Length > 1);
                p3BtnUp.SetActive(false);
            }
            else if (curP3GID == p3Groups[curPartID].Length - 1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }
            panel3.SetActive(true);
            panel3.GetComponent<Animator>().Play("Pane3Anim");
        }
        settingsMngr.BtnClickSnd();
    }

    private void SetPanel3PropsSprites(int partID)
    {

        int index = 0, x;
        if (isScrollAvailable)
        {
            // The scroll layout shows every slot starting at the part's block. The grouped layout
            // shows only the current group, starting after the items of the earlier groups.
            curItemCount = panel3PropsImg.Length;
            index = curPartID * panel3PropsCount;
        }
        else
        {
            // Example: p3Groups[curPartID] = "43", curP3GID = 1, panel3PropsCount = 7, curPartID =
            // 2. This gives curItemCount = 3, x = 4 and index = 14 + 4 = 18, so slots show sprites
            // 18 to 20.
            curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
            x = 0;
            for (int n = 0; n < curP3GID; n++)
            {
                x += int.Parse(p3Groups[curPartID][n].ToString());
            }
            index = (curPartID * panel3PropsCount) + x;
        }

        GameObject[] Btns = new GameObject[curItemCount];
        for (int n = 0; n < Btns.Length; n++)
        {
            Btns[n] = panel3PropsImg[n].gameObject;
        }

        float panel3PropsY = -propsGaps[curPartID];

        for (int n = 0; n < curItemCount; n++)
        {
            // A null sprite leaves the slot hidden, with the ID and name it had before.
            if (panel3PropsSpr[index + n] != null)
            {
                objMngr = panel3PropsImg[n].gameObject.GetComponent<ObjManager>();
                if (levelMode == "Dress")
                {
                    CommonManager.SetSpriteG(
                        objMngr.Iam,
                        panel3PropsSpr[index + n],
                        panel3,
                        Panel3PropsParent,
                        Btns
                        );
                }
                objMngr.myID = index + n;
                // The slot's name carries its sprite index, and EndDrag parses it back to choose
                // the model sprite.
                objMngr.Iam.name = (index + n).ToString();
                panel3PropsY += objMngr.myRectT.sizeDelta.y + propsGaps[curPartID];
                objMngr.Iam.SetActive(true);
            }
        }
        CommonManager.checkHeight();
    }

    private void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int n = 0; n < curItemCount; n++)
            {
                // Each visible slot whose ID is a reward that is still locked takes the next
                // unused reward button, in slot order. There must be at least as many buttons as
                // locked rewards visible at once.
                objMngr = panel3PropsImg[n].gameObject.GetComponent<ObjManager>();
                for (int m = 0; m < rewardIds.Length; m++)
                {
                    if (objMngr.myID == rewardIds[m])
                    {
                        if (rewardChecks[m] == 0)
                        {
                            GameObject rwdBtn = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable)
                            {
                                rwdBtn.transform.SetParent(panel3Content.transform);
                            }
                            else
                            {
                                rwdBtn.transform.SetParent(Panel3PropsParent.transform);
                            }
                            rwdBtn.name = "Reward" + objMngr.myID;
                            rwdBtn.GetComponent<ObjManager>().myID = objMngr.myID;
                            rwdBtn.GetComponent<ObjManager>().myPart = objMngr.Iam;
                            rwdBtn.SetActive(true);
                            rwdBtn.transform.SetAsLastSibling();
                            // The button is placed over the slot and then offset 30 right and 30
                            // down in anchored units.
                            rwdBtn.transform.position = objMngr.Iam.transform.position;
                            rwdBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                                rwdBtn.GetComponent<RectTransform>().anchoredPosition.x + 30,
                                rwdBtn.GetComponent<RectTransform>().anchoredPosition.y - 30
                                );
                            // The covered slot stops taking input until RewardUnlock turns it back
                            // on.
                            objMngr.myCanvasGroup.interactable = false;
                            objMngr.myCanvasGroup.blocksRaycasts = false;
                            objMngr.myPart = rewardBtns[rewardBtnCount];
                            rewardBtnCount++;
                        }
                        break;
                    }
                }
            }
        }
    }

    private void DragCheck()
    {
        // The break only stops the search for the current ID, so each ID in nonDragableIds
        // disables at most one visible slot.
        for (int n = 0; n < nonDragableIds.Length; n++)
        {
            for (int m = 0; m < curItemCount; m++)
            {
                objMngr = panel3PropsImg[m].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[n])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }

    public void ShowPanel2Group(int n)
    {
        if (n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }
        settingsMngr.BtnClickSnd();
    }

    public void ShowPanel2Content(int n)
    {
        // Scroll2 and Scroll3 ignore scrollbar events while scrollable is false, so the arrow
        // states set here are not overwritten by the jump. EnableScroll turns them back on 0.2
        // seconds later.
        scrollable = false;
        if (n == 0)
        {
            // n == 0 jumps the content to the top (y = 0) and any other value jumps it to y = 500.
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 0);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    private void EnableScroll()
    {
        scrollable = true;
    }

    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            // Same jump as ShowPanel2Content, but the panel 3 content's lower position is y = 470.
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            // A ValueCheck result of 0 shows only the down arrow, 2 shows only the up arrow, and 1
            // shows both.
            if (ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false);
                p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(true);
            }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false);
                p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(true);
            }
        }
    }

    private int ValueCheck(float ft)
    {
        // A value below 0.3 returns 2, above 0.7 returns 0, and anything from 0.3 to 0.7, ends
        // included, returns 1. For example, 0.85 gives 0.
        if (ft < 0.3f)
        {
            return 2;
        }
        else if (ft > 0.7f)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public void BeginDrag(GameObject obj)
    {
        // curObj and curObjMngr are shared with OnDrag and EndDrag, so BeginDrag has to run first
        // in each drag.
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            // The start position is saved so EndDrag can put the slot back. While dragging, the
            // slot is parented under the model.
            startPos = obj.transform.position;
            curObj.transform.SetParent(model.transform);
        }
    }

    public void OnDrag()
    {
        if (curObjMngr.isDragable)
        {
            // The z of 100 is the distance from the camera at which the screen point is placed.
            curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(
                       Input.mousePosition.x,
                       Input.mousePosition.y,
                       100));
        }
    }

    public void EndDrag()
    {
        if (curObjMngr.isDragable)
        {
            if (isScrollAvailable)
            {
                // The slot goes back under the container of the active layout, whether or not the
                // drop hits.
                curObj.transform.SetParent(panel3Content.transform);
            }
            else
            {
                curObj.transform.SetParent(Panel3PropsParent.transform);
            }
            settingsMngr.StopSounds();
            int opIndex = int.Parse(curObj.name);
            float val = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);
            if (val < hitValue)
            {
                // On a hit, the part's image takes the model sprite with the slot's index, the
                // particle replays, and the choice is stored in CommonManager.dress.
                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[opIndex];
                modelParts[curPartID].SetActive(true);
                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();
                CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite;
                settingsMngr.RevealSnd();
                LevelDoneCheck();
            }
            curObj.transform.position = startPos;
        }
    }

    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (!curObjMngr.isDragable)
        {
            print("On click " + curObjMngr.myID);
        }
    }

    private void LevelDoneCheck()
    {
        // Counts every part flag. For example, with three parts and two of them done, 2 < 3 means
        // the level is not finished yet.
        noOfPartCompleted = 0;
        isPartsCompleted[curPartID] = true;
        for (int n = 0; n < isPartsCompleted.Length; n++)
        {
            if (isPartsCompleted[n])
            {
                noOfPartCompleted += 1;
            }
        }
        if (noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone();
        }
    }

    private void LevelInitiate()
    {
        if (isScrollAvailable)
        {
            // The scroll layout takes its slots from panel3Content and shows the scroll variant of
            // panel 2. The other layout uses Panel3PropsParent and the plain panel 2.
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int n = 0; n < panel3PropsImg.Length; n++)
            {
                panel3PropsImg[n] = panel3Content.transform.GetChild(n).GetComponent<Image>();
            }
            scrollable = true;
            panel2S.SetActive(true);
            panel2.SetActive(false);

            // The reward buttons' parent moves under whichever panel 3 variant is in use, so the
            // buttons appear with it.
            rewardBtnsParent.transform.SetParent(panel3S.transform);
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];
            for (int n = 0; n < panel3PropsImg.Length; n++)
            {
                panel3PropsImg[n] = Panel3PropsParent.transform.GetChild(n).GetComponent<Image>();
            }

            panel2S.SetActive(false);
            panel2.SetActive(true);

            rewardBtnsParent.transform.SetParent(panel3.transform);
        }


        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int n = 0; n < rewardBtns.Length; n++)
        {
            rewardBtns[n] = rewardBtnsParent.transform.GetChild(n).gameObject;
        }

        // Any prop sprite left null falls back to the model sprite with the same index. This
        // requires panel3PropsSpr to be at least as long as modelPropsSpr.
        for (int n = 0; n < modelPropsSpr.Length; n++)
        {
            if (panel3PropsSpr[n] == null)
            {
                panel3PropsSpr[n] = modelPropsSpr[n];
            }
        }

        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        // The first four slots and the grouped panel references are handed to CommonManager, which
        // needs at least four slots.
        CommonManager.Btns = new GameObject[4];
        for (int n = 0; n < CommonManager.Btns.Length; n++)
        {
            CommonManager.Btns[n] = panel3PropsImg[n].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;
    }

    private void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }

    public void LevelFinished()
    {
        doneBtn.SetActive(false);
        // Story mode shows the first next button, and any other mode shows the second. Both panels
        // then play their reverse animations.
        if (tempVar.GameMode == "Story")
        {
            nextBtn[0].SetActive(true);
        }
        else
        {
            nextBtn[1].SetActive(true);
        }
        particles[2].gameObject.SetActive(true);
        settingsMngr.LevelFinishSnd();
        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        settingsMngr.BtnClickSnd();
    }
}
