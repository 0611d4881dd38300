/*
 * Tracks the in-game calendar (weekday and remaining days), the next opponent and a down flag.
 */
using System;

[Serializable]
public class GameData {
	public WeekDay weekDay;
	public AllCharacterList nextBattle;
	public int days;
	public bool downFlag;
	public GameData() {
		this.nextBattle = AllCharacterList.ROKURO;
		this.weekDay = WeekDay.Sun;
		this.days = 365;
		this.downFlag = false;
	}
	/// <summary>
	/// From Sun, or any value numbered at or above it, the weekday wraps to Mon; any other value
	/// steps to the next value.
	/// </summary>
	public void AddWeekDay() {
		int weekDayNumber = (int)weekDay;
		if ((int)WeekDay.Sun <= weekDayNumber) {
			weekDay = WeekDay.Mon;
			return;
		}
		weekDay = (WeekDay)(weekDayNumber + 1);
	}
	public void SubDay() {
		this.days--;
	}
	public void ResetDays() {
		this.days = 366;
	}
}
