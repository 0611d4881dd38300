/*
 * Redraws each parameter row by calling Init on every item in order.
 */
using UnityEngine;

public class ParamMenu : MonoBehaviour {
	[SerializeField]
	private ParamItem[] items;

	public void ResetItems () {
		for (int i = 0; i < items.Length; i++) {
			items [i].Init ();
		}
	}
}
