/*
 * Shows the current day's menu on the training screen. The icon and title are always set, plus a
 * points gauge, point text and level for menus that train something. TrainingExecuter calls
 * SetMenu once per day with pre-gain values and calls SetValue again after the gain.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingIndicator : MonoBehaviour
{

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Image guageBack;

    [SerializeField]
    private GuageMask mask;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text tpText;

    [SerializeField]
    private Text tpTitle;

    [SerializeField]
    private Text levelText;

    public void SetMenu(TrainingMenu menu, IndicatorValue value)
    {
        // Rest, Down and None have no gauge, so all gauge parts are hidden, and None also hides
        // the icon. The title is set in every case.
        if (menu == TrainingMenu.Rest || menu == TrainingMenu.Down || menu == TrainingMenu.None)
        {
            guageBack.gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
            tpText.gameObject.SetActive(false);
            tpTitle.gameObject.SetActive(false);
            levelText.gameObject.SetActive(false);

            if ( menu == TrainingMenu.None)
            {
                icon.gameObject.SetActive(false);
            }
            else
            {
                icon.gameObject.SetActive(true);
                Sprite sprite = Resources.Load<Sprite>(menu.GetIconPath());
                icon.sprite = sprite;
            }
        }
        else
        {
            guageBack.gameObject.SetActive(true);
            mask.gameObject.SetActive(true);
            tpText.gameObject.SetActive(true);
            tpTitle.gameObject.SetActive(true);
            levelText.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);

            SetValue(value);

            Sprite sprite = Resources.Load<Sprite>(menu.GetIconPath());
            icon.sprite = sprite;
        }
        title.text = menu.GetTitle();
    }

    public void SetValue(IndicatorValue value)
    {
        // The gauge width is the fraction of required points held. Example: 30 of 120 gives a
        // width of 0.25 and the text 30/120.
        mask.ChangeWidth((float)value.tp / (float)value.requireTp);
        levelText.text = "LV " + value.level.ToString();
        tpText.text = value.tp.ToString() + "/" + value.requireTp.ToString();
    }
}
