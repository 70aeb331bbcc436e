/*
 * Shows one pickup character on a gacha cell. The owner sets CellPrefab and CharaInfo, which are
 * stored in reactive properties, and Start waits for both to be non-null before creating the
 * thumbnail under _objThumbnail. The thumbnail is then kept and reused. The two methods at the end
 * play entry and fade-out states on the attached Animator.
 */
using System;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIObjectGacha_PickupServant : SACustomBehaviour
{

    [SerializeField]
    private GameObject _objThumbnail = null;

    [SerializeField]
    private UIWidget _widget = null;

    // サムネイル
    private UICommonObject_CharacterThumbnail _thumbnail = null;

    private ReactiveProperty<GameObject> _cell = new ReactiveProperty<GameObject>();

    private ReactiveProperty<API_common.charaInfo> _charaInfo = new ReactiveProperty<API_common.charaInfo>();

    public GameObject ObjThumbnail
    {
        get { return _objThumbnail; }
    }

    public UIWidget Widget
    {
        get { return _widget; }
    }

    public GameObject CellPrefab
    {
        set
        {
            this._cell.Value = value;
        }
    }

    public UICommonObject_CharacterThumbnail Thumbnail
    {
        get
        {
            return _thumbnail;
        }
    }

    public API_common.charaInfo CharaInfo
    {
        get
        {
            return this._charaInfo.Value;
        }
        set
        {
            this._charaInfo.Value = value;
        }
    }

    void Start()
    {
        // A ReactiveProperty replays its current value to new subscribers, so the thumbnail is
        // built whether the prefab and character info were set before or after Start.
        this._charaInfo.WhereNotNull().Subscribe((charaInfo) =>
        {
            this._cell.WhereNotNull().Subscribe((cellPrefab) =>
            {
                // The null check means the thumbnail and its character info are built only on the
                // first pass; later passes only reset the two display flags.
                if (this.Thumbnail == null)
                {
                    UIWidget parent = this._objThumbnail.GetComponent<UIWidget>();
                    this._thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(cellPrefab, parent, false, false, true, false, false, true);
                    this.Thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(this._charaInfo.Value, null);

                    // Lets drags that start on the thumbnail scroll the enclosing scroll view.
                    this._objThumbnail.AddComponent<UIDragScrollView>();

                }
                this.Thumbnail.IsShowData = false;
                this.Thumbnail.IsShowEmpty = false;
            });
        });
    }

    public void PlayEntryAnime()
    {
        this.GetComponent<Animator>().Play("AN_UIPageObjectGacha_PickupServant_Entry");
    }

    public void PlayFadeOutAnime()
    {
        this.GetComponent<Animator>().Play("AN_UIPageObjectGacha_PickupServant_FadeOut");
    }


}
