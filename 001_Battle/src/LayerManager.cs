/*
 * Layer numbers for UI. Layer 5 is Unity's built-in UI layer, and 12 and 13 are in the
 * user-defined range.
 */
using UnityEngine;

public class LayerManager
{
	/*
	 * 2D Layer
	 * */
	public const int UI = 5;
	public const int UI_FRONT = 12;
	public const int UI_BACK = 13;
}
