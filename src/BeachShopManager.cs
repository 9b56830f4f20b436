/*
 * Runs a drag-and-drop packing round. Start shuffles the nine sprite groups and picks a random
 * sprite index for each of the first five. ShowPopup then shows the target item for the slot at
 * objCount. BeginDrag, Drag and EndDrag share curObj, startPos, curGroup and indexP, so they must
 * run in that order for each drag. A drop near the model that matches the current target fills the
 * next bag slot and advances objCount. After the last slot, the done button appears and
 * LevelFinished completes the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeachShopManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public Camera myCamera;
    public GameObject model;
    public GameObject nextBtn, doneBtn, arrowHand;

    public GameObject popup, popupItem, flowerP;
    public GameObject[] bagObjs, parents;

    /// <summary>
    /// randAry is a shuffled order of the nine groups. finalAry holds, for each slot, a sprite
    /// index inside the group that randAry names for that slot.
    /// </summary>
    public int[] randAry, finalAry;

    public Sprite[] objSprs;

    public Sprite[] obj1Sprs;
    public Sprite[] obj2Sprs;
    public Sprite[] obj3Sprs;
    public Sprite[] obj4Sprs;
    public Sprite[] obj5Sprs;
    public Sprite[] obj6Sprs;
    public Sprite[] obj7Sprs;
    public Sprite[] obj8Sprs;

    /// <summary>
    /// objCount is the slot being filled and doubles as the index into randAry and finalAry. indexP
    /// keeps the sibling index so a dropped object returns to its place in its grid.
    /// </summary>
    int objCount, maxObjCount, curID, curGroup, indexP;
    float dist;
    Vector3 startPos;
    GameObject curObj;
    ObjManager curObjMngr;

    void Start()
    {
        maxObjCount = bagObjs.Length;
        randAry = new int[9];
        finalAry = new int[maxObjCount];
        // This fills randAry with a permutation of 0 to 8, so no group repeats. For example,
        // randAry starting {3,7,0} makes the first target a sprite from obj3Sprs.
        CommonManager.GenerateRandArray(randAry, 9);

        for (int n = 0; n < 5; ++n)
        {
            if (randAry[n] == 0)
                finalAry[n] = Random.Range(0, objSprs.Length);

            else if (randAry[n] == 1)
                finalAry[n] = Random.Range(0, obj1Sprs.Length);

            else if (randAry[n] == 2)
                finalAry[n] = Random.Range(0, obj2Sprs.Length);

            else if (randAry[n] == 3)
                finalAry[n] = Random.Range(0, obj3Sprs.Length);

            else if (randAry[n] == 4)
                finalAry[n] = Random.Range(0, obj4Sprs.Length);

            else if (randAry[n] == 5)
                finalAry[n] = Random.Range(0, obj5Sprs.Length);

            else if (randAry[n] == 6)
                finalAry[n] = Random.Range(0, obj6Sprs.Length);

            else if (randAry[n] == 7)
                finalAry[n] = Random.Range(0, obj7Sprs.Length);

            else if (randAry[n] == 8)
                finalAry[n] = Random.Range(0, obj8Sprs.Length);
        }

        ShowPopup();
    }

    void ShowPopup()
    {
        popup.SetActive(true);

        // The third argument scales sprite bounds to UI size, and each group uses its own popup
        // scale.
        if (randAry[objCount] == 0)
            CommonManager.SetSprite(popupItem, objSprs[finalAry[objCount]], 50);

        else if (randAry[objCount] == 1)
            CommonManager.SetSprite(popupItem, obj1Sprs[finalAry[objCount]], 70);

        else if (randAry[objCount] == 2)
            CommonManager.SetSprite(popupItem, obj2Sprs[finalAry[objCount]], 70);

        else if (randAry[objCount] == 3)
            CommonManager.SetSprite(popupItem, obj3Sprs[finalAry[objCount]], 50);

        else if (randAry[objCount] == 4)
            CommonManager.SetSprite(popupItem, obj4Sprs[finalAry[objCount]], 50);

        else if (randAry[objCount] == 5)
            CommonManager.SetSprite(popupItem, obj5Sprs[finalAry[objCount]], 70);

        else if (randAry[objCount] == 6)
            CommonManager.SetSprite(popupItem, obj6Sprs[finalAry[objCount]], 70);

        else if (randAry[objCount] == 7)
            CommonManager.SetSprite(popupItem, obj7Sprs[finalAry[objCount]], 70);

        else if (randAry[objCount] == 8)
            CommonManager.SetSprite(popupItem, obj8Sprs[finalAry[objCount]], 90);
    }

    void Update()
    {

    }

    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();

        startPos = obj.transform.position;

        curID = curObjMngr.myID;
        curGroup = curObjMngr.myGroup;

        // The object is reparented under model so it can move freely above other UI while dragged.
        // EndDrag restores the saved index.
        indexP = curObj.transform.GetSiblingIndex();
        curObj.transform.SetParent(model.transform);
    }

    public void Drag()
    {
        // The depth of 100 sets how far in front of the camera the pointer is projected into world
        // space.
        curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    public void EndDrag()
    {
        dist = Vector3.Distance(model.transform.position, curObj.transform.position);

        // A drop counts only if it is within 2.5 world units of the model and both group and
        // sprite index match the current target.
        if (dist < 2.5f && curGroup == randAry[objCount] && curID == finalAry[objCount])
        {
            // The bag slot uses group-specific scales that differ from the popup scales.
            if (curGroup == 0)
                CommonManager.SetSprite(bagObjs[objCount], objSprs[curID], 70);

            else if (curGroup == 1)
                CommonManager.SetSprite(bagObjs[objCount], obj1Sprs[curID], 90);

            else if (curGroup == 2)
                CommonManager.SetSprite(bagObjs[objCount], obj2Sprs[curID], 100);

            else if (curGroup == 3)
                CommonManager.SetSprite(bagObjs[objCount], obj3Sprs[curID], 70);

            else if (curGroup == 4)
                CommonManager.SetSprite(bagObjs[objCount], obj4Sprs[curID], 60);

            else if (curGroup == 5)
                CommonManager.SetSprite(bagObjs[objCount], obj5Sprs[curID], 100);

            else if (curGroup == 6)
                CommonManager.SetSprite(bagObjs[objCount], obj6Sprs[curID], 100);

            else if (curGroup == 7)
                CommonManager.SetSprite(bagObjs[objCount], obj7Sprs[curID], 70);

            else if (curGroup == 8)
                CommonManager.SetSprite(bagObjs[objCount], obj8Sprs[curID], 100);

            bagObjs[objCount].SetActive(true);

            // The matched object is hidden but still returns to its start position below.
            curObj.SetActive(false);
            objCount += 1;

            if (objCount >= maxObjCount)
            {
                // 99 acts as a marker so that the parents lookup below is skipped once every slot
                // is filled.
                curGroup = 99;
                popup.SetActive(false);
                doneBtn.SetActive(true);
                print("Finished");
            }
            else
                ShowPopup();
        }

        if (curGroup != 99)
            curObj.transform.SetParent(parents[curGroup].transform);

        curObj.transform.SetSiblingIndex(indexP);
        curObj.transform.position = startPos;
    }

    public void LevelFinished()
    {
        doneBtn.SetActive(false);
        nextBtn.SetActive(true);

        flowerP.SetActive(true);

        settingsMngr.LevelFinishSnd();
        settingsMngr.BtnClickSnd();

        // This is a static value that lives on after this scene.
        CommonManager.beachLevel = 2;
    }
}
