/*
 * On tap, deletes this icon's weekday schedule through the TrainingScheduler found in the scene at
 * Start.
 */
using UnityEngine;

public class ScheduleIcon : MonoBehaviour
{
	[SerializeField] private WeekDay weekDay;
	private TrainingScheduler trainingScheduler;

	private void Start()
	{
		trainingScheduler = FindObjectOfType(typeof(TrainingScheduler)) as TrainingScheduler;
	}

	public void OnTapped()
	{
		trainingScheduler.DeleteSchedule(weekDay);
	}
}
