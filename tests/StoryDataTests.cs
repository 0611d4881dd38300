/*
 * Checks the game's bundled data, not play. DataManager's story flag table must hold one entry per
 * distinct StoryFlagDataIndex value, and each entry must name a scene that StoryReader can read.
 * Fixed indexes must hold fixed scenes, and the flag order must follow the game flow. Every icon
 * and audio path the enums give must load through Resources.
 */
using System;
using System.IO;
using System.Linq;
using CharacterDefinition;
using StoryEnums;
using UnityEngine;
using Xunit;

/// <summary>
/// The data in src/Resources: the story flag table, the scenes it names, the icons and clips.
/// </summary>
[Collection("InProcess")]
public class StoryDataTests {
	static StoryDataTests() {
		// A GUID-named temp directory keeps each run's persistent data apart. A static constructor
		// runs before the first access to Flags, so the path is already in place.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "story-data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	static StoryFlagData[] Flags {
		get { return DataManager.GetInstance().storyFlagDatas; }
	}

	static bool Holds(string title, StoryType type) {
		return StoryReader.ReadStory(title).items.Any(i => i.storyType == type);
	}

	[Fact]
	public void EveryEntryNamesAScene() {
		// Distinct counts enum names that share a number only once, so aliases don't inflate the
		// expected table length.
		int count = Enum.GetValues(typeof(StoryFlagDataIndex)).Cast<int>().Distinct().Count();
		Assert.Equal(count, Flags.Length);
		foreach (StoryFlagData flag in Flags) {
			Assert.NotEmpty(StoryReader.ReadStory(flag.title).items);
			// None starts nothing; only m7's scene, which TrainingManager plays itself, may have it.
			Assert.True(flag.storyFlag != StoryFlag.None || flag.title == "scene_1_5", flag.title);
		}
	}

	[Theory]
	[InlineData(StoryFlagDataIndex.m7, "scene_1_5")]
	[InlineData(StoryFlagDataIndex.SCENE_4_8, "scene_4_8")]
	[InlineData(StoryFlagDataIndex.SCENE_5_1, "scene_5_1")]
	[InlineData(StoryFlagDataIndex.SCENE_9_9, "scene_9_9")]
	public void FixedIndexesHoldTheirScenes(StoryFlagDataIndex index, string title) {
		StoryData story = new StoryData();
		story.SetStoryFlag(index);
		Assert.Equal(title, story.GetStoryFileName());
	}

	[Fact]
	public void FlagsFollowTheGameFlow() {
		Assert.Equal((int)StoryFlagDataIndex.SCENE_9_9, Flags.Length - 1);
		Assert.True(StoryFlagDataIndex.L7_HEROIN < StoryFlagDataIndex.SCENE_5_1);
		Assert.Equal(StoryFlag.Opening, Flags[0].storyFlag);
		Assert.True(Holds(Flags[0].title, StoryType.Special));
		Assert.True(Holds("scene_5_1", StoryType.Special));
		// The forced schedules at m1, m5, m6 and m8 all hold a Rest day.
		foreach (StoryFlagDataIndex i in new[] { StoryFlagDataIndex.m1, StoryFlagDataIndex.m5, StoryFlagDataIndex.m6, StoryFlagDataIndex.m8 }) {
			Assert.Equal(StoryFlag.Rest, Flags[(int)i].storyFlag);
		}
		int challenges = 0;
		for (int i = 0; i < Flags.Length; i++) {
			// SpecialClear and Challenge must come as adjacent pairs, checked from both sides. An
			// unpaired SpecialClear at the last entry throws on the out-of-range index, which
			// still fails the test.
			if (Flags[i].storyFlag == StoryFlag.SpecialClear) {
				Assert.Equal(StoryFlag.Challenge, Flags[i + 1].storyFlag);
			}
			if (Flags[i].storyFlag == StoryFlag.Challenge) {
				Assert.Equal(StoryFlag.SpecialClear, Flags[i - 1].storyFlag);
				Assert.True(Holds(Flags[i].title, StoryType.Challenge), Flags[i].title);
				challenges++;
			}
		}
		// Expects one Challenge per step from PC to HEROIN in AllCharacterList. If PC were 0 and
		// HEROIN 8, eight would be expected.
		Assert.Equal(AllCharacterList.HEROIN - AllCharacterList.PC, challenges);
		Assert.Contains(Flags[Flags.Length - 1].storyFlag, new[] { StoryFlag.Rest, StoryFlag.Training });
	}

	[Fact]
	public void IconsAndClipsLoad() {
		// A path ending in '/' has no file name and is dropped. Distinct merges menus and actions
		// that share an icon.
		var icons = Enum.GetValues(typeof(TrainingMenu)).Cast<TrainingMenu>().Select(m => m.GetIconPath())
			.Concat(Enum.GetValues(typeof(ActionList)).Cast<ActionList>().Select(a => a.GetIconPath()))
			.Where(p => !p.EndsWith("/")).Distinct().ToList();
		Assert.Equal(23, icons.Count);
		foreach (string path in icons) {
			Texture2D texture = Resources.Load(path) as Texture2D;
			Assert.True(texture != null, path);
			Assert.True(texture.width > 0 && texture.height > 0, path);
		}
		var clips = Enum.GetValues(typeof(BgmList)).Cast<BgmList>().Select(b => b.GetFileName())
			.Concat(Enumerable.Range(0, SeBattleListExt.Length()).Select(SeBattleListExt.GetFileName))
			.Concat(Enumerable.Range(0, SeListExt.Length()).Select(SeListExt.GetFileName));
		foreach (string path in clips) {
			// The as cast yields null both for a missing asset and for one of another type, so
			// either case fails here.
			Assert.True(Resources.Load(path) as AudioClip != null, path);
		}
	}
}
