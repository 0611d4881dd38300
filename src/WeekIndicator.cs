/*
 * Shows the sprite at index (int)day on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeekIndicator : MonoBehaviour {

	[SerializeField] Sprite[] sprites;

	public void SetWeekDay(WeekDay day) {
		this.gameObject.GetComponent<Image> ().sprite = sprites [(int)day];
	}
}
