// Stand-in for the Rateme plug-in (VascoGames.Rateme), the rate prompt: it calls back the first time a level id completes.
using System;
using System.Collections.Generic;

namespace VascoGames.Rateme
{
	public class RatemeLevelHandler
	{
		static RatemeLevelHandler instance = new RatemeLevelHandler();
		HashSet<string> completedLevels = new HashSet<string>();
		public static RatemeLevelHandler GetInstance() { return instance; }
		public void CompleteLevel(string levelId, Action callback)
		{
			if (completedLevels.Add(levelId)) callback();
		}
	}
}
