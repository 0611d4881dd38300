/*
 * Owns the player and enemy battle slots and plays their animations together or one at a time.
 * Slots are looked up by casting TargetCharacters to an index, and character images come from the
 * scene's AnimationCharacters, found once in Start. The battle opening is two coroutines run
 * around the shutter: the first loads the player and holds both slots in Wait, and the second
 * plays Enter and then Default one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBaseManager : MonoBehaviour {

    /// <summary>
    /// The array must follow TargetCharacters' order, since every lookup indexes by the enum's
    /// integer value.
    /// </summary>
    [SerializeField] private BattleCharacterBase[] characterBases;
    [SerializeField] private UnityEngine.UI.Image cheer;

    private BattleCharacterBase pc { get { return characterBases[(int)TargetCharacters.Player]; } }
    private BattleCharacterBase enemy { get { return characterBases[(int)TargetCharacters.Enemy]; } }
    AnimationCharacters animationCharacters;

    // Use this for initialization
    void Start () {
        animationCharacters = FindObjectOfType(typeof(AnimationCharacters)) as AnimationCharacters;
    }


    private BattleCharacterBase GetCharacterBase(TargetCharacters target)
    {
        return characterBases[(int)target];
    }


    public IEnumerator BattleStartBeforeShutter()
    {
        // Only the player is loaded here; the enemy slot must already hold a character through
        // SetEnemy, or its Play has no character Animator to use.
        SetPc(AllCharacterList.PC);
        pc.Play(BattleAnimation.Wait);
        enemy.Play(BattleAnimation.Wait);
        yield return new WaitForSeconds(0.4f);
    }

    public IEnumerator BattleStartAfterShutter()
    {
        pc.Play(BattleAnimation.Enter);    
        enemy.Play(BattleAnimation.Enter);
        yield return new WaitForSeconds(1f);

        pc.Play(BattleAnimation.Default);
        enemy.Play(BattleAnimation.Default);
    }
    private void SetCharacter(TargetCharacters target, AllCharacterList character)
    {
        GetCharacterBase(target).SetCharacter(animationCharacters.GetCharacter(character));
    }
    public void SetEnemy(AllCharacterList character)
    {
        SetCharacter(TargetCharacters.Enemy, character);
    }

    public void SetPc(AllCharacterList character)
    {
        SetCharacter(TargetCharacters.Player, character);
    }
    public void AllDefault()
    {
        pc.Play(BattleAnimation.Default);
        enemy.Play(BattleAnimation.Default);
    }
    public void PlayCheer()
    {
        // Layer -1 and time 0 restart Cheer from its beginning even while it is playing.
        cheer.GetComponent<Animator>().Play("Cheer", -1, 0f);
    }
    public void Play(TargetCharacters target ,BattleAnimation animation)
    {
        GetCharacterBase(target).Play(animation);
    }

    public void PlayEnemy(BattleAnimation animation)
    {
        GetCharacterBase(TargetCharacters.Enemy).Play(animation);
    }

    public void PlayPc(BattleAnimation animation)
    {
        GetCharacterBase(TargetCharacters.Player).Play(animation);
    }

    public BattleCharacterBase GetBase( TargetCharacters target)
    {
        return GetCharacterBase(target);
    }


}
