/*
 * Title-screen list of save slots, where window i shows slot i + 1. A slot without data gets its
 * content hidden and its image faded to half alpha. Because the method is named Update, Unity also
 * runs it every frame while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleDataWindow : MonoBehaviour {
	[SerializeField]
	private DataWindow[] dataWindows;

	public void CloseWindow() {
		gameObject.SetActive (false);
	}

	void Start () {
		Update ();
	}
	
	
	public void Update() {
		for (int i = 0; i < dataWindows.Length; i++) {
			if (DataManager.isData (i + 1)) {
				dataWindows [i].InitWithDataNum (i + 1);
			} else {
				dataWindows [i].SetActive (false);
				dataWindows [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			}
		}
	}
}
