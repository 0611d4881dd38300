/*
 * Runs the closing sequence. Start caches the background, shutter and game manager found in the
 * scene, so RunEnding must begin after Start has run. RunEnding marks the game cleared, plays
 * music and opens the shutter. It then runs one EndingSet through RunSet with end set, which
 * leaves both characters on screen. Finally it plays their end animations, closes the shutter,
 * shows the supporters and returns to the title. RunSet stages one credit: background, characters
 * entering one by one, staff text and animations, then a wait sized to the text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Ending : MonoBehaviour {

	/// <summary>
	/// スタッフロールを管理するやつ
	/// </summary>
	[SerializeField]
	private EndingCloud endingCloud;

	/// <summary>
	/// One credit screen: background, up to four characters each with an animation, and the text
	/// for EndingCloud. NONE and Wait mean nothing for that slot, which RunSet checks through
	/// isNotNone; nameStr defaults to MainStaff.
	/// </summary>
	private class EndingSet {
		public BackGroundSprites.BackGrounds background = BackGroundSprites.BackGrounds.Doujyou;
		public AllCharacterList right = AllCharacterList.NONE;
		public AllCharacterList center = AllCharacterList.NONE;
		public AllCharacterList left = AllCharacterList.NONE;
		public AllCharacterList back = AllCharacterList.NONE;
		public BattleAnimation rightAnim = BattleAnimation.Wait;
		public BattleAnimation centerAnim = BattleAnimation.Wait;
		public BattleAnimation leftAnim = BattleAnimation.Wait;
		public BattleAnimation backAnim = BattleAnimation.Wait;
		public string roleStr = string.Empty; 
		public string nameStr = MainStaff;
		public string urlStr = string.Empty;
	}

	private static string MainStaff = "ソラノハコ";

	/// <summary>
	/// Credit headings; RunEnding uses only the last one.
	/// </summary>
	private static string[] Roles = {
		"企画",
		"ゲームデザイン",
		"プログラム",
		"グラフィック",
		"エフェクト",
		"シナリオ",
		"フォント やさしさゴシック",
		"フォント あおぞら明朝",
		"BGM素材",
		"SE素材",
		"SE素材",
		"デザイン素材",
		"アイコン素材",
		"エフェクトツール",
		"クラウドファンディング",
		"Special Thanks for",
		"Thank YOU"
	};

	/// <summary>
	/// Indexed by casting EndingBasePosition, so the serialized array needs an entry at each of
	/// LEFT, CENTER, RIGHT and BACK's enum values.
	/// </summary>
	[EnumLabel(typeof(EndingBasePosition))]
	[SerializeField]
	private EndingCharacterBase[] characterBases;

	[SerializeField]
	private Animator shadowAnimator;

	[SerializeField]
	private Image background;

	private EndingCharacterBase Left
	{
		get {
			return this.characterBases[(int)EndingBasePosition.LEFT];
		}
	}
	private EndingCharacterBase Center
	{
		get {
			return this.characterBases[(int)EndingBasePosition.CENTER];
		}
	}
	private EndingCharacterBase Right
	{
		get {
			return this.characterBases[(int)EndingBasePosition.RIGHT];
		}
	}
	private EndingCharacterBase Back
	{
		get {
			return this.characterBases[(int)EndingBasePosition.BACK];
		}
	}

	BackGroundSprites backGroundSprites;
	Shutter shutter;
	GameManager gameManager;

	private void Start()
	{
		this.backGroundSprites = FindObjectOfType (typeof(BackGroundSprites)) as BackGroundSprites;
		this.shutter = FindObjectOfType (typeof(Shutter)) as Shutter;
		this.gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
	}

	public IEnumerator RunEnding()
	{
		this.endingCloud.cleanText ();

		// The one shot here is the closing one, paired with the last role.
		int lastRoleIndex = Roles.Length - 1;

		// 最後構わずにクリア扱いです
		GeneralData.GetInstance().allClearedOnce = true;
		// MVを再生
		SoundManager.instance.PlayBGM(BgmList.Battle);
		yield return new WaitForSeconds(0.5f);
		shutter.Open ();
		yield return new WaitForSeconds(0.5f);

		// FOR PLAYINGだ
		EndingSet forRolling = new EndingSet ();
		forRolling.background = BackGroundSprites.BackGrounds.Party;
		forRolling.right = AllCharacterList.HEROIN_END;
		forRolling.left = AllCharacterList.PC_END;
		forRolling.roleStr = Roles [lastRoleIndex];
		forRolling.nameStr = "For Playing!";
		// Because end is true, RunSet returns after the text wait without sending characters out
		// or fading the shadow.
		yield return this.RunSet (forRolling, true);
		yield return new WaitForSeconds(2f);
		SoundManager.instance.StopBGM();
		// RunEnd is called on both bases before their End animations are awaited, right first,
		// then left.
		Right.RunEnd();
		Left.RunEnd();
		yield return Right.PlayAnimation("End");
		yield return Left.PlayAnimation("End");
		shutter.Close ();
		yield return new WaitForSeconds(0.5f);

		// Supporters is created under the general canvas, awaited and destroyed before the title
		// starts. Title runs as a coroutine of this component, so it lasts only while this object
		// stays active.
		GameObject generalCanvas = gameManager.getGeneralCanvas ();
		Supporters supportersInstance = Instantiate (gameManager.supporters,
			generalCanvas.gameObject.transform, false);
		yield return supportersInstance.ShowSupporters ();
		Destroy (supportersInstance.gameObject);
		StartCoroutine (gameManager.Title (false));
	}

	private IEnumerator RunSet(EndingSet set, bool end = false)
	{
		// 背景の設定
		this.background.sprite = this.backGroundSprites.GetBackgroundSprite (set.background);
		// The shadow fades in before any character appears and fades out only at the end of a set
		// that is not the last.
		this.shadowAnimator.Play ("FadeIn");
		yield return new WaitForSeconds (0.5f);
		// キャラクターの位置付け
		if (isNotNone (set.back)) {
			// Each entrance is awaited, so characters come in one after another: back, right,
			// center, left.
			yield return Back.SetAndRun (set.back);
		};

		// キャラクターの位置付け
		if (isNotNone (set.right)) {
			yield return Right.SetAndRun (set.right);
		};

		// キャラクターの位置付け
		if (isNotNone (set.center)) {
			yield return Center.SetAndRun (set.center);
		};

		// キャラクターの位置付け
		if (isNotNone (set.left)) {
			yield return Left.SetAndRun (set.left);
		};
		yield return new WaitForSeconds (0.5f);

		// エンドロール実行
		StartCoroutine(this.endingCloud.showStaff(set.roleStr, set.nameStr, set.urlStr));

		if (isNotNone(set.centerAnim)) {
			yield return Center.PlayAnimation (set.centerAnim);
		};
		if (isNotNone (set.leftAnim)) {
			yield return Left.PlayAnimation (set.leftAnim);
		};
		if (isNotNone(set.rightAnim)) {
			yield return Right.PlayAnimation (set.rightAnim);
		};
		if (isNotNone(set.backAnim)) {
			yield return Back.PlayAnimation (set.backAnim);
		};

		// This wait starts only after every animation above has finished.
		yield return new WaitForSeconds(this.GetWaitForStaffRole(set));
		if (end) {
			yield break;
		}

		// RunOut is called on all four bases even where a slot was empty; they are destroyed half
		// a second later.
		Right.RunOut ();
		Center.RunOut ();
		Left.RunOut ();
		Back.RunOut ();
		yield return new WaitForSeconds (0.5f);
		Right.DestroyCharacter();
		Center.DestroyCharacter ();
		Left.DestroyCharacter ();
		Back.DestroyCharacter ();
		this.shadowAnimator.Play ("FadeOut");
		yield return new WaitForSeconds (0.5f);
	}

	private bool isNotNone(AllCharacterList character) {
		if (character == AllCharacterList.NONE) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Wait counts as no animation, so a set cannot request Wait explicitly.
	/// </summary>
	private bool isNotNone(BattleAnimation animation) {
		if (animation == BattleAnimation.Wait) {
			return false;
		}
		return true;
	}

	private float GetWaitForStaffRole(EndingSet set)
	{
		// Total characters times EndingCloud.wait plus 0.6 seconds. For the closing set, 9 + 12 =
		// 21 characters give 21 × wait + 0.6.
		return ((float)set.roleStr.Length + (float)set.nameStr.Length) * EndingCloud.wait + 0.6f;
	}

	private void ClearSet(EndingSet set)
	{
		// Resets characters and animations only; the background and the three strings are kept.
		set.right = AllCharacterList.NONE;
		set.left = AllCharacterList.NONE;
		set.center = AllCharacterList.NONE;
		set.back = AllCharacterList.NONE;
		set.rightAnim = BattleAnimation.Wait;
		set.centerAnim = BattleAnimation.Wait;
		set.leftAnim = BattleAnimation.Wait;
		set.backAnim = BattleAnimation.Wait;
	}
}
