/*
 * Sways a lock and chain as the enclosing scroll view's panel moves. Start finds the panel, pairs
 * each frame's panel position with the next frame's via Zip, and turns the horizontal difference
 * into a lock rotation and a chain drop.
 */
using UnityEngine;
using WeldaNex;
using UniRx;
using UniRx.Triggers;

public class UIObject_LockChain : SACustomBehaviour
{
	[SerializeField]
	private float _lockAnglePower = 1f;
	[SerializeField]
	private float _chainPositionPower = 0.1f;
	[SerializeField]
	private Transform _lockTransform;
	[SerializeField]
	private Transform _chainTransform;
	[SerializeField, Disable]
	private UIPanel _targetPanel;

	void Start()
	{
		this._targetPanel = NGUITools.FindInParents<UIScrollView>(CacheGameObject).panel;

		this.gameObject.UpdateAsObservable()
			.Where(_ => this.CacheGameObject.activeInHierarchy)
			.Select(_ => this._targetPanel.cachedTransform.localPosition)
			.Zip(this.gameObject.UpdateAsObservable()
				.Skip(1)
				.Where(_ => this.CacheGameObject.activeInHierarchy)
				.Select(_ => this._targetPanel.cachedTransform.localPosition), (x, y) => new{oldPos=x, newPos=y})
			.Select(zipedPos => zipedPos.newPos - zipedPos.oldPos)
			.Subscribe(vec =>
			{
				// With default powers, a panel move of 20 units to the right in one frame rotates
				// the lock to -20 degrees and lowers the chain to y = -2; a still panel resets
				// both.
				this._lockTransform.localRotation = Quaternion.Euler(0, 0, -vec.x*this._lockAnglePower);
				this._chainTransform.localPosition = new Vector3(0, -Mathf.Abs(vec.x)*this._chainPositionPower, 0);
			});
	}
}
