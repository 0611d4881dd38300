/*
 * Keeps one persistent audio player. The first instance becomes the static instance and builds one
 * looping BGM source plus one AudioSource per battle sound and per general sound, each preloaded
 * with its clip from Resources; any later instance destroys its own GameObject. PlaySE indexes
 * those arrays by the enum's integer value, so each enum value must match the file order used at
 * load. Volumes come from GeneralData, which is read first if it is missing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	AudioSource bgmSource;

	AudioSource[] seBattleSources;

	AudioSource[] seSources;

	AudioClip bgmClip;

	public static SoundManager instance;

	public SoundManager()
	{

	}

	void Awake()
	{
		if (null == GeneralData.GetInstance())
		{
			GeneralData.ReadGeneralData();
		}

		if (null == instance)
		{
			instance = this;
			//BGM
			bgmSource = gameObject.AddComponent<AudioSource>();
			bgmSource.volume = GeneralData.GetInstance().soundVolume;
			bgmSource.loop   = true;

			//SE-Battle
			seBattleSources = new AudioSource[SeBattleListExt.Length()];
			for (int i = 0; i < SeBattleListExt.Length(); i++)
			{
				seBattleSources[i] = gameObject.AddComponent<AudioSource>();

				//AudioClip作成
				AudioClip clip = Resources.Load(SeBattleListExt.GetFileName(i)) as AudioClip;
				seBattleSources[i].clip    = clip;
				seBattleSources[i].volume = GeneralData.GetInstance().seVolume;
			}

			//SE
			seSources = new AudioSource[SeListExt.Length()];
			for (int i = 0; i < SeListExt.Length(); i++)
			{
				seSources[i] = gameObject.AddComponent<AudioSource>();

				//AudioClip作成
				AudioClip clip = Resources.Load(SeListExt.GetFileName(i)) as AudioClip;
				seSources[i].clip    = clip;
				seSources[i].volume = GeneralData.GetInstance().seVolume;
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void PlayBGM(BgmList bgmList){
		if (bgmSource.isPlaying) {
			bgmSource.Stop();
		}

		// The clip is loaded again from Resources on every call.
		bgmClip = Resources.Load (BgmListExt.GetFileName (bgmList)) as AudioClip;

		bgmSource.clip = bgmClip;
		bgmSource.volume = GeneralData.GetInstance().soundVolume;
		bgmSource.Play ();
	}

	public void PlaySE(SeBattleList seList)
	{
		// PlayOneShot lets repeated calls overlap instead of cutting off a copy that is already
		// playing.
		seBattleSources[(int)seList].PlayOneShot (seBattleSources[(int)seList].clip);
	}

	public void PlaySE(SeList seList)
	{
		seSources[(int)seList].PlayOneShot (seSources[(int)seList].clip);
	}

	void Start () {
	}

	public void StopBGM(){
		if (bgmSource.isPlaying) {
			bgmSource.Stop();
		}
	}

	/// <summary>
	/// Volumes are only reapplied when these setters run after GeneralData changes.
	/// </summary>
	public void SetSoundVolume(){
		bgmSource.volume = GeneralData.GetInstance().soundVolume;
	}

	public void SetSEVolume(){
		for (int i = 0; i < SeBattleListExt.Length(); i++)
		{
			seBattleSources[i].volume = GeneralData.GetInstance().seVolume;
		}

		for (int i = 0; i < SeListExt.Length(); i++)
		{
			seSources[i].volume = GeneralData.GetInstance().seVolume;
		}
	}
}
