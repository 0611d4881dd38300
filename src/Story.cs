/*
 * Plain data classes without behaviour: a Story is an array of StoryItem steps, each holding
 * public enum, string, flag and timing fields.
 */
using UnityEngine;
using StoryEnums;

public class StoryItem
{
    public StoryType storyType;
    public StoryPosition position;
    public StoryAnimation animation;
    public StoryPosition targetPos;
    public AllCharacterList character;
    public AllCharacterList battleCharacter;
    public WinLose winLose;
    public string serif;
    public bool waitFlag;
    public BackGroundSprites.BackGrounds background;
    public string characterName;
    public float waitTime;
    public StoryEffect effect;
}

public class Story
{
    /// <summary>
    /// Null until assigned, since nothing here initializes it.
    /// </summary>
    public StoryItem[] items;
}
