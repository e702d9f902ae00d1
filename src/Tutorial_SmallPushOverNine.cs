/*
 * Adds no members of its own; it behaves exactly as TutorialBasePanel.
 */
using UnityEngine;

public class Tutorial_SmallPushOverNine : TutorialBasePanel
{
}
