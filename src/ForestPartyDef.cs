/*
 * Constants for the forest party scene: its object name, the number of ring slots and two ring
 * radii.
 */
using UnityEngine;

public class ForestPartyDef {
	public const string Name_Scene = "ForestPartyScene";
	public const int Animal_Max = 24;
	public const float Color_Indicator_Radius = 9.5f;
	public const float Animal_Generator_Radius = 12f;
}
