/*
 * Shows one enemy unit icon in a stage-maker cell. It requests the unit's sprite through the given
 * loader, waits until that resource is loaded, then applies the sprite and a frame chosen from the
 * unit's rank and makes the object visible.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;
using WeldaNex.Server;

public class UIObject_StageMakerCellUnitIcon : MonoBehaviour
{
    private const string StageMakerIconFrame = "CommonUI_thumb_frame_0";

    [SerializeField]
    private UISprite _unitSprite;
    [SerializeField]
    private UISprite _frameSprite;

    private void Start ()
    {

    }

    private void Update()
    {

    }

    public void SetSprite(SAResourceLoadHelper loder, string filepath, int rank)
    {
        // The resource ID is built from the file path, so a path "X" becomes "RES_ID_IX_ICON".
        var resId = "RES_ID_I" + filepath + "_ICON";
        loder.Request<SAResourceManager.SpritePair>(resId);

        SAUtility
            .waitConditionsCompleteObservable(() => loder.IsLoaded(resId))
            .Select(_ => loder.Get<SAResourceManager.SpritePair>(resId))
            .Subscribe(spritePair =>
            {
                spritePair.SetSprite(this._unitSprite);
                // Integer division picks the frame, so rank 35 gives "CommonUI_thumb_frame_03".
                _frameSprite.spriteName = StageMakerIconFrame + (rank / 10).ToString(); ;
                // Shown only after the sprite arrives, so a cell hidden by its caller reappears
                // with its final image.
                this.gameObject.SetActive(true);
            });
    }
}
