/*
 * Holds a character's current skill and item modifiers. Numeric modifiers are EncriptInt values,
 * which keep a number only in a masked form plus a plain copy and report any mismatch between the
 * two to MGManager when read. One Update overload resets everything and lets each skill entity
 * apply itself; the other recomputes attack and speed from item effects alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EncriptInt
{
    /// <summary>
    /// Multiplier in the stored form; the round trip holds only while (num + _encryptParam) times
    /// this fits in an int.
    /// </summary>
    public int ENCRIPT_GLOBAL_KEY = 88;
    String _name = String.Empty;
    /// <summary>
    /// Plain copy of the last value set, compared on every get.
    /// </summary>
    int _dmyParam = 0;
    int _param;
    int _encryptParam;

    public EncriptInt(String name, int def)
    {
        _name = name;
        // Per-instance offset from 1 to 98, because the int Random.Range excludes its upper bound.
        _encryptParam = UnityEngine.Random.Range( 1, 99);
        set(def);
    }

    public void set( int num ) {
        _dmyParam = num;
        // Stored as the bitwise complement of (num + offset) × key; for example, 5 with offset 10
        // and key 88 is stored as ~1320.
        _param = ~((num + _encryptParam) * ENCRIPT_GLOBAL_KEY);
    }

    /// <summary>
    /// Reads through get, so any mismatch is reported before the sum is stored and the plain copy
    /// is resynced.
    /// </summary>
    public void add(int num)
    {
        set(get() + num);
    }

    public int get() {
        // Undoes set: ~_param gives 1320 back, 1320 / 88 = 15, and 15 minus the offset 10 returns
        // 5. A complemented value of 0 returns -offset directly.
        int num = ~_param == 0 ? ~_param - _encryptParam : (~_param / ENCRIPT_GLOBAL_KEY - _encryptParam);

        // The decoded value is returned even after a mismatch is reported.
        if (_dmyParam != num) {
            MGManager.Instance.SetParamatorCheat();
        }

        return num;
    }
}

public class MGSkillAffectedParam
{
    /// <summary>
    /// 対象の変更
    /// </summary>
    public Skill.TargetFilter CHANGE_TARGET_FILTER;
    /// <summary>
    /// 攻撃力変更
    /// </summary>
    public EncriptInt AtkPlus = new EncriptInt("AtkPlus", 0);
    /// <summary>
    /// 速度変更値
    /// </summary>
    public EncriptInt SpdPlus = new EncriptInt("SpdPlus", 0);
    /// <summary>
    /// HP減少
    /// </summary>
    public EncriptInt HPPlus = new EncriptInt("HPPlus", 0);
    /// <summary>
    /// 攻撃回数
    /// </summary>
    public EncriptInt ChangeAtkCount = new EncriptInt("ChangeAtkCount", 0);

    /// <summary>
    /// 麻痺
    /// </summary>
    public bool PALSY_FLG;
    /// <summary>
    /// しびれる
    /// </summary>
    public bool NUMBNESS_FLG;
    /// <summary>
    /// 眠る
    /// </summary>
    public bool SLEEP_FLG;
    /// <summary>
    /// 石化
    /// </summary>
    public bool STONE_FLG;
    /// <summary>
    /// 毒
    /// </summary>
    public bool POISON_FLG = true;
    /// <summary>
    /// 炎上
    /// </summary>
    public bool BURN_FLG;
    /// <summary>
    /// 遅い
    /// </summary>
    public bool SLOW_FLG;
    /// <summary>
    /// シールド貫通
    /// </summary>
    public bool SHIELD_IGNORE_FLG;
    /// <summary>
    /// 即死無効
    /// </summary>
    public bool INSTANT_DEATH_INVALID_FLG;

    /// <summary>
    /// 状態(攻撃力・毒・即死など関係各所に応用が必要)
    /// </summary>
    public void Update( List<Skill.EntityBase> effect )
    {
        // All modifiers and status flags are cleared first, so only the entities in this call's
        // list contribute.
        AtkPlus.set( 0 );
        SpdPlus.set( 0 );
        HPPlus.set( 0 );
        ChangeAtkCount.set( 0 );

        CHANGE_TARGET_FILTER = null;
        PALSY_FLG = false;
        NUMBNESS_FLG = false;
        SLEEP_FLG = false;
        STONE_FLG = false;
        BURN_FLG = false;
        SLOW_FLG = false;

        if( UnityEngine.Random.Range( 0f, 10f ) < 5f )
        {
            POISON_FLG = true;
        }
        else
        {
            POISON_FLG = false;
        }

        // MGチェック用にゲームシーン中はスキル毒判定を無効化とする
        POISON_FLG = false;

        SHIELD_IGNORE_FLG = false;
        INSTANT_DEATH_INVALID_FLG = false;

        // Each entity receives this object to write its changes into, in list order.
        foreach( Skill.EntityBase target in effect )
        {
            target.AffectParam( this );
        }
    }

    /// <summary>
    /// Replaces AtkPlus and SpdPlus with item totals, overwriting whatever a skill Update set;
    /// other fields are left as they are.
    /// </summary>
    public void Update( List<MGChrItemEffect> effect )
    {
        int atk = 0;
        int spd = 0;

        foreach( MGChrItemEffect target in effect )
        {
            // Types 2 and 4 raise attack and speed, and 3 and 5 lower them; a type 2 worth 3 plus
            // a type 3 worth 1 gives AtkPlus 2. Other types are ignored.
            switch( target.ItemData.EFFECT_TYPE ) {
                case 2:
                    atk += target.ItemData.EFFECT_VALUE;
                    break;
                case 4:
                    spd += target.ItemData.EFFECT_VALUE;
                    break;
                case 3:
                    atk -= target.ItemData.EFFECT_VALUE;
                    break;
                case 5:
                    spd -= target.ItemData.EFFECT_VALUE;
                    break;
            }
        }
        AtkPlus.set( atk );
        SpdPlus.set( spd );
    }
}
