/*
 * Fills one status panel: parameter texts colored by active gains, HP and SP gauges from a
 * CharacterParams, and an experience gauge read from the global ParamData. Reset is the full
 * refresh. ChangeHp, ChangeSp and ChangeExp update one number and set its gauge mask width as a
 * rate from 0 to 1. SetBackGround and SetCharacter pick the background and portrait sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusWindow : MonoBehaviour {

    [SerializeField]
    private Image backGround;

    [SerializeField]
    private Sprite[] backGroundSprites;

    [SerializeField]
    private Image characterImage;

    // HPのゲージ
    [SerializeField]
    private GuageMask hpMask;

    [SerializeField]
    private GameObject hpGuage;

    // SPのゲージ
    [SerializeField]
    private GuageMask spMask;

    [SerializeField]
    private GameObject spGuage;

    // 獲得経験値のゲージ
    [SerializeField]
    private GuageMask expMask;

    [SerializeField]
    private GameObject expGuage;

    // パラメータ表示(所持金～ダメージ)
    [SerializeField]
    private Text[] paramTexts;

    [SerializeField]
    private Text expText;

    /// <summary>
    /// プロパティ
    /// </summary>
    private DataManager dataManager { get { return DataManager.GetInstance(); } }

    private ParamData paramData { get { return dataManager.paramData; } }

	// Use this for initialization
	void Start () {
	
	}

    public void Reset(CharacterParams param)
    {
        Common.LogCurrentMethod();
        int hp = param.hp;
        int maxHp = param.maxHp;
        int sp = param.sp;
        int maxSp = param.maxSp;
        // paramTexts is indexed by SubParam cast to int, so its order in the inspector must follow
        // that enum.
        paramTexts[(int)SubParam.HP].text = hp.ToString();
        paramTexts[(int)SubParam.SP].text = sp.ToString();
        paramTexts[(int)SubParam.DAMAGE].text = param.damage.ToString();
        paramTexts[(int)SubParam.ARMOR].text = param.armor.ToString();
        paramTexts[(int)SubParam.HIT_RATE].text = param.hitRate.ToString();
        paramTexts[(int)SubParam.AVOID_RATE].text = param.avoidRate.ToString();
        paramTexts[(int)SubParam.HIT_COUNT].text = param.hitCount.ToString();

        // Colors every slot up to subParamNum; SetSubParamStrColor skips slots left null.
        for (int i = 0; i < StaticValues.subParamNum; i++)
        {
            SetSubParamStrColor(param, i);
        }

        // An hp of 0 gives a rate of 0.0001 instead of 0; otherwise the rate is hp over maxHp,
        // e.g. 30 of 120 gives 0.25. SP follows the same rule.
        float hpRate = hp != 0 ? (float)hp / (float)maxHp : 0.0001f;
        ChangeHp(param.hp, hpRate);
        float spRate = sp != 0 ? (float)sp / (float)maxSp : 0.0001f;
        ChangeSp(param.sp, spRate);
    }

    // ステータスの値の色設定
    private void SetSubParamStrColor(CharacterParams param, int index)
    {
        if(paramTexts[index] == null)
        {
            return;
        }
        // Lasting gain plus this turn's gain: below zero turns blue, above zero reddish, zero
        // black; e.g. +2 and -3 gives -1, blue.
        int value = param.GetGainParam((SubParam)index).gainNum + param.GetOneTurnGainParam((SubParam)index);
        if(value < 0)
        {
            paramTexts[index].color = new Color(0f, 0.5f, 1.5f);
        }
        if(value > 0)
        {
            paramTexts[index].color = new Color(1f, 0f, 0.5f);
        }
        if(value == 0)
        {
            paramTexts[index].color = new Color(0f, 0f, 0f);
        }
    }

    public void ResetExpGuage()
    {
        Common.LogCurrentMethod();
        expGuage.gameObject.SetActive(true);
        int nowExp = paramData.exp;
        int maxExp = paramData.pcParams.GetMaxExp();
        float gaugeWidthRate = 0f;
        // The rate stays 0 when exp is 0 or less; e.g. 50 of 200 gives 0.25.
        if(0 < nowExp)
        {
            gaugeWidthRate = (float)nowExp / (float)maxExp;
        }
        ChangeExp(nowExp, gaugeWidthRate);
    }

    public void SetActiveExp(bool flag)
    {
        Common.LogCurrentMethod();
        expGuage.gameObject.SetActive(flag);
    }

    public void SetActiveSp(bool flag)
    {
        Common.LogCurrentMethod();
        spGuage.gameObject.SetActive(flag);
    }

    public void SetBackGround(StatusWindowType type)
    {
        Common.LogCurrentMethod();
        // ステータスウィンドウのタイプによって背景の画像を切替
        backGround.sprite = (type == StatusWindowType.Battle) ? backGroundSprites[(int)StatusWindowType.Battle] : backGroundSprites[(int)StatusWindowType.Training];
    }

    public void SetCharacter(AllCharacterList character)
    {
        Common.LogCurrentMethod();
        characterImage.sprite = CharacterSprites.instance.GetNormalSprite(character);
    }

    /// <summary>
    /// Sets the portrait exactly the same way as SetCharacter.
    /// </summary>
    public void SetBossImage(AllCharacterList character)
    {
        Common.LogCurrentMethod();
        characterImage.sprite = CharacterSprites.instance.GetNormalSprite(character);
    }

    public void ChangeExp(int expValue, float maskWidthRate)
    {
        Common.LogCurrentMethod();
        expText.text = expValue.ToString();
        expMask.ChangeWidth(maskWidthRate);
    }

    public void ChangeHp(int hpValue, float maskWidthRate)
    {
        Common.LogCurrentMethod();
        paramTexts[(int)SubParam.HP].text = hpValue.ToString();
        hpMask.ChangeWidth(maskWidthRate);
    }

    public void ChangeSp(int spValue, float maskWidthRate)
    {
        Common.LogCurrentMethod();
        paramTexts[(int)SubParam.SP].text = spValue.ToString();
        spMask.ChangeWidth(maskWidthRate);
    }
}
