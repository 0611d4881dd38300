/*
 * Shows or hides one Image per weekday and sets its sprite from a training menu's Resources icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScheduleWindow : MonoBehaviour
{
	 // プロパティ
	[SerializeField] private Image[] icons;

	// スケジュールアイコンをリセット
	public void ResetAllIcons()
	{
		for (var i = 0; i < icons.Length; i++)
			icons[i].gameObject.SetActive(false);
	}

	// 指定した日にちメニューアイコンを貼り付ける
	public void SetIcon(WeekDay day, TrainingMenu menu)
	{
		// Indexed by the WeekDay's integer value, so icons must be ordered like that enum.
		icons[(int)day].gameObject.SetActive(true);
		var sprite = Resources.Load<Sprite>(menu.GetIconPath());
		icons[(int)day].sprite = sprite;
	}

	// 指定した日にちの情報を削除
	public void HideIcon(WeekDay day)
	{
		icons[(int)day].gameObject.SetActive(false);
	}
}
