/*
 * Draws the battle's time gauge and the count of turns survived. Start caches the orange bar's
 * renderer and its unscaled X scale. If the battle has no time limit, Start swaps in the infinity
 * background and hides the bars and the cursor. Each frame, Update sizes the orange and black bars
 * and places the cursor from BattleInfo.getTimerRate, and fades the orange bar out as the rate
 * nears 0.5. It then shows the turn count as three digit sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGObject_timeGuage : MonoBehaviour {

    [SerializeField]
    private GameObject GuageRed;      //時計(赤)本体
    [SerializeField]
    private GameObject GuageBlack;      //時計(黒)本体
    [SerializeField]
    private GameObject TimeCursor;      //時計カーソル
    [SerializeField]
    private GameObject bgObj;      // 背景
    [SerializeField]
    private GameObject guageBg;      // ゲージ背景

    [SerializeField]
    private GameObject bgInfinityObj;      //無限時計専用背景

    [SerializeField]
    private List<Sprite> turnNumList;       //数値スプライト
    [SerializeField]
    private SpriteRenderer turnDigit1;      //1桁目
    [SerializeField]
    private SpriteRenderer turnDigit2;      //2桁目
    [SerializeField]
    private SpriteRenderer turnDigit3;      //3桁目

    [SerializeField]
    private GameObject turnCountBase;      //ターンカウント表示枠

    [SerializeField]
    [Header("----------ここまではGUIで設定するデータ------------")]
    private float baseXscale = 1.0f;
    /// <summary>
    /// Timer rate read from BattleInfo each frame. A negative rate hides the orange bar.
    /// </summary>
    private float scaleRate = 1.0f;

    //オレンジゲージのSpriteRender
    private SpriteRenderer guageRedRender;

    void Start(){
        if (GuageRed == null || TimeCursor == null)
            return;

        //オレンジゲージのSpriteRenderを取得し、変数に代入しておく
        guageRedRender = GuageRed.GetComponent<SpriteRenderer>();       
        //カーソルセット時に、ゲージのスケーリングが変わっているでデフォのX軸スケールを取得。
        baseXscale = GuageRed.transform.localScale.x;
		
		// 制限時間無限の場合
		// 制限時間無限オブジェクトを表示して
		// 通常タイム経過オブジェクトを非表示にする
		if(MGManager.BattleInfo.timeIsInfinity)
		{
			bgInfinityObj.SetActive(true);
            bgObj.SetActive(false);

			GuageBlack.SetActive(false);
			GuageRed.SetActive(false);
			TimeCursor.SetActive(false);
            guageBg.SetActive(false);
		}
	}

    // Update is called once per frame
    void Update () {

        // 時間制限があるステージの場合は制限時間を表示
        if (!MGManager.BattleInfo.timeIsInfinity)
        {
            bgObj.SetActive(true);
            bgInfinityObj.SetActive(false);

            if (GuageRed == null || TimeCursor == null || GuageBlack == null)
            {
                return;
            }

            scaleRate = MGManager.BattleInfo.getTimerRate;

            if (0.0f <= scaleRate)
            {
                GuageRed.SetActive(true);
                GuageRed.transform.localScale = new Vector3(baseXscale * scaleRate, GuageRed.transform.localScale.y, GuageRed.transform.localScale.z);
                // The cursor's X runs from -0.26 at rate 0 to 0.15 at rate 1.
                TimeCursor.transform.localPosition = new Vector3(-0.26f + (0.41f * scaleRate), 0, -0.001f);
                // The black bar fills the rest of the width. At a rate of 0.3, orange is 0.3 and
                // black is 0.7 of the base scale.
                GuageBlack.transform.localScale = new Vector3(baseXscale * (1.0f - scaleRate), GuageRed.transform.localScale.y, GuageRed.transform.localScale.z);


                if (guageRedRender)
                {
                    //オレンジゲージのフェード処理。ターン終了間際の表示がおかしくなるので、フェードさせることにした。
                    float tmp = 1.0f;
                    if (0.4f <= scaleRate)
                    {
                        // The alpha falls linearly from 1 at rate 0.4 to 0 at rate 0.5; a rate of
                        // 0.45 gives an alpha of 0.5. At or past 0.5 the orange bar is hidden.
                        tmp = 1 - ((scaleRate - 0.4f) * 10.0f);                                                
                        if (tmp < 0.0f) {
                            tmp = 0.0f;
                            GuageRed.SetActive(false);
                        }
                    }

                    guageRedRender.color = new Color(1, 1, 1, tmp);
                }


            }
            else
            {
                GuageRed.SetActive(false);
            }
        }

        // 何ターン生き残ったのかを表示
        int curTurnCount = MGManager.BattleInfo.TurnCount;
        // Splits the count into ones, tens and hundreds; 123 gives 3, 2 and 1. Counts above 999
        // lose their higher digits, so 1234 shows as 234. turnNumList needs sprites for indices 0
        // to 9.
        var digit0 = curTurnCount % 10;
        var digit1 = curTurnCount / 10 % 10;
        var digit2 = curTurnCount / 100 % 10;
        turnDigit1.sprite = turnNumList[digit0];
        turnDigit2.sprite = turnNumList[digit1];
        turnDigit3.sprite = turnNumList[digit2];
        if (MGManager.BattleInfo.timeIsInfinity)
        {
            // With no time limit the frame moves to a fixed spot, as the gauge is hidden.
            turnCountBase.transform.localPosition = new Vector3(0.214f, -0.0034f, 0);
        }
    }
}
