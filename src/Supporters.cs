#pragma warning disable 0219

using UnityEngine;
using System.Collections;

public class Supporters : MonoBehaviour {
	bool tapped;
	bool tapEnable;

	[SerializeField]
	GameObject primalService;

	[SerializeField]
	GameObject mcTuyotyan;

	[SerializeField]
	GameObject furyoShoko;
	
	void Start() {
		tapped = false;
		tapEnable = false;
	}
	
	public IEnumerator ShowSupporters() {
		primalService.gameObject.SetActive( true );
		Animator animator = primalService.gameObject.GetComponent<Animator>();
		animator.Play( "FadeIn", 0 );
		
		yield return new WaitForSeconds( 0.5f );
		SoundManager.instance.PlaySE( SeBattleList.Agree );

		yield return new WaitForSeconds( 0.5f );

		showSupporter( mcTuyotyan );

		yield return new WaitForSeconds( 0.5f );
		SoundManager.instance.PlaySE( SeBattleList.Select );

		yield return new WaitForSeconds( 0.5f );

		showSupporter( furyoShoko );

		yield return new WaitForSeconds( 0.5f );
		SoundManager.instance.PlaySE( SeBattleList.Select );

		yield return new WaitForSeconds( 0.5f );

		tapEnable = true;
		yield return new WaitUntil( () => true == tapped );
	}

	/// <summary>
	/// Activates the panel and plays its SupportersFadeIn state on layer 0.
	/// </summary>
	void showSupporter( GameObject supporter ) {
		supporter.gameObject.SetActive( true );
		Animator anim = supporter.gameObject.GetComponent<Animator>();
		anim.Play( "SupportersFadeIn", 0 );
	}

	void Update() {
		if ( ! tapEnable ) {
			return;
		}

		switch ( AppUtil.GetTouch() ) {
			case AppUtil.TouchInfo.Ended:
				tapped = true;
				break;
		}
	}
}
