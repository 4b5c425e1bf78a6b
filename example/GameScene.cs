// The engine's part of a level's Unity scene: builds what the scene holds, registers the prefabs
// that Resources.Load asks for, and plays the level as its triggers and its player would.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Play works only through the rule's fields, and pressedForMission is the one piece of state it
/// keeps between calls.
/// </summary>
public class GameScene
{
	public CarParkGameRule rule;
	/// <summary>
	/// Mission index for which Play has already pressed the unload button. Starting at -1 lets
	/// mission 0 be pressed, and the check limits Play to one press per mission.
	/// </summary>
	int pressedForMission = -1;

	public GameScene(int level)
	{
		var user = Main.Sington().GetUserData();
		user.nowlevel = level;
		user.nowScene = Main.Sington().GetNowLevelData(level).belongscene;
		Application.LoadLevel(user.nowScene);
		// Resets the speed to normal, since a pause or a failed level leaves Time.timeScale at 0.
		TimeManager.scale = 1;
		// The lambda captures level, so each load of this key builds a fresh level object for the
		// number it was registered with.
		Resources.assets["Level/Level" + level] = () => Level(level);
		// Keyed by the user's current car, so the truck factory answers whichever car name is
		// stored.
		Resources.assets["Bus/" + user.nowcar] = Truck;
		Resources.assets["Bus/Loader"] = Loader;
		// Tips 1 to 7 of both series share one factory, which returns a new empty GameObject on
		// each call.
		for (int i = 1; i <= 7; i++)
			Resources.assets["LevelTip1_" + i] = Resources.assets["LevelTip2_" + i] = () => new GameObject();

		var follow = new GameObject("Camera").AddComponent<SmoothFollow>();
		// Only the Truck and Loader views are first person.
		foreach (var view in "Camera1 Camera2 Camera5 Dead Truck Loader".Split(' '))
			follow.cameras.Add(new SmoothFollowData { name = view, isFirstPerson = view == "Truck" || view == "Loader" });

		var ui = new GameObject("UI").AddComponent<CarParkUICtrl>();
		ui.infoText = Label("Info");
		ui.goodText = Label("Goods");
		ui.tipText = Label("Tip");
		ui.missionInfo = new MissionInfo { text = Label("MissionInfo") };
		ui.winTexts = new Text[6];
		for (int i = 0; i < ui.winTexts.Length; i++)
			ui.winTexts[i] = Label("Coins GoodsCoins Stars Missions StarMoney GoodsRatio".Split(' ')[i]);
		foreach (var panel in "ControlRoot TruckControl LoaderControl LoaderSlider CrankSliderMask UnLoadff Pause Fail Win winOver Star1 Star2 Star3 RateOver".Split(' '))
			new GameObject(panel).AddComponent<UITween>().gameObject.SetActive(panel == "ControlRoot");

		var arrow = new GameObject("ArrowCube");
		arrow.AddComponent<Arrow>();
		new GameObject("GoodTriger").AddComponent<GoodTriger>();

		var ruleObject = new GameObject("GameRule");
		// The object stays inactive until every field below is set. In Unity, a component on an
		// inactive object gets Awake and OnEnable only on activation, so the rule starts with
		// these references in place.
		ruleObject.SetActive(false);
		rule = ruleObject.AddComponent<CarParkGameRule>();
		rule.followCamera = follow;
		rule.cameraList = new[] { "Camera1", "Truck", "Loader", "Camera3" };
		rule.uiCtrl = ui;
		// Seven false flags, one per level-one tip, and three for level two below.
		rule.hasShowLevelOneTipList.AddRange(new bool[7]);
		rule.hasShowLevelTwoTipList.AddRange(new bool[3]);
		rule.unloadBtn = new GameObject("UnloadBtn").AddComponent<Button>();
		rule.arrowTrigger = arrow.AddComponent<ArrowTriger>();
		rule.arrowTrigger.exit = new GameObject("Exit").transform;
		rule.finalPoint = new GameObject("FinalPoint");
		rule.finalPoint.SetActive(false);
		ruleObject.SetActive(true);
	}

	static Text Label(string name) { return new GameObject(name).AddComponent<Text>(); }

	/// <summary>
	/// The local position is set after parenting, so position is an offset from the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = position;
		return child;
	}

	static GameObject Level(int level)
	{
		var creator = new GameObject("Level" + level).AddComponent<LevelCreater_H>();
		creator.levelMap = new LevelMap { carHeight = 0.5f };
		creator.loaderStartPoint = Child(creator.gameObject, "LoaderStart", new Vector3(0, 0, 0));
		creator.carStartPoint = Child(creator.gameObject, "CarStart", new Vector3(10, 0, 0));
		creator.finalPoint = Child(creator.gameObject, "FinalPoint", new Vector3(60, 0, 0));
		// Builds two mission slots. Slot i has a clear point at (-10, 0, 30i) and a truck point at
		// (10, 0, 30i), so slot 1 sits at z = 30.
		for (int i = 0; i < 2; i++)
		{
			creator.missionPointList.Add(Child(creator.gameObject, "ClearPoint" + i, new Vector3(-10, 0, 30 * i)));
			creator.truckPointList.Add(Child(creator.gameObject, "TruckPoint" + i, new Vector3(10, 0, 30 * i)));
		}
		return creator.gameObject;
	}

	static GameObject Truck()
	{
		var truck = new GameObject("DumpTruck");
		truck.AddComponent<RCCCarControllerV2>();
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<TruckAni>();
		truck.AddComponent<MiniMapPoint>();
		Child(truck, "CameraTarget", new Vector3(0, 3, -6));
		// The dump area sits 2 up and 2 behind the truck's origin, with radius 2.
		Child(truck, "DumpArea", new Vector3(0, 2, -2)).AddComponent<DumpTruckArea>().radius = 2;
		return truck;
	}

	static GameObject Loader()
	{
		var loader = new GameObject("Loader");
		loader.AddComponent<RCCCarControllerV2>();
		loader.AddComponent<LoaderAutoLoad>();
		loader.AddComponent<MiniMapPoint>();
		loader.AddComponent<SnowClearer>().roadCenter = Child(loader, "RoadCenter", new Vector3(0, 0, 1)).transform;
		Child(loader, "CameraTarget", new Vector3(0, 3, -5));
		Child(loader, "Shovel", new Vector3(0, 2, 3)).AddComponent<LoaderArea>().radius = 0.5f;
		return loader;
	}

	public void Play()
	{
		var points = rule.levelCreator;
		var loader = rule.userLoader;
		var truck = rule.userCar;
		if (rule.hasWin || rule.isFail) return;
		// Only the first matching branch runs, in this order. A loader with an empty shovel jumps
		// to the current mission point. A loader with a full shovel is shifted by the
		// shovel-to-dump-area offset, putting the shovel on the dump area. A locked loader with a
		// full shovel gets down speed 0.1. A truck holding load goes to the final point, and an
		// empty truck goes to its truck point.
		if (loader.canControl && !rule.loaderSnowClearer.shovelFull)
		{
			// missionCount indexes the two slots that Level builds.
			loader.transform.position = points.missionPointList[rule.missionCount].transform.position;
			if (rule.loaderSnowClearer.enabled) Post("LoaderClearMissionOver");
		}
		else if (loader.canControl)
			loader.transform.position += rule.userDumpArea.transform.position - rule.loaderShovelArea.transform.position;
		else if (rule.loaderSnowClearer.shovelFull)
			rule.loaderShovelArea.currentDownSpeed = 0.1f;
		else if (truck.canControl && rule.userDumpArea.pitArea.value > 0)
		{
			truck.transform.position = points.finalPoint.transform.position;
			Post("DumpTruckBeginUnloadMission");
		}
		else if (truck.canControl)
		{
			truck.transform.position = points.truckPointList[rule.missionCount].transform.position;
			Post("LoaderBeginClearMission");
		}
		else if (rule.unloadBtn.gameObject.activeSelf && pressedForMission != rule.missionCount)
		{
			pressedForMission = rule.missionCount;
			rule.PressUnloadBtn();
		}
	}

	/// <summary>
	/// Notices from the scripted player carry the rule as sender.
	/// </summary>
	void Post(string name)
	{
		NotificationCenter.DefaultCenter.PostNotification(rule, name);
	}
}
