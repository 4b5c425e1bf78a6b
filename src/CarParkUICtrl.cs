/*
 * Sets text fields directly and shows or hides panels by object name through UITween's static
 * registry. Each panel name used here needs a woken UITween on an object with that exact name, or
 * the registry lookup throws. MissionInfo shows progress as done/total.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarParkUICtrl : MonoBehaviour
{
	public MissionInfo missionInfo;
	public Text infoText, goodText, tipText;
	public Text[] winTexts;
	/// <summary>
	/// This records the last requested slider visibility, not whether the panel has finished
	/// tweening.
	/// </summary>
	public bool currentSliderControlState;

	public void InitLoaderSlider() { ToggleLoaderSliderControl(false); }

	public void ShowInfo(string info) { infoText.text = info; }

	public void ToggleLoaderSliderControl(bool show)
	{
		currentSliderControlState = show;
		Toggle("LoaderSlider", show);
	}

	public void FreashGoodData(string goods) { goodText.text = goods; }

	public void OpenFail() { UITween.ShowTween("Fail"); }

	public void OnTriggerTipEvent(string tipName) { tipText.text = tipName; }

	public void ToggleControlRoot(bool show) { Toggle("ControlRoot", show); }

	/// <summary>
	/// Exactly one of the two control panels is shown: true shows TruckControl and hides
	/// LoaderControl.
	/// </summary>
	public void ChangeVehicle(bool isTruck)
	{
		Toggle("TruckControl", isTruck);
		Toggle("LoaderControl", !isTruck);
	}

	public void OpenWin() { UITween.ShowTween("Win"); }

	/// <summary>
	/// winTexts needs at least six entries, which are filled in order: coins, goods coins, stars,
	/// missions, star money, goods ratio. Extra entries keep their old text.
	/// </summary>
	public void SetWinInfo(int coins, int goodsCoins, string stars, string missions, string starMoney, string goodsRatio)
	{
		var values = new[] { coins.ToString(), goodsCoins.ToString(), stars, missions, starMoney, goodsRatio };
		for (int i = 0; i < values.Length; i++)
			winTexts[i].text = values[i];
	}

	public void OpenPause() { UITween.ShowTween("Pause"); }

	public void ClosePause() { UITween.HideTween("Pause"); }

	void Toggle(string panel, bool show)
	{
		if (show) UITween.ShowTween(panel);
		else UITween.HideTween(panel);
	}
}

public class MissionInfo
{
	public Text text;
	int total;

	/// <summary>
	/// count is the number still to do, so Init(3, 5) shows "2/5".
	/// </summary>
	public void Init(int count, int total)
	{
		this.total = total;
		FreshInfo(total - count);
	}

	public void FreshInfo(int done) { text.text = done + "/" + total; }
}
