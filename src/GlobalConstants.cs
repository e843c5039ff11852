/*
 * Shared string constants for empty text, line breaks and dialog button labels.
 */
using UnityEngine;

public class GlobalConstants 
{
	public const string NULL_STR = "";
	public const string LINE_BREAK = "\n";
	public const string BUTTON_YES = "Ok";
	public const string BUTTON_NO = "Cancel";
}
