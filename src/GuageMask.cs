using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales a mask's width to show a gauge fill, while keeping the gauge image pinned at its first
/// position.
/// </summary>
public class GuageMask : MonoBehaviour {

	[SerializeField] public Image guage;
	Vector3 originGuagePos;
	Vector2 originSizeDelta;
	RectTransform rect;
	RectTransform guageRect;

	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>(); 
		guageRect = guage.GetComponent<RectTransform>(); 
		// A zero value means the field is not captured yet. Without this check a later Start would
		// overwrite the values that ChangeWidth already took.
		if (Vector2.zero == originSizeDelta) {
			originSizeDelta = new Vector2 (rect.sizeDelta.x, rect.sizeDelta.y);
		}
		if (Vector3.zero == originGuagePos) {
			originGuagePos = guageRect.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// widthRate 0.5 halves the original width. It can run before Start, so the fields are filled
	/// lazily here.
	/// </summary>
	public void ChangeWidth (float widthRate) {
		if (null == rect) {
			rect = GetComponent<RectTransform>(); 
		}
		if (null == guageRect) {
			guageRect = guage.GetComponent<RectTransform>(); 
		}
		if (Vector2.zero == originSizeDelta) {
			originSizeDelta = new Vector2 (rect.sizeDelta.x, rect.sizeDelta.y);
		}
		if (Vector3.zero == originGuagePos) {
			originGuagePos = guageRect.transform.position;
		}
		rect.sizeDelta = new Vector2 (originSizeDelta.x * widthRate, originSizeDelta.y);
		guage.transform.position = originGuagePos;
	}
}
