/*
 * Base for wait option data that creates its own view. CreateInstance instantiates the prefab
 * under the owner, takes the view component from it and gives the view this object as its data. It
 * throws if the component is missing or if this object is not a T.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// WaitOptionのデータの基底クラス
/// </summary>
public abstract class WaitOptionData_Base<T,UIObjectType> where T : WaitOptionData_Base<T,UIObjectType>
    where UIObjectType : UIObject_WaitOption_Base<T>
{
    /// <summary>
    /// 初期化
    /// </summary>
    protected WaitOptionData_Base()
    {
        
    }

    public UIObjectType CreateInstance(GameObject prefab, Transform owner)
    {
        GameObject go = SACustomBehaviour.CreateWork(prefab, owner);

        UIObjectType component = go.GetComponent<UIObjectType>();

        if (component == null)
        {
            throw new Exception("コンポーネントがありません : " + typeof(UIObjectType).Name);
        }

        if (!(this is T))
        {
            throw new Exception("データをキャストできません : " + typeof(T).Name);
        }

        component.Data = this as T;

        return component;
    }
}
