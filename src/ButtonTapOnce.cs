/*
 * Declares a UI Button subclass that adds no members, so it behaves exactly like Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTapOnce : Button {
}
