/*
 * Plays the Close or Open state on the Animators of both shutter halves. Both methods return at
 * once, so callers wait about 0.5 s themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shutter : MonoBehaviour {

	[SerializeField] private Image Right;
	[SerializeField] private Image Left;

	IEnumerator RunShutterOpen() {
		while (true) {
			Left.GetComponent<Animator> ().Play ("Open", -1, 0f);
			Right.GetComponent<Animator> ().Play ("Open", -1, 0f);

			yield return new WaitForSeconds (0.5f);

			Left.gameObject.SetActive (false);
			Right.gameObject.SetActive (false);
			break;
		}
	}

	public void Close() {
		// Layer -1 with time 0 restarts the state from its beginning even if it is already
		// playing.
		Left.GetComponent<Animator> ().Play ("Close", -1, 0f);
		Right.GetComponent<Animator> ().Play ("Close", -1, 0f);
	}

	public void Open() {
		Left.GetComponent<Animator> ().Play ("Open", -1, 0f);
		Right.GetComponent<Animator> ().Play ("Open", -1, 0f);
	}
}
