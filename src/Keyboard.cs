/*
 * Wraps one shared touch-screen keyboard: OpenKeyboard shows it, ProcessKeyboard is polled to cap
 * its length and capture the text when the user finishes, and GetText returns that captured text.
 */
using UnityEngine;

public class Keyboard
{
	private static string _keyboardText = string.Empty;
	private static TouchScreenKeyboard _keyboard = null;

	public static void OpenKeyboard(string currentText, string defautText)
	{
		_keyboard = TouchScreenKeyboard.Open(currentText, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, defautText);
	}

	public static bool ProcessKeyboard(int max)
	{
		if (_keyboard == null)
			return false;
		
		// A max of 10 keeps only the first 10 characters.
		if (_keyboard.active && _keyboard.text.Length > max)
		{
			_keyboard.text = _keyboard.text.Substring(0, max);
		}

		if (_keyboard.status == TouchScreenKeyboard.Status.Done)
		{
			DebugLog("Done with the keyboard " + _keyboardText);
			_keyboardText = _keyboard.text;
			return true;
		}

		return false;
	}

	public static string GetText()
	{
		return _keyboardText;
	}

	public static void CloseKeyboard()
	{
		_keyboard = null;
	}

	static void DebugLog(string message)
	{
	}

}
