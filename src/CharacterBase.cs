/*
 * Holds one story character image under this object and drives its animations. SetCharacter
 * destroys any previous image, puts in a fresh copy of the template that AnimationCharacters
 * returns, and may mirror it by character and position. Playback is split by where the
 * StoryAnimation value falls in enum order: this object's Animator handles moves such as entering
 * and leaving, and the character's own Animator handles poses. The WithWait coroutines yield on
 * WaitForAnimation or fixed delays, while Play and PlayAttack only start the state. SetCharacter
 * must run before any play method, since each one reads the character's Animator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterBase : MonoBehaviour {

    private EffectController effectController;

    private Image character;

	// Use this for initialization
	void Start () {

        // Looked up once at Start, so PlayAttack and PlayAttackWithWait depend on Start having run
        // before they play an Attack1 effect.
        effectController = FindObjectOfType(typeof(EffectController)) as EffectController;
	}

    // ストーリー中に出すキャラをセットする
    public void SetCharacter(AllCharacterList characterInList ,StoryPosition position)
    {
        AnimationCharacters characters = FindObjectOfType(typeof(AnimationCharacters)) as AnimationCharacters;

        Image characterImage = characters.GetCharacter(characterInList);

        // Destroying the old copy keeps at most one character image under this object.
        if (character != null)
        {
            Destroy(character.gameObject);
        }

        character = Instantiate(characterImage);
        // Passing false keeps the template's local position and scale under this parent, so the
        // mirroring below starts from the template's own scale.
        character.transform.SetParent(gameObject.transform, false);

        // 主人公クラスの場合は向きを反転
        if (characterInList == AllCharacterList.PC &&  position < StoryPosition.OUTSIDE_LEFT)
        {
            return;
        }

        if (characterInList == AllCharacterList.PC_BLACK &&  position < StoryPosition.OUTSIDE_LEFT)
        {
            return;
        }

        if (characterInList == AllCharacterList.HEROIN || characterInList == AllCharacterList.HEROIN_R)
        {
            return;
        }

        if (characterInList == AllCharacterList.SAYURI_DRESS &&  position < StoryPosition.OUTSIDE_LEFT)
        {
            return;
        }

        // SAYURI_DRESS is never mirrored: before OUTSIDE_LEFT the earlier check returns, and from
        // OUTSIDE_LEFT on this check returns.
        if (characterInList != AllCharacterList.PC && characterInList != AllCharacterList.PC_BLACK && position >= StoryPosition.OUTSIDE_LEFT)
        {
            return;
        }

        if (characterInList == AllCharacterList.YOUTAROU && position < StoryPosition.OUTSIDE_LEFT)
        {
            return;
        }

        // 画像反転
        Vector3 scale = character.transform.localScale;
        // Reached only for PC or PC_BLACK at OUTSIDE_LEFT or later, or for any character other
        // than HEROIN, HEROIN_R, SAYURI_DRESS and YOUTAROU before OUTSIDE_LEFT. Negating x mirrors
        // the image, so a scale x of 1 becomes -1.
        scale.x *= -1f;
        character.transform.localScale = scale;
    }

    // 座標を出しておいてからアニメーション
    public IEnumerator PlayWithWait(StoryAnimation animation)
    {
        Animator baseAnimator = gameObject.GetComponent<Animator>();
        // Both Animators are fetched before any branch, so a character must already be set even
        // when the animation is None.
        Animator charaAnimator = character.GetComponent<Animator>();
        if (animation == StoryAnimation.None)
        {
            yield break;
        }

        // A fixed sequence of about 4.5 seconds: base SuzuneFinal, 1.5 s, character Final, 1.5 s,
        // base SuzuneFinalEnd, 1.5 s, then character Default.
        if (animation == StoryAnimation.SuzuneFinal)
        {
            baseAnimator.Play("SuzuneFinal",0,0f);
            yield return new WaitForSeconds(1.5f);
            charaAnimator.Play("Final", 0, 0f);
            yield return new WaitForSeconds(1.5f);
            baseAnimator.Play("SuzuneFinalEnd", 0, 0f);
            yield return new WaitForSeconds(1.5f);
            charaAnimator.Play("Default", 0, 0f);
            yield break;
        }

        // Going by the order of the GetStr table, values up to DushOut (Wait, In, Out, DushIn,
        // DushOut) move only the base object; Attack1 through DownRunning pose only the character;
        // later values such as Damage and Default drive both.
        if (animation <= StoryAnimation.DushOut)
        {
            baseAnimator.Play(animation.GetStr(), 0, 0f);
            // Playing from normalized time 0 on layer 0 restarts the state even when it is already
            // playing.
            yield return new WaitForAnimation(baseAnimator, 0);
            yield break;
        }

        if (animation <= StoryAnimation.DownRunning)
        {
            if (animation == StoryAnimation.Down)
            {
                SoundManager.instance.PlaySE(SeBattleList.Down);
            }

            charaAnimator.Play(animation.GetStr(), 0, 0f);
            yield return new WaitForAnimation(charaAnimator, 0);
            // After Down ends and 0.5 s passes, DownRunning is started, but the coroutine does not
            // wait for it to finish.
            if (animation == StoryAnimation.Down)
            {
                yield return new WaitForSeconds(0.5f);
                charaAnimator.Play(StoryAnimation.DownRunning.GetStr(), 0, 0f);
            }
            yield break;
        }

        charaAnimator.Play(animation.GetStr(), 0, 0f);
        // Both Animators get the same state name, but only the base Animator is waited on.
        baseAnimator.Play(animation.GetStr(), 0, 0f);
        yield return new WaitForAnimation(baseAnimator, 0);
        yield break;
    }


    public IEnumerator PlayAttackWithWait(StoryAnimation animation, StoryPosition targetPos)
    {
        Animator charaAnimator = character.GetComponent<Animator>();
        // The state starts on the character first. Attack1 also plays the hit effect at targetPos
        // and its sound, and any other attack only animates.
        charaAnimator.Play(animation.GetStr(), 0, 0f);

        if (animation == StoryAnimation.Attack1)
        {
            effectController.PlayStoryEffect(BattleEffect.Attack, targetPos);
            SoundManager.instance.PlaySE(SeBattleList.Attack1);
        }
        yield return new WaitForAnimation(charaAnimator, 0);
        yield break;
    }

    // アニメーションを開始して、終了を待たずに次の処理に進む。
    public void Play(StoryAnimation animation)
    {
        Animator baseAnimator = gameObject.GetComponent<Animator>();
        Animator charaAnimator = character.GetComponent<Animator>();
        if (animation == StoryAnimation.None)
        {
            return;
        }

        // Unlike PlayWithWait, SuzuneFinal here starts only the character's Final state and skips
        // the base sequence and the return to Default.
        if (animation == StoryAnimation.SuzuneFinal)
        {
            charaAnimator.Play("Final", 0, 0f);
            return;
        }

        if (animation <= StoryAnimation.DushOut)
        {
            baseAnimator.Play(animation.GetStr(), 0, 0f);
            return;
        }

        if (animation <= StoryAnimation.DownRunning)
        {
            charaAnimator.Play(animation.GetStr(), 0, 0f);
            // Down plays its sound, but DownRunning is not chained here as it is in PlayWithWait.
            if (animation == StoryAnimation.Down)
            {
                SoundManager.instance.PlaySE(SeBattleList.Down);
            }
            return;
        }

        charaAnimator.Play(animation.GetStr(), 0, 0f);
        baseAnimator.Play(animation.GetStr(), 0, 0f);
    }

    // アニメーションを開始して、終了を待たずに次の処理に進む。
    public void PlayAttack(StoryAnimation animation, StoryPosition targetPos)
    {
        // Same as PlayAttackWithWait but returns right after starting the state.
        Animator charaAnimator = character.GetComponent<Animator>();
        charaAnimator.Play(animation.GetStr(), 0, 0f);

        if (animation == StoryAnimation.Attack1)
        {
            effectController.PlayStoryEffect(BattleEffect.Attack, targetPos);
            SoundManager.instance.PlaySE(SeBattleList.Attack1);
        }
    }

    // キャラが登録されているかチェック
    public bool wasSetCharacter()
    {
        // Unity's overloaded comparison also treats a destroyed image as null, so this turns false
        // once a DestroyCharacter call has taken effect.
        if (character == null)
        {
            return false;
        }
        return true;
    }

    // 内包しているキャラを解除(破棄済みキャラへの参照を消去用)
    public void DestroyCharacter()
    {
        if (character != null)
        {
            // The field keeps its reference. After the deferred destroy, Unity's null check makes
            // wasSetCharacter and SetCharacter treat it as unset.
            Destroy(character.gameObject);
        }
    }
}
