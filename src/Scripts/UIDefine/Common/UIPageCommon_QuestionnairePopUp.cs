/*
 * Shows a questionnaire image and sends the user's answer to the questionnaire execute API. UIInit
 * builds a resource key from the Sender's image path, loads the texture and shows it. Each answer
 * button calls CallExcute with a select code, which sends the questionnaire code and the selection
 * through a load sequence. When the sequence ends, a returned URL is opened and the page closes
 * once the content root is idle with this page current again; otherwise the page closes at once.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;
using System.Collections.Generic;

public class UIPageCommon_QuestionnairePopUp : UIAnimatorPageAppBase
{
    private Sender _sender;
    [SerializeField] private UITexture _mainImage;

    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();

        //画像を表示する前に画像取得
        string imageResID = "RES_ID_" + _sender.imageFilePath;
        Loader.Request<Texture>(imageResID);
        yield return Loader.LoadWait();
        _mainImage.mainTexture = Loader.Get<Texture>(imageResID);

        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        // Select codes sent to the API: btOk sends 1, btNo sends 0 and btPending sends 2.
        switch (btn.name)
        {
            case "btOk":
                CallExcute(1);
                break;

            case "btNo":
                CallExcute(0);
                break;

            case "btPending":
                CallExcute(2);
                break;
        }
    }

    //アンケート実行API
    private void CallExcute(int selectCode)
    {
        //アンケート実行結果
        API_questionnaire_execute.result excuteResult = null;

        // The completion lambda reads excuteResult, which is set only by the WebAPICallHandler's
        // result callback, so it depends on that handler having delivered a result first.
        LoadSequenceHandler handle = new LoadSequenceHandler(ContentRoot, () =>
        {
            //アンケート実行API終了後
            if (SAUtility.IsNullOrEmpty(excuteResult.url) == false)
            {
                //URLが空でない場合はURLを開きます
                Application.OpenURL(excuteResult.url);

                //WebViewが閉じられるのを待ってから、アンケートのダイアログを閉じます
                SAUtility.waitConditionsComplete(() => { return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this); }, () => { ContentRoot.BackPage(); });
            }
            else
            {
                // A null or empty URL closes the dialog without waiting.
                ContentRoot.BackPage();
            }
        }, new ILoadSequenceHandler[] { new WebAPICallHandler<API_questionnaire_execute.result>
                                                            (new Dictionary<string, string> {{"code", _sender.code.ToString()}, 
                                                                                             {"select", selectCode.ToString()}}, 
                                                                                             result => {excuteResult = result; }, ContentRoot) });
        // Nothing is sent until the sequence is started here.
        handle.StartSequence();
    }

    protected override void GNaviSetting() { }

    /// <summary>
    /// Filled by the code that opens this page; code is sent as the "code" request parameter.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        public string imageFilePath;
        public int code;
    }
}
