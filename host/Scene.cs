using UnityEngine;

/// <summary>
/// What the game's scene file and prefabs held, built in code: the main scene (SceneMain.cs) and
/// the prefabs it instantiates (SceneBattle.cs, SceneTraining.cs, SceneStory.cs).
/// Every prefab builder returns its root after EngineHost.MakePrefab (or RegisterPrefab for
/// those loaded by path).
/// </summary>
public static partial class Scene {
	public static void Build() {
		BuildMain();
	}
}
