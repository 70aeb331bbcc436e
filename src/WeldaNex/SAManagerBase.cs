// The game's own framework (WeldaNex): the base of its managers, one instance each, found in the scene or created on first use.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// マネージャの基底。Instanceはシーン内の唯一のマネージャを返し、なければ作る
	/// </summary>
	public abstract class SAManagerBase<T> : SACustomBehaviour where T : MonoBehaviour
	{
		static T _instance;

		/// <summary>
		/// 唯一のマネージャ（シーンにあればそれを、なければ新しいGameObjectに追加して返す）
		/// </summary>
		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					// An instance already in the scene is used first. A new GameObject is created
					// only for a concrete T, so an abstract T with none in the scene yields null.
					_instance = FindObjectOfType<T>();
					if (_instance == null && !typeof(T).IsAbstract)
					{
						var obj = new GameObject(typeof(T).Name);
						_instance = obj.AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			// The first manager to wake claims the slot. Later duplicates are not registered.
			if (_instance == null)
			{
				_instance = this as T;
			}
		}

		protected override void OnDestroy()
		{
			// Only the registered instance clears the slot, so destroying a duplicate leaves it
			// intact.
			if (_instance == this as T)
			{
				_instance = null;
			}
			base.OnDestroy();
		}
	}
}
