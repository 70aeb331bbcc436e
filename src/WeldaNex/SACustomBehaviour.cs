// The game's own framework (WeldaNex): the base of its behaviours, with cached transform/gameObject and object creation.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// WeldaNexの全ビヘイビアの基底。Transform/GameObjectのキャッシュとオブジェクト生成を持つ
	/// </summary>
	public abstract class SACustomBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Filled lazily by CacheTransform; because Unity's == also treats a destroyed object as
		/// null, the getter fetches transform again in that case instead of returning a dead
		/// reference.
		/// </summary>
		Transform _cacheTransform;
		GameObject _cacheGameObject;

		/// <summary>キャッシュされたTransform</summary>
		public Transform CacheTransform
		{
			get
			{
				if (_cacheTransform == null)
				{
					_cacheTransform = transform;
				}
				return _cacheTransform;
			}
		}

		/// <summary>キャッシュされたGameObject</summary>
		public GameObject CacheGameObject
		{
			get
			{
				if (_cacheGameObject == null)
				{
					_cacheGameObject = gameObject;
				}
				return _cacheGameObject;
			}
		}

		/// <summary>
		/// プレハブをparentの下にインスタンス化する（位置・回転・拡縮はプレハブのローカル値のまま）
		/// </summary>
		public static GameObject CreateWork(GameObject prefab, Transform parent)
		{
			if (prefab == null)
			{
				SADebug.LogError("CreateWork: prefab is null");
				return null;
			}
			// Instantiate copies the prefab with its own local position, rotation and scale, and
			// AttachWork then parents it without changing those local values.
			var obj = (GameObject)Instantiate(prefab);
			AttachWork(obj, parent);
			return obj;
		}

		/// <summary>
		/// プレハブをparentの下のローカル座標posにインスタンス化する
		/// </summary>
		public static GameObject CreateWork(GameObject prefab, Transform parent, Vector3 pos)
		{
			// Reuses the plain overload, so a null prefab logs the error and returns null, and the
			// position is only set on a real object.
			var obj = CreateWork(prefab, parent);
			if (obj != null)
			{
				obj.transform.localPosition = pos;
			}
			return obj;
		}

		/// <summary>
		/// 空のオブジェクトをnameでparentの下に作る
		/// </summary>
		public static GameObject CreateWork(string name, Transform parent)
		{
			var obj = new GameObject(name);
			AttachWork(obj, parent);
			// Resets the local transform so the empty object sits at the parent's origin with no
			// rotation and unit scale; this also happens when parent is null.
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
			return obj;
		}

		/// <summary>
		/// 空のオブジェクトをnameでparentの下のローカル座標posに作る
		/// </summary>
		public static GameObject CreateWork(string name, Transform parent, Vector3 pos)
		{
			var obj = CreateWork(name, parent);
			obj.transform.localPosition = pos;
			return obj;
		}

		static void AttachWork(GameObject obj, Transform parent)
		{
			// With no parent the object stays at the scene root and keeps its own layer.
			if (parent == null)
			{
				return;
			}
			// Passing false keeps the local values rather than the world pose, and the layer is
			// copied from the parent so layer-based filtering treats the child like its parent.
			obj.transform.SetParent(parent, false);
			obj.layer = parent.gameObject.layer;
		}

		/// <summary>
		/// 破棄時（Unityから呼ばれる）
		/// </summary>
		protected virtual void OnDestroy()
		{
			// Derived classes put teardown in OnDestroySafety; an override of OnDestroy must call
			// base so that this still runs, as SAManagerBase does.
			OnDestroySafety();
		}

		/// <summary>
		/// オブジェクトの破棄が安全に行われる時に呼び出されます。
		/// </summary>
		protected virtual void OnDestroySafety()
		{
		}
	}
}
