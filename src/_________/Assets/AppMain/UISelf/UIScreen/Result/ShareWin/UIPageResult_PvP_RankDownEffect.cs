// The game's own page, missing from the first commit, written from its callers: the rank-down effect dialog of the PvP result (the rank-up dialog's behaviour with its own prefab).
using System;
using WeldaNex;

/// <summary>
/// ランクダウン演出ダイアログ
/// </summary>
public class UIPageResult_PvP_RankDownEffect : UIPageResult_PvP_RankUpEffect
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGERESULT_PVP_RANKDOWNEFFECT";

	/// <summary>
	/// 演出ダイアログを開く
	/// </summary>
	public new static bool OpenEffectDialog(SAUIContentManager mng, SAResourceManager.SpritePair beforeRankSpritePair, SAResourceManager.SpritePair afterRankSpritePair, Action onEnd)
	{
		return Open(mng, RES_ID_DIALOG, new Sender() { _beforeRankSpritePair = beforeRankSpritePair, _afterRankSpritePair = afterRankSpritePair, _onEnd = onEnd });
	}
}
