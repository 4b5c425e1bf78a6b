/*
 * xUnit tests that open a level through GameScene, advance the engine in 0.1 s steps, and check
 * rule fields, active UI objects and the console log. Open sends Console output into log, so lines
 * printed by the audio and ad classes can be asserted. Play repeats scene.Play, stepping after
 * each call. Shown relies on GameObject.Find returning only active objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share the engine's static state, so they run one at a time.
public class GameTests
{
	StringWriter log = new StringWriter();
	GameScene scene;
	CarParkGameRule rule;

	/// <summary>
	/// The single step after construction runs the scene once, so start positions and texts are set
	/// before the first asserts.
	/// </summary>
	void Open(int level)
	{
		Console.SetOut(log);
		scene = new GameScene(level);
		rule = scene.rule;
		Engine.Step(0.1f);
	}

	/// <summary>
	/// Steps 0.1 s at a time while any time remains, so Run(1.1f) covers at least 1.1 s.
	/// </summary>
	static void Run(float seconds) { for (; seconds > 0; seconds -= 0.1f) Engine.Step(0.1f); }
	/// <summary>
	/// Checks the condition before each step and stops silently after 1000 steps, leaving the
	/// following asserts to report a failure.
	/// </summary>
	void Play(Func<bool> until) { for (int i = 0; i < 1000 && !until(); i++) { scene.Play(); Engine.Step(0.1f); } }
	void Post(string name) { NotificationCenter.DefaultCenter.PostNotification(rule, name); }
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	string View() { return rule.followCamera.currentCamera.name; }

	[Fact]
	public void StartSetsUpLevelOne()
	{
		Open(1);
		var level = rule.levelCreator;
		Assert.DoesNotContain("InGame", log.ToString());
		// The timer counts down from about 300 s, so after one 0.1 s step it lies in [299, 300].
		Assert.InRange(rule.time, 299, 300);
		Assert.Equal(level.carStartPoint.transform.position + Vector3.up * 0.5f, rule.userCar.transform.position);
		Assert.Equal(level.loaderStartPoint.transform.position, rule.userLoader.transform.position);
		Assert.True(rule.userLoader.canControl && level.missionPointList[0].activeSelf);
		Assert.Equal("0/2", rule.uiCtrl.missionInfo.text.text);
		Run(1.1f);
		Assert.Contains("ShowInterstisialAdmob", log.ToString());
		Assert.Contains("playlist InGame", log.ToString());
		Assert.True(Shown("LevelTip1_1"));
	}

	[Fact]
	public void TimeOutCountsOnlyWhileDriving()
	{
		Open(1);
		// With 0.15 s left and the loader locked, a second of steps leaves the timer untouched.
		// Once control returns, 0.2 s runs it out, but Fail and the stopped clock come only about
		// a second later.
		rule.time = 0.15f;
		rule.userLoader.canControl = false;
		Run(1);
		Assert.Equal(0.15f, rule.time);
		rule.userLoader.canControl = true;
		Run(0.2f);
		Assert.Equal("Time Out!", rule.uiCtrl.infoText.text);
		Assert.Contains("sound TimeOut", log.ToString());
		Assert.False(Shown("Fail"));
		Run(1.1f);
		Assert.True(Shown("Fail") && Time.timeScale == 0);
	}

	[Fact]
	public void WinPaysNewStarsOnceAndWorksOnTheLastLevel()
	{
		var user = Main.Sington().GetUserData();
		// Level 2 is won twice. The first win earns 2 stars, paying 2 * 60 = 120 star coins plus
		// 24 goods coins, a rise of 144. The replay earns no new stars, so it pays only 24 and
		// shows no rate prompt.
		foreach (var stars in new[] { 2, 0 })
		{
			var money = user.money;
			Open(2);
			Play(() => rule.hasWin);
			rule.time = 130;
			Run(5);
			Assert.Equal(new[] { "" + stars * 60, "24", "x" + stars, "x2", "x60", "x12" }, rule.uiCtrl.winTexts.Select(t => t.text));
			Assert.Equal(money + stars * 60 + 24, user.money);
			Assert.Equal(stars > 0, Shown("RateOver"));
			Assert.True(Shown("Star2") && !Shown("Star3") && Shown("winOver") && Shown("LevelTip2_1"));
		}
		// Winning level 2 unlocks level 3, which is then played to a win and still shows winOver.
		Assert.True(Main.Sington().GetNowLevelData(3).isunlcok);
		Open(3);
		Play(() => rule.hasWin);
		Run(5);
		Assert.True(Shown("winOver"));
	}

	[Fact]
	public void PauseOnlyWhileDrivingAndNotMidTween()
	{
		Open(1);
		// HidePause right after ShowPause is ignored while the panel moves, so time stays stopped.
		// After 0.5 s the same call hides the panel.
		rule.ShowPause();
		rule.HidePause();
		Assert.True(Shown("Pause") && Time.timeScale == 0);
		Run(0.5f);
		rule.HidePause();
		Run(0.5f);
		Assert.False(Shown("Pause"));
		// ShowPause does nothing after a win or while the loader is locked, leaving the time scale
		// at 1.
		rule.hasWin = true;
		rule.ShowPause();
		rule.hasWin = false;
		rule.userLoader.canControl = false;
		rule.ShowPause();
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LeavingGoesThroughLoading()
	{
		Open(1);
		// Each exit loads the Loading scene, names the target in Loading.nextScene and lifts the
		// time scale from 0 to 1. OnNextLevel targets Garage on its first call and SceneSelect on
		// its second.
		foreach (var (leave, next) in new (Action, string)[] { (rule.OnReset, "Snow1"), (rule.OnMenu, "Cover"),
			(rule.OnLevelSelect, "Garage"), (rule.OnNextLevel, "Garage"), (rule.OnNextLevel, "SceneSelect") })
		{
			TimeManager.scale = 0;
			leave();
			Assert.Equal(("Loading", next, 1f), (Application.loadedLevelName, Loading.nextScene, Time.timeScale));
		}
		Main.Sington().GetUserData().nowlevel = 3;
		rule.OnNextLevel();
		Assert.Equal("Cover", Loading.nextScene);
	}

	[Fact]
	public void ClearingSnowFillsTheShovel()
	{
		Open(1);
		// At height 1 the snow clearer stays off, and at 0.2 it turns on.
		rule.userLoader.transform.position = new Vector3(0, 1, 0);
		Engine.Step(0.1f);
		Assert.False(rule.loaderSnowClearer.enabled);
		rule.userLoader.transform.position = new Vector3(0, 0.2f, 0);
		Engine.Step(0.1f);
		Assert.True(rule.loaderSnowClearer.enabled);
		Post("LoaderClearMissionOver");
		Assert.True(rule.loaderShovelArea.pitArea.value == 1 && rule.userDumpArea.enabled && !rule.uiCtrl.currentSliderControlState);
		Run(1.1f);
		Assert.True(Shown("LevelTip1_4"));
	}

	[Fact]
	public void PouringFillsTheTruckAndHandsItControl()
	{
		Open(1);
		// After two Play calls and a step, the loader is locked with the crank slider shown.
		// Moving it 10 along z restores its control.
		scene.Play();
		scene.Play();
		Engine.Step(0.1f);
		Assert.True(!rule.userLoader.canControl && Shown("CrankSliderMask"));
		rule.userLoader.transform.position += new Vector3(0, 0, 10);
		Engine.Step(0.1f);
		Assert.True(rule.userLoader.canControl);
		Play(() => rule.userCar.canControl);
		// By the time the truck becomes drivable, it holds over 0.9 load, the final point is on,
		// the loader is locked and the camera follows the truck.
		Assert.True(rule.userDumpArea.pitArea.value > 0.9f && rule.levelCreator.finalPoint.activeSelf && !rule.userLoader.canControl);
		Assert.Same(rule.userCar.transform.FindChild("CameraTarget"), rule.followCamera.target);
		Run(1.1f);
		Assert.True(Shown("LevelTip1_7") && Shown("ControlRoot"));
	}

	[Fact]
	public void TippingAtTheFinalPointEndsAMission()
	{
		Open(1);
		Play(() => rule.userCar.canControl);
		// Posting the unload locks the truck and shows the button. A press then disables the
		// button, hides UnLoadff and switches to Camera5.
		Post("DumpTruckBeginUnloadMission");
		Assert.True(!rule.userCar.canControl && rule.unloadBtn.gameObject.activeSelf);
		rule.PressUnloadBtn();
		Assert.False(Shown("UnLoadff") || rule.unloadBtn.interactable);
		Assert.Equal("Camera5", View());
		Run(1.5f);
		Assert.Equal(("1/2", true, true), (rule.uiCtrl.missionInfo.text.text, rule.userCar.canControl, rule.levelCreator.truckPointList[1].activeSelf));
		Post("LoaderBeginClearMission");
		Assert.True(rule.levelCreator.missionPointList[1].activeSelf && rule.userLoader.canControl);
		rule.unloadBtn = null;
		Post("DumpTruckBeginUnloadMission");
		Run(1.5f);
		Assert.True(rule.hasWin);
	}

	[Fact]
	public void CameraSkipsViewsItCannotShow()
	{
		Open(1);
		var views = new string[3];
		// From the starting view, three changes give Loader, Camera1, Loader. With the loader
		// locked, the view stays on Loader.
		for (int i = 0; i < 3; i++) { rule.CameraNextChange(); views[i] = View(); }
		Assert.Equal(new[] { "Loader", "Camera1", "Loader" }, views);
		rule.userLoader.canControl = false;
		rule.CameraNextChange();
		Assert.Equal("Loader", View());
	}

	[Fact]
	public void CrashFailsOnce()
	{
		Open(1);
		Post("OutSide");
		Post("OutSide");
		// The crash shows the Dead view, halves the speed and lifts the truck's centre of mass to
		// y = 5. The second OutSide adds nothing, so only one TimeOut sound is logged.
		Assert.Equal(("Dead", false, 0.5f, 5f), (View(), rule.userCar.canControl, Time.timeScale, rule.userCar.GetComponent<Rigidbody>().centerOfMass.y));
		Run(3.1f);
		Assert.Equal("Your truck crashed!", rule.uiCtrl.infoText.text);
		Run(2.1f);
		Assert.True(Shown("Fail"));
		Assert.Single(log.ToString().Split('\n'), line => line.Contains("sound TimeOut"));
	}

	[Fact]
	public void GoodsAndParking()
	{
		Open(1);
		var goods = GameObject.Find("GoodTriger").GetComponent<GoodTriger>();
		goods.totleGoods = 5;
		NotificationCenter.DefaultCenter.PostNotification(goods, "GoodChange");
		Assert.Equal(" 5 t", rule.uiCtrl.goodText.text);
		Post("ParkComplete");
		Assert.Equal(("Camera2", false), (View(), rule.userCar.canControl));
		rule.missionCount = 1;
		Post("BusPeopleGoInOver");
		Post("AddGoodMass");
		Assert.Equal(("Camera1", true, true, 0.1f), (View(), rule.userCar.canControl, rule.finalPoint.activeSelf, rule.nowGoodsMass));
	}

	/// <summary>
	/// Its methods are named after the notifications it observes, and the test expects them to run
	/// in posting order.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public string heard = "";
		void DestroyOreInstances() { heard += "Destroy "; }
		void Show() { heard += "Show"; }
	}

	[Fact]
	public void TransmissionAndOres()
	{
		Open(1);
		var goods = GameObject.Find("GoodTriger").transform;
		goods.parent = rule.userCar.transform;
		Post("TransmissionMove");
		Assert.True(TransmissionControl.GetInstance().inMoving && !rule.userCar.canControl && goods.parent == null);
		Assert.Same(rule.arrowTrigger.exit, rule.arrowTrigger.GetArrowComponent.target);
		var listener = new GameObject().AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "DestroyOreInstances");
		NotificationCenter.DefaultCenter.AddObserver(listener, "Show");
		// UnloadOres starts a fade, and about 0.6 s later DestroyOreInstances and then Show
		// arrive.
		Post("UnloadOres");
		Assert.True(FadeEffect.isFading);
		Run(0.6f);
		Assert.Equal("Destroy Show", listener.heard);
	}

	[Fact]
	public void ArrowPointsFromLoaderToTruckUntilHidden()
	{
		Open(1);
		rule.userLoader.canControl = false;
		Post("EndLoaderLoad");
		var arrow = rule.arrowTrigger.GetArrowComponent;
		Assert.True(rule.userLoader.canControl && !rule.userCar.canControl && arrow.isloaderTarget);
		Assert.Same(rule.userLoader.transform.FindChild("CameraTarget"), rule.followCamera.target);
		Assert.Equal((rule.userLoader.transform.position, 90f), (arrow.transform.position, arrow.transform.eulerAngles.y));
		Post("HideArrow");
		Assert.True(arrow.target == null && arrow.followtarget == null && !arrow.isloaderTarget);
	}

	[Fact]
	public void TipButtonAndRateMenu()
	{
		Open(1);
		// The tip text takes the notification's name, and AddLevelId leaves "Show Button" as the
		// message box tip.
		rule.OnTipButtonClick(new NotificationCenter.Notification(rule, "LevelTip1_3"));
		rule.AddLevelId();
		Assert.Equal(("LevelTip1_3", "Show Button"), (rule.uiCtrl.tipText.text, MessageBox.text));
	}
}
