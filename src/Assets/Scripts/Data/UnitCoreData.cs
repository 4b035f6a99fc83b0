using System;
using System.Collections.Generic;

/// <summary>
/// ユニットの基礎情報
/// </summary>
[System.Serializable] // Inspectorに表示されるように。
public class UnitCoreData
{
    // mst_unit_id
    protected int unitID = 0;
    
    // 物理 :0 : 魔法 :99 (タイプによって敵と狙われやすい度合が変わる）. 
    protected int unitType = 0;

    // レベル
    protected int level = 0;

    // HP
    protected int hp = 0;

    // 攻撃力
    protected int attack = 0;
    
    // 回復力
    protected int heal = 0;

    // 育成要素により強化されたHP
    protected int hpAdd = 0;

    // 育成要素により強化された攻撃力
    protected int attackAdd = 0;

    // 育成要素により強化された回復力
    protected int healAdd = 0;
    
    // 上昇値
    protected int ambition = 0;
        
    // unit_characterマスタとの紐付けデータ
    protected UnitCharacterData unitCharacter = null;
    
    /// <summary>
    /// 
    /// コンストラクタ
    /// 
    /// </summary>
    public UnitCoreData()
    {
    } 

    /// <summary>
    /// unit core data 
    /// </summary>
    /// <param name="unitId"></param>
    /// <param name="unitType"></param>
    /// <param name="level"></param>
    /// <param name="hp"></param>
    /// <param name="attack"></param>
    /// <param name="heal"></param>
    /// <param name="hpAdd"></param>
    /// <param name="attackAdd"></param>
    /// <param name="healAdd"></param>
    /// <param name="ambition"></param>
    /// <param name="masterData"></param>
    public UnitCoreData(int unitId, int unitType, int level, int hp, int attack,int heal, int hpAdd, int attackAdd, int healAdd,int ambition, UnitCharacterData masterData)
    {
        unitID = unitId;
        this.unitType = unitType;
        this.level = level;
        this.hp = hp;
        this.attack = attack;
        this.heal = heal;
        this.hpAdd = hpAdd;
        this.attackAdd = attackAdd;
        this.healAdd = healAdd;
        this.ambition = ambition;
        this.unitCharacter = masterData;
    }

    #region プロパティ

    /// <summary>
    /// mst_unit_id
    /// </summary>
    /// <value>ユニットごと、ユニットIDとして仕様上で管理されているコード番号.</value>
    public int UnitID
    {
        get { return unitID; }
    }

    /// <summary>
    /// 物理 :0 : 魔法 :99 (タイプによって敵と狙われやすい度合が変わる).
    /// </summary>
    /// <value>The type of the unit.</value>
    public int UnitType
    {
        get { return unitType; }
    }
         
    /// <summary>
    /// レベル
    /// </summary>
    /// <value>レベル.</value>
    public int Level
    {
        get { return level; }
    }
   
    /// <summary>
    /// HP
    /// </summary>
    /// <value>hp.</value>
    public int Hp
    {
        get { return hp; }
    }

    /// <summary>
    /// 攻撃力
    /// </summary>
    /// <value>攻撃力.</value>
    public int Attack
    {
        get { return attack; }
    }

    /// <summary>
    /// 回復力
    /// </summary>
    /// <value>The heal.</value>
    public int Heal
    {
        get { return heal; }
    }

    /// <summary>
    /// 育成要素により強化されたHP
    /// </summary>
    /// <value>育成要素により強化されたHP.</value>
    public int HpAdd
    {
        get { return hpAdd; }
    }

    /// <summary>
    /// 育成要素により強化された攻撃力
    /// </summary>
    /// <value>育成要素により強化された攻撃力.</value>
    public int AttackAdd
    {
        get { return attackAdd; }
    }

    /// <summary>
    /// 育成要素により強化された回復力
    /// </summary>
    /// <value>育成要素により強化された回復力.</value>
    public int HealAdd
    {
        get { return healAdd; }
    }

    /// <summary>
    /// 上昇値
    /// </summary>
    /// <value>上昇値.</value>
    public int Ambition
    {
        get { return ambition; }
    }

    /// <summary>
    /// 現在のユニットのトータルのHP
    /// </summary>
    public int TotalHp
    {
        // Totals are base plus growth bonus. For example, hp 500 and hpAdd 120 give TotalHp 620.
        get{ return hp + hpAdd; }
    }

    /// <summary>
    /// 現在のユニットのトータルの攻撃力
    /// </summary>
    public int TotalAttack
    {
        get{ return attack + attackAdd; }
    }

    /// <summary>
    /// 現在のユニットのトータルの回復力
    /// </summary>
    public int TotalHeal
    {
        get{ return heal + healAdd; }
    }

    /// <summary>
    /// unit_characterマスタとの紐付けデータ
    /// </summary>
    /// <value>UnitCharacterDataのデータ</value>
    public UnitCharacterData UnitCharacter
    {
        get { return unitCharacter; }
    }
    
    #endregion


    /// <summary>
    /// JSONDataをDictionaryにDeserializeする
    /// </summary>
    /// <param name="dic">セットアップする情報</param>
    public virtual bool DeserializeResponse( Dictionary<string, object> dic )
    {
        // ユニットマスターデータ紐付けの初期化
        unitCharacter = null;
        
        // unitCharacter is cleared before the null check, so even a rejected call drops the master
        // link. It is set again only through UnitCoreDataCopy or the full constructor.
        if ( dic == null ) {
            return false;
        }
        
        // mst_unit_id
        if ( !JsonConverter.TryParseInt( dic, "mst_unit_id", out unitID ) ) { return false; }
        
        // type_id
        if ( !JsonConverter.TryParseInt( dic, "type_id", out unitType ) ) { return false; }

        // level
        if ( !JsonConverter.TryParseInt( dic, "level", out level ) ) { return false; }

        // hp
        if ( !JsonConverter.TryParseInt( dic, "hp", out hp ) ) { return false; }

        // atk
        if ( !JsonConverter.TryParseInt( dic, "atk", out attack ) ) { return false; }

        // heal
        if ( !JsonConverter.TryParseInt( dic, "heal", out heal ) ) { return false; }

        // hp_add
        if ( !JsonConverter.TryParseInt( dic, "hp_add", out hpAdd ) ) { return false; }

        // atk_add
        if ( !JsonConverter.TryParseInt( dic, "atk_add", out attackAdd ) ) { return false; }

        // heal_add
        if ( !JsonConverter.TryParseInt( dic, "heal_add", out healAdd ) ) { return false; }

        // ambition
        if ( !JsonConverter.TryParseInt( dic, "ambition", out ambition ) ) { return false; }
        
        // All ten keys are required. A missing one returns false with the fields before it already
        // overwritten.
        return true;
    }

    /// <summary>
    /// ユニットデータ返す
    /// ※引数のmasterDataへのリンクを持たないように（値渡し）
    /// </summary>
    /// <param name="masterData"></param>
    /// <returns></returns>
    public UnitCoreData UnitCoreDataCopy(UnitCharacterData masterData) 
    {
        // The returned unit links to the given masterData, not to this unit's unitCharacter, which
        // may be null after a parse.
        return new UnitCoreData(unitID, unitType, level, hp, attack, heal, hpAdd, attackAdd, healAdd, ambition, masterData);
    }

    /// <summary>
    /// ユニットのレベルとかのデータの更新
    /// </summary>
    /// <param name="updateData"></param>
    public void UpdateUnitCoreData(UnitCoreData updateData)
    {
        if (updateData == null) {
            return;
        }

        // unitID, unitType and the master link are kept. Only level and stats are taken from
        // updateData.
        level = updateData.Level;
        hp = updateData.Hp;
        attack = updateData.Attack;
        heal = updateData.heal;
        hpAdd = updateData.HpAdd;
        attackAdd = updateData.AttackAdd;
        healAdd = updateData.HealAdd;
        ambition = updateData.Ambition;
    }


    /// <summary>
    /// レベルマックスかを判定する
    /// </summary>
    /// <returns><c>true</c>, レベルがマックスの場合.</returns>
    public virtual bool IsLevelMax() 
    {
        // Requires a linked master, because unitCharacter is null after DeserializeResponse until
        // a copy attaches one.
        return Level >= UnitCharacter.CharacterParam.level_max;

    }
    
    /// <summary>
    /// エンティティマスターより、値をセットアップする
    /// 
    /// ステータス計算式 ：
    /// （ユニット最大値 - ユニット最小値） ÷ （キャラクター最大レベル - 1） × (レベル - 1) + ユニット最小値
    /// 
    /// 1レベルあたりの増加量がレベルが上がるごとに算出しなければいけない。
    /// enemy_unitに関しては、レベル設定なし.
    /// </summary>
    public void UpdateFromMasterParameter() 
    {
        // Without a master link the stats are left as they are.
        if ( unitCharacter == null ) {
            return;
        }

        // ステータスマックスの場合
        if ( Level >= unitCharacter.CharacterParam.level_max ) {
            // At or above level_max the max values are used directly, so levels past the cap never
            // raise stats further.
            hp = unitCharacter.UnitParam.hp_max;
            attack = unitCharacter.UnitParam.atk_max;
            heal = unitCharacter.UnitParam.heal_max;

        } else {
            // ステータスが途中の場合
            // （ユニット最大値 - ユニット最小値） ÷ （キャラクター最大レベル - 1）
            int levelMax = unitCharacter.CharacterParam.level_max;
            // Each difference spans the full range from min to max and is passed unchanged to
            // every per-level step.
            int hpDifference = unitCharacter.UnitParam.hp_max - unitCharacter.UnitParam.hp_min;
            int attackDifference = unitCharacter.UnitParam.atk_max - unitCharacter.UnitParam.atk_min;
            int healDifference = unitCharacter.UnitParam.heal_max - unitCharacter.UnitParam.heal_min;

            // 累積の計算式
            hp = unitCharacter.UnitParam.hp_min;
            attack = unitCharacter.UnitParam.atk_min;
            heal = unitCharacter.UnitParam.heal_min;

            // Level 1 keeps the minimums. Each level from 2 up to Level adds one step from
            // Utility.AddtionalParameterValue, so a level below 2 leaves the minimums untouched.
            for(int i = 2; i <= Level; i++)
            {
                hp = hp + Utility.AddtionalParameterValue(i, hpDifference, levelMax);
                attack = attack + Utility.AddtionalParameterValue(i, attackDifference, levelMax);
                heal = heal + Utility.AddtionalParameterValue(i, healDifference, levelMax);
            }
        }

    }
}
