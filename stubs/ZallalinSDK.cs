// Stand-in for ZallalinSDK, an ad service: it shows no ad and prints the call.
using System;

public class ZallalinSDK
{
	static ZallalinSDK instance = new ZallalinSDK();
	public static ZallalinSDK Instance() { return instance; }
	public void change_priority(int priority) { Console.WriteLine("ZallalinSDK: change_priority " + priority); }
	public void ShowInterstisialAdmob(string placement) { Console.WriteLine("ZallalinSDK: ShowInterstisialAdmob, no ad shown"); }
}
