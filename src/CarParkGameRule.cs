/*
 * Drives one level of a truck-and-loader game: it spawns the level prefab, the truck and an
 * optional loader, then runs the timer, fail and win flow. Stages are driven by NotificationCenter
 * messages and per-frame checks in Update. With a loader present, the order is: the loader clears
 * a mission point, the full shovel is tipped over the truck's bed until it empties, and then
 * control switches to the truck. The truck's unload then advances missionCount to the next truck
 * point, and the level completes when none is left. `instanse`, the two controllers and
 * missionCount are the shared state that every handler reads or changes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using UnityEngine.Events;
using UnityEngine.UI;
using VascoGames.Rateme;

public class CarParkGameRule : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other components can reach the running rule; a later instance overwrites it.
	/// </summary>
	public static CarParkGameRule instanse = null;
	public SmoothFollow followCamera;
	public string loadObjectCameraViewName;
	public string unloadObjectCameraViewName;
	public GameObject player;
	/// <summary>
	/// User truck's vehicle properties.
	/// </summary>
	public RCCCarControllerV2 userCar;							// 用户车辆属性
	public MiniMapPoint userCarMapPoint;
	public DumpTruckArea userDumpArea;
	public RCCCarControllerV2 userLoader;
	public MiniMapPoint userLoaderMapPoint;
	public VehiclePositionAiControl userLoaderAi;
	public LoaderJointAnimator userJointAnimator;
	public LoaderAutoLoad loaderAutoLoad;
	public SnowClearer loaderSnowClearer;
	public LoaderArea loaderShovelArea;
	public string[] cameraList;
	public CarParkUICtrl uiCtrl;
	/// <summary>
	/// Index into cameraList for the current view; SetCameraView wraps it to 0 when it reaches the
	/// list length.
	/// </summary>
	public int nowCameraIndex;
	public bool loadExcelData;
	public float nowGoodsMass = 0;
	public bool isFail;
	/// <summary>
	/// Counts finished dump-truck unloads and picks which truck and clear points the level creator
	/// toggles.
	/// </summary>
	public int missionCount = 0;
	public GameObject finalPoint;
	public bool EditorLevel = false;
	public int nowGoods = 0;
	public int currentLevelGoodsRation;
	public Button unloadBtn;
	public GameObject levelObjectParent;
	public LevelCreater_H levelCreator;
	public ManyPos manyPos;
	public GameObject EndFinalPointLoad;
	public GameObject targetLoadPosition;
	public GameObject targetUnLoadPosition;
	public ArrowTriger arrowTrigger;
	public Transform loaderStartPosition;
	public bool hasWin;

	public float currentDistance;
	public Vector3 currentTruckDistance;
	/// <summary>
	/// Remaining seconds outside editor levels; in editor levels it starts at 1 and counts up.
	/// ShowWinUI compares it against the star thresholds.
	/// </summary>
	public float time = 100;
	public float hp = 3;
	public float dumpTruckPitAreaClearDuration = 2f;
	/// <summary>
	/// Update turns the loader's snow clearer on only while the road centre's y is at or below this
	/// value.
	/// </summary>
	public float roadSnowClearMaxHeighOffset = 0.2f;
	/// <summary>
	/// In level 1, a full-shovel loader within this many units of the truck triggers tip 5.
	/// </summary>
	public float truckCloseDistance = 10f;

	/// <summary>
	/// Tips already shown for level 1; ShowLevelTip reads entry index - 1, so the list needs at
	/// least as many entries as the highest tip index.
	/// </summary>
	public List<bool> hasShowLevelOneTipList = new List<bool>();	// 显示过的第一关的提示
	public List<bool> hasShowLevelTwoTipList = new List<bool>();	// 显示过的第二关的提示

	/// <summary>
	/// Reads the current level from user data on every access rather than caching it.
	/// </summary>
	public int level
	{
		get
		{
			return Main.Sington().GetUserData().nowlevel; 
		}
	}

	void Awake() 
	{
		instanse = this;
		// Screens wider than 2000 pixels are switched to 1280x768 fullscreen.
		if (Screen.width > 2000) {
			Screen.SetResolution (1280, 768, true);
		}
		if (unloadBtn != null) 
		{
			unloadBtn.gameObject.SetActive (false);
		}
	}

	void Start () {
		// The ad call is wrapped so that any exception is only logged and level setup still runs.
		try
		{
			ZallalinSDK.Instance().change_priority(1);
			ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);

		}
		catch
		{
			Debug.Log("插入广告 Error");
		}

		// Raises DOTween's tween and sequence capacity to 1000 each, since many delayed calls and
		// UI tweens are created during play.
		DOTween.SetTweensCapacity(1000, 1000);

		DoAddObserver();
		// Music starts a tenth of a second later through Unity's Invoke rather than immediately.
		Invoke("PlayMusic", 0.1f);

		Initialize_Start ();
	}

	public void Initialize_Start()
	{
		if (!EditorLevel) {
			// The level prefab is loaded from Resources as "Level/Level" plus the level number,
			// and the time limit comes from that level's data.
			levelObjectParent = (GameObject)Instantiate (Resources.Load ("Level/Level" + Main.Sington ().GetUserData ().nowlevel));
			// 初始化 Time
			time = Main.Sington ().GetNowLevelData (level).Time;
		} else {
			levelObjectParent = (GameObject)Instantiate (Resources.Load ("Level/Level" + level));
			// Editor levels start the clock at 1, and Update counts it upward instead of down.
			time = 1;
		}

		levelCreator = levelObjectParent.GetComponent<LevelCreater_H> ();
		// Everything the level creator spawns is hidden first; the mission handlers later reveal
		// the points for each stage.
		levelCreator.InstantiateLevel ();
		levelCreator.HideAll();
		levelCreator.ToggleFinalPoint (false);
		levelCreator.loaderStartPoint.SetActive (false);
		levelCreator.ToggleTruckPoint (0, false);

		// 加载机就绪
		if (levelCreator.loaderStartPoint != null) {
			loaderStartPosition = levelCreator.loaderStartPoint.transform;
		}

		// 卡车就绪
		GameObject _playerCar = (GameObject)Instantiate (Resources.Load ("Bus/" + Main.Sington ().GetUserData ().nowcar));
		userCar = _playerCar.GetComponent<RCCCarControllerV2>();
		userCarMapPoint = _playerCar.GetComponent<MiniMapPoint> ();
		userDumpArea = userCar.GetComponentInChildren<DumpTruckArea>();
		userDumpArea.pitArea.FreshValue (0);
		userDumpArea.ToggleTransfer (false);
		userCar.gameObject.transform.position = levelCreator.carStartPoint.transform.position + Vector3.up * levelCreator.levelMap.carHeight;
		userCar.gameObject.transform.eulerAngles = levelCreator.carStartPoint.transform.eulerAngles;

		// 机械就绪
		if (loaderStartPosition != null) {
			userLoader = ((GameObject)Instantiate (Resources.Load ("Bus/Loader"))).GetComponent<RCCCarControllerV2> ();
			loaderAutoLoad = userLoader.gameObject.GetComponent<LoaderAutoLoad> ();
			loaderSnowClearer = userLoader.gameObject.GetComponent<SnowClearer> ();
			loaderSnowClearer.gameRule = this;

			loaderShovelArea = userLoader.GetComponentInChildren<LoaderArea> ();

			userLoader.canControl = true;
			userCar.canControl = false;
			userLoader.transform.position = loaderStartPosition.position;
			userLoader.transform.rotation = loaderStartPosition.rotation;

			userLoaderMapPoint = userLoader.gameObject.GetComponent<MiniMapPoint> ();
			uiCtrl.InitLoaderSlider ();
			LoaderBeginClearMission (null);
		} else 
		{
			SetCameraTarget (userCar);
		}

		followCamera.ChangeCameraByName(cameraList[nowCameraIndex]); 
		uiCtrl.missionInfo.Init (levelCreator.missionPointList.Count, levelCreator.missionPointList.Count);
		uiCtrl.missionInfo.FreshInfo (missionCount);

		// Both calls are made, but ShowLevelTip ignores the one whose level does not match, so at
		// most the current level's first tip appears after one second.
		ShowLevelTip (1, 1, 1f);
		ShowLevelTip (2, 1, 1f);
	}

	public void DoAddObserver()
	{
		// Observers registered by name; the handlers below carry the same names.
		NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
		NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
		NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");
		NotificationCenter.DefaultCenter.AddObserver(this, "TransmissionMove");
		NotificationCenter.DefaultCenter.AddObserver(this, "UnloadThings");
		NotificationCenter.DefaultCenter.AddObserver(this, "UnloadOres");
		NotificationCenter.DefaultCenter.AddObserver(this, "EndLoaderUnload");
		NotificationCenter.DefaultCenter.AddObserver(this, "EndLoaderLoad");
		NotificationCenter.DefaultCenter.AddObserver(this, "HideArrow");
		NotificationCenter.DefaultCenter.AddObserver (this, "AddGoodMass");
		NotificationCenter.DefaultCenter.AddObserver (this, ChangeVehicle);
		NotificationCenter.DefaultCenter.AddObserver (this, LoaderBeginClearMission);
		NotificationCenter.DefaultCenter.AddObserver (this, LoaderClearMissionOver);
		NotificationCenter.DefaultCenter.AddObserver (this, LoaderUnloadMissionOver);
		NotificationCenter.DefaultCenter.AddObserver (this, DumpTruckBeginUnloadMission);
		NotificationCenter.DefaultCenter.AddObserver (this, DumpTruckUnloadMissionOver);
	}

	private void SetCameraTarget(RCCCarControllerV2 carController)
	{
		// The camera follows the vehicle's child named "CameraTarget". Only the followed vehicle's
		// minimap marker stays enabled, and the current view index is then re-applied.
		followCamera.target = carController.transform.FindChild ("CameraTarget");

		if (carController == userCar) {
			userCarMapPoint.enabled = true;
		} else {
			userCarMapPoint.enabled = false;
		}
		if (carController == userLoader) {
			userLoaderMapPoint.enabled = true;
		} else {
			userLoaderMapPoint.enabled = false;
		}

		SetCameraView (nowCameraIndex);
	}

	/// <summary>
	/// Shows a tip prefab named "LevelTip{level}_{index}" at most once per tip, and only when the
	/// tip's level is the one being played. For example, (1, 4) in level 1 marks entry 3 of the
	/// level-one list and loads "LevelTip1_4".
	/// </summary>
	public void ShowLevelTip(int targetLevel, int index)
	{
		if (targetLevel != level)
			return;
		if (targetLevel == 1 && !hasShowLevelOneTipList[index - 1])
			hasShowLevelOneTipList [index - 1] = true;
		else if (targetLevel == 2 && !hasShowLevelTwoTipList[index - 1])
			hasShowLevelTwoTipList [index - 1] = true;
		else
			return;
		
		string prefabName = "LevelTip" + targetLevel + "_" + index.ToString ();
		Debug.Log ("Show " + prefabName);
		if (Main.Sington ().GetUserData ().nowlevel == targetLevel) {
			GameObject _levelTip = (GameObject)Instantiate (Resources.Load (prefabName));
			_levelTip.name = prefabName;
		}
	}

	public void ShowLevelTip(int targetLevel, int index, float delay)
	{
		// The false argument makes the delay follow Unity's time scale, so tips wait while the
		// game is paused by time scale.
		DOVirtual.DelayedCall (delay, () => {
			ShowLevelTip(targetLevel, index);
		}, false);
	}

	void PlayMusic()
	{
		MasterAudio.StartPlaylist ("InGame");
	}
	
	// Update is called once per frame
	void Update () {

		// 车载时间处理
		if (!EditorLevel)
 		{
			// The countdown runs only while one of the vehicles is controllable, so cutscenes and
			// unload animations do not cost time.
			if (time > 0) {
				if (userCar.canControl || userLoader.canControl) {
					time -= Time.deltaTime;
				}
			}
		} else 
		{
			time += Time.deltaTime;
		}

		// 车载死亡
		if (time <= 0 && !isFail) {
			isFail = true;
			uiCtrl.ShowInfo ("Time Out!");
			DOVirtual.DelayedCall (1, () => {ShowFail ();}, true);
			MasterAudio.PlaySound("TimeOut", 1);
			
		}

		// 大卡车kan铲雪去雪算法
		if (loaderSnowClearer.roadCenter.position.y <= roadSnowClearMaxHeighOffset) {	// 检测道路高度是否低于履带		
			loaderSnowClearer.ToggleClearer(true);
		} else {
			loaderSnowClearer.ToggleClearer(false);
		}

		// 卡车铲斗处理算法
		if (loaderSnowClearer.shovelFull) {							// 卡车铲子满了
			// Hysteresis: once the shovel is over the bed it stays there until no part is in
			// range, and it enters only when in range. This keeps the state from flickering at the
			// edge.
			if (loaderShovelArea.inDumpArea) {						// 铲子卸载中
				loaderShovelArea.inDumpArea = !userDumpArea.isLoaderShovelAllNoInRange (loaderShovelArea);
			} else {												// 铲子不在卸载区
				loaderShovelArea.inDumpArea = userDumpArea.isLoaderShovelInRange (loaderShovelArea);
			}

			// Acts only when the state differs from the loader slider UI. Entering starts the
			// unload and locks the loader; leaving with material still in the shovel gives control
			// back.
			if (loaderShovelArea.inDumpArea != uiCtrl.currentSliderControlState) 
			{
				uiCtrl.ToggleLoaderSliderControl(loaderShovelArea.inDumpArea);
				// 还没上边，但是状态不对时开启卸载状态
				if(loaderShovelArea.inDumpArea)
				{
					LoaderBeginUnloadMission(null);
					ShowLevelTip(1, 6, 1f);
				}else if(loaderShovelArea.pitArea.value > 0f && !userLoader.canControl) {
					// 恢复移动状态
					userLoader.canControl = true;
				}
			}

			// 卸载过程中
			if (loaderShovelArea.inDumpArea) {
				// Each frame over the bed moves the truck's pit by the shovel's current down
				// speed. An exact zero in the shovel's pit value ends the unload.
				userDumpArea.pitArea.MoveStep (loaderShovelArea.currentDownSpeed);
				if (loaderShovelArea.pitArea.value == 0f)
				{
					LoaderUnloadMissionOver (null);
				}
			}
		} else {
			loaderShovelArea.inDumpArea = false;
		}

		// Tip 5 is shown only in level 1 when a full-shovel loader is close to the truck.
		if (level == 1) {
			currentTruckDistance = userLoader.transform.position - userCar.transform.position;
			if (currentTruckDistance.magnitude <= truckCloseDistance && loaderSnowClearer.shovelFull) {
				ShowLevelTip (1, 5, 0.1f);
			}
		}
	}

	private void ShowFail()
	{
		// Shows an interstitial, sets TimeManager.scale to 0 and opens the fail panel.
		ZallalinSDK.Instance ().change_priority (1);
		ZallalinSDK.Instance ().ShowInterstisialAdmob (string.Empty);

		TimeManager.scale = 0;
		uiCtrl.OpenFail ();
	}

	private void ParkComplete(NotificationCenter.Notification note)
	{
		followCamera.ChangeCameraByName ("Camera2");
		userCar.canControl = false;
	}

	private void OutSide(NotificationCenter.Notification note)
	{
		followCamera.ChangeCameraByName ("Dead");
		userCar.canControl = false;
		// The crash message is scheduled only if the level has not already failed. isFail is set
		// afterwards so later failures are ignored.
		if(!isFail)
			Invoke ("ShowOutSideOver", 1.5f);
		TimeManager.scale = 0.5f;
		// Moves the rigidbody's centre of mass five units up in local space, which makes the
		// crashed truck easy to roll.
		userCar.GetComponent<Rigidbody> ().centerOfMass = new Vector3 (0, 5, 0);
		isFail = true;
	}

	private void GoodChange(NotificationCenter.Notification note)
	{
		// The sender must be a GoodTriger; its total is cached for ShowGoodLoseOver and shown in
		// tons.
		nowGoods = ((GoodTriger)note.sender).totleGoods;
		uiCtrl.FreashGoodData (" " + ((GoodTriger)note.sender).totleGoods + " t");
	}
	
	void ShowGoodLoseOver()
	{
		// Fails the level only when no goods are left.
		if (nowGoods == 0) {
			isFail = true;
			uiCtrl.ShowInfo ("All the goods lost!");

			DOVirtual.DelayedCall (2, () => {ShowFail ();}, true);
			MasterAudio.PlaySound("TimeOut", 1);
		}
	}

	void ShowOutSideOver()
	{
		TimeManager.scale = 0.5f;
		uiCtrl.ShowInfo ("Your truck crashed!");

		DOVirtual.DelayedCall (2, () => {ShowFail ();}, true);
		MasterAudio.PlaySound("TimeOut", 1);
	}

	private void BusPeopleGoInOver(NotificationCenter.Notification note)
	{
		userCar.canControl = true;
		followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);

		// When missionCount reaches zero, the final point is shown.
		missionCount--;
		if (missionCount == 0)
			finalPoint.SetActive (true);
	}

	public void LoaderBeginClearMission(NotificationCenter.Notification note)
	{
		// Tip 2-3 is shown only for clear missions after the first one.
		if (missionCount != 0) {
			ShowLevelTip (2, 3, 1f);
		}

		// Hides the truck point and shows the clear point for the current mission index. Posting
		// "ChangeVehicle" then passes a notification to ChangeVehicle, which hands control to the
		// loader.
		loaderSnowClearer.shovelFull = false;
		levelCreator.ToggleTruckPoint (missionCount, false);
		levelCreator.ToggleClearMissionPoint (missionCount, true);
		NotificationCenter.DefaultCenter.PostNotification (this, "ChangeVehicle");
	}

	public void OnTipButtonClick(NotificationCenter.Notification note)
	{
		uiCtrl.OnTriggerTipEvent (note.name);
	}

	public void LoaderClearMissionOver(NotificationCenter.Notification note)
	{
		// 铲雪装满载具
		loaderShovelArea.pitArea.FreshValue (1f);
		loaderSnowClearer.shovelFull = true;

		uiCtrl.ToggleLoaderSliderControl (false);

		ShowLevelTip (1, 4, 1f);
		userDumpArea.ToggleTransfer (true);

		Debug.Log ("LoaderClearMissionOver");
	}

	public void LoaderBeginUnloadMission(NotificationCenter.Notification note)
	{
		// Locks the loader and hides the driving controls while the crank slider empties the
		// shovel.
		userLoader.canControl = false;
		uiCtrl.ToggleControlRoot (false);
		Debug.Log ("LoaderBeginUnloadMission");

		UITween.ShowTween ("CrankSliderMask");
	}

	public void LoaderUnloadMissionOver(NotificationCenter.Notification note)
	{
		// Restores the controls, empties the shovel and shows the final point. The direct call
		// with null hands control back to the truck.
		uiCtrl.ToggleControlRoot (true);
		loaderSnowClearer.shovelFull = false;
		levelCreator.ToggleFinalPoint(true);
		ChangeVehicle (null);

		ShowLevelTip (1, 7, 1f);
		userDumpArea.ToggleTransfer(false);
		Debug.Log ("LoaderUnloadMissionOver");

		UITween.HideTween ("CrankSliderMask");
	}

	public void DumpTruckBeginUnloadMission(NotificationCenter.Notification note)
	{
		UnloadThings ();
	}

	public void DumpTruckUnloadMissionOver(NotificationCenter.Notification note)
	{
		// Advances to the next mission. If the level creator has no truck point for the new index,
		// ToggleTruckPoint returns false and the level is completed.
		missionCount++;
		uiCtrl.missionInfo.FreshInfo (missionCount);

		ShowLevelTip (2, 2, 1f);

		if (levelCreator.ToggleTruckPoint (missionCount, true)) {
			userCar.canControl = true;
			SetCameraTarget (userCar);
		} else {
			MissionComplete (null);
		}
	}

	public void ChangeVehicle(NotificationCenter.Notification note)
	{
		// A null note, from a direct call, selects the truck; any notification object selects the
		// loader. Control, camera and loader slider all follow that one flag.
		bool p_isTruck = note == null;
		uiCtrl.ChangeVehicle (p_isTruck);

		userCar.canControl = p_isTruck;
		userLoader.canControl = !p_isTruck;
		SetCameraTarget (p_isTruck ? userCar : userLoader);

		uiCtrl.ToggleLoaderSliderControl (!p_isTruck);

		NotificationCenter.DefaultCenter.PostNotification (this, "FreshAirCollider");

	}

	private void MissionComplete(NotificationCenter.Notification note)
	{
		// Marks the win and sets TimeManager.scale to 0.5. The win screen opens after a two-second
		// delay.
		ZallalinSDK.Instance ().change_priority (1);
		ZallalinSDK.Instance ().ShowInterstisialAdmob (string.Empty);
		
		hasWin = true;
		TimeManager.scale = 0.5f;
		MasterAudio.StopAllPlaylists ();
		MasterAudio.PlaySound("LevelComplete", 1);
		DOVirtual.DelayedCall (2, ShowWinUI);
	}

	private void TransmissionMove()
	{
		TransmissionControl.GetInstance ().inMoving = true;
		userCar.canControl = false;
		GameObject.Find ("ArrowCube").GetComponent<ArrowTriger> ().ChangeTargetToExit ();
		// Finds scene objects by name, so "ArrowCube" and "GoodTriger" must exist when
		// transmission starts.
		GameObject.Find ("GoodTriger").GetComponent<GoodTriger> ().FenLi ();
	}

	private void UnloadThings()
	{
		CheckGoodsCount ();

		// 卸载大卡车物品
		if (unloadBtn != null) {
			unloadBtn.gameObject.SetActive (true);
		} else {
			PressUnloadBtn ();
		}
	}

	void CheckGoodsCount()
	{
		userCar.canControl = false;

	}

	void ShowWinUI()
	{
		// The goods count used for the payout is replaced by the number of mission points.
		nowGoods = levelCreator.missionPointList.Count;

		TimeManager.scale = 0;
		uiCtrl.OpenWin ();

		UITween.SetTweenHide ("winOver");
		UITween.SetTweenHide ("Star1");
		UITween.SetTweenHide ("Star2");
		UITween.SetTweenHide ("Star3");

		int starCount = 0;
		float p_endTime = 1;
		// Each star is earned when the remaining time exceeds that star's threshold. Each earned
		// star adds 0.3 s before the final win tween.
		if (time > Main.Sington ().GetNowLevelData (level).g1st) {
			p_endTime += 0.3f;
			UITween.ShowTween ("Star1");
			MasterAudio.PlaySound("level_star1", 1f, 1f, 1f);
			starCount++;
		}

		if (time > Main.Sington ().GetNowLevelData (level).g2st) {
			UITween.ShowTween ("Star2");
			p_endTime += 0.3f;
			MasterAudio.PlaySound("level_star2", 1f, 1f, 1.5f);
			starCount++;
		}

		if (time > Main.Sington ().GetNowLevelData (level).g3st) {
			UITween.ShowTween ("Star3");
			p_endTime += 0.3f;
			MasterAudio.PlaySound("level_star3", 1f, 1f, 2f);
			starCount++;
		}

		int jinbi = 0;
		int star = 0;

		//通关奖励
		if (starCount > Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel).nowStars) {
			star = starCount - Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel).nowStars;
			jinbi = (starCount - Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel).nowStars) * Main.Sington ().GetNowLevelData (level).money;
			Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel).nowStars = starCount;
		}

		currentLevelGoodsRation = Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel).itemBounsRatio;

		// Unlocks the next level when level data for it exists.
		if (Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel + 1) != null)
			Main.Sington ().GetNowLevelData (Main.Sington ().GetUserData ().nowlevel + 1).isunlcok = true;

		uiCtrl.SetWinInfo (jinbi,
			missionCount * currentLevelGoodsRation, 
			"x" + star, 
			"x" + missionCount,
			"x" + Main.Sington ().GetNowLevelData (level).money, 
			"x" + currentLevelGoodsRation.ToString ());


		// Payout adds the star money plus goods count times the item bonus ratio; with 4 mission
		// points and ratio 10 that is jinbi + 40.
		Main.Sington ().GetUserData ().money += jinbi + nowGoods * currentLevelGoodsRation;

		DOVirtual.DelayedCall (p_endTime, delegate {
			UITween.ShowTween ("winOver");
		});

		UITween.HideTween ("RateOver");
		// The rating flow runs half a second after the win tween, and "RateOver" is shown from its
		// callback.
		DOVirtual.DelayedCall (p_endTime + 0.5f, delegate {
			RatemeLevelHandler.GetInstance ().CompleteLevel (
													level.ToString(), 
													delegate { 
														UITween.ShowTween ("RateOver");
													});

		});
	}

	/// <summary>
	/// Inspector menu action that completes a level under a random id to test the rating prompt.
	/// </summary>
	[ContextMenu("AddLevelId")]
	public void AddLevelId()
	{
		RatemeLevelHandler.GetInstance().CompleteLevel(Random.Range(int.MinValue, int.MaxValue).ToString(), delegate { 
				MessageBox.ShowTip("Show Button", "OK", null);
			});
	}

	void HitSomeThing(NotificationCenter.Notification note)
	{
	}

	public void CameraNextChange () {

		// Camera switching is ignored while neither vehicle is controllable.
		if (!userCar.canControl && !userLoader.canControl)
			return;
		
		nowCameraIndex++;

		SetCameraView (nowCameraIndex);
	}

	void SetCameraView(int targetViewIndex)
	{
		// Wraps the index. For example, with three views and index 2, CameraNextChange makes it 3,
		// which becomes 0 here.
		if (nowCameraIndex == cameraList.Length) {
			nowCameraIndex = 0;
		}

		// Ref 检测是否为车内摄像头;
		SmoothFollowData p_followData = followCamera.ReturnCamera (cameraList [nowCameraIndex]);
		// 空白转下一个
		if (p_followData == null) {
			CameraNextChange ();
			return;
		}

		// First-person views named for the truck or the loader are skipped while that vehicle has
		// no control.
		if (p_followData.isFirstPerson) 
		{
			if (!userCar.canControl && p_followData.name.Contains ("Truck")) {
				CameraNextChange ();
			}
			if (!userLoader.canControl && p_followData.name.Contains ("Loader")) {
				CameraNextChange ();
			}
		}

		followCamera.ChangeCameraByName (cameraList [nowCameraIndex]); 
	}

	public void ShowPause()
	{
		// Pause is refused while both vehicles are locked, after a win, or while the pause panel
		// is still animating.
		if ((!userCar.canControl && !userLoader.canControl) || hasWin || UITween.GetIsTweening("Pause"))
			return;
		TimeManager.scale = 0;
		uiCtrl.OpenPause ();
	}

	public void HidePause()
	{
		// Closing is ignored while the pause panel is still animating.
		if (UITween.GetIsTweening ("Pause"))
			return;
		
		TimeManager.scale = 1;
		uiCtrl.ClosePause ();
	}

	public void OnMenu()
	{
		// Each navigation action first sets TimeManager.scale back to 1, since pause and the
		// result screens change it.
		TimeManager.scale = 1;
        Loading.LoadScene("Cover", "Loading");
	}
	
	public void OnLevelSelect()
	{
		TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");
    }
	
	public void OnReset()
	{
		TimeManager.scale = 1;
        // Reloads the current scene through the loading scene.
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }
	
	public void OnNextLevel()
	{
        // With no next level the player returns to the cover. A next level in another scene goes
        // to scene select without advancing nowlevel; otherwise nowlevel advances and the garage
        // opens.
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
            return;
        }
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).belongscene !=
                Main.Sington().GetUserData().nowScene)
        {
            Loading.LoadScene("SceneSelect", "Loading");
        }
        else
        {
            Main.Sington().GetUserData().nowlevel++;
            Loading.LoadScene("Garage", "Loading");
        }
    }

	public void PressUnloadBtn()
	{
		// Starts the truck's dump animation and switches to the "Camera5" view. The button is
		// disabled so the dump cannot be repeated.
		UITween.SetTweenHide ("UnLoadff");
		userCar.GetComponent<TruckAni> ().Open ();
		if(unloadBtn != null)
			unloadBtn.interactable = false;
        followCamera.ChangeCameraByName ("Camera5");
	}

	public void	ToggleActionCameraView(ActionFlags actionViewFlag)
	{
	}

	// 卸矿动画结束
	public void EndLoaderUnload(NotificationCenter.Notification note)
	{
	}

	// 加载动画结束
	public void EndLoaderLoad(NotificationCenter.Notification note)
	{
		// After the load animation the loader drives again, with the guide arrow following the
		// loader and pointing at the truck.
		userLoader.canControl = true;
		userCar.canControl = false;
		SetCameraTarget (userLoader);
		arrowTrigger.GetArrowComponent.followtarget = userLoader.transform;
		arrowTrigger.GetArrowComponent.target = userCar.transform;
		arrowTrigger.GetArrowComponent.isloaderTarget = true;
		NotificationCenter.DefaultCenter.PostNotification (this, "FreshAirCollider");
		// The arrow is updated once right away so it points correctly before its next frame.
		arrowTrigger.GetArrowComponent.Update();

	}

	public void UnloadOres(NotificationCenter.Notification note)
	{

		// Ore instances are destroyed at 0.4 s and "Show" is posted at 0.5 s, alongside a fade
		// started at once.
		DOVirtual.DelayedCall (0.4f, 
			() =>
			{
				NotificationCenter.DefaultCenter.PostNotification
					(this, 
						"DestroyOreInstances");
			});

		DOVirtual.DelayedCall (0.5f, 
			() => 
			{
				NotificationCenter.DefaultCenter.PostNotification
					(this, 
						"Show");
			});
		FadeEffect.DoFade (0.5f, null, string.Empty, 0.5f);
	}

	public void HideArrow(NotificationCenter.Notification note)
	{
		// Clears the arrow's targets and its loader-target flag.
		arrowTrigger.GetArrowComponent.followtarget = null;
		arrowTrigger.GetArrowComponent.target = null;
		arrowTrigger.GetArrowComponent.isloaderTarget = false;
	}

	public void AddGoodMass()
	{
		// Each call adds 0.1 to the goods mass, so ten calls add 1.0.
		nowGoodsMass += 0.1f;
	}
}
