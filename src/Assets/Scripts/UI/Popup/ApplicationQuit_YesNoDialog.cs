/*
 * Shows a yes/no quit prompt on top of the UI and reports the answer as an observable. OpenDialog
 * picks the camera with the highest depth, finds a UIRoot on that camera's layer, instantiates the
 * prefab under that root and raises its panel above every panel there. The returned subject emits
 * true for Yes or false for No, and the dialog then destroys itself. If no camera or matching root
 * is found, or the instance lacks this component, OpenDialog returns an observable that emits true
 * at once.
 */
using System;
using UnityEngine;
using System.Linq;
using UniRx;

public class ApplicationQuit_YesNoDialog : MonoBehaviour {

	[SerializeField] private UIPanel _panel;
    private Subject<bool> _onClickSubject = new Subject<bool>();

    public void OnClickYes()
    {
        this._onClickSubject.OnNext(true);
        GameObject.Destroy(this.gameObject);
    }

    public void OnClickNo()
    {
        this._onClickSubject.OnNext(false);
        GameObject.Destroy(this.gameObject);
    }

    //メソッドが呼ばれている循環的な場合は、このメソッド仕様はやめること
    public static IObservable<bool> OpenDialog()
    {
        var _prefab = Resources.Load<GameObject>("ApplicationQuit/ApplicationQuit_YesNoDialog");
        Camera _parentCamera = null;
        UIRoot _parentUiRoot = null;

        _parentCamera = GameObject.FindObjectsOfType<Camera>()
            .OrderByDescending ((Camera camera) => {
            return camera.depth;
        }).FirstOrDefault();
        if(_parentCamera != null){
            _parentUiRoot = GameObject.FindObjectsOfType<UIRoot>().Where((UIRoot root) => {
                return root.gameObject.layer == _parentCamera.gameObject.layer;
            }).FirstOrDefault();
        }
        if(_parentCamera != null && _parentUiRoot != null){
            //インスタンス生成
            var _go = GameObject.Instantiate(_prefab) as GameObject;
            _go.transform.SetParent(_parentUiRoot.transform);
            _go.transform.localScale = Vector3.one;
            _go.layer = _parentUiRoot.gameObject.layer;
            var _dialog = _go.GetComponent<ApplicationQuit_YesNoDialog>();

            if(_dialog != null){
                //排他的に表示させるダイアログの描画優先順を最優先に
                int _parentPanelDepthMax = _parentUiRoot.gameObject.GetComponentsInChildren<UIPanel>().Max((panel) => {
                    return panel.depth;
                });
                // The highest depth includes the dialog's own panel, because the dialog is already
                // parented to the root.
                _dialog._panel.depth = _parentPanelDepthMax + 1000;

                return _dialog._onClickSubject;
            }
            return Observable.Return(true);
        }
        return Observable.Return(true);
    }
}
