/*
 * Result carrying one shared API_common.skillInfo, which starts null.
 */
using UnityEngine;
using LitJson;
public class API_debug_getSkillData : ApiParserBase {
	public class result
	{
		public API_common.skillInfo skillInfo;
	}
}
