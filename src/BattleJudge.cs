/*
 * Shows the end-of-battle judge animation and plays the Agree sound after 0.3 seconds; a caller
 * yielding on Show waits about 1.3 seconds in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleJudge : MonoBehaviour {

    public IEnumerator Show()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Judge");
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlaySE(SeBattleList.Agree);
        yield return new WaitForSeconds(1f);
    }	
}
