using System;

public static class MessageBox
{
	public static string text, button;

	public static void ShowTip(string tip, string buttonText, Action callback)
	{
		text = tip;
		button = buttonText;
	}
}
