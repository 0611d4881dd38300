/*
 * Links the config sliders to the shared GeneralData: the BGM and SE volumes are applied to the
 * SoundManager at once, and the text slider sets the story text wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigWindow : MonoBehaviour {

	[SerializeField] private Slider bgmSlider;
	[SerializeField] private Slider seSlider;
	[SerializeField] private Slider textSlider;

	private ConfigManager configManager;
	private GeneralData generalData;

	void Start () {
		configManager = FindObjectOfType(typeof(ConfigManager)) as ConfigManager;
		generalData = GeneralData.GetInstance();
		bgmSlider.value = generalData.soundVolume;
		seSlider.value = generalData.seVolume;
		// Turns the stored wait into the slider's scale: a wait of 0.05 shows as 15. A higher
		// slider value means a shorter wait.
		textSlider.value = 20f - generalData.storyTextWait * 100f;
	}
	public void BgmVolumeChanged() {
		generalData.soundVolume = bgmSlider.value;
		SoundManager.instance.SetSoundVolume();
	} 
	public void SeVolumeChanged() {
		generalData.seVolume = seSlider.value;
		SoundManager.instance.SetSEVolume();
	} 
	public void SeVolumeAccepted() {
		SoundManager.instance.PlaySE(SeBattleList.Agree);
	}
	public void TextSpeedChanged() {
		// Inverse of the mapping in `Start`: 15 gives 0.05 and 20 gives 0.
		generalData.storyTextWait = 0.2f - textSlider.value / 100f;
	}
	public void Accept() {
		configManager.EndConfig();
	}
}
