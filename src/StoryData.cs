/*
 * Holds story progress. storyFlagDataIndex points into the story flag list held by DataManager,
 * and the getters read the title and flag at that index. The index must therefore stay below that
 * list's length. The storyFlagDatas field here is not what they read. The index moves forward by
 * one or is set from a StoryFlagDataIndex.
 */
using UnityEngine;

public class StoryData
{
	public BattleType storyBattleType;

	public int storyIndex;

	public bool storyRunning;

	public StoryFlag storyFlag;

	public StoryFlagData[] storyFlagDatas;
	public int storyFlagDataIndex;

	public bool specialCleared;


	public StoryData()
	{
		storyBattleType = BattleType.None;
		storyIndex = 0;
		storyFlagDataIndex = 0;
		storyRunning = false;
		specialCleared = false;
	}

	private DataManager dataManager
	{
		get{ return DataManager.GetInstance (); }
	}

	private StoryFlagData[] _storyFlagDatas
	{
		get{ return dataManager.storyFlagDatas; }
	}

	/// <summary>
	/// 現在の日付のストーリーファイル名を取得
	/// </summary>
	/// <returns>ストーリーファイル名</returns>
	public string GetStoryFileName()
	{
		return _storyFlagDatas [storyFlagDataIndex].title;
	}

	/// <summary>
	/// 現在の日付のストーリーフラグを取得
	/// </summary>
	/// <returns>現在の日付のストーリーフラグ</returns>
	public StoryFlag GetCurrentStoryFlag()
	{
		return _storyFlagDatas [storyFlagDataIndex].storyFlag;
	}

	/// <summary>
	/// ストーリーフラグIndexをすすめる
	/// </summary>
	public void AddStoryFlagDataIndex()
	{
		this.storyFlagDataIndex++;
	}

	/// <summary>
	/// ストーリーフラグのIndexをセットする
	/// </summary>
	/// <param name="index">セットするフラグのindex</param>
	public void SetStoryFlag(StoryFlagDataIndex index)
	{
		this.storyFlagDataIndex = (int)index;
	}

	/// <summary>
	/// 現在のストーリーフラグのIndex
	/// </summary>
	/// <returns>ストーリーフラグのindex</returns>
	public StoryFlagDataIndex GetStoryFlagDataIndex()
	{
		return (StoryFlagDataIndex)this.storyFlagDataIndex;
	}

	/// <summary>
	/// ストーリーフラグのIndexがヒロインの時trueを返す
	/// </summary>
	/// <returns>The heroin.</returns>
	public bool IsHeroin()
	{
		// True for every index up to and including L7_HEROIN, so the heroine entries must come
		// first in that enum.
		return (this.GetStoryFlagDataIndex() <= StoryFlagDataIndex.L7_HEROIN);
	}

	/// <summary>
	/// ストーリーフラグのIndexが非ヒロインの時trueを返す
	/// </summary>
	/// <returns>The not heroin.</returns>
	public bool IsNotHeroin()
	{
		return !IsHeroin();
	}
}
