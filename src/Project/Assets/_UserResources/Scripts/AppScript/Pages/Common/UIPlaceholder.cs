/*
 * Each frame, sets CacheGameObject active only while mainLabel's text is empty. The subscription
 * ends when mainLabel or this is destroyed.
 */
using WeldaNex;
using UnityEngine;
using UniRx;

public class UIPlaceholder : SACustomBehaviour
{
    [SerializeField]
    private UILabel mainLabel;

    void Start()
    {
        Observable.EveryUpdate().Subscribe(_ =>
        {
            CacheGameObject.SetActive(SAUtility.IsNullOrEmpty(mainLabel.text));
        }).AddTo(mainLabel).AddTo(this);
    }
}
