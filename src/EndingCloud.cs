/*
 * Types a credit entry one character at a time with alternating sound effects, then plays a
 * closing sound and optionally shows a link line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EndingCloud : MonoBehaviour {
	[SerializeField] Text roleText;
	[SerializeField] Text nameText;
	[SerializeField] Text urlText;

	/// <summary>
	/// The per-character delay is static, so every instance shares it.
	/// </summary>
	public static float wait = 0.2f;

	public void cleanText() {
		roleText.text	= string.Empty;
		nameText.text	= string.Empty;
		urlText.text	= string.Empty;
	}

	/// <summary>
	/// Even indexes play Attack1 and odd ones play Attack2. For role "ab" and name "cde" the
	/// coroutine runs 0.4 + 0.3 + 0.6 + 0.2 + 0.3 = 1.8 seconds.
	/// </summary>
	public IEnumerator showStaff( string role, string staffName, string urlStr = "" ) {
		cleanText();

		for ( int i = 0; i < role.Length; i++ ) {
			roleText.text += role[i];

			if ( i % 2 == 0 ) {
				SoundManager.instance.PlaySE( SeBattleList.Attack1 );
			} else {
				SoundManager.instance.PlaySE( SeBattleList.Attack2 );
			}

			yield return new WaitForSeconds( wait );
		}

		yield return new WaitForSeconds( 0.3f );

		for ( int i = 0; i < staffName.Length; i++ ) {
			nameText.text += staffName[i];

			if ( i % 2 == 0 ) {
				SoundManager.instance.PlaySE( SeBattleList.Attack1 );
			} else {
				SoundManager.instance.PlaySE( SeBattleList.Attack2 );
			}

			yield return new WaitForSeconds( wait );
		}

		yield return new WaitForSeconds( wait );
		SoundManager.instance.PlaySE( SeBattleList.DamageAttackFin );

		// cleanText has already emptied the link line, so an empty urlStr leaves it blank.
		if ( urlStr != string.Empty ) {
			urlText.text = urlStr;
		}

		yield return new WaitForSeconds( 0.3f );
	}
}
