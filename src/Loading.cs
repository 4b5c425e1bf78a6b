/*
 * Switches scenes in two steps. LoadScene stores the target, resets TimeManager.scale to 1 and
 * opens the loading scene. Loading's Start in that scene then loads the stored target.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public static string nextScene;

	public static void LoadScene(string scene, string loadingScene)
	{
		nextScene = scene;
		TimeManager.scale = 1;
		Application.LoadLevel(loadingScene);
	}

	void Start()
	{
		Application.LoadLevel(nextScene);
	}
}
