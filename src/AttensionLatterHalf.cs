/*
 * Switches a panel between two button groups: ShowLoadButtons shows the load group and hides the
 * start group, and ShowStartButtons does the reverse.
 */
using UnityEngine;

public class AttensionLatterHalf : MonoBehaviour {

    [SerializeField]
    private GameObject loadButtons;
    [SerializeField]
    private GameObject startButtons;

    public void ShowLoadButtons()
    {
        loadButtons.gameObject.SetActive(true);
        startButtons.gameObject.SetActive(false);
    }

    public void ShowStartButtons()
    {
        loadButtons.gameObject.SetActive(false);
        startButtons.gameObject.SetActive(true);
    }

}
