/*
 * Switches the TrainingManager to this tab's serialized TrainingMode when the tab is tapped.
 */
using UnityEngine;

public class TrainingTab : MonoBehaviour {
    [SerializeField] TrainingMode mode;
    TrainingManager manager;

    void Start() {
        manager = FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
    }

    public void Tapped() {
        manager.SetMode(mode);
    }
}
