// Stand-in for Master Audio (DarkTonic.MasterAudio), the sound device: it prints what would play.
using System;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static void StartPlaylist(string playlistName) { Console.WriteLine("MasterAudio: playlist " + playlistName); }
		public static void PlaySound(string sType, float volumePercentage, float pitch = 1, float delaySoundTime = 0)
		{
			Console.WriteLine("MasterAudio: sound " + sType + " in " + delaySoundTime + " s");
		}
		public static void StopAllPlaylists() { Console.WriteLine("MasterAudio: playlists stopped"); }
	}
}
