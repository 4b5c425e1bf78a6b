/*
 * Runs one level, chosen by the first argument (level 1 by default), in 0.1-second engine steps.
 * Once the rule reports a win or a failure, it steps five more seconds, then prints the failure
 * text or each win text.
 */
using System;
using UnityEngine;

class Program
{
	static void Main(string[] args)
	{
		var scene = new GameScene(args.Length > 0 ? int.Parse(args[0]) : 1);
		for (float after = 0; after < 5; )
		{
			Engine.Step(0.1f);
			scene.Play();
			// The counter only advances once the level has ended, so 50 more steps run after the
			// win or failure.
			if (scene.rule.hasWin || scene.rule.isFail) after += 0.1f;
		}
		var ui = scene.rule.uiCtrl;
		if (!scene.rule.hasWin)
			Console.WriteLine("Level failed: " + ui.infoText.text);
		else
			foreach (var text in ui.winTexts)
				Console.WriteLine("Win " + text.gameObject.name + ": " + text.text);
	}
}
