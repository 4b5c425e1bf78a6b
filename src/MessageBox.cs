/*
 * Keeps the tip of the latest ShowTip call in a static field.
 */
using System;

public static class MessageBox
{
	public static string text;

	public static void ShowTip(string tip, string buttonText, Action callback)
	{
		text = tip;
	}
}
