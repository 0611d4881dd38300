/*
 * Save and load panel for slots 1 to 3, with currentDataNum as the state every method shares.
 * OnTap cycles the selected slot and redraws the DataWindow, and SaveData writes the selected
 * slot. LoadData acts only when the slot holds data: it closes the shutter, loads the slot and
 * restarts training through the GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataMenu : MonoBehaviour {
	[SerializeField]
	private DataWindow dataWindow;
	[SerializeField]
	private Text dataText;
	private DataManager dataManager { get { return DataManager.GetInstance (); } }
	private GameManager gameManager;
	private int currentDataNum;
	private Shutter shutter;

	public void LoadData() {
		if (DataManager.isData (currentDataNum)) {
			StartCoroutine(RunLoadData ());			
		}
	}

	public void OnTap() {
		// Cycles 1, 2, 3 and back to 1; for example, 3 becomes 1.
		if (currentDataNum < 3) {
			currentDataNum++;
		} else {
			currentDataNum = 1;
		}
		if (DataManager.isData (currentDataNum)) {
			dataWindow.InitWithDataNum (currentDataNum);
			dataText.text = "Data " + currentDataNum;
		} else {
			dataWindow.SetActive (false);
			dataText.text = "Data " + currentDataNum;
		}
	}

	/// <summary>
	/// The loop body ends in yield break, so it runs once: the shutter closes, half a second
	/// passes, the slot loads, a tenth of a second passes, then training restarts.
	/// </summary>
	IEnumerator RunLoadData () {
		for (;;) {
			gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
			shutter = FindObjectOfType (typeof(Shutter)) as Shutter;
			shutter.Close ();
			yield return new WaitForSeconds (0.5f);
			dataManager.LoadCurrentData (currentDataNum);
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (gameManager.Training (false));
			yield break;
		}
	}

	
	public void SaveData() {
		
		dataManager.SaveData (currentDataNum);
		dataWindow.InitWithDataNum (currentDataNum);
	}

	void Start () {
		gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
		shutter = FindObjectOfType (typeof(Shutter)) as Shutter;
		currentDataNum = 1;
		if (DataManager.isData (currentDataNum)) {
			dataWindow.InitWithDataNum (currentDataNum);
			dataText.text = "Data " + currentDataNum;
		} else {
			dataWindow.SetActive (false);
			dataText.text = "Data " + currentDataNum;
		}
	}
}
