/*
 * Holds the training schedule as a list that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingData
{
	public List<TrainingMenu> trainingSchedule;

	public TrainingData()
	{
		trainingSchedule = new List<TrainingMenu>();
	}
}
