/*
 * Provides static helpers and shared static state for the scenes. It covers shuffling, sizing UI
 * images from sprite bounds, spawning draggable items and breaking an amount into coins. It also
 * includes an animator guard, a linear range mapping and a button-stacking layout. The layout part
 * (checkHeight, resizeButtons, setPosition) works through the static fields panel3, resize, Btns
 * and parentStartY, which must be set before checkHeight is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonManager : MonoBehaviour
{
	public static int playCount = 0;
	public static int beachLevel = 0;
	public static bool isFirst = false;

	/// <summary>
	/// Draws without replacement to write a permutation of 0 to maxN-1 into the first maxN entries
	/// of ary. For maxN=3 it might yield {2,0,1}.
	/// </summary>
	public static int[] GenerateRandArray(int[] ary, int maxN)
	{		
		int n = 0;
		List<int> tempAry = new List<int>();

		for (int i = 0; i < maxN; ++i)
			tempAry.Add(i);

		for (int i = 0; i < maxN; ++i)
		{
			n = UnityEngine.Random.Range(0, tempAry.Count);
			ary[i] = tempAry[n];
			tempAry.RemoveAt(n);
		}
		return ary;
	}

	public static GameObject CGControl(GameObject obj, bool bl)
	{
		obj.GetComponent<CanvasGroup>().interactable = bl;
		obj.GetComponent<CanvasGroup>().blocksRaycasts = bl;
		return obj;
	}

	public static GameObject SetSprite(GameObject obj, Sprite spr, float ratio = 100)
	{
		float x = 0, y = 0;

		obj.GetComponent<Image>().sprite = spr;
		// Sprite bounds are in world units, so ratio converts them to UI units. For example, 2x1
		// bounds with ratio 50 give a 100x50 rect.
		x = spr.bounds.size.x * ratio;
		y = spr.bounds.size.y * ratio;
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);

		return obj;
	}

	public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, int itemID = 0, float ratio = 100, int groupID = 0)
	{
		GameObject tempObj = Instantiate(obj, pos, Quaternion.identity);
		tempObj.transform.SetParent(parentObj);
		// The scale is reset after parenting because SetParent keeps the world transform by
		// default, which can leave a canvas child scaled.
		tempObj.transform.localScale = new Vector3(1, 1, 1);

		ObjManager tempMngr = tempObj.GetComponent<ObjManager>();

		tempMngr.myID = itemID;
		tempMngr.myGroup = groupID;

		tempObj.name = itemID.ToString();
		tempObj.SetActive(true);

		return SetSprite(tempObj, spr, ratio);
	}

	public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj, Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio = 100)
	{
		List<GameObject> tempAry = new List<GameObject>();

		// This greedy pass starts from the last index, which assumes moneyVal is ascending. For
		// {1,5,10} and 17, it creates 10, 5, 1 and 1. The ID is the coin value and the group is
		// the denomination index.
		for (int n = moneyVal.Length - 1; n >= 0; n--)
		{
			if (totalValue <= 0)
				break;

			while (true)
			{
				if (totalValue >= moneyVal[n])
				{
					totalValue -= moneyVal[n];

					Vector3 tempPos = parentObj.transform.position;

					// With integer arguments the maximum is excluded, so each offset is -1 or 0.
					float tmpX = UnityEngine.Random.Range(-1, 1);
					float tmpY = UnityEngine.Random.Range(-1, 1);

					tempPos = new Vector3(tempPos.x + tmpX, tempPos.y + tmpY, tempPos.z);

					tempAry.Add(CreateGameObject(runTimeObj, moneySprs[n], tempPos, parentObj, moneyVal[n], spriteRatio, n));
				}
				else
					break;
			}
		}

		return tempAry.ToArray();
	}

	public static Animator EyeControl(Animator ac, string stateName)
	{
		// The state plays only when layer 0 is not already in it, so the animation is not
		// restarted on every call.
		if (ac.GetCurrentAnimatorStateInfo(0).IsName(stateName))
			return ac;

		ac.Play(stateName);
		return ac;
	}

	public static float SetRange(float Val, float orgS, float orgE)
	{
		// Maps orgS to 0 and orgE to 1 linearly. For example, 5 in the range 0 to 10 gives 0.5.
		return ((Val - orgS) * 1) / (orgE - orgS);
	}

	public static Sprite[] dress = new Sprite[6];
	public static GameObject panel3;
	public static GameObject resize;
	public static GameObject[] Btns;

	public static Rect[] pos = new Rect[4];
	public static Sprite[] panel3props;
	public static float btnHeight;
	public static float btnSpace;
	public static float parentStartY;

	public static GameObject SetSpriteG(GameObject obj, Sprite spr, GameObject _panel3, GameObject _resize, GameObject[] _Btns)
	{
		float x = 0, y = 0;
		obj.GetComponent<Image>().sprite = spr;
		x = spr.bounds.size.x * 130;
		y = spr.bounds.size.y * 130;
		float _y = x / y;
		while (x > 130)
		{
			x--;
		}
		// Width ends up fixed at 130, with height taken from the sprite's aspect ratio and
		// floored. For example, 2x1 bounds give 130x65.
		x = 130;
		y = x / _y;
		y = Mathf.Floor(y);
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);

		return obj;
	}

	public static GameObject resizeButtons(GameObject obj, Rect rect)
	{
		float x = 0, y = 0;
		x = rect.width;
		y = rect.height;
		float _y = x / y;
		// Each call removes one unit of width and keeps the aspect ratio. For example, 100x50
		// becomes 99 by floor(49.5)=49.
		x = x - 1;
		
		y = x / _y;
		y = Mathf.Floor(y);
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);

		return obj;
	}

	public static void checkHeight()
	{
		float buttonH = 0;
		
		for (int i = 0; i < Btns.Length; i++)
		{
			pos[i] = Btns[i].GetComponent<RectTransform>().rect;
			buttonH += pos[i].height;
		}

		btnHeight = buttonH;

		btnSpace = ((panel3.GetComponent<RectTransform>().rect.height -77 - btnHeight) / (Btns.Length + 1));

		// 77 units of the panel are reserved, and every gap needs at least 3 units.
		float maxH = (panel3.GetComponent<RectTransform>().rect.height - 77) - ((Btns.Length + 1) * 3);

		// If the stack is too tall, every button shrinks by one unit and the check repeats until
		// the stack fits, then positions are set.
		if (buttonH > maxH)
		{
			for (int i = 0; i < Btns.Length; i++)
			{
				resizeButtons(Btns[i], pos[i]);
			}
			checkHeight();
		}
		else
		{			
			setPosition();
		}
	}

	public static void setPosition()
	{
		// The first button sits half its height below the parent origin. Each following button
		// goes below the previous one by both half-heights plus btnSpace.
		Btns[0].transform.localPosition = new Vector3(0, -(Btns[0].GetComponent<RectTransform>().rect.height/2), 0);

		for (int i = 1; i < Btns.Length; i++)
		{
			float y = Btns[i - 1].GetComponent<RectTransform>().anchoredPosition.y - ((Btns[i - 1].GetComponent<RectTransform>().rect.height/2) + btnSpace + (Btns[i].GetComponent<RectTransform>().rect.height/2));
			Btns[i].transform.localPosition = new Vector3(0, y, 0);
		}

		// hh is half of the unused height, so moving resize by it centres the stack vertically
		// from parentStartY.
		float hh = (panel3.GetComponent<RectTransform>().rect.height - 77 - (btnHeight + ((Btns.Length -1) * btnSpace)))/2;
		resize.transform.localPosition = new Vector3(0, parentStartY - hh, 0);
	}
}
