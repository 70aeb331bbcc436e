/*
 * Fans UI page and screen changes, finished API calls and generic events out to each tracker a
 * subclass registers with AddKpiTracker, logging a tracker's exception rather than rethrowing it.
 * A static helper copies one request parameter into a tracking dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace WeldaNex {
	/// <summary>
	/// kpi manager base.
	/// </summary>
	public abstract class SAKpiManagerBase : SAManagerBase<SAKpiManagerBase>
	{
		// Protected
		
		protected SAKpiManagerBase() {

		}

		private List<ICustomKpiTraker> customKpiTrackerList = new List<ICustomKpiTraker>();

		protected void AddKpiTracker(ICustomKpiTraker tracker){
			customKpiTrackerList.Add(tracker);
		}

		/// <summary>
        /// ページトラッキング
        /// </summary>
		public void TrackingUiPage(string pageName){

			// The try wraps the whole loop, so an exception from one tracker skips the trackers
			// after it; the other tracking methods behave the same way.
			try{
				foreach (ICustomKpiTraker tracker in customKpiTrackerList) {
					tracker.OnChangeUiPage (pageName);
				}
			}catch(Exception e){
				SADebug.LogError("Page切り替えの行動トラッキングで例外が発生しました "+e.Message);
			}
		}

        /// <summary>
        /// スクリーンのトラッキング
        /// </summary>
		static string refererScreen = null;
		/// <summary>
		/// refererScreen is static, so all instances share it; a name equal to the previous one
		/// reaches no tracker, e.g. passing "Home" twice in a row notifies only once.
		/// </summary>
		public void TrackingUiScreen(string screenName){

			try{
				foreach (ICustomKpiTraker tracker in customKpiTrackerList) {
                    // 直前と同じ値は通知しない
                    if(refererScreen == screenName) continue;
					tracker.OnChangeUiScreen (screenName);
				}
			}catch(Exception e){
				SADebug.LogError("Screen切り替えの行動トラッキングで例外が発生しました "+e.Message);
			}
            // Set even when a tracker threw, so retrying the same name is skipped.
            refererScreen = screenName;
		}

        /// <summary>
        /// API通信終了時のトラッキング
        /// </summary>
		public void OnCallApiFinished(string apiPath,Dictionary<string, string> apiParam,object response){

			try{
				foreach (ICustomKpiTraker tracker in customKpiTrackerList) {
					tracker.OnCallWebAPI (apiPath, apiParam, response);
				}
			}catch(Exception e){
				SADebug.LogError("API呼び出しの行動トラッキングで例外が発生しました "+e.Message);
			}
		}
        
        /// <summary>
        /// 汎用的なトラッキングイベント
        /// </summary>
		public void TrackingEvent(string category1,string category2,string category3,int eventValue = 1){

			try{
				foreach (ICustomKpiTraker tracker in customKpiTrackerList) {
					tracker.OnTragkingEvent(category1,category2,category3,eventValue);
				}
			}catch(Exception e){
				SADebug.LogError("行動トラッキングで例外が発生しました "+e.Message);
			}
		}

		/// <summary>
		/// API呼出のトラッキングパラメータ設定用
		/// </summary>
		public static void setAPITrankingParamIfExists_Req(string apiPath,Dictionary<string, object> trackingParam,Dictionary<string, string> apiParam,string apiParamName,string trakingParamName = null){

			// Without a tracking name, the entry keeps the API parameter's name, e.g. "id" writes
			// trackingParam["id"].
			if(trakingParamName == null){
				trakingParamName = apiParamName;
			}

			// A missing parameter is only logged; an existing tracking entry with that name is
			// overwritten.
			if(!apiParam.ContainsKey(apiParamName)){
				SADebug.LogError("API呼出のトラッキングで、想定していたAPI Request Parameterが存在しない api="+apiPath+", paramName="+apiParamName);
				return;
			}

			trackingParam[trakingParamName] = apiParam[apiParamName];

		}		

	}
}
