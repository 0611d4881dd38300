#pragma warning disable 0219

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EndingCharacterBase : MonoBehaviour {
	AnimationCharacters animationCharacters;

	Animator baseAnimator;
	Animator imageAnimator;

	Image characterImage;

	static string Wait = "Wait";
	static string In = "In";
	static string Out = "Out";
	static string End = "End";

	void Start() {
		animationCharacters = FindObjectOfType( typeof( AnimationCharacters ) ) as AnimationCharacters;
		baseAnimator = GetComponent<Animator>();
	}

	/// <summary>
	/// Resets the slot to Wait, swaps in the character, then waits 0.1 seconds before playing In.
	/// </summary>
	public IEnumerator SetAndRun( AllCharacterList character ) {
		baseAnimator.Play( Wait );
		SetCharacter( character );
		yield return new WaitForSeconds( 0.1f );
		baseAnimator.Play( In );
	}

	/// <summary>
	/// Destroys any previous instance first so only one character child exists, then instantiates
	/// the prefab under this transform, keeping its local layout. Characters that isReverse reports
	/// are mirrored by negating the x scale.
	/// </summary>
	public void SetCharacter( AllCharacterList character ) {
		if ( null != characterImage ) {
			Destroy( characterImage.gameObject );
		}

		Image prefab = animationCharacters.GetCharacter( character );

		characterImage = Instantiate( prefab, this.transform, false );

		imageAnimator = characterImage.gameObject.GetComponent<Animator>();

		if ( isReverse( character ) ) {
			Vector3 currentScale = characterImage.transform.localScale;
            currentScale.x *= -1;
			characterImage.transform.localScale = currentScale;
		}
	}

	/// <summary>
	/// Returns false for the five listed characters and true for every other one.
	/// </summary>
	bool isReverse( AllCharacterList character ) {
		switch ( character ) {
			case AllCharacterList.YOUTAROU:
			case AllCharacterList.PC_END:
			case AllCharacterList.PC:
			case AllCharacterList.HEROIN_R:
			case AllCharacterList.RAIBA_HERI:
				return false;
		}

		return true;
	}

	public IEnumerator PlayAnimation( BattleAnimation animation ) {
		if ( null == imageAnimator ) {
			yield break;
		}

		// Layer -1 plays the first state with this name found on any layer; the coroutine then
		// holds for 0.5 seconds.
		imageAnimator.Play( animation.GetStr(), -1);

		yield return new WaitForSeconds( 0.5f );
	}

	public IEnumerator PlayAnimation( string animationStr ) {
		if ( null == imageAnimator ) {
			yield break;
		}

		imageAnimator.Play( animationStr, -1 );

		// Works like the other overload but holds for 3 seconds.
		yield return new WaitForSeconds( 3f );
	}

	public void RunOut() {
		if ( null == imageAnimator ) {
			return;
		}

		baseAnimator.Play( Out );
	}

	public void RunEnd() {
		baseAnimator.Play( End );
	}
	
	public void DestroyCharacter() {
		if ( null != characterImage ) {
			Destroy( characterImage.gameObject );
		}
	}
}
