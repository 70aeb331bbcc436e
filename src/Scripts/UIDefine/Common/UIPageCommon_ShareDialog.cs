/*
 * Captures a screenshot and lets the user share it or save it as a PNG. UIInit hides the touch
 * effects and the caller's button, waits a frame and then starts the capture. UIInit does not
 * finish until the capture result arrives. UIInitEnd then runs the caller's init callback. Sharing
 * writes a fixed temp file and passes it to SocialConnector. Saving writes a timestamped file
 * under external storage and asks Android's media scanner to index it.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;
using System.IO;
using System;
using UniRx;

public class UIPageCommon_ShareDialog : UIAnimatorPageAppBase
{
    private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_SHAREDIALOG";

    protected Sender sender;

    [SerializeField] private UITexture _previewTexture;

    private Texture2D _screenshotTexture;

    /// <summary>
    /// The button is the caller's GameObject, hidden for the capture and shown again afterwards.
    /// Unlike the other dialogs, a failed open here is not logged.
    /// </summary>
    public static bool openDialog(SAUIContentManager mng, GameObject button, string message = "", Action initEndCallBack = null)
    {
        SAUIOverFrameManager overFrameMng = mng as SAUIOverFrameManager;
        bool ret = false;

        Sender sender = new Sender() { _initEndCallBack = initEndCallBack, _message = message, _btnObject = button };

        if (overFrameMng != null)
        {
            ret = overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
        }
        else
        {
            ret = mng.PageOpen(RES_ID_DIALOG, sender, true);
        }
        return ret;
    }

    /// <summary>
    /// Each read builds a new name from the current time to the second, in the form
    /// vs_screenshot_yyyyMMdd-HHmmss.png, and creates the folder if it is missing. Two saves within
    /// the same second produce the same path, and SaveImage then refuses the second one.
    /// </summary>
    private string FILE_PATH
    {
        get
        {
            string path = string.Empty;
            using (var environment = new AndroidJavaClass("android.os.Environment"))
            {
                using (var directory = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                {
                    path = directory.Call<string>("toString") + "/Pictures/Screenshots";
                }
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = path + "/vs_screenshot_" + System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".png";
            return path;
        }
    }

    protected override IEnumerator UIInit()
    {
        sender = GetSenderObject<Sender>();
        // The touch effects and the button are hidden before the one-frame wait and the capture,
        // and shown again only when the capture result arrives.
        UITouchEffectRoot.SetTouchEffectRootActive(false);
        sender._btnObject.SetActive(false);
        yield return 0;
        SAUtility.CaptureScreenshot().Subscribe(result =>
        {
            UITouchEffectRoot.SetTouchEffectRootActive(true);
            sender._btnObject.SetActive(true);
            _previewTexture.mainTexture = result;
            _screenshotTexture = result;
        });

        // The screenshot field is set only by the capture subscription, so UIInit keeps waiting
        // until a texture is delivered.
        while (_screenshotTexture == null)
        {
            yield return 0;
        }
        yield return 0;
    }

    /// <summary>
    /// The caller's callback runs before the base end-of-init handling, once the screenshot is
    /// already in place.
    /// </summary>
    protected override void UIInitEnd()
    {
        if (sender != null && sender._initEndCallBack != null)
        {
            sender._initEndCallBack();
        }
        base.UIInitEnd();
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "btShare":
                StartCoroutine(ShareImage());
                break;

            case "btSave":
                // FILE_PATH is read at click time, so each save gets the timestamp of that click.
                StartCoroutine(SaveImage(FILE_PATH, () =>
                {
                    UIPageCommon_OkDialog.openDialog(ContentRoot, "確認", "画像を保存しました");
                }));
                break;

            case "btBack":
                ContentRoot.BackPage();
                break;
        }
    }

    protected override void UIOnDelete()
    {
        base.UIOnDelete();
    }

    protected override void GNaviSetting() { }

    private IEnumerator SaveImage(string filePath, Action callback = null)
    {
        string path = filePath;
        byte[] img = _screenshotTexture.EncodeToPNG();

        // An existing file stops the save with an error dialog; nothing is written and the success
        // callback does not run.
        if (System.IO.File.Exists(path))
        {
            UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "既に同じファイル名の画像が存在します。");
            yield break;
        }

        System.IO.File.WriteAllBytes(path, img);
        // Polls each frame until the file exists, then scans it and reports success.
        while (!System.IO.File.Exists(path))
        {
            yield return 0;
        }
        ScanMedia(path);
        if (callback != null)
        {
            callback();
        }
        yield return 0; // フレームをまたがないと警告"SendMessage cannot be called during Awake, CheckConsistency, or OnValidate"がでるみたい
    }

    private IEnumerator ShareImage()
    {
        // Always the same temp name, so any earlier share file is deleted and replaced.
        string path = Application.temporaryCachePath + "/vs_screenshot.png";
        byte[] img = _screenshotTexture.EncodeToPNG();

        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        System.IO.File.WriteAllBytes(path, img);
        while (!System.IO.File.Exists(path))
        {
            yield return 0;
        }
        // Shares the message, the official site URL and the saved image path.
        SocialConnector.SocialConnector.Share(sender._message, URL_LIST.GetURL(URL_DEF.OFFICIAL_SITE), path);

        yield return 0; // フレームをまたがないと警告"SendMessage cannot be called during Awake, CheckConsistency, or OnValidate"がでるみたい
    }

    /// <summary>
    /// Does nothing off Android; on Android it passes the file and the image/png MIME type to
    /// MediaScannerConnection.scanFile through the current activity's application context.
    /// </summary>
    private void ScanMedia(string fileName)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject context = obj.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    using (AndroidJavaClass scanner = new AndroidJavaClass("android.media.MediaScannerConnection"))
                    {
                        scanner.CallStatic("scanFile", context, new string[] { fileName }, new string[] { "image/png" }, null);
                    }
                }
            }
        }
        // Reached only on Android, because other platforms return at the top of the method.
        Handheld.StopActivityIndicator();
    }

    protected class Sender : SAUIContentBase.SenderBase
    {
        public Action _initEndCallBack { get; set; }
        public string _message { get; set; }
        public GameObject _btnObject { get; set; }
    }
}
