/*
 * Holds one battle slot's swappable character image and routes each animation to the slot's
 * Animator, to the character's Animator, or to both. SetCharacter must run before Play, because
 * Play reads the Animator on the instantiated character.
 */
using UnityEngine;

public class BattleCharacterBase : MonoBehaviour {

    private UnityEngine.UI.Image character;

    public void SetCharacter(UnityEngine.UI.Image createCharacter)
    {
        if(null != character)
        {
            Destroy(character.gameObject);
        }

        // A copy of the passed image is instantiated and parented with worldPositionStays false,
        // so it keeps its local layout inside the slot.
        character = Instantiate(createCharacter );
        character.transform.SetParent(this.gameObject.transform,false);

    }
    public void Play(BattleAnimation animation)
    {
        var selfAnim = gameObject.GetComponent<Animator>();
        var charaAnim = character.gameObject.GetComponent<Animator>();
        // Back through Wait move only the slot, CriticalAttack through RushAttackForward play on
        // both, and Attack1 onwards play only on the character; layer -1 and time 0 restart the
        // state.
        if (animation <= BattleAnimation.Wait)
        {
            selfAnim.Play(animation.GetStr(), -1, 0f);
        }
        else if(animation <= BattleAnimation.RushAttackForward )
        {
            selfAnim.Play(animation.GetStr(), -1, 0f);
            charaAnim.Play(animation.GetStr(), -1, 0f);
        }
        else
        {
            charaAnim.Play(animation.GetStr(), -1, 0f);
        }
        
    }
}
