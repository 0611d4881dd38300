/*
 * Opens and closes the settings window behind a shutter transition and saves the general settings
 * when it closes. `instance` is set in Awake so other objects can reach the manager.
 */
using UnityEngine;
using System.Collections;

public class ConfigManager : MonoBehaviour {

	[SerializeField] private ConfigWindow configWindow;

	private Shutter shutter;
	private ConfigWindow window;

	public static ConfigManager instance;

	void Start () {
		shutter = FindObjectOfType(typeof(Shutter)) as Shutter;
	}
	void Awake () {
		instance = this;
	}
	public void Config() {
		StartCoroutine(RunStartConfig());
	}
	/// <summary>
	/// Closes the shutter and waits half a second before building the window, so the window appears
	/// behind the closed shutter. It is placed under the GameManager's general canvas and kept in
	/// `window` for `RunEndConfig`.
	/// </summary>
	public IEnumerator RunStartConfig() {
		shutter.Close();
		yield return new WaitForSeconds(0.5f);
		GameManager gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		GameObject generalCanvas = gameManager.getGeneralCanvas();
		window = Instantiate(configWindow, generalCanvas.gameObject.transform, false);
		
	}
	public void EndConfig() {
		StartCoroutine(RunEndConfig());
	}
	/// <summary>
	/// Needs `window` from an earlier `RunStartConfig`. The settings file is written on every
	/// close.
	/// </summary>
	public IEnumerator RunEndConfig() {
		Destroy(window.gameObject);
		shutter.Open();
		GeneralData.WriteGeneralData();
		yield return new WaitForSeconds(0.5f);
	}
}
