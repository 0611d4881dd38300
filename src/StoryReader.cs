/*
 * Loads a story scene from a JSON text asset under Resources/Story and converts every string field
 * of each item into the typed StoryItem that StoryManager plays. Each converter matches the exact
 * name against a table and casts the matching index to the enum, so the order of each table must
 * match its enum's declaration. A missing or unknown name falls back to a default, such as LMid,
 * Comment, None, NONE or School.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using CharacterDefinition;


/// <summary>
/// Raw item as JsonUtility reads it, with every field kept as a string; fields absent from the JSON
/// reach the converters as null.
/// </summary>
[Serializable]
public class StoryItemStr
{
    public string storyType;
    public string position;
    public string animation;
    public string targetPos;
    public string character;
    public string battleCharacter;
    public string serif;
    public string waitFlag;
    public string winLose;
    public string background;
    public string characterName;
    public string waitTime;
    public string effect;
}

public class StoryStr
{
    public StoryItemStr[] items;
}

public class StoryReader : MonoBehaviour {

    static private string path = "Story/";

    /// <summary>
    /// Loads and converts a whole scene; title is the asset name under the Story folder, such as
    /// scene_5_1.
    /// </summary>
    static public Story ReadStory(string title)
    {
        var storyFile = Resources.Load(path + title) as TextAsset;
        StoryStr storyStr = JsonUtility.FromJson<StoryStr>(storyFile.text);

        Story story = new Story();
        story.items = new StoryItem[storyStr.items.Length];


        for (int i = 0; i < storyStr.items.Length; i++)
        {
            StoryItem storyItem = new StoryItem();
            StoryItemStr itemStr = storyStr.items[i];
            storyItem.storyType = StrToStoryType(itemStr.storyType);
            storyItem.position = StrToStoryPosition(itemStr.position);
            storyItem.animation = StrToStoryAnimation(itemStr.animation);
            storyItem.targetPos = StrToStoryPosition(itemStr.targetPos);
            storyItem.character = StrToAllCharacterList(itemStr.character);
            storyItem.battleCharacter = StrToAllCharacterList(itemStr.battleCharacter);
            storyItem.background = StrToBackGround(itemStr.background);
            storyItem.effect = StrToEffects(itemStr.effect);
            storyItem.serif = itemStr.serif;
            storyItem.characterName = itemStr.characterName;
            storyItem.waitTime = StrToWaitTime(itemStr.waitTime);

            // Replaces null text with an empty string and turns the two-character sequence \n into
            // a real line break.
            storyItem.serif = ReplaceSerifStr(storyItem.serif);
            // Only the exact string "true" counts as true; "True" or a missing value gives false.
            storyItem.waitFlag = StrToBool(itemStr.waitFlag);
            
            story.items[i] = storyItem;
        }

        return story;
    }

    static private StoryPosition StrToStoryPosition(string str)
    {
        if (null == str)
        {
            return StoryPosition.LMid;
        }
        // The index equals the StoryPosition value, so None is 10, one past the ten slots.
        string[] strings = { "LUp", "LMidUp", "LMid", "LMidDown", "LDown", "RUp", "RMidUp", "RMid", "RMidDown", "RDown", "None" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (StoryPosition)i;
            }
        }

        return StoryPosition.LMid;
    }

    static private StoryType StrToStoryType(string str)
    {
        if (null == str)
        {
            return StoryType.Comment;
        }
        // Comment is both the first entry and the fallback.
        string[] strings = { "Comment", "Init", "Serif", "SerifL", "SerifLL", "SerifExL", "Action", "ChainAction", "BGM", "Challenge", "Special", "ShutterOpen", "ShutterClose", "BackGround", "NextBattle", "Ending", "TrueEnding", "FadeIn", "FadeOut", "FlushIn", "FlushOut", "Destroy", "Wait", "Effect" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (StoryType)i;
            }
        }

        return StoryType.Comment;
    }

    static private StoryAnimation StrToStoryAnimation(string str)
    {
        if (null == str)
        {
            return StoryAnimation.None;
        }
        string[] strings = { "None", "Wait", "In", "Out", "DushIn", "DushOut", "Attack1", "Down", "DownRunning", "Damage", "Default", "SuzuneFinal" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (StoryAnimation)i;
            }
        }

        return StoryAnimation.None;
    }

    static private AllCharacterList StrToAllCharacterList(string str)
    {
        if (null == str)
        {
            return AllCharacterList.NONE;
        }
        // The first matching entry wins, so a name listed twice always resolves to its earlier
        // index.
        string[] strings = { "PC", "ROKURO", "SIRO", "ZIRO", "LASTBOSS", "GORO", "SABURO", "ICHIRO", "ROKURO", "SIRO", "ZIRO", "LASTBOSS", "HEROIN", "MATSURI", "ZAKO_RED", "ZAKO_BLUE", "ZAKO_GREEN", "ZAKO_YELLOW", "ZAKO_CYAN", "HEROIN_R", "YURIMASK", "MATSURIMASK", "KANEMOCHI", "ICCHI", "NICCHI", "SANCHI", "MASTER", "SUZUNE", "RAIBA", "KOZUE", "YOSSAN", "OLDBOY", "OLDGIRL", "YOSSAN_CAR", "SAYURI_DRESS", "SP", "MEDIC", "MIPOLIN", "DANSHI", "JYOSHI", "SAND_BAG", "RAIBA_HERI", "MATSURI_BIKE", "DANCER_RED", "DANCER_GREEN", "DANCER_BLUE", "YOUTAROU", "WHITE", "PC_BLACK", "NONE" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (AllCharacterList)i;
            }
        }

        return AllCharacterList.NONE;
    }

    static private WinLose StrToWinLose(string str)
    {
        string[] strings = { "Win", "Lose", "None" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (WinLose)i;
            }
        }

        return WinLose.None;
    }

    static private BackGroundSprites.BackGrounds StrToBackGround(string str)
    {
        if (null == str)
        {
            return BackGroundSprites.BackGrounds.School;
        }
        string[] strings = { "School", "Doujyou", "Living", "House", "ChinaDiningOut", "ChinaDiningIn",
                                         "Park", "WareHouse", "SirosRoom", "NormalRoom", "BrokenHouse", "HeriView",
                                         "Apart", "ApartNight", "KozueHouse", "Cafe", "Pachiya", "Party",
                                         "Hospital", "Gym", "GymVip", "Labo", "DoujyouBlack", "Mountain", "Arena"};

        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (BackGroundSprites.BackGrounds)i;
            }
        }

        return BackGroundSprites.BackGrounds.School;
    }

    static private StoryEffect StrToEffects(string str)
    {
        if (null == str)
        {
            return StoryEffect.None;
        }
        string[] strings = { "Hanabi" };
        for (int i = 0; i < strings.Length; i++)
        {
            if (str.Equals(strings[i]))
            {
                return (StoryEffect)i;
            }
        }

        return StoryEffect.None;
    }

    /// <summary>
    /// Uses the invariant culture, so "1.5" always means one and a half seconds; a missing value
    /// gives 0.
    /// </summary>
    static private float StrToWaitTime(string str)
    {
        if (null != str)
        {
            return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
        }
        return 0f;
    }

    static private string ReplaceSerifStr(string str)
    {
        if (null == str)
        {
            return string.Empty;
        }
        return str.Replace(@"\n", "\n");
    }

    static private bool StrToBool(string str)
    {
        if (null == str)
        {
            return false;
        }
        if (str.Equals("true"))
        {
            return true;
        }
        return false;
    }
}
