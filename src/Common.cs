/*
 * Static helpers shared across screens: a skill's icon loaded as a Sprite, weekend and
 * skill-validity checks against game data, and a log of the calling method. The data properties
 * fetch the DataManager singleton again on every access instead of caching it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Common {
	public Common() {
	}

	/** 共通のやつ */

	private static DataManager dataManager {
		get {
			return DataManager.GetInstance();
		}
	}

	private static ParamData paramData {
		get {
			return dataManager.paramData;
		}
	}

	private static BattleData battleData {
		get {
			return dataManager.battleData;
		}
	}

	private static GameData gameData {
		get {
			return dataManager.gameData;
		}
	}

	private static StoryData storyData {
		get {
			return dataManager.storyData;
		}
	}

	/// <summary>
	/// Loads the Texture2D at the action's icon path from Resources and wraps the whole texture in
	/// a Sprite pivoted at its bottom-left corner. The path must resolve to a Texture2D, because
	/// its width and height are read.
	/// </summary>
	public static Sprite GetSkillIcon( Skill skill ) {
		string iconPath = skill.action.GetIconPath();
		Texture2D texture = Resources.Load( iconPath ) as Texture2D;

		Rect rect = new Rect( 0, 0, texture.width, texture.height );

		return Sprite.Create( texture, rect, Vector2.zero );
	}

	public static bool IsWeekEnd() {
		if ( gameData.weekDay == WeekDay.Sat ) {
			return true;
		}

		if ( gameData.weekDay == WeekDay.Sun ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// A skill counts as valid only when it is non-null and its action is not ActionList.None.
	/// </summary>
	public static bool IsValidSkill( Skill skill ) {
		if ( skill == null ) {
			return false;
		}

		if ( skill.action == ActionList.None ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// StackFrame(1) is the caller's frame, so a call from Foo.Bar("x") logs "*** [Foo] Bar() /
	/// [LogMessage] x ***"; with no message the suffix is left out.
	/// </summary>
	public static void LogCurrentMethod( string logMessage = "" ) {
		var st     = new System.Diagnostics.StackFrame( 1 );
		var method = st.GetMethod().Name + "()";
		var klass  = st.GetMethod().ReflectedType.FullName;

		string logStr = string.Empty;

		if ( logMessage != string.Empty ) {
			logStr = " / [LogMessage] " + logMessage;
		}

		Debug.Log( "*** [" + klass + "] " + method + logStr + " ***" );
	}
}
