/*
 * Cycles through recent activity texts on a single label. After a one-second delay, each text is
 * shown with the tweener's Show animation and held for five seconds, then hidden with Hide before
 * the next one. The last text stays on screen. The label starts hidden, and Start fetches the
 * tweener that the loop uses.
 */
using System.Collections;
using System.Collections.Generic;
using UIDefine;
using UnityEngine;


using WeldaNex;

public class UIObject_MyPageRecentStateInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

    Tweener tween;
    List<API_user_mainPage.activityInfo> _infoList = new List<API_user_mainPage.activityInfo>();

    private void Start()
    {
        //デフォルトは非表示
        _label.gameObject.SetActive(false);

        //ラベルのアニメーションのコンポーネントを取得
        tween = _label.GetComponent<Tweener>();
    }
    
    public void SetRecentStateInfo(List<API_user_mainPage.activityInfo> infoList)
    {
        _infoList = infoList;
        
        //表示アニメーションをスタートする
        StartCoroutine(AnimationLabelLoop());
    }

    IEnumerator AnimationLabelLoop()
    {
        // With an empty list the loop body never runs, so the label stays hidden.
        yield return new WaitForSeconds(1);

        //アクティビティ情報数分、テキストを変更して、アニメーションして消す
        for (int i = 0; i < _infoList.Count; i++)
        {
            _label.text = _infoList[i].ACTIVITY_TEXT;
            _label.gameObject.SetActive(true);
            
            //テキスト変更後アニメーション
            yield return StartCoroutine(tween.PlayAndEndWait("Show"));
            yield return new WaitForSeconds(5);

            // The last text skips Hide and remains visible once the coroutine ends.
            if (i == _infoList.Count - 1)
            {
                //最後の要素の場合はアニメーションせとバックループする
                break;
            }

            yield return StartCoroutine(tween.PlayAndEndWait("Hide"));

        }
    }

}
