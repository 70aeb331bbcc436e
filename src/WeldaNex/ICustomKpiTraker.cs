/*
 * Callbacks for reporting UI screen and page changes, web API calls with their parameters and
 * response, and three-category events whose value defaults to 1.
 */
using System;
using System.Collections.Generic;

namespace WeldaNex
{
	public interface ICustomKpiTraker
	{
		void OnChangeUiScreen(string screenName);
		void OnChangeUiPage(string pageName);
		void OnCallWebAPI(string apiPath, Dictionary<string, string> apiParam, System.Object response);
		void OnTragkingEvent(string cat1, string cat2, string cat3, int eventVal=1);
	}
}
