/*
 * Rolls six-sided dice with Random.Range(1, 7), whose upper bound is exclusive, and counts the
 * rolls at or below a rate. With rate 4, each die succeeds with chance 4/6. JudgeWithRate also
 * returns every face in a JudgeResult.
 */
using UnityEngine;

public class Judge {
	private static int defaultJudgeRate = 4;
	private static int tpJudgeRate = 4;

	public static int JudgeTp(int num) {
		int tpSum = 0;
		for (int i = 0; i < num; i++) {
			int eachNum = Random.Range (1, 7);
			if (eachNum <= tpJudgeRate) {
				tpSum++;
			}
		}
		return tpSum;
	}

	public static JudgeResult JudgeWithRate(int param, int rate) {
		// A param of 0 gives an empty array and result 0; a negative param throws.
		int[] diceNum = new int[param];
		int resultNum = 0;
		for (int i = 0; i < diceNum.Length; i++) {
			int eachNum = Random.Range (1, 7);
			if (eachNum <= rate) {
				resultNum++;
			}
			diceNum [i] = eachNum;
		}
		return new JudgeResult (resultNum, diceNum);
	}

	public static JudgeResult JudgeDefault(int param) {
		return JudgeWithRate (param, defaultJudgeRate);
	}
}

public class JudgeResult {
	public int result;
	public int[] diceNum;
	public JudgeResult(int resultNum, int[] setDiceNum) {
		result = resultNum;
		diceNum = setDiceNum;
	}
}
