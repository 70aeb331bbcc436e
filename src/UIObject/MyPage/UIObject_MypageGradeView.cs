/*
 * Fills the delivery grade panel. It finds the current rank and the one after it in the rank list,
 * draws progress toward the next rank and runs a countdown to the next delivery. The countdown is
 * rebuilt on each call, and the previous one is disposed. In tutorial mode, fixed texts replace
 * the computed values.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_MypageGradeView : MonoBehaviour
{
	[SerializeField]
	UILabel _nextDeliveryTimeLabel;

	[SerializeField]
	UISlider _gaugeSlider;

	[SerializeField]
	UILabel _nowGradeLabel;

	[SerializeField]
	UILabel _nextPointLabel;

	[SerializeField]
	UILabel _textLabel;

	[SerializeField]
	UILabel _maxLabel;

	[SerializeField]
	UISprite _coinSprite;


	CompositeDisposable _disposable;

	public void SetGladeView(API_common.deliveryInfo deliveryInfoList)
	{
		API_common.deliveryRankInfo currentGlade = null;
		API_common.deliveryRankInfo nextGlade = null;
		

		if (deliveryInfoList != null) {
			List<API_common.deliveryRankInfo> rankInfoList = deliveryInfoList.deliveryRankList;
			for (int i = 0; i < rankInfoList.Count; i++) {
				// If several ranks are flagged as current, the last one wins; the next rank is
				// whichever entry follows it in the list.
				if (rankInfoList [i].CURRENT_FLG > 0) {
					currentGlade = rankInfoList [i];
					if (i != rankInfoList.Count - 1) {
						nextGlade = rankInfoList [i + 1];
					}
				}
			}
			
			if (_nextDeliveryTimeLabel != null)
			{
				if (_disposable != null) {
					_disposable.Dispose ();
					_disposable = null;
				}

				_disposable = new CompositeDisposable();
				
				//現在時間と次回納品時間
				DateTime current = DateTime.Parse (deliveryInfoList.CURRENT_DATE);
				DateTime next = DateTime.Parse (deliveryInfoList.NEXT_DELIVERY_DATE);
				// Only the difference between the two server times is used and added to the local
				// clock, so an offset between device and server clocks does not shift the
				// countdown.
				TimeSpan diff = next - current;

				//次回納品までの時間を算出
				DateTime fixedTargetDate = DateTime.Now + diff;

				Observable.EveryUpdate() 
					.Select(_ => fixedTargetDate - DateTime.Now)
					.TakeWhile(timeSpan => timeSpan > TimeSpan.FromSeconds(0))
					.Subscribe((timeSpan) => {
						_nextDeliveryTimeLabel.text 
						= string.Format ("次の支給品配布まで{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours,timeSpan.Minutes,timeSpan.Seconds);
					}, () => {
						_nextDeliveryTimeLabel.text  = "ページ再読み込みで受け取り可能";
				}).AddTo(_disposable).AddTo(this);
			}
		}

		
		if (currentGlade != null) {
			
			if (nextGlade != null) {
				// Progress between ranks: 150 points with the current rank at 100 and the next at
				// 300 gives 50 / 200 = 0.25, and the label shows 150 points still needed.
				_gaugeSlider.value = (float)(deliveryInfoList.deliveryPoint - currentGlade.REQUIRE_POINT) / (float)(nextGlade.REQUIRE_POINT - currentGlade.REQUIRE_POINT);
				_nextPointLabel.text = (nextGlade.REQUIRE_POINT - deliveryInfoList.deliveryPoint).ToString ();
			} else {
				// With no next rank this is the top grade: the gauge is emptied and the max label
				// replaces the point display.
				_gaugeSlider.value = 0f;
				_textLabel.text = string.Empty;
				_nextPointLabel.text = string.Empty;
                _coinSprite.gameObject.SetActive(false);
                _maxLabel.gameObject.SetActive(true);
			}
			_nowGradeLabel.text = currentGlade.RANK_NAME.ToUpper ();
		}
		
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) {
			_gaugeSlider.value = 1f;
			_nextDeliveryTimeLabel.text  = "Welcome to";
			_nowGradeLabel.text = "Rival Arena";
			_nextPointLabel.text = "4649";
		}
	}
}
