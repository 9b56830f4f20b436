// The game's scenes, built in code from blank placeholders: each scene's script and the objects that
// its fields hold, standing at one spot unless the code needs otherwise.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from placeholders. Make adds a Main Camera and a shared SettingsManager, then
/// the scene's method calls Script, which fills every empty public field, and then sets positions,
/// parents, names, links and hidden objects.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The scenes with a script, by build index.
	/// </summary>
	public static string[] build = { "Menu", "Conversation", "ParkMenu", "ParkLevels", "Bath", "Dressup", "DressupScroll", "Shop1", "Shop2", "BeachShop", "Beach" };
	/// <summary>
	/// The current scene's camera and sound manager. Placeholder hands these same objects to every
	/// field of their type, so Make creates both before the scene's script.
	/// </summary>
	static Camera camera;
	static SettingsManager settings;

	/// <summary>
	/// Makes the scene's objects and returns its script; null for a scene that has none here.
	/// </summary>
	public static MonoBehaviour Make(string scene)
	{
		// Any other name builds nothing and gives null, so Stage shows an empty scene.
		if (!build.Contains(scene))
			return null;
		// Named Main Camera, the name Stage's mouse command looks up.
		camera = Obj("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -100);
		// Six placeholder clips, so PlayParticleSnd takes an index from 0 to 5.
		settings = Script<SettingsManager>("particleClips 6");
		switch (scene)
		{
			case "Menu": return Menu();
			case "Conversation": return Conversation();
			case "ParkMenu": return ParkMenu();
			case "ParkLevels": return ParkLevels();
			case "Bath": return Bath();
			case "Dressup": return Dressup(false);
			case "DressupScroll": return Dressup(true);
			case "Shop1": return Shop1();
			case "Shop2": return Shop2();
			case "BeachShop": return BeachShop();
			// Only Beach reaches here, as build holds no other name.
			default: return Beach();
		}
	}

	static MonoBehaviour Menu()
	{
		MenuManager m = Script<MenuManager>("Completed 5");
		Hide(m.panel2);
		Hide(m.Completed);
		return m;
	}

	static MonoBehaviour Conversation()
	{
		Conversation m = Script<Conversation>("girlSp 2");
		m.phoneParent.transform.position = new Vector3(0, 3, 0);
		// SetParent keeps the world position, so the phone stays at the origin, at (0, -3, 0)
		// relative to its parent.
		m.phone.transform.SetParent(m.phoneParent.transform);
		m.phone.GetComponent<CanvasGroup>().blocksRaycasts = false;
		Hide(m.phone1, m.callDisp, m.arrowHand, m.conv1Disp, m.conv2Disp, m.conv3Disp, m.secondBaby, m.momChar, m.nextBtn, m.mouth2);
		return m;
	}

	static MonoBehaviour ParkMenu()
	{
		ParkMenuManager m = Script<ParkMenuManager>("nextBtn 2, particles 1, popups 2, rewardBtns 2, rewardObjs 2");
		m.rewardBtns[0].name = "0";
		m.rewardBtns[1].name = "1";
		// Added before Begin, so its OnEnable runs at Begin. The RewardedVideo stub answers at
		// once, and VideoAdAvailable goes to the script's own object.
		m.videoAdObj.AddComponent<VideoAdsManager>().levelMngr = m.gameObject;
		Hide(m.popup, m.popup1);
		Hide(m.nextBtn);
		Hide(m.popups);
		return m;
	}

	static MonoBehaviour ParkLevels()
	{
		ParkLevelManager m = Script<ParkLevelManager>("levelPanels 6, nextBtn 2, SliderGirls 4, HitArea 6, SeeSawGirls 2, arrSeeSaw 2, horseGirls 4, horseBar 2, swingSlide 2, swingGirls 4, swingLoader 2, swingBar 2, cupGirls 2, merryGirls 2, startPos 6, endPos 6, Swing 2, Rope1 2, Rope2 2, cupGirlSp 2, merryGirlSp 2");
		// Two draggable sets: the first is all named 1 and the second 2. The last of each set is a
		// new child of levelPanels[2].
		GameObject[][] draggable = { new[] { m.cupGirls[0], m.merryGirls[0], m.horseGirls[2], m.swingGirls[2], m.SliderGirls[2], Obj("1", m.levelPanels[2]) },
			new[] { m.cupGirls[1], m.merryGirls[1], m.horseGirls[3], m.swingGirls[3], m.SliderGirls[3], Obj("2", m.levelPanels[2]) } };
		for (int n = 0; n < 2; n++)
			foreach (GameObject girl in draggable[n])
				girl.name = (n + 1).ToString();
		Slider horse = m.horseSlider.AddComponent<Slider>();
		horse.minValue = -40;
		horse.maxValue = 19;
		Hide(m.nextBtn);
		Hide(m.SeeSawGirls);
		Hide(m.horseGirls[0], m.horseGirls[1], m.swingGirls[0], m.swingGirls[1], m.SliderGirls[0], m.SliderGirls[1], m.arrSeeSaw[1]);
		Hide(m.swingSlide);
		Hide(m.swingLoader);
		Hide(m.sliderSeeSaw, m.loaderSeeSaw, m.horseSlider, m.cupSlider, m.cupLoader, m.merrySlider, m.merryLoader);
		return m;
	}

	static MonoBehaviour Bath()
	{
		BathManager m = Script<BathManager>("btns 5, objs 5, nextBtn 2");
		for (int n = 0; n < m.objs.Length; n++)
			m.objs[n].AddComponent<ObjManager>().myID = n;
		m.btnClr = new Color(0.5f, 0.5f, 0.5f, 1);
		m.drops.GetComponent<CanvasGroup>().alpha = 0;
		m.shampBubble.GetComponent<CanvasGroup>().alpha = 0;
		m.soapBubble.GetComponent<CanvasGroup>().alpha = 0;
		Hide(m.objs);
		Hide(m.nextBtn);
		Hide(m.arrowHand, m.progressBar, m.shampAnim, m.flowerP1, m.flowerP2);
		return m;
	}

	/// <summary>
	/// Three parts of five items each, in pages of "32", "41" and "5" items; item 1 and item 7 are
	/// rewards and item 3 is not dragged.
	/// </summary>
	static MonoBehaviour Dressup(bool scroll)
	{
		DressupManager m = Script<DressupManager>("modelParts 3, popups 2, nextBtn 2, particles 3, modelPropsSpr 15, panel3PropsSpr 15");
		m.isScrollAvailable = scroll;
		m.isRewardAvailable = true;
		m.levelMode = "Dress";
		m.hitValue = 2;
		m.panel3PropsCount = 5;
		m.p3Groups = new[] { "32", "41", "5" };
		m.propsGaps = new float[] { 10, 10, 10 };
		m.rewardIds = new[] { 1, 7 };
		m.nonDragableIds = new[] { 3 };
		// The RectTransform stub centres its rect, so this gives a rect from (-150, -400), 300
		// wide and 800 high.
		m.panel3.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 800);
		// Each SetParent keeps world positions, so placeholders still at the origin stay there.
		m.Panel3PropsParent.transform.SetParent(m.panel3.transform);
		m.panel3Content.transform.SetParent(m.panel3S.transform);
		m.panel2Content.transform.SetParent(m.panel2S.transform);
		m.panel2G1.transform.SetParent(m.panel2.transform);
		m.panel2G2.transform.SetParent(m.panel2.transform);
		// Makes five children named 0 to 4 under each props parent, each with an ObjManager.
		for (int n = 0; n < m.panel3PropsCount; n++)
		{
			Obj(n.ToString(), m.Panel3PropsParent).AddComponent<ObjManager>();
			Obj(n.ToString(), m.panel3Content.gameObject).AddComponent<ObjManager>();
		}
		// Two hidden reward buttons share one name. A path finds the first of them, since Find
		// prefers shown children and both are hidden.
		Hide(Obj("Reward", m.rewardBtnsParent), Obj("Reward", m.rewardBtnsParent));
		// ObjManager is added before Begin, so its Awake runs only once the button is first
		// active, after all of the set-up.
		foreach (Transform btn in m.rewardBtnsParent.transform.children)
			btn.gameObject.AddComponent<ObjManager>();
		m.videoAdObj.AddComponent<VideoAdsManager>().levelMngr = m.gameObject;
		Hide(m.modelParts);
		Hide(m.nextBtn);
		Hide(m.popups);
		Hide(m.doneBtn, m.p2BtnUp, m.p3BtnUp, m.p3BtnUpS, m.panel2G2, m.particles[2].gameObject);
		return m;
	}

	static MonoBehaviour Shop1()
	{
		Shop1Manager m = Script<Shop1Manager>("Btns 4, handItemSp 6, dreamItemSp 5, leverSpr 2");
		// Only the dummy stands apart, at x 5.
		m.dummy.transform.position = new Vector3(5, 0, 0);
		CommonManager.CGControl(m.machineBtn, false);
		CommonManager.CGControl(m.coneEmpty, false);
		Hide(m.panel1, m.coneEmpty, m.ice, m.nextBtn, m.arrowHand, m.arrowPoint, m.dream, m.hand2);
		return m;
	}

	static MonoBehaviour Shop2()
	{
		Shop2Manager m = Script<Shop2Manager>("Btns 4, coneEmpty 4, ice 4, handItemSp 5, dreamItemSp 4");
		CommonManager.CGControl(m.machineBtn, false);
		CommonManager.CGControl(m.coneBtn, false);
		foreach (GameObject cone in m.coneEmpty)
			CommonManager.CGControl(cone, false);
		Hide(m.coneEmpty);
		Hide(m.ice);
		Hide(m.panel1, m.nextBtn, m.arrowHand, m.arrowPoint, m.dream, m.hand2);
		return m;
	}

	/// <summary>
	/// Nine shelf groups of three items, each item named by its id under parents[group].
	/// </summary>
	static MonoBehaviour BeachShop()
	{
		BeachShopManager m = Script<BeachShopManager>("bagObjs 5, parents 9, objSprs 3, obj1Sprs 3, obj2Sprs 3, obj3Sprs 3, obj4Sprs 3, obj5Sprs 3, obj6Sprs 3, obj7Sprs 3, obj8Sprs 3");
		// Nine parents with three items each: item n of parent g gets myGroup g, myID n and the
		// name n.
		for (int g = 0; g < m.parents.Length; g++)
			for (int n = 0; n < 3; n++)
			{
				ObjManager item = Obj(n.ToString(), m.parents[g]).AddComponent<ObjManager>();
				item.myGroup = g;
				item.myID = n;
			}
		Hide(m.bagObjs);
		Hide(m.popup, m.doneBtn, m.nextBtn, m.flowerP);
		return m;
	}

	static MonoBehaviour Beach()
	{
		BeachManager m = Script<BeachManager>("handAnimPoints 7, tools 2, sands 3, sandds 3, sands11 15, girls 2, bucketSParts 4, shellB 3, shellI 3, shellProps 5, shells1 3, shells2 3, shells3 3, particles 5, castelSprs 4, popupSprs 6, bgSprs 2, shellSprs 3, popups 2, rewardBtns 3, rewardObjs 3");
		foreach (GameObject tool in m.tools)
		{
			ObjManager scoop = tool.AddComponent<ObjManager>();
			// obj is set before Begin, so Awake records obj's start position; myPart starts
			// hidden.
			scoop.obj = Obj("obj", tool);
			scoop.myPart = Obj("part", scoop.obj);
			scoop.btn = tool;
			Hide(scoop.myPart);
		}
		m.panel2G1.transform.SetParent(m.panel2.transform);
		m.panel2G2.transform.SetParent(m.panel2.transform);
		// castelSprs has four sprites: objects 0 and 1 go under panel2G1, and 2 and 3 under
		// panel2G2.
		for (int n = 0; n < m.castelSprs.Length; n++)
			Obj(n.ToString(), n < 2 ? m.panel2G1 : m.panel2G2);
		for (int n = 0; n < 3; n++)
		{
			// Three children of shellProps[1], each named and grouped by n.
			Obj(n.ToString(), m.shellProps[1]).AddComponent<ObjManager>().myGroup = n;
			m.shellI[n].name = n.ToString();
			ObjManager reward = m.rewardBtns[n].AddComponent<ObjManager>();
			reward.myID = n;
			// Reward button n links reward object n as its part.
			reward.myPart = m.rewardObjs[n];
		}
		// Only points 2 and 3 leave the origin, at x 10 and x 20.
		m.handAnimPoints[2].position = new Vector3(10, 0, 0);
		m.handAnimPoints[3].position = new Vector3(20, 0, 0);
		m.videoAdObj.AddComponent<VideoAdsManager>().levelMngr = m.gameObject;
		CommonManager.CGControl(m.bucket, false);
		CommonManager.CGControl(m.bucketSParts[0], false);
		Hide(m.shellI);
		Hide(m.shellProps);
		Hide(m.shells1);
		Hide(m.shells2);
		Hide(m.shells3);
		Hide(m.rewardBtns);
		Hide(m.popups);
		Hide(m.nextBtn, m.doneBtn, m.doneBtn1, m.flowerP, m.panel2S, m.sandBig, m.girls[1], m.boatGirl, m.panel2G2, m.popupBtn, m.popupBtn1);
		return m;
	}

	/// <summary>
	/// A blank placeholder: an image with a canvas group and an animator.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		// Each placeholder carries an Image, a CanvasGroup and an Animator, so GetComponent for
		// any of these finds one. A new object stays a root until SetParent.
		GameObject go = new GameObject(name);
		go.AddComponent<Image>();
		go.AddComponent<CanvasGroup>();
		go.AddComponent<Animator>();
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	static void Hide(params GameObject[] objs)
	{
		// Objects hidden before Begin are not woken then, so their scripts do not run.
		foreach (GameObject go in objs)
			go.SetActive(false);
	}

	/// <summary>
	/// The script on its own object, each public field still empty given a placeholder of its type;
	/// an array gets the count that counts gives it ("girls 2, tools 3"), or none.
	/// </summary>
	static T Script<T>(string counts) where T : MonoBehaviour, new()
	{
		T script = Obj(typeof(T).Name).AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			object v = f.GetValue(script);
			// A field already set is kept, and so is any value-type field, which is boxed and
			// never null. Only null references and empty arrays are filled.
			if (v != null && !(v is Array a && a.Length == 0))
				continue;
			if (f.FieldType.IsArray)
			{
				// The count is looked up by field name: with "girls 2, tools 3", the field tools
				// gets 3 elements. An array not listed stays empty.
				string count = counts.Split(", ").FirstOrDefault(c => c.Split(' ')[0] == f.Name);
				Array items = Array.CreateInstance(f.FieldType.GetElementType(), count == null ? 0 : int.Parse(count.Split(' ')[1]));
				for (int n = 0; n < items.Length; n++)
					items.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + "[" + n + "]"), n);
				f.SetValue(script, items);
			}
			else if (Placeholder(f.FieldType, f.Name) is object p)
				f.SetValue(script, p);
		}
		return script;
	}

	static object Placeholder(Type type, string name)
	{
		// Each GameObject field gets a new placeholder of its own.
		if (type == typeof(GameObject))
			return Obj(name);
		if (type == typeof(Camera))
			return camera;
		if (type == typeof(SettingsManager))
			return settings;
		// Sprites are 1 by 1 and named after their field.
		if (type == typeof(Sprite))
			return new Sprite(name, new Vector2(1, 1));
		if (type == typeof(AudioClip))
			return new AudioClip { name = name };
		// A reference type that is not a component stays null, and a value type gets its default.
		if (!typeof(Component).IsAssignableFrom(type))
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		GameObject go = Obj(name);
		// A component type already on the placeholder, such as Image or the RectTransform that
		// serves for Transform, is reused. Any other type is added through the generic
		// AddComponent.
		return go.components.FirstOrDefault(c => type.IsInstanceOfType(c)) ?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}
}
