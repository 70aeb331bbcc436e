/*
 * Sets up the battle background from the current area data. It plays the area's effect under this
 * object and loads the area's background texture into the NGUI texture only when a file path is
 * set.
 */
using UnityEngine;

using WeldaNex;
using UnityExtension;

public class MGObject_BackgroundRoot : MonoBehaviour
{
	[SerializeField]
	private UITexture _texture;
	
	/** テクスチャを設定に使うコールバック */
	private static SAResourceManager.getObjectCallback ciu = delegate(string resID, object newObj)
	{
	};

	void Start ()
	{
		// Read before the effect call, though it is used only for the texture below.
		string path = MGManager.BattleData.BattleInfo.areaInfo.QUEST_AREA_FILE_PATH;
        // 背景エフェクト（雪、草１，２）
        MGManager.EffectManager.PlayEffect( Vector3.zero, "RES_ID_" + MGManager.BattleData.BattleInfo.areaInfo.QUEST_AREA_EFFECT_PATH.ToUpper(), gameObject, null, false );
        
        if( !string.IsNullOrEmpty( path ) )		// 背景絵が設定してあったら入れる
		{
			// The texture resource ID wraps the area path between a fixed prefix and suffix.
			string resID = "RES_ID_I" + path + "_BATTLE";
			SAResourceManager.SetTexture( resID, typeof(Texture), ciu, _texture, false );
		}
	}
}
