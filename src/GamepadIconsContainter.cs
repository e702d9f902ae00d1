/*
 * Holds the Xbox and PS4 gamepad icon sets as inspector-assigned fields.
 */
using UnityEngine;

public class GamepadIconsContainter : MonoBehaviour
{
	public GamepadIconsExample.GamepadIcons xbox;

	public GamepadIconsExample.GamepadIcons ps4;
}
