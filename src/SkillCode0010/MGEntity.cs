/*
 * Carries out a normal attack effect and serves as the base for other damage effects, which
 * override its virtual flags and damage formula. ExecuteAction has two paths. A guardian entity
 * strikes the filtered targets hit by hit with fixed waits and shows one summed damage number per
 * target. Otherwise it checks that the owner can attack, corrects the target filter, and plays the
 * attack motion while waiting on animation callbacks. For each target it then resolves shields,
 * drain, reflection and damage, writes a battle log and queues follow-up skill requests.
 * GetDamageParam supplies damage, and CreateAttributeEffect plays the hit effect facing the
 * attacker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MGDef; using SKILL = MGDef.SKILL;

namespace SkillCode0010
{
    public class Entity : Skill.EntityBase
    {
		// プロパティ
    	private int _atkEndCount;
    	/// <summary>
    	/// Hits per target for the current non-guardian run: HitCount, replaced by the owner's
    	/// changed attack count when that count is positive on a real attack.
    	/// </summary>
    	private int _hitCount;
    	
		/// <summary>
		/// ディープコピー用コンストラク(マスタ専用)
		/// </summary>
		/// <param name="effBase">サーバーから受信した効果データ</param>
        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
        {
        }

		/// <summary>
		/// Entity複製用
		/// </summary>
        public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
        {
        }

		/// <summary>
		/// 効果処理の発動モードを取得する
		/// </summary>
		public override SKILL.ENDTIMING_MODE EndMode { get { return SKILL.ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 攻撃としての判定があるか
		/// </summary>
		public virtual bool IsCode0010Attack { get { return true; } }
		
		/// <summary>
		/// 盾をはじいてダメージを与えるかどうか
		/// </summary>
		public virtual bool IsShieldHitAttack{ get { return true; }}
		
		/// <summary>
		/// アイテム効果欄のテキストを取得する(攻撃時文章)
		/// </summary>
		protected override string GetDetailTextDelivered()
		{
			// Appends the bonus only when AddDamage is positive.
			if(AddDamage > 0)
				return "ATK+" + AddDamage + "の攻撃ダメージ";
			else
				return "攻撃ダメージ";
		}

        // スキル効果発動
        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqID)
        {
        	List<MGChrParam> targets = null;
			// Guardian path: no owner status check, no target correction and no motion; targets
			// come from a copy of the attached filter.
			if(IsGuardian == true)
			{
				// 指定ターゲットのリスト取得
				targets = MGManager.BattleInfo.GetTargetList(new Skill.TargetFilter(AttachTargetFilter), Owner, targetList, true);
				
				//所有者に与えたダメージを保存するDictionary
				var dataDamage = new Dictionary<MGChrParam, int>();
				
				// Makes the owner's side receive NOW_DEAL_GUARDIAN_DAMAGE requests once per
				// execution, on the first hit with positive damage; dead characters on that side
				// are skipped.
				bool isSkillSet = false;
				// 攻撃
				if((0 < HitCount) && (0 < targets.Count))
				{
					// 指定ターゲットへ規定回数分だけループ
					foreach(MGChrParam prm in targets)
					{
						for(int i = 0 ; i < HitCount ; ++i)
						{
							// 指定ターゲットへダメージ
							var  damage = 0;
							
							// 盾を持っていればダメージは1にする
							List<Skill.EntityBase> entityList = prm.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
							// A shield cuts the hit to 1 damage and uses up one defense of the
							// first shield entity, which must be a SkillCode0040.Entity; a
							// player-side target also earns a mastery point.
							if(entityList.Count > 0 && IsShieldHitAttack)
							{
								MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_SHIELD_DAMAGE");
								damage = 1;
								SkillCode0040.Entity sealedEntity = (SkillCode0040.Entity)entityList[0];
								sealedEntity.decrementDeffenceCount();
								
								if(!prm.IsEnemy)
								{
									MGManager.MasteryManager.AddMasteryPoint(MASTERY_DIV.SEALED_PROTECT);
								}
							}
							else
							{
								//ダメージを計算する
								damage = GetDamageParam(prm);
							}
							
							//攻撃を受けない状態はダメージを受けなくして返す
							if(!prm.checkStatusErrorEffect(SKILL.STATUSERROR_EFFECT.SUFFER_DAMAGE))
							{
								// Applied after the shield step, so a target that cannot suffer
								// damage still consumes shield defense.
								damage = 0;
							}
							
							//ワンコイン被弾のスキルを受けていると相手にスキル発動リクエストを設定する
							if(damage > 0)
							{
								if(Owner != null && isSkillSet == false)
								{
									var list  = Owner.IsEnemy ? MGManager.BattleInfo.FieldEnemies : MGManager.BattleInfo.FieldPlayers;
									foreach(var chr in list)
									{
										if(chr.IsDead == true)
											continue;
											
										MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DEAL_GUARDIAN_DAMAGE, chr);
									}
									
									isSkillSet = true;
								}
								
								MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_GUARDIAN_DAMAGE, prm);
								MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_DAMAGE, prm);
							}
							
							//所有者に与えたダメージを記憶する
							dataDamage[prm] = dataDamage.ContainsKey(prm) ? dataDamage[prm] + damage : damage;
							
							// ダメージを与える
							MGChrParam.ReceiveDamage(prm, damage, ATTRIBUTE_IMPACT.NORMAL, false, true);
							
							//テンションゲージを増加させる
							if(IsCode0010Attack)
							{
								if(prm.IsEnemy)
									MGManager.Page.E_TensionGauge.ReceiveDamagePoint();
								else
									MGManager.Page.P_TensionGauge.ReceiveDamagePoint();
							}
							
							// 長さにふさわしいwaitを入れる
							yield return MGManager.WaitTime(0.4f);
						}
					}
				}

				foreach(var kp in dataDamage)
				{
					// One damage number per target shows its summed damage, e.g. 2 hits of 30 show
					// 60, flagged as multi-hit when HitCount exceeds 1.
					kp.Key.CreateDamageText(kp.Value, ATTRIBUTE_IMPACT.NORMAL, HitCount > 1);
				}
			}
			else
			{
				// A real attack ends at once when the owner's status error blocks attacking;
				// effects with IsCode0010Attack false skip this check.
				if(!Owner.checkStatusErrorEffect(SKILL.STATUSERROR_EFFECT.ATTACK) && IsCode0010Attack)
				{
					//攻撃を受けない状態は攻撃しない
					yield break;
				}
				
				// 攻撃回数
				_hitCount = HitCount;
				
				// 起動者が攻撃の場合の処理
				Skill.TargetFilter targetFilterClone = AttachTargetFilter;
				// Only real attacks get the team-based target correction and the attack-count
				// override.
				if(IsCode0010Attack)
				{
					//配置しているチームでターゲットの修正を行う
					targetFilterClone = Owner.skillTargetCorrection(new Skill.TargetFilter(AttachTargetFilter));
				
					// 攻撃時攻撃回数を変更するスキルをもっている場合
					if(Owner.getChangeAtkCount() > 0)
						_hitCount = Owner.getChangeAtkCount();
				}
				
				// 指定ターゲットのリスト取得
				targets = MGManager.BattleInfo.GetTargetList(targetFilterClone, Owner, targetList, true);
				
				//攻撃モーション完了後のフラグ
				bool isHit = false;
				bool isAttackEnd = false;
				// While loading a save, the hit and end flags start true, so the waits below do
				// not depend on animation callbacks.
				if(MGManager.SaveManager.IsSaveLoading)
				{
					isHit = true;
					isAttackEnd = true;
				}
				
				// ATTACK_HIT releases the wait before damage; ATTACK_END returns the owner to
				// idle, removes this callback and releases the final wait.
				Owner.setAnimationTriggerCallback((MGAction_AnimationHelper.TRIGGER trg)=>{
					if(trg == MGAction_AnimationHelper.TRIGGER.ATTACK_HIT)
					{
						//モーション再生
						isHit = true;
					}
					
					if(trg == MGAction_AnimationHelper.TRIGGER.ATTACK_END)
					{
						//モーション再生終了
						Owner.setMotionStatus(CHARA3D_MOTION.IDLE);
						Owner.deactivateAnimationTriggerCallback();

						isAttackEnd = true;
					}
				});
				
				// 攻撃
				if((0 < _hitCount) && (0 < targets.Count))
				{
					// モーション後にマスタに従ったモーションをセット
					if(!Owner.IsEnemy)
					{
						//プレイヤーの行動
						Owner.setMotionStatus(CHARA3D_MOTION.PLAYER_ATTACK);
						//攻撃時エフェクト再生
						Owner.playEffect("RES_ID_EF0997");
					}
					else
					{
						//敵の行動
						Owner.setMotionStatus(CHARA3D_MOTION.ENEMY_ATTACK);
						//攻撃時エフェクト再生
						Owner.playEffect("RES_ID_EF0998");
					}
					
					//攻撃時ボイス再生
					Owner.PlayVoice(CHARA_VOICE.ATTACK);
					
					//モーション完了を待つ
					while(isHit == false)
					{
						// Yields each frame until the hit frame of the motion arrives.
						yield return 0;
					}

					//複数対象かどうか
					bool isMultiple = false;
					// With several targets the whole motion is awaited first. isMultiple then
					// skips every per-target and per-hit wait, so all damage lands in one frame,
					// followed by a single 0.5 second wait.
					if(targets.Count > 1)
					{
						//複数対象はモーションの再生終了を待ってから順番にエフェクト
						isMultiple = true;
						
						//モーション完了を待つ
						while(isAttackEnd == false)
						{
							yield return 0;
						}
					}
					
					// 指定ターゲットへ規定回数分だけループ
					int count = 0;
					// Reset for this execution; this counter and count each go up once for every
					// target that is processed.
					_atkEndCount = 0;
					// Set when a shield blocks a hit; for a column attack it stops the remaining
					// targets.
					bool isProtect = false;
					
					if(targetFilterClone.RangeDIV == MGDef.TARGET_RANGE.SAME_COLUMN && IsCode0010Attack)
					{
					    // Column attacks take targets in ascending absolute FieldNumber. Fields
					    // -3, 1, 2 become 1, 2, -3, so a shielded front target protects those
					    // behind it.
					    targets.Sort((a,b)=>{
								return Mathf.Abs(a.FieldNumber) - Mathf.Abs(b.FieldNumber);
							});
					}
					
					foreach(MGChrParam prm in targets)
					{
						if(prm.IsDead == true)
							continue;

						//列攻撃かつ、誰かにかばわれていたらforeachを抜ける
						if(targetFilterClone.RangeDIV == MGDef.TARGET_RANGE.SAME_COLUMN && IsCode0010Attack && isProtect)
							break;
								
						int damageSum = 0;
						
						//攻撃音（武器に合わせて）
						if(Owner.EffectFilePath != string.Empty )
						{
							// The weapon motion sound plays only when the owner has an effect file
							// path.
							MGManager.PlaySound("RES_ID_SE_" + string.Format("{0:D3}", Owner.EffectFilePath) + "_MOTION");
						}
						
						if(isMultiple == false)
						{
							// 攻撃時エフェクト(矢)の再生
							//0010の場合はattackのエフェクトなので
							float atkWaitTime = 0.2f;
							if((MGManager.SaveManager.IsSaveLoading == false))
							{
								Vector3 startPos = MGManager.StageInfo.GetFieldPos3D(Owner.FieldNumber, Owner.IsEnemy);
								startPos.y += 0.1f;
								
								var  effectName = "RES_ID_EF0999";
								if(Owner.HpNow > 0)
								{
									// A living owner picks the projectile effect by Type 1, 2 or 3
									// and keeps RES_ID_EF0999 for other values; a defeated owner
									// plays RES_ID_EF1012 and fires RES_ID_EF1014 instead.
									switch(Owner.Type)
									{
										case 1:
											effectName = "RES_ID_EF0999_03";
											break;
										case 2:
											effectName = "RES_ID_EF0999_01";
											break;
										case 3:
											effectName = "RES_ID_EF0999_02";
											break;
									}
								}
								else
								{
									Owner.playEffect("RES_ID_EF1012");
									effectName = "RES_ID_EF1014";
								}
								
								GameObject gm = WeldaNex.SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>(effectName),null, startPos);
				                gm.transform.parent = MGManager.Obj3dRoot.transform;
								
				                MGAttackEffect effect = gm.GetComponent<MGAttackEffect>();
				                if(effect != null)
				                {
				                	//エフェクトの移動時間＋最後の静止時間とモーションに合わせるため調整時間
									atkWaitTime = effect.EffectSetup(Owner.IsEnemy, prm, Owner) - 0.032f;
				                }
				                else
				                {
				                    EF1014 ef1014 = gm.GetComponent<EF1014>();
				                    
				                    if(ef1014)
				                    {
				                    	Vector3 targetPos = MGManager.StageInfo.GetFieldPos3D(prm.FieldNumber, prm.IsEnemy);
										Vector3 ownerPos  = MGManager.StageInfo.GetFieldPos3D(Owner.FieldNumber, Owner.IsEnemy);
										targetPos.y += 0.1f;
				                    	ef1014.targetPos = targetPos;
				                    	float dis = Vector3.Distance(ownerPos, targetPos);
				                    	// For the EF1014 projectile the wait scales with distance,
				                    	// e.g. 2.5 units gives 1.0 second.
				                    	atkWaitTime = 0.4f * dis;
				                    }
				                }
							}
							yield return MGManager.WaitTime(atkWaitTime);
						}
						
						// Attribute effect and sound play once per target, before its hits.
						CreateAttributeEffect(Owner, prm);
						MGActionBase.PlayAttributeSound(Owner, prm);
						
						for(int i = 0 ; i < _hitCount ; ++i)
						{
							// ダメージを計算
							int	damage = 0;
							List<Skill.EntityBase> shield = prm.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
							var isShield =  shield.Count > 0;
							// With IsShieldHitAttack false the shield is ignored and full damage
							// is computed.
							if(isShield && IsShieldHitAttack)
							{
								// 盾持ち無視スキルを持っていれば
								if(Owner.getShieldIgnoreFlg() && IsCode0010Attack)
								{
									// An owner with the shield-ignore flag deals full damage on a
									// real attack and removes the shield entity outright instead
									// of using up one defense.
									damage = GetDamageParam(prm);
									prm.playEffect("RES_ID_EF2021");	// スパークのようなエフェクト
									
									// 通常攻撃時以外のダメージの場合、盾も除去しない
									prm.DeleteSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
								}
								else
								{
									// 盾を持っていればダメージは1にする
									MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_SHIELD_DAMAGE");
									SkillCode0040.Entity sealedEntity = (SkillCode0040.Entity)shield[0];
									sealedEntity.decrementDeffenceCount();
									// Marks the block so a column attack stops after this target.
									isProtect = true;
									damage = 1;
									
									if(!prm.IsEnemy)
									{
										MGManager.MasteryManager.AddMasteryPoint(MASTERY_DIV.SEALED_PROTECT);
									}
								}
							}
							else
							{
								//ダメージを計算する
								damage = GetDamageParam(prm);
							}
							
							//攻撃を受けない状態はダメージを受けなくして返す
							if(!prm.checkStatusErrorEffect(SKILL.STATUSERROR_EFFECT.SUFFER_DAMAGE))
							{
								damage = 0;
							}
							
							//ドレインを受けている場合はダメージ分を回復する
							var damageSuck = Owner.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0044_DAMAGE_SUCK);
							if(damageSuck.Count > 0)
							{
								// The owner heals by the damage as it stands here: after the
								// no-damage zeroing, but before reflection can zero it.
								Owner.RecoveryHp(damage);
								Owner.playEffect("RES_ID_EF2003");
								MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_HEAL");
							}

							//ダメージ反射を受けている場合
							List<Skill.EntityBase> reflect = prm.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0043_DAMAGE_REFLECTION);
							bool isReflect = (reflect.Count > 0);
							if(isReflect && IsCode0010Attack)
							{
									// Reflection applies only to real attacks. The target sends
									// the same damage back to the owner, one reflect count is
									// used, and the target itself takes 0. The last argument is
									// true when that damage would bring the target's HP to 0 or
									// below.
									prm.CreateSkillDamage(new List<MGChrParam>{Owner}
														, damage
														, ((prm.HpNow - damage) <= 0) ? true : false);
									SkillCode0043.Entity damageReflect = (SkillCode0043.Entity)reflect[0];
									damageReflect.decrementReflectCount();
									damage = 0;
							}
							
							// ダメージを与える
							MGChrParam.ReceiveDamage(prm, damage, MGChrParam.CheckCompatibility(Owner, prm), false, false);
							
							//実ダメージの合算
							damageSum += damage;
							
							// ダメージ数値を生成
							if(IsCode0010Attack && !isShield)
							{
								//通常攻撃のエフェクト
								prm.CreateDamageText(damage, MGChrParam.CheckCompatibility(Owner, prm), (_hitCount > 1));
							}
							else
							{
								//防御をはじいてのダメージは普通
								prm.CreateDamageText(damage, ATTRIBUTE_IMPACT.NORMAL, (_hitCount > 1));
							}
							
							//テンションゲージを増加させる
							if(IsCode0010Attack)
							{
								if(prm.IsEnemy)
									MGManager.Page.E_TensionGauge.ReceiveDamagePoint();
								else
									MGManager.Page.P_TensionGauge.ReceiveDamagePoint();
							}

							// 長さにふさわしいwaitを入れる
							if(isMultiple == false)
							{
								//ダメージを与えた後のモーション待機時間
								yield return MGManager.WaitTime(0.2f);
							}
						}
						
						if(isMultiple == false)
						{
							//数字エフェクトや、モーションが再生される前に次の対象にエフェクトがいってしまうのを防ぐための待機
							yield return MGManager.WaitTime(0.3f);
						}
						
						// Real attacks are logged as an attack and other effects as fixed damage,
						// each with the target's summed damage.
						if(IsCode0010Attack)
							MGManager.LogManager.AddBattleLog(Owner, prm, prm.ITEM_NAME + "に攻撃\n(" + damageSum.ToString() + ")ダメージ", MGBattleLogManager.LOG_TYPE.ATTACK);
						else
							MGManager.LogManager.AddBattleLog(Owner, prm, prm.ITEM_NAME + "に\n固定(" + damageSum.ToString() + ")ダメージ", MGBattleLogManager.LOG_TYPE.ATTACK);

						//攻撃が成功したら対象だけでなく発動者にも攻撃したときのスキルを発動させる
						if(IsCode0010Attack && damageSum > 0)
						{
							MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_ATTACK_EXECUTE, Owner, targets);
							MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DAMAGE_EXECUTE, prm, Owner);
							
							//敵の行動は命中とダメージ被弾はスコアに加算しない
							if(Owner.IsEnemy)
							{
								MGManager.EvaluationManager.AddReceiveHitPoint(MGChrParam.CheckCompatibility(Owner, prm));
							}
							else
							{
								MGManager.EvaluationManager.AddAttackHitPoint(MGChrParam.CheckCompatibility(Owner, prm));
							}
						}
						
						//ダメージを与えた時のスキルを発動させる
						if(damageSum > 0)
						{
							if(IsCode0010Attack)
							{
								MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DEAL_ATTACK_DAMAGE, Owner, prm);
							}
							MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DEAL_DAMAGE, Owner, prm);
							
							if(IsCode0010Attack)
							{
								MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_ATTACK_DAMAGE, prm, Owner);
							}
							MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_DAMAGE, prm, Owner);
						}
						
						_atkEndCount++;
						count++;
					}

					while(count != _atkEndCount)
					{
						//すべての効果が完了するまでまつ
						yield return 0;
					}

					//攻撃モーションの完了を待つ
					while(isAttackEnd == false)
					{
						yield return 0;
					}
					
					if(isMultiple == true)
					{
						//最後のダメージ表示から一定時間待つ
						yield return MGManager.WaitTime(0.5f);
					}
				}
				
				// 攻撃が外れていた場合
				else
				{
	            	// Reached when there are no hits or no targets, and no motion plays. A real
	            	// attack scores ATTACK_AVOID for an enemy owner or ATTACK_NOHIT for a player
	            	// owner.
	            	if(IsCode0010Attack)
	            	{
	            		//回避5ポイント
						if(Owner.IsEnemy)
						{
							MGManager.EvaluationManager.AddEvaluationPoint(BATTLE_EVALUATION.ATTACK_AVOID);
						}
						else
						{
							MGManager.EvaluationManager.AddEvaluationPoint(BATTLE_EVALUATION.ATTACK_NOHIT);
						}
	            	}
				}
			}
        }
        
        // スキル効果発動
        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqID)
        {
            // This effect has no affect-phase work and yields once.
            yield return 0;
        }
        
        /// <summary>
        /// 属性エフェクトを作成する
        /// </summary>
        /// <param name="trigger">攻撃者</param>
        /// <param name="target">対象</param>
        public void CreateAttributeEffect(MGChrParam trigger, MGChrParam target)
        {
          	string effectName = "RES_ID_EF0001";
          	
          	// 相性が弱点であれば
          	ATTRIBUTE_IMPACT impact = MGChrParam.CheckCompatibility(trigger, target);

            // The hit effect name comes from the attacker's effect path, with _BAD added for a
            // WEAK matchup; a defeated attacker uses RES_ID_EF1013 and its own sound instead.
            effectName = "RES_ID_" + trigger.EffectFilePath;
			if(impact ==  ATTRIBUTE_IMPACT.WEAK)
				effectName += "_BAD";   
			
			if(trigger.HpNow <= 0)
			{
				effectName = "RES_ID_EF1013";
				MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_FALLCOUNTER");
			}
			
          	// 生成
          	target.playEffect(effectName, delegate(GameObject go)
          	{
          		// 相手のほうを向く
            	Vector3 targetPos = MGManager.StageInfo.GetFieldPos3D(trigger.FieldNumber, trigger.IsEnemy);
            	targetPos.y += 0.1f ;
            	// Turns the spawned effect toward the attacker's field position, raised by 0.1.
            	go.transform.LookAt(targetPos);
          });
      }
      
      /// <summary>
      /// ダメージ計算式の取得
      /// </summary>
      /// <param name="prm"></param>
      /// <returns></returns>
      protected virtual int GetDamageParam(MGChrParam prm)
      {
			// Damage comes from the shared formula plus AddDamage; subclasses override this, for
			// example to deal fixed damage.
			return MGChrParam.CalcuDamage(Owner, prm, AddDamage);
      }
    }
}
