/*
 * Serializable iPhone keyboard settings: the keyboard type, five behaviour flags and an integer
 * insert value.
 */
using System;

[Serializable]
public struct KEYBOARD_INFO
{
	public iPhoneKeyboardType type;
	public bool autoCorrect;
	public bool multiline;
	public bool secure;
	public bool alert;
	public bool hideInput;
	public int insert;
}
