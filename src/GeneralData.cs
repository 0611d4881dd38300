/*
 * Holds settings kept across all save slots: audio volumes, story text speed and play-progress
 * flags. The single instance is built in the static constructor and taken from the settings file
 * when it exists, otherwise from the defaults. `ReadGeneralData` and `WriteGeneralData` reload and
 * save it.
 */
using UnityEngine;
using System.IO;

public class GeneralData :MonoBehaviour {
	public bool paidForLatterHalf;
	public bool playedFirstHalf;
	public bool playedLatterHalf;

	public float soundVolume;
	public float seVolume;
	public float storyTextWait;
	public bool allClearedOnce;

	GeneralData() { 
		if (File.Exists(SaveDataBase.generalDataPath)) {
			instance = GeneralDataReader.Read();
			return;
		}
        this.paidForLatterHalf = false;
		this.playedFirstHalf = false;
		this.playedLatterHalf = false;
		this.soundVolume = 0.35f;
		this.seVolume = 1f;
		this.storyTextWait = 0.05f;
		this.allClearedOnce = false;
	}
	static GeneralData instance;
	// The constructor sets instance itself when it reads the file; only a fresh object is kept here.
	static GeneralData() {
		GeneralData created = new GeneralData();
		if (ReferenceEquals(instance, null)) {
			instance = created;
		}
	}
	public static GeneralData GetInstance() {
		return instance; 
	}
	/// <summary>
	/// When no file exists, the current instance is kept unchanged.
	/// </summary>
	public static void ReadGeneralData() {
		if (File.Exists(SaveDataBase.generalDataPath)) {
			instance = GeneralDataReader.Read();
		}
	}
    public static void WriteGeneralData() {
        GeneralDataWriter.Write(instance);
    }
}
