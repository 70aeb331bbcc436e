/*
 * Runs one battle phase as a Unity coroutine in three stages: PhaseInit, PhaseMain and PhaseEnd,
 * each supplied by a subclass. After each stage it waits frame by frame until CheckActionEnd
 * reports that no action is running and every character is on standby. Then, unless TimingCode is
 * NONE, it requests that timing's skill for each living character in speed order. Only then is
 * IsComplete set, so code polling IsComplete sees a phase whose queued actions have settled.
 * checkSkill lets subclasses issue the same speed-ordered requests for any timing, optionally
 * limited to one team or a filter list.
 */
using System.Collections;
using System.Collections.Generic;

public abstract class MGPhaseBase : WeldaNex.SACustomBehaviour
{
	enum STATE
	{
		INIT_WAIT = 0,
		UPDATE,
		END,
	}

	private STATE _state;
	private bool _complete;

	public bool IsComplete{ get{ return _complete; } }

	// 各フェーズで使用するスキルのタイミング
	protected abstract MGDef.SKILL.TIMING_CODE TimingCode { get; }

	private List<Skill.EntityBase> _skillEntityList = new List<Skill.EntityBase>();


	IEnumerator Start()
	{
		// -------------------
		// 初期化
		yield return StartCoroutine(PhaseInit());
		// Waiting here keeps PhaseMain from starting while actions queued during PhaseInit are
		// still playing.
		while (! CheckActionEnd())
		{
			yield return false;
		}


		// -------------------
		// メイン
		yield return StartCoroutine(PhaseMain());
		while (! CheckActionEnd())
		{
			yield return false;
		}


		// -------------------
		// 終了
		yield return StartCoroutine(PhaseEnd());
		while (! CheckActionEnd())
		{
			yield return false;
		}

		//タイミングがNONE でない場合の　タイミングスキル処理
		if (TimingCode != MGDef.SKILL.TIMING_CODE.NONE)
		{
			//プレイヤー、エネミー 速度順 タイミングスキル 発動
			List<MGChrParam> chrList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
			while (chrList.Count > 0)
			{
				MGChrParam chrParam = chrList[0];
				// Taking the head and then re-sorting the rest lets a speed change caused by an
				// earlier request affect who goes next. Each character is handled once, because it
				// is removed before the re-sort.
				chrList.Remove(chrParam);
				MGManager.PhaseManager.SetSkillRequest(TimingCode, chrParam);
				chrList = MGManager.BattleInfo.ReSortList_SpeedOrder(chrList);
			}
		}

		// The flag is set only after the three stages and the timing requests have been issued. It
		// is never reset, so each instance runs once.
		_complete = true;
	}

	protected abstract IEnumerator PhaseInit();
	protected abstract IEnumerator PhaseMain();
	protected abstract IEnumerator PhaseEnd();




	/// <summary>
	/// Both checks must pass: the phase manager's action flag is clear, and all characters of both
	/// teams report standby.
	/// </summary>
	protected bool CheckActionEnd()
	{
		if (MGManager.PhaseManager.ActionFlg)
		{
			return false;
		}
		if (! MGManager.BattleInfo.IsStandby(MGDef.TEAM.ALL))
		{
			return false;
		}

		return true;
	}
	
	// 指定されたタイミングのスキルを使用リクエストする
	protected void checkSkill(MGDef.SKILL.TIMING_CODE timing, MGDef.TEAM team = MGDef.TEAM.ALL,List<MGChrParam> filterList = null)
	{
		// 速度が早い順
		for (	List<MGChrParam> chrList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
				chrList.Count > 0;
				chrList = MGManager.BattleInfo.ReSortList_SpeedOrder(chrList)
		)
		{
			// The head of the list is always the fastest remaining character. The for loop's step
			// re-sorts what is left after each removal, as Start does.
			MGChrParam chrParam = chrList[0];
			chrList.Remove(chrParam);

		// ALL selects every character. Any other team value compares IsEnemy with team == ENEMY,
		// so every value except ALL and ENEMY selects the player side. In both branches a null
		// filterList means no filter, and a non-null one limits requests to the characters it
		// contains.
		if (team == MGDef.TEAM.ALL)
		{
				if (filterList != null)
				{
					//指定あればそのキャラのみ
					if (filterList.Contains(chrParam))
					{
				MGManager.PhaseManager.SetSkillRequest(timing, chrParam);
					}
				}
				else
				{
					//いなければ全員
					MGManager.PhaseManager.SetSkillRequest(timing, chrParam);
				}
		}
		else
		{
			// 指定チームのみ
			if (chrParam.IsEnemy == (team == MGDef.TEAM.ENEMY))
			{
					if (filterList != null)
					{
						//指定あればそのキャラのみ
						if (filterList.Contains(chrParam))
						{
					MGManager.PhaseManager.SetSkillRequest(timing, chrParam);
				}
			}
			else
			{
						//いなければ全員
				MGManager.PhaseManager.SetSkillRequest(timing, chrParam);
					}
				}
			}
		}
	}
}
