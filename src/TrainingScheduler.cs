/*
 * Builds the week's list of training menus, which is stored in the shared DataManager's training
 * data, and mirrors each change onto the schedule window's icons. SetTrainingSchedule tries a
 * fixed chain of steps. It rejects a menu whose experience cost would drive the remaining
 * experience below zero. On a weekend it adds the menu and runs training at once. Otherwise it
 * reuses the first None slot, or appends while the week is not yet full. Deleting a day blanks its
 * slot to None instead of removing it, so list indexes stay aligned with WeekDay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingScheduler : MonoBehaviour {
    [SerializeField] private ScheduleWindow scheduleWindow;
    private TrainingManager trainingManager;
    private StatusWindowManager statusWindowManager;
    private TipsManager tipsManager;

    private DataManager dataManager {
        get {
            return DataManager.GetInstance();
        }
    }

    private ParamData paramData {
        get {
            return dataManager.paramData;
        }
    }

    private GameData gameData {
        get {
            return dataManager.gameData;
        }
    }

    private TrainingData trainingData {
        get {
            return dataManager.trainingData;
        }
    }

    public List<TrainingMenu> trainingSchedule {
        get {
            return trainingData.trainingSchedule;
        }
        set {
            trainingData.trainingSchedule = value;
        }
    }

    private void Start() {
        trainingManager = FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
        tipsManager = FindObjectOfType(typeof(TipsManager)) as TipsManager;
        statusWindowManager = FindObjectOfType(typeof(StatusWindowManager)) as StatusWindowManager;
    }

    public void Clear() {
        trainingSchedule.Clear();
    }

    public int Count() {
        return trainingSchedule.Count;
    }

    /// <summary>
    /// Each step returns true once it has handled the menu, so later steps are skipped; if the week
    /// is already full, the menu is silently dropped.
    /// </summary>
    public void SetTrainingSchedule(TrainingMenu menu) {
        if(IsExpZero(menu)) {
            return;
        }
        if(SetWeekEndSchedule(menu)) {
            return;
        }
        if(SetEmptySchedule(menu)) {
            return;
        }
        if(SetUnFilledSchedule(menu)) {
            return;
        }
    }

    // 経験値が0になる場合
    private bool IsExpZero(TrainingMenu menu) {
        // Example: exp 10, planned menus already cost 6, this menu costs 5, so 10 - 6 - 5 = -1,
        // the tip is shown and the menu is rejected.
        int menuExp = trainingManager.GetDownExp(menu);
        int remainExp = GetRemainExp() - menuExp;
        if(0 <= remainExp) {
            return false;
        }
        tipsManager.SetTips(TrainingTips.ScheduleExpZero, true);
        return true;
    }

    /// <summary>
    /// Subtracts the cost of every planned menu, including None slots, from the current experience.
    /// </summary>
    private int GetRemainExp() {
        int remain = paramData.exp;
        for(int i = 0; i < trainingSchedule.Count; i++) {
            remain = remain - trainingManager.GetDownExp(trainingSchedule[i]);
        }
        return remain;
    }
 
    // 週末の場合
    private bool SetWeekEndSchedule(TrainingMenu menu) {
        // A weekend schedule is not built up day by day: the single menu is added and executed
        // immediately.
        if(!Common.IsWeekEnd()) {
            return false;
        }
        trainingSchedule.Add(menu);
        trainingManager.ExecTraining();
        return true;
    }

    private bool SetUnFilledSchedule(TrainingMenu menu) {
        if(IsScheduleFilled()) {
            return false;
        }

        // The count before adding is the index the menu will take, so a list of two menus puts the
        // icon on the third WeekDay.
        SetIcon((WeekDay)trainingSchedule.Count, menu); // 空きをTrainingMenuで埋める
        trainingSchedule.Add(menu);
        tipsManager.SetTips(menu, true);
        trainingManager.SetTmpHp();
        trainingManager.SetTmpExp();
        return true;
    }

    // スケジュールの全日が埋まっているか
    public bool IsScheduleFilled() {
        // A weekend has only one slot, and only index 0 is checked.
        if(Common.IsWeekEnd()) {
            if(trainingSchedule.Count < 1) {
                return false;
            }
            if(trainingSchedule[0] == TrainingMenu.None) {
                return false;
            }
            return true;
        }
        // A weekday week needs five entries, none of them None; a blanked day counts as unfilled.
        if(trainingSchedule.Count < 5) {
            return false;
        }
        for(int i = 0; i < trainingSchedule.Count; i++) {
            if(trainingSchedule[i] == TrainingMenu.None) {
                return false;
            }
        }
        return true;
    }

    // 空き(TrainingMenu.None)日を埋めたらtrue
    private bool SetEmptySchedule(TrainingMenu menu) {
        // Only the first None slot is filled, so deleted days are refilled in weekday order before
        // anything is appended.
        for(int i = 0; i < trainingSchedule.Count; i++) {
            if(trainingSchedule[i] != TrainingMenu.None) {
                continue;
            }
            trainingSchedule[i] = menu;
            SetIcon((WeekDay)i, menu);
            tipsManager.SetTips(menu, true);
            trainingManager.SetTmpHp();
            trainingManager.SetTmpExp();
            return true;
        }
        return false;
    }

    //スケジュールから削除
    public void DeleteSchedule(WeekDay day) {
        // Keeps the list length so the remaining days keep their WeekDay index; the temporary HP
        // and experience are then recomputed.
        if(trainingSchedule[(int)day] == TrainingMenu.None) {
            return;
        }
        scheduleWindow.HideIcon(day);
        trainingSchedule[(int)day] = TrainingMenu.None;
        trainingManager.SetTmpHp();
        trainingManager.SetTmpExp();
    }

    public void Add(TrainingMenu menu) {
        trainingSchedule.Add(menu);
    }

    /// <summary>
    /// Replaces the stored list itself rather than copying its entries.
    /// </summary>
    public void SetContinueTrainingMenu(List<TrainingMenu> schedule) {
        trainingSchedule = schedule;
    }

    public void ExecSchedule() {
        trainingManager.ExecTrainingFromSetWindow();
    }

    public void ResetAllIcons() {
        scheduleWindow.ResetAllIcons();
    }

    public void SetIcon(WeekDay day, TrainingMenu menu) {
        scheduleWindow.SetIcon(day, menu);
    }

    public void RemoveTopSchedule() {
        // Every later entry shifts down one index.
        trainingSchedule.RemoveAt(0); //最初のスケジュールを消す
    }

    public void SetWindowVisible(bool flag) {
        scheduleWindow.gameObject.SetActive(flag);
    }
}
