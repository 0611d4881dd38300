/*
 * Forwards a tap to the title screen's load flow with this button's slot number, but only when
 * that slot holds saved data.
 */
using UnityEngine;

public class LoadDataButton : MonoBehaviour {

	[SerializeField]
	private int dataNum;

	public void OnTap() {
		if (DataManager.isData(dataNum)) {			
			var titleObject = FindObjectOfType (typeof(TitleObject)) as TitleObject;
			titleObject.preExecLoadData (dataNum);
		}
	}
}
