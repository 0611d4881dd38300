/*
 * Shows Effekseer effects for the battle, story and training scenes. Each Play method starts a
 * coroutine on this component. The coroutine loads a prefab from Resources by the path GetPath
 * builds and instantiates it as a child of this transform. It then sets a world rotation and
 * position chosen by effect kind and side, plays the emitter, waits, and destroys the instance.
 * The static xPositionRate is shared by every EffectController and scales X in most computed
 * positions. The public StoryEffect overload of RunStoryEffect is not started here, so its caller
 * must start or yield it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal static class BattleEffectExt {

	/// <summary>
	/// Folder inside a Resources root, put in front of each prefab name.
	/// </summary>
	private static string dirPath = "Prefabs/Effects/";

	/// <summary>
	/// エフェクトのパスを作成する
	/// </summary>
	/// <param name="effect">Effect.</param>
	public static string GetPath(this BattleEffect effect)
	{
		// Indexed by the enum's integer value, so the entries must stay in BattleEffect's
		// declaration order. A value outside the 22 entries throws IndexOutOfRangeException. Some
		// names repeat, so different effects can share one prefab.
		string[] strArr = {
			"Attack",
			"AttackRed",
			"AttackRedLarge",
			"AttackBlue",
			"AttackGreen",
			"Guard",
			"SkillRed",
			"SkillBlue",
			"SkillGreen",
			"SkillYellow",
			"SkillCyan",
			"SkillPurple",
			"HpRecover",
			"SpRecover",
			"ParamDownRed",
			"ParamDownGreen",
			"ParamDownBlue",
			"ParamDownYellow",
			"ParamDownCyan",
			"Attack",
			"LevelUp",
			"LevelUp"
		};

		return dirPath + strArr[(int)effect];
	}
}

public class EffectController : MonoBehaviour {

	// 一部のエフェクトは大きさが左右同じでないためそれを調整するもの
	private static float xPositionRate = 1f;

	/// <summary>
	/// Writes the static field, so the new rate applies to every EffectController. Positions
	/// already assigned to running effects are not recomputed.
	/// </summary>
	public void setXPositionRate(float value)
	{
		xPositionRate = value;
	}

	/// <summary>
	/// Battleシーンでエフェクトを出す
	/// </summary>
	/// <param name="battleEffect">Effectの種類.</param>
	/// <param name="actor">Effectを出す人.</param>
	public void PlayBattleEffect(BattleEffect battleEffect,
		TargetCharacters actor)
	{
		// Returns at once; the effect plays and is removed over the next 1.5 seconds, and like any
		// coroutine it stops if this object is disabled or destroyed.
		StartCoroutine(RunBattleEffect(battleEffect, actor));
	}

	/// <summary>
	/// Battleでエフェクトを出すコルーチン
	/// </summary>
	/// <returns>The battle effect.</returns>
	/// <param name="battleEffect">Battle effect.</param>
	/// <param name="actor">Actor.</param>
	IEnumerator RunBattleEffect(BattleEffect battleEffect,
		TargetCharacters actor)
	{
		// The loop body runs once: every path reaches yield break after a single play.
		while (true) {
			// エフェクトの場所
			Vector3 effectPos = Vector3.zero;
			Quaternion effectRotation = Quaternion.identity;

			// Default facing: LEFT keeps no rotation, and any other side is mirrored 180 degrees
			// about Y. Guard and the skill range below replace this.
			if (actor == TargetCharacters.LEFT) {
				effectRotation = Quaternion.Euler(0f, 0f, 0f);
			} else {
				effectRotation = Quaternion.Euler(0f, 180f, 0f);
			}

			// A missing prefab gives null here, and Instantiate then throws.
			GameObject prefab = (GameObject)Resources.Load(
				battleEffect.GetPath());

			// 作る
			GameObject preEffect = Instantiate(prefab,
				transform.position, Quaternion.identity, this.transform);
			// コンポーネント取得
			EffekseerEmitter effect 
				= preEffect.GetComponent<EffekseerEmitter>();

			// エフェクトを出す場所を決定する
			if (battleEffect == BattleEffect.WormUp) {  // ワームが出るエフェクト
				// WormUp uses a fixed world point that ignores xPositionRate; only the facing
				// still depends on the side.
				effectPos = new Vector3(6.0f, 0f, 1f);
			} else if (battleEffect == BattleEffect.Attack) {
				if (actor == TargetCharacters.LEFT) {
					// Attack positions are world coordinates: LEFT gets +0.68 and the other side
					// -0.78, each times xPositionRate. With a rate of 1.2, a right-side Attack
					// lands at (-0.936, 1.5, 1).
					effectPos = new Vector3
					((0.68f) * xPositionRate, 1.5f, 1f);
				} else {
					effectPos = new Vector3
					((-0.78f) * xPositionRate, 1.5f, 1f);
				}
			} else if ((battleEffect == BattleEffect.AttackRed)
					|| (battleEffect == BattleEffect.AttackRedLarge)) {
				// Same X values as Attack, placed lower at Y 1.28; AttackBlue repeats these
				// numbers and AttackGreen uses Y 1.12.
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((0.68f) * xPositionRate, 1.28f, 1f);
				} else {
					effectPos = new Vector3
					((-0.78f) * xPositionRate, 1.28f, 1f);
				}
			} else if (battleEffect == BattleEffect.AttackBlue) {
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((0.68f) * xPositionRate, 1.28f, 1f);
				} else {
					effectPos = new Vector3
					((-0.78f) * xPositionRate, 1.28f, 1f);
				}
			} else if (battleEffect == BattleEffect.AttackGreen) {
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((0.68f) * xPositionRate, 1.12f, 1f);
				} else {
					effectPos = new Vector3
					((-0.78f) * xPositionRate, 1.12f, 1f);
				}
			} else if (battleEffect == BattleEffect.Guard) {
				if (actor == TargetCharacters.LEFT) {
					// Guard rotates LEFT 180 degrees about Z instead of Y and leaves the other
					// side unrotated, overriding the default facing.
					effectRotation = Quaternion.Euler(0f, 0f, 180f);
				} else {
					effectRotation = Quaternion.Euler(0f, 0f, 0f);
				}

				if (actor == TargetCharacters.LEFT) {
					// Guard uses the mirrored side of the attacks: negative X for LEFT, positive
					// for the other side.
					effectPos = new Vector3
					((-0.75f) * xPositionRate, 1.5f, 1f);
				} else {
					effectPos = new Vector3
					((0.65f) * xPositionRate, 1.5f, 1f);
				}
			} else if (battleEffect == BattleEffect.HpRecover) {
				if (actor == TargetCharacters.LEFT) {
					// Recovery effects sit further out at ±1.25; HpRecover is low at Y 0.5 and
					// SpRecover higher at Y 1.5.
					effectPos = new Vector3
					((-1.25f) * xPositionRate, 0.5f, 1f);
				} else {
					effectPos = new Vector3
					((1.25f) * xPositionRate, 0.5f, 1f);
				}
			} else if (battleEffect == BattleEffect.SpRecover) {
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((-1.25f) * xPositionRate, 1.5f, 1f);
				} else {
					effectPos = new Vector3
					((1.25f) * xPositionRate, 1.5f, 1f);
				}
			} else if (((int)BattleEffect.SkillRed
				          <= (int)battleEffect) &&
				    ((int)battleEffect <= (int)BattleEffect.SkillPurple)) {
				// Integer range check, so every enum value declared between SkillRed and
				// SkillPurple takes this branch. Skills are unrotated on either side.
				effectRotation = Quaternion.Euler(0f, 0f, 0f);
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((-1.35f) * xPositionRate, 0.5f, 1f);
				} else {
					effectPos = new Vector3
					((1.3f) * xPositionRate, 0.5f, 1f);
				}
			} else if (((int)BattleEffect.ParamDownRed
				          <= (int)battleEffect) &&
				    ((int)battleEffect <= (int)BattleEffect.ParamDownCyan)) {
				// ParamDown sits on the side opposite to skills: +1.35 for LEFT and -1.3
				// otherwise, at Y 1.5. An effect matched by no branch stays at the world origin.
				if (actor == TargetCharacters.LEFT) {
					effectPos = new Vector3
					((1.35f) * xPositionRate, 1.5f, 1f);
				} else {
					effectPos = new Vector3
					((-1.3f) * xPositionRate, 1.5f, 1f);
				}
			}

			// Rotation and position are world-space values set after Instantiate, so the spawn
			// point given to Instantiate is replaced right away.
			effect.transform.rotation = effectRotation;
			// エフェクトを光らせる場所を決定する
			effect.transform.position = effectPos;
			effect.Play();
			// Fixed lifetime: the instance is destroyed after 1.5 seconds whether or not the
			// emitter has finished.
			yield return new WaitForSeconds(1.5f);

			// エフェクトを削除する
			Destroy(preEffect);
			yield break;

		}
	}


	/// <summary>
	/// Storyシーンでエフェクトを出す
	/// </summary>
	/// <param name="battleEffect">Effect.</param>
	/// <param name="pos">Position.</param>
	public void PlayStoryEffect(
		BattleEffect battleEffect, StoryPosition pos)
	{
		// Fire-and-forget like PlayBattleEffect; the instance is removed 1.5 seconds later.
		StartCoroutine(RunStoryEffect(battleEffect, pos));
	}

	/// <summary>
	/// Storyシーンでエフェクトを出すコルーチン
	/// </summary>
	/// <returns>The story effect.</returns>
	/// <param name="battleEffect">Battle effect.</param>
	/// <param name="pos">Position.</param>
	IEnumerator RunStoryEffect(
		BattleEffect battleEffect, StoryPosition pos)
	{
		// Start at 0 and are assigned only for the ten named slots below. Any other slot keeps 0
		// before the effect offsets are added.
		float posX = 0f;
		float posY = 0f;
		float posZ = 1f;

		while (true) {
			// 左のキャラクターを光らせているかどうか
			bool posLeft = true;
			// エフェクトの場所
			Vector3 effectPos = Vector3.zero;
			Quaternion effectRotation = Quaternion.identity;

			// StoryPosition values before OUTSIDE_LEFT count as left-side slots, so the enum has to
			// list the left slots first.
			if (pos < StoryPosition.OUTSIDE_LEFT) {
				posLeft = true;
				// Story facing is the reverse of battle: left-side slots are mirrored about Y and
				// right-side ones are not.
				effectRotation = Quaternion.Euler(0f, 180f, 0f);
			} else {
				posLeft = false;
				effectRotation = Quaternion.Euler(0f, 0f, 0f);
			}

			GameObject prefab = (GameObject)Resources.Load(
				battleEffect.GetPath());
			// 作る
			GameObject preEffect = Instantiate
				(prefab, transform.position, Quaternion.identity, this.transform);
			// コンポーネント取得
			EffekseerEmitter effect = 
				preEffect.GetComponent<EffekseerEmitter>();

			// Base distance from centre by height: from Up to Down, each step moves X 0.3 further
			// out and Y 0.9 lower. For example, Up is (0.28, 3.4), Mid is (0.88, 1.6) and Down is
			// (1.48, -0.2).
			if ((pos == StoryPosition.LMid)
				|| (pos == StoryPosition.RMid)) {
				posX = 0.88f;
				posY = 1.6f;
			} else if ((pos == StoryPosition.LMidUp)
				|| (pos == StoryPosition.RMidUp)) {
				posX = 0.58f;
				posY = 2.5f;
			} else if ((pos == StoryPosition.LUp)
				|| (pos == StoryPosition.RUp)) {
				posX = 0.28f;
				posY = 3.4f;
			} else if ((pos == StoryPosition.LMidDown)
				|| (pos == StoryPosition.RMidDown)) {
				posX = 1.18f;
				posY = 0.7f;
			} else if ((pos == StoryPosition.LDown)
				|| (pos == StoryPosition.RDown)) {
				posX = 1.48f;
				posY = -0.2f;
			}

			if ((pos == StoryPosition.LUp)
				|| (pos == StoryPosition.LMidUp)
				|| (pos == StoryPosition.LMid)
				|| (pos == StoryPosition.LMidDown)
				|| (pos == StoryPosition.LDown)) {
				// Left slots use the same distances on the negative X side.
				posX = -posX;
			}

			if (((int)BattleEffect.SkillRed
				<= (int)battleEffect) &&
				((int)battleEffect <= (int)BattleEffect.SkillPurple)) {
				// Skills sit 0.8 lower and 0.4 further out. For a left-side LMid with rate 1, X
				// goes from 0.88 to -0.88 to -1.28, and Y goes from 1.6 to 0.8.
				effectRotation = Quaternion.Euler(0f, 0f, 0f);
				posY -= 0.8f;
				if (posLeft) {
					posX -= 0.4f;
				} else {
					posX += 0.4f;
				}

			} else if (((int)BattleEffect.ParamDownRed
				       <= (int)battleEffect) &&
				((int)battleEffect <= (int)BattleEffect.ParamDownCyan)) {

				// ParamDown only moves 0.4 outward and keeps the slot's height.
				if (posLeft) {
					posX -= 0.4f;
				} else {
					posX += 0.4f;
				}

			} else if (battleEffect == BattleEffect.HpRecover) {
				// HpRecover gets the same shift as skills but keeps the facing chosen by side.
				posY -= 0.8f;
				if (posLeft) {
					posX -= 0.4f;
				} else {
					posX += 0.4f;
				}

			} else if (battleEffect == BattleEffect.SpRecover) {
				// SpRecover moves outward only, like ParamDown.
				if (posLeft) {
					posX -= 0.4f;
				} else {
					posX += 0.4f;
				}

			} else if (battleEffect == BattleEffect.Guard) {
				if (posLeft) {
					// Guard moves 0.1 inward and rotates left slots 180 degrees about Z, replacing
					// the side's Y mirroring.
					posX += 0.1f;
					effectRotation = Quaternion.Euler(0f, 0f, 180f);
				} else {
					posX -= 0.1f;
					effectRotation = Quaternion.Euler(0f, 0f, 0f);
				}
			} else if(battleEffect == BattleEffect.WormUp){
				// WormUp discards the slot position. Unlike the battle path, its 6.0 is still
				// multiplied by xPositionRate below.
				posX = 6.0f;
				posY = 0f;
			}

			effect.transform.rotation = effectRotation;
			// エフェクトを光らせる場所を決定する
			effect.transform.position = new Vector3
			(posX * xPositionRate, posY, posZ);
			effect.Play();
			yield return new WaitForSeconds(1.5f);

			// エフェクトを削除する
			Destroy(preEffect);
			yield break;

		}
	}

	/// <summary>
	/// Lastストーリーのエフェクトを出すコルーチンを実行
	/// </summary>
	public IEnumerator RunStoryEffect(StoryEffect storyEffect)
	{
		// Looked up on every call; the four PlaySE calls below need a SoundManager in the scene.
		SoundManager soundManager = FindObjectOfType (typeof(SoundManager)) as SoundManager;

		// This GetPath is StoryEffectExt's, which takes a StoryEffect.
		GameObject prefab = (GameObject)Resources.Load(
			storyEffect.GetPath());
		// 作る
		GameObject preEffect = Instantiate
			(prefab, transform.position, Quaternion.identity, this.transform);
		// コンポーネント取得
		EffekseerEmitter effect = 
			preEffect.GetComponent<EffekseerEmitter>();

		float posX = 0f;
		float posY = 0f;
		float posZ = 1f;

		// One emitter is moved and replayed four times, alternating left and right with only X
		// scaled. Each shot plays the same sound effect, 0.8 seconds apart, and the instance is
		// destroyed after 3.2 seconds in total.
		while (true) {

			posX = -1.3f * xPositionRate;
			posY = 2.9f;
			effect.transform.position = new Vector3
			(posX, posY, posZ);
			effect.Play();
			soundManager.PlaySE(SeBattleList.DamageAttackFin);
			yield return new WaitForSeconds(0.8f);

			posX = 1.3f * xPositionRate;
			posY = 1f;
			effect.transform.position = new Vector3
			(posX, posY, posZ);
			effect.Play();
			soundManager.PlaySE(SeBattleList.DamageAttackFin);
			yield return new WaitForSeconds(0.8f);

			posX = -1f * xPositionRate;
			posY = 2f;
			effect.transform.position = new Vector3
			(posX, posY, posZ);
			effect.Play();
			soundManager.PlaySE(SeBattleList.DamageAttackFin);
			yield return new WaitForSeconds(0.8f);

			posX = 1f * xPositionRate;
			posY = 3.2f;
			effect.transform.position = new Vector3
			(posX, posY, posZ);
			effect.Play();
			soundManager.PlaySE(SeBattleList.DamageAttackFin);
			yield return new WaitForSeconds(0.8f);

			// エフェクトを削除する
			Destroy(preEffect);
			yield break;

		}
	}

	/// <summary>
	/// Trainingシーンでエフェクトを出す
	/// </summary>
	/// <param name="effect">Effect.</param>
	public void PlayTrainingEffect(BattleEffect effect)
	{
		// Fire-and-forget; only the two level-up effects show anything.
		StartCoroutine(RunTrainingEffect(effect));
	}

	/// <summary>
	/// Trainingシーンでエフェクトを出すコルーチン
	/// </summary>
	/// <returns>The training effect.</returns>
	/// <param name="battleEffect">Battle effect.</param>
	IEnumerator RunTrainingEffect(BattleEffect battleEffect)
	{
		GameObject prefab = (GameObject)Resources.Load(
			battleEffect.GetPath());
		// 作る
		GameObject preEffect = Instantiate
			(prefab, transform.position, Quaternion.identity, this.transform);
		// コンポーネント取得
		EffekseerEmitter effect = 
			preEffect.GetComponent<EffekseerEmitter>();
		float posX = 0f;
		float posY = 0f;
		float posZ = 1f;

		while (true) {
			// Any effect other than the two level-up ones returns with nothing played, and the
			// instance it created is removed.
			if (battleEffect == BattleEffect.LevleUp) {
				// Uses the same point as the first story shot: (-1.3 × rate, 2.9, 1).
				posX = -1.3f * xPositionRate;
				posY = 2.9f;
			} else if (battleEffect == BattleEffect.WormUpLevelUp) {
				// posY stays 0, and this X is not scaled by xPositionRate.
				posX = 6.0f;
			} else {
				Destroy(preEffect);
				yield break;
			}

			effect.transform.position = new Vector3
			(posX, posY, posZ);
			effect.Play();
			yield return new WaitForSeconds(1.5f);

			// エフェクトを削除する
			Destroy(preEffect);
			yield break;

		}
	}
}
