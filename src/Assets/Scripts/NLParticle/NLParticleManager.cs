/*
 * Loads the particle assets needed for one battle and spawns effect instances from them. It also
 * hands out status sprites and creates text popups. LoadParticles gathers the skill ids of up to
 * four units and every enemy action type in the battle list. It maps each through the six
 * name-lookup switches to texture, material and prefab asset names, loads each distinct name from
 * its bundle into three caches, releases those bundles, and copies the cached prefabs into the
 * skill Prefab_ fields. The Generate methods read those fields or the Inspector-assigned ones,
 * return null when the field is empty, and otherwise instantiate a copy under a parent or canvas
 * held by the BattleBridgeManager singleton, so LoadParticles must finish before any skill effect
 * can appear. The static colour helpers at the end convert between RGB and a
 * hue/saturation/brightness struct whose hue runs from 0 to 1.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using AssetBundles;

/// <summary>
/// Scene-level effect manager reached through Singleton&lt;NLParticleManager&gt;.Instance. It holds
/// two kinds of prefab field: Inspector-assigned shared effects, and skill effects that
/// LoadParticles overwrites from its prefab cache on every call.
/// </summary>
public class NLParticleManager : Singleton<NLParticleManager>
{
    // オートデストロイスクリプト.
    private AutoDestroy autodestroy;
    /// <summary>
    /// The three caches below are keyed by the bare asset name, such as "ky_meteo", not by the
    /// bundle path. LoadParticles fills them and ClearParticles empties them.
    /// </summary>
    Dictionary<string, Texture> loadTextures = new Dictionary<string, Texture>();
    Dictionary<string, Material> loadMaterials = new Dictionary<string, Material>();
    /// <summary>
    /// Read back through GetPrefabByName. A name missing from this dictionary yields null for the
    /// matching Prefab_ field, which turns the matching Generate method into a no-op that returns
    /// null.
    /// </summary>
    Dictionary<string, GameObject> loadPrefabs = new Dictionary<string, GameObject>();

    // ステータス変動値の表示用スプライト.
    public Sprite PoisonLevel1Sprite;
    /// <summary>
    /// Together with PoisonLevel1Sprite above, the poison sprites are returned by
    /// GetPoisonIconImage. The Enchant sprites go through GetEnchantTypeImage, and the Up/Down
    /// pairs through GetBuffStatusTypeImage and GetDeBuffStatusTypeImage. No code in this class
    /// assigns them, so they hold whatever the scene set.
    /// </summary>
    public Sprite PoisonLevel2Sprite;
    public Sprite PoisonLevel3Sprite;
    public Sprite ParalysisSprite;
    public Sprite StunSprite;
    public Sprite PoisonLv1EnchantSprite;
    public Sprite PoisonLv2EnchantSprite;
    public Sprite PoisonLv3EnchantSprite;
    public Sprite ParalysisEnchantSprite;
    public Sprite StunEnchantSprite;
    public Sprite HpUpSprite;
    public Sprite HpDownSprite;
    public Sprite AttackUpSprite;
    public Sprite AttackDownSprite;
    public Sprite HealUpSprite;
    public Sprite HealDownSprite;
    public Sprite AttributeUpSprite;
    public Sprite AttributeDownSprite;
    public Sprite AttributeDefenceUpSprite;
    public Sprite AttributeDefenceDownSprite;

    // 共通エフェクトのプレハブ.
    public GameObject Prefab_RareDropEffect = null;
    /// <summary>
    /// LoadParticles never touches these shared-effect prefabs, from Prefab_RareDropEffect down to
    /// Prefab_FireHit_Lv3, so they must be set on the scene object. Each matching Generate method
    /// returns null while its field is null.
    /// </summary>
    public GameObject Prefab_HealItem = null;
    public GameObject Prefab_DeadEffect = null;
    public GameObject Prefab_RepairEffect = null;
    public GameObject Prefab_HealFeather = null;
    public GameObject Prefab_RecoveryEffect = null;
    public GameObject Prefab_RecoveryEffect_UI = null;
    public GameObject Prefab_Buff_Attack = null;
    public GameObject Prefab_Buff_Attack_UI = null;
    public GameObject Prefab_Enchant = null;
    public GameObject Prefab_Enchant_UI = null;
    public GameObject Prefab_TargetEffect = null;
    public GameObject Prefab_CriticalDirectAttackEffect = null;
    public GameObject Prefab_DirectAttackEffect = null;
    public GameObject Prefab_RangeAttackEffect = null;
    public GameObject Prefab_RangeAttackEffectBoss = null;
    public GameObject Prefab_WaveLineEffect = null;
    public GameObject Prefab_WaveLineEffect2x = null;
    public GameObject Prefab_ReadyAttackEffect = null;
    public GameObject Prefab_SpawnEffect = null;
    public GameObject Prefab_BossSpawnEffect = null;
    public GameObject Prefab_FireWork_Orange = null;
    public GameObject Prefab_FireWork_Blue = null;
    public GameObject Prefab_FireWork_Green = null;
    public GameObject Prefab_PunchAttack_Lv1 = null;
    public GameObject Prefab_PunchAttack_Lv2 = null;
    public GameObject Prefab_PunchAttack_Lv3 = null;
    public GameObject Prefab_PoisonEffect_Lv1 = null;
    public GameObject Prefab_PoisonEffect_Lv2 = null;
    public GameObject Prefab_PoisonEffect_Lv3 = null;
    public GameObject Prefab_ComboEffect = null;
    public GameObject Prefab_ComboEffect2x = null;
    public GameObject Prefab_AllAttack_NoAttr = null;
    public GameObject Prefab_AllAttack_Attr0 = null;
    public GameObject Prefab_AllAttack_Attr1 = null;
    public GameObject Prefab_AllAttack_Attr2 = null;
    public GameObject Prefab_AllAttack_Attr3 = null;
    public GameObject Prefab_AllAttack_Attr4 = null;
    public GameObject Prefab_PoisonRange_Green = null;
    public GameObject Prefab_PoisonRange_Green2x = null;
    public GameObject Prefab_PoisonRange_Purple = null;
    public GameObject Prefab_PoisonRange_Purple2x = null;
    public GameObject Prefab_Stun = null;
    public GameObject Prefab_StunRange = null;
    public GameObject Prefab_StunRange2x = null;
    public GameObject Prefab_SwordAttack_Red = null;
    public GameObject Prefab_SwordAttack_Yellow = null;
    public GameObject Prefab_SwordAttack_Double = null;
    public GameObject Prefab_SwordAttack_Triple = null;
    public GameObject Prefab_SwordAttack_White_Lv1 = null;
    public GameObject Prefab_SwordAttack_White_Lv2 = null;
    public GameObject Prefab_SwordAttack_White_Lv3 = null;
    public GameObject Prefab_DaggerAttack = null;
    public GameObject Prefab_FireHit_Lv1 = null;
    public GameObject Prefab_FireHit_Lv2 = null;
    public GameObject Prefab_FireHit_Lv3 = null;

    // Skill.
    public GameObject Prefab_ChronoCircleFast = null;
    /// <summary>
    /// Every skill field from Prefab_ChronoCircleFast down to Prefab_Water_Lv3 is reassigned at the
    /// end of LoadParticles from the prefab cache. An Inspector value here does not survive a load,
    /// and a field becomes null when no unit skill or enemy action in that battle asks for its
    /// prefab.
    /// </summary>
    public GameObject Prefab_BadStatus = null;
    public GameObject Prefab_Heal_LV1 = null;
    public GameObject Prefab_Heal_LV5 = null;
    public GameObject Prefab_Thunder_LV2 = null;
    public GameObject Prefab_Thunder_LV3A = null;
    public GameObject Prefab_Thunder_LV3B = null;
    public GameObject Prefab_Thunder_LV4 = null;
    public GameObject Prefab_Thunder_LV5 = null;
    public GameObject Prefab_Meteorite_Lv1 = null;
    public GameObject Prefab_Meteorite_Lv1_Large = null;
    public GameObject Prefab_Meteorite_Lv2 = null;
    public GameObject Prefab_Meteorite_Lv2_Small = null;
    public GameObject Prefab_AbsoluteZero = null;
    public GameObject Prefab_AbsoluteZero_Grande = null;
    public GameObject Prefab_Vortex_LV1 = null;
    public GameObject Prefab_Vortex_LV2 = null;
    public GameObject Prefab_Vortex_LV3 = null;
    public GameObject Prefab_Crack_LV1 = null;
    public GameObject Prefab_Crack_LV2 = null;
    public GameObject Prefab_Crack_LV3 = null;
    public GameObject Prefab_Slash_LV1 = null;
    public GameObject Prefab_Slash_LV2 = null;
    public GameObject Prefab_Slash_LV3 = null;
    public GameObject Prefab_Skill_Impact = null;
    public GameObject Prefab_Hallucination = null;
    public GameObject Prefab_Explosion_LV2 = null;
    public GameObject Prefab_Explosion_LV3 = null;
    public GameObject Prefab_Explosion_LV4 = null;
    public GameObject Prefab_WindCutter_LV1 = null;
    public GameObject Prefab_WindCutter_LV2 = null;
    public GameObject Prefab_WindCutter_LV3 = null;
    public GameObject Prefab_Paralysis = null;
    public GameObject Prefab_ParalysisRange = null;
    public GameObject Prefab_ParalysisRange2x = null;
    public GameObject Prefab_Flower_LV1 = null;
    public GameObject Prefab_Flower_LV2 = null;
    public GameObject Prefab_Flower_LV3 = null;
    public GameObject Prefab_SilenceCircle = null;
    public GameObject Prefab_SmokeCircle = null;
    public GameObject Prefab_Prismatic_LV1 = null;
    public GameObject Prefab_Prismatic_LV2 = null;
    public GameObject Prefab_Prismatic_LV3 = null;
    public GameObject Prefab_Water_Lv1 = null;
    public GameObject Prefab_Water_Lv2 = null;
    public GameObject Prefab_Water_Lv3 = null;

    // 待機射程範囲.
    public GameObject WithinRange = null;

    /// <summary>
    /// The text and word popup prefabs are parented to canvases held by BattleBridgeManager rather
    /// than to Parent_Effect.
    /// </summary>
    public GameObject Prefab_FlyText = null;
    public GameObject Prefab_FlyDownText = null;
    public GameObject Prefab_WordEffect = null;
    public GameObject Prefab_ComboWordEffect = null;

    /// <summary>
    /// Needs a DummySlammerComponent on its root. Otherwise GenerateDummySlammer destroys the new
    /// copy and returns null.
    /// </summary>
    public GameObject Prefab_DummySlammer;

    // Position.
    public GameObject TopPosition;
    public GameObject BottomPosition;
    public GameObject MiddlePosition;

    /// <summary>
    /// Keeps a single manager alive: a second copy that awakes after the registered Instance exists
    /// removes itself.
    /// </summary>
    void Awake()
    {
        // When this component is not the Instance that Singleton reports, the whole GameObject is
        // destroyed and Awake stops. The first manager and its caches are left untouched.
        if (this != Instance)
        {
            GameObject.Destroy(this.gameObject); // シングルトンであるためインスタンス作成があればこのオブジェクトを破壊する
            return;
        }
    }

    /// <summary>
    /// Maps an enemy action type to the texture asset names its effect needs, to be loaded from
    /// battle/particles/texture/. Action types with no case return an empty list and add nothing to
    /// the load. Names repeat across action types and skill ids; LoadParticles removes duplicates
    /// before loading.
    /// </summary>
    public List<string> GetTextureLoadAssetBundleNamesByActionId(EnemyActionTypes actionType)
    {
        // A new list is built on every call, so callers may append to or keep the result freely.
        List<string> assetNames = new List<string>();

        switch (actionType)
        {
            // Action5 and Action32 share textures here, but the material and prefab lookups give
            // them separate lists and separate meteorite prefabs.
            case EnemyActionTypes.Action5:// スペルドロップ - Lv1.
            case EnemyActionTypes.Action32:// スペルドロップ - Lv2.
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            // Action6 and Action33 share these four textures, and both also map to the same
            // ky_thunder_lv2 prefab.
            case EnemyActionTypes.Action6:
            case EnemyActionTypes.Action33:
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderc_1x4");
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_thunderglow_4x4");
                break;
            // Action7 and Action34 share textures. Their prefabs differ: ky_absolute_zero for
            // Action7 and ky_absolute_zero_grande for Action34.
            case EnemyActionTypes.Action7:
            case EnemyActionTypes.Action34:
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_dust");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_icecore_4x4");
                assetNames.Add("ky_iceimage");
                assetNames.Add("ky_icepiece_4x1");
                break;
            // Three action types share the beam and splash textures. The material lookup uses the
            // same names with an _hdr suffix for them.
            case EnemyActionTypes.Action10:
            case EnemyActionTypes.Action13:
            case EnemyActionTypes.Action30:
                assetNames.Add("mega_beam01_smoothed");
                assetNames.Add("mega_splash03");
                break;
            // Action35 to Action37 share textures and the ky_heal_lv1 prefab. Action38 below adds
            // more textures for the ky_heal_lv5 prefab.
            case EnemyActionTypes.Action35:
            case EnemyActionTypes.Action36:
            case EnemyActionTypes.Action37:
                assetNames.Add("ky_glow4star");
                assetNames.Add("ky_star");
                assetNames.Add("ky_harfcircle");
                break;
            case EnemyActionTypes.Action38:
                assetNames.Add("ky_glow4star");
                assetNames.Add("ky_glowball");
                assetNames.Add("ky_star");
                assetNames.Add("ky_coreflare_4x4");
                assetNames.Add("ky_glow_circledust");
                break;
            // Action40 has the longest texture list of the action types, paired with the
            // ky_thunder_lv5 prefab.
            case EnemyActionTypes.Action40:// トールハンマー.
                assetNames.Add("ky_magiccircle6");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_circle");
                assetNames.Add("ky_flaregray");
                assetNames.Add("ky_thunderglow_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_thunder");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Takes the same keys as the texture lookup and returns material asset names loaded from
    /// battle/particles/material/. The lists mostly echo the texture lists but differ in places.
    /// Action5 and Action32 add ky_light_add, Action7/Action34 use ky_ice where textures use
    /// ky_iceimage, and Action40 adds ky_primitive and uses ky_flaregray_add. Keep both switches in
    /// step when an effect's assets change.
    /// </summary>
    public List<string> GetMaterialLoadAssetBundleNamesByActionId(EnemyActionTypes actionType)
    {
        List<string> assetNames = new List<string>();

        switch (actionType)
        {
            // Same material set as Action32 below, in a different order. After Distinct in
            // LoadParticles the order only affects load order.
            case EnemyActionTypes.Action5:// スペルドロップ - Lv1.
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_light_add");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            case EnemyActionTypes.Action32:// スペルドロップ - Lv2.
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_light_add");
                assetNames.Add("ky_swcircle");
                break;
            case EnemyActionTypes.Action6:
            case EnemyActionTypes.Action33:
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderc_1x4");
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_thunderglow_4x4");
                break;
            case EnemyActionTypes.Action7:
            case EnemyActionTypes.Action34:
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_dust");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_icecore_4x4");
                assetNames.Add("ky_ice");
                assetNames.Add("ky_icepiece_4x1");
                break;
            // The beam and splash materials carry an _hdr suffix, unlike the texture names for
            // these actions.
            case EnemyActionTypes.Action10:
            case EnemyActionTypes.Action13:
            case EnemyActionTypes.Action30:
                assetNames.Add("mega_beam01_smoothed_hdr");
                assetNames.Add("mega_splash03_hdr");
                break;
            case EnemyActionTypes.Action35:
            case EnemyActionTypes.Action36:
            case EnemyActionTypes.Action37:
                assetNames.Add("ky_glow4star");
                assetNames.Add("ky_star");
                assetNames.Add("ky_harfcircle");
                break;
            // Action38 adds ky_light to the five names it shares with its texture list.
            case EnemyActionTypes.Action38:
                assetNames.Add("ky_glow4star");
                assetNames.Add("ky_glowball");
                assetNames.Add("ky_star");
                assetNames.Add("ky_coreflare_4x4");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_light");
                break;
            // Action40 lists ky_primitive, which has no texture of the same name, and
            // ky_flaregray_add where the texture list has ky_flaregray.
            case EnemyActionTypes.Action40:// トールハンマー.
                assetNames.Add("ky_magiccircle6");
                assetNames.Add("ky_primitive");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_circle");
                assetNames.Add("ky_flaregray_add");
                assetNames.Add("ky_thunderglow_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_thunder");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Returns the prefab asset names for an enemy action. Every name here must also appear among
    /// the GetPrefabByName calls at the end of LoadParticles, or the prefab is cached but no
    /// Prefab_ field receives it. For example, Action40 gives ky_thunder_lv5, which ends up in
    /// Prefab_Thunder_LV5.
    /// </summary>
    public List<string> GetPrefabLoadAssetBundleNamesByActionId(EnemyActionTypes actionType)
    {
        List<string> assetNames = new List<string>();

        switch (actionType)
        {
            #region 魔法.
            case EnemyActionTypes.Action5:// スペルドロップ - Lv1.
                assetNames.Add("ky_meteorite_lv1");
                break;
            // Action6 and Action33 both resolve to ky_thunder_lv2, so a battle with both loads it
            // once after Distinct.
            case EnemyActionTypes.Action6:// スペルドロップ - Lv2.
                assetNames.Add("ky_thunder_lv2");
                break;
            case EnemyActionTypes.Action7:// スペルドロップ - Lv5.
                assetNames.Add("ky_absolute_zero");
                break;
            #endregion

            #region スキル.
            // Action10 and Action30 load only the single-target paralysis prefab, used by
            // GenerateParalysisEffect.
            case EnemyActionTypes.Action10:// ロボホロンビーム.
            case EnemyActionTypes.Action30:// ロボホロンビーム.
                assetNames.Add("mega_paralysis");
                break;
            // Both range prefabs are loaded because GenerateParalysisRangeEffect picks between
            // them by isBoss at spawn time.
            case EnemyActionTypes.Action13:// ロボエレクトリックビリビリ.
                assetNames.Add("mega_paralysis_range");
                assetNames.Add("mega_paralysis_range2x");
                break;
            #endregion

            #region スペルドロップ.
            // Action32 uses the Lv2 meteorite prefab, where Action5 uses Lv1.
            case EnemyActionTypes.Action32:// スペルドロップ - Lv2.
                assetNames.Add("ky_meteorite_lv2");
                break;
            case EnemyActionTypes.Action33:// スペルドロップ - Lv3.
                assetNames.Add("ky_thunder_lv2");
                break;
            // Action34 takes the grande variant, spawned by GenerateAbsoluteZeroGrandeEffect.
            case EnemyActionTypes.Action34:// スペルドロップ - Lv4.
                assetNames.Add("ky_absolute_zero_grande");
                break;
            #endregion

            // スペルドロップ - Lv1~5.
            // ヒール.
            case EnemyActionTypes.Action35:
            // Three action types share the Lv1 heal prefab.
            case EnemyActionTypes.Action36:
            case EnemyActionTypes.Action37:
                assetNames.Add("ky_heal_lv1");
                break;

            // Action38 uses the Lv5 heal prefab, spawned by GenerateHealLv5Effect.
            case EnemyActionTypes.Action38:
                assetNames.Add("ky_heal_lv5");
                break;

            case EnemyActionTypes.Action40:// トールハンマー.
                assetNames.Add("ky_thunder_lv5");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Maps a unit's skill id, as read from SkillParam.skill_id, to the texture names its effect
    /// needs. Any id without a case returns an empty list. Most skill families span three
    /// consecutive ids, one per level, and later levels often list more textures. A few ids stand
    /// alone, and 117 is grouped with 103.
    /// </summary>
    public List<string> GetTextureLoadAssetBundleNamesBySkillId(int skillId)
    {
        List<string> assetNames = new List<string>();

        switch (skillId)
        {
            // ZAP バーン.
            case 24:
                assetNames.Add("mega_splash03");
                break;
            // わかれて スタン.
            case 27: // 自分用.
                assetNames.Add("ky_flarerrange");
                assetNames.Add("ky_dust");
                assetNames.Add("ky_glow");
                assetNames.Add("ky_swcircle");
                break;
            // わらわらバーン.
            case 28:
                assetNames.Add("mega_smoke02_tiled");
                assetNames.Add("mega_splash03");
                break;
            // デタラメ.
            case 29:
                assetNames.Add("ky_hallucination_4x4");
                break;
            // タイムウォール 時空の歪み.
            case 33:
            // Ids 33 to 35 share one list, the same list that ids 54 to 56 use further down, and
            // all six map to the ky_chronocirclefast prefab.
            case 34:
            case 35:
                assetNames.Add("ky_clock_base");
                assetNames.Add("ky_circle");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_clock_part");
                assetNames.Add("ky_sw3");
                break;
            // サンダー 麻痺.
            case 39:
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderb_2x2");
                break;
            // Id 40 repeats id 39's list exactly. Only its prefab differs: thunder lv3b instead of
            // lv3a.
            case 40:
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderb_2x2");
                break;
            // Id 41 uses ky_thunder_2x2 and ky_sw_4x2 where ids 39 and 40 use thundercol and
            // thunderb.
            case 41:
                assetNames.Add("ky_thunder_2x2");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_sw_4x2");
                break;
            // ミニバースト 大爆発.
            case 45:
                // Each level of this family adds textures: id 46 adds ky_smoke_4x4, and id 47 adds
                // ky_decoexp, ky_explosion2_4x4 and ky_light.
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_expsw_1x4");
                break;
            case 46:
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_smoke_4x4");
                assetNames.Add("ky_expsw_1x4");
                break;
            case 47:
                assetNames.Add("ky_decoexp");
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_explosion2_4x4");
                assetNames.Add("ky_light");
                assetNames.Add("ky_expsw_1x4");
                break;
            // ゾルタリウムタイムウォール.
            case 54:
            case 55:
            case 56:
                assetNames.Add("ky_clock_base");
                assetNames.Add("ky_circle");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_clock_part");
                assetNames.Add("ky_sw3");
                break;
            // カベツルギ うずまきバリア.
            case 57:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_flare");
                break;
            case 58:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_sw");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_smoke");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_chagevortex2_4x4");
                break;
            case 59:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_sw");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_smoke");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_chagevortex2_4x4");
                break;
            // クエイクゲート こちらも.
            case 66:
                // Id 66 uses ky_glow, while ids 67 and 68 use ky_glow_kai and add fire, glowcore
                // and swcircle.
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_smoke3_4x4");
                break;
            case 67:
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_swcircle");
                break;
            case 68:
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_swcircle");
                break;
            // キノコの奇跡 HP自動回復.
            case 69:
                // All three levels use the same single texture. Only their flower prefabs differ.
                assetNames.Add("mega_flowers02_tiled");
                break;
            case 70:
                assetNames.Add("mega_flowers02_tiled");
                break;
            case 71:
                assetNames.Add("mega_flowers02_tiled");
                break;
            // 波乗りフリーズアタック こちらも.
            case 72:
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_splash03");
                break;
            case 73:
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_splash03");
                break;
            case 74:
                // Only the third level adds mega_frost01.
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_frost01");
                assetNames.Add("mega_splash03");
                break;
            // アンフィビアンパール.
            case 75:
            case 76:
            case 77:
                // Ids 75 to 77 share one texture and the ky_badstatus_d prefab.
                assetNames.Add("ky_glowring");
                break;
            // つむじ風 こちらも.
            case 78:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                break;
            // Each step adds to id 78's three names: id 79 adds ky_glow_kai, and id 80 adds
            // ky_vortex_4x4 as well.
            case 79:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                assetNames.Add("ky_glow_kai");
                break;
            case 80:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                assetNames.Add("ky_vortex_4x4");
                assetNames.Add("ky_glow_kai");
                break;
            // スターライト.
            case 90:
                // Ids 90 to 92 add one prismatic texture per level. The material lookup spells the
                // ring name differently, with "rings" and an _hdr suffix.
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            case 91:
                assetNames.Add("mega_ring01_prismatic_tiled");
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            case 92:
                assetNames.Add("mega_ring01_prismatic_tiled");
                assetNames.Add("mega_circle01_prismatic_tiled");
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            // ナマシスラッシュ.
            case 99:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                break;
            case 100:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                break;
            // Only id 101 adds ky_glowring.
            case 101:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glowring");
                break;
            // ブースト フレア こちらも.
            case 102:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            case 103:
            case 117:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            case 104:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Takes the same skill ids as the texture lookup and returns material names loaded from
    /// battle/particles/material/. The lists differ from the texture lists in places: id 24 uses
    /// mega_splash03_alpha, ids 33–35 and 54–56 add ky_primitive, id 47 uses ky_light1 instead of
    /// ky_light, ids 91–92 use the "rings…_hdr" ring material, and ids 102–104 and 117 add
    /// ky_light_add.
    /// </summary>
    public List<string> GetMaterialLoadAssetBundleNamesBySkillId(int skillId)
    {
        List<string> assetNames = new List<string>();

        switch (skillId)
        {
            // ZAP バーン.
            case 24:
                // The material name differs from the texture name for this skill. Each list is
                // looked up by exact string in its own bundle folder.
                assetNames.Add("mega_splash03_alpha");
                break;
            // わかれて スタン.
            case 27: // 自分用.
                assetNames.Add("ky_flarerrange");
                assetNames.Add("ky_dust");
                assetNames.Add("ky_glow");
                assetNames.Add("ky_swcircle");
                break;
            // わらわらバーン.
            case 28:
                assetNames.Add("mega_smoke02_tiled");
                assetNames.Add("mega_splash03");
                break;
            // デタラメ.
            case 29:
                assetNames.Add("ky_hallucination_4x4");
                break;
            // タイムウォール 時空の歪み.
            case 33:
            case 34:
            case 35:
                assetNames.Add("ky_clock_base");
                assetNames.Add("ky_circle");
                // ky_primitive appears only on the material side for these ids.
                assetNames.Add("ky_primitive");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_clock_part");
                assetNames.Add("ky_sw3");
                break;
            // サンダー 麻痺.
            case 39:
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderb_2x2");
                break;
            case 40:
                assetNames.Add("ky_thundercol_4x1");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_thunderb_2x2");
                break;
            case 41:
                assetNames.Add("ky_thunder_2x2");
                assetNames.Add("ky_glow_circledust");
                assetNames.Add("ky_sw_4x2");
                break;
            // ミニバースト 大爆発.
            case 45:
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_expsw_1x4");
                break;
            case 46:
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_smoke_4x4");
                assetNames.Add("ky_expsw_1x4");
                break;
            case 47:
                assetNames.Add("ky_decoexp");
                assetNames.Add("ky_explosion1_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_expflare");
                assetNames.Add("ky_explosion2_4x4");
                // ky_light1 here, where the texture list for id 47 has ky_light. Each list is
                // looked up in its own folder.
                assetNames.Add("ky_light1");
                assetNames.Add("ky_expsw_1x4");
                break;
            // ゾルタリウムタイムウォール.
            case 54:
            case 55:
            case 56:
                assetNames.Add("ky_clock_base");
                assetNames.Add("ky_circle");
                assetNames.Add("ky_primitive");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_clock_part");
                assetNames.Add("ky_sw3");
                break;
            // カベツルギ うずまきバリア.
            case 57:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_swcircle");
                assetNames.Add("ky_flare");
                break;
            case 58:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_sw");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_smoke");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_chagevortex2_4x4");
                break;
            case 59:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_sw");
                assetNames.Add("ky_chagevortex_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_smoke");
                assetNames.Add("ky_flare");
                assetNames.Add("ky_chagevortex2_4x4");
                break;
            // クエイクゲート.
            case 66:
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_smoke3_4x4");
                break;
            case 67:
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_swcircle");
                break;
            case 68:
                assetNames.Add("ky_crack_fire_4x2");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_stone");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_swcircle");
                break;
            // キノコの奇跡 HP自動回復.
            case 69:
                assetNames.Add("mega_flowers02_tiled");
                break;
            case 70:
                assetNames.Add("mega_flowers02_tiled");
                break;
            case 71:
                assetNames.Add("mega_flowers02_tiled");
                break;
            // 波乗りフリーズアタック.
            case 72:
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_splash03");
                break;
            case 73:
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_splash03");
                break;
            case 74:
                assetNames.Add("mega_splash02");
                assetNames.Add("mega_frost01");
                assetNames.Add("mega_splash03");
                break;
            // アンフィビアンパール.
            case 75:
            case 76:
            case 77:
                assetNames.Add("ky_glowring");
                break;
            // つむじ風.
            case 78:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                break;
            case 79:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                assetNames.Add("ky_glow_kai");
                break;
            case 80:
                assetNames.Add("ky_smokecircle_4x4");
                assetNames.Add("ky_harfcircle_4x2");
                assetNames.Add("ky_circledust_4x4");
                assetNames.Add("ky_vortex_4x4");
                assetNames.Add("ky_glow_kai");
                break;
            // スターライト.
            case 90:
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            case 91:
                // The ring material name has "rings" and an _hdr suffix, while the texture list
                // for ids 91 and 92 has mega_ring01_prismatic_tiled.
                assetNames.Add("mega_rings01_prismatic_tiled_hdr");
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            case 92:
                assetNames.Add("mega_rings01_prismatic_tiled_hdr");
                assetNames.Add("mega_circle01_prismatic_tiled");
                assetNames.Add("mega_stars01_prismatic_tiled");
                break;
            // ナマシスラッシュ.
            case 99:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                break;
            case 100:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                break;
            case 101:
                assetNames.Add("ky_slash_4x2");
                assetNames.Add("ky_glowcore");
                assetNames.Add("ky_glowring");
                break;
            // ブースト フレア.
            case 102:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                // ky_light_add is added for every id in this family on the material side only.
                assetNames.Add("ky_light_add");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            case 103:
            case 117:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_light_add");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
            case 104:
                assetNames.Add("ky_meteo");
                assetNames.Add("ky_fire_4x4");
                assetNames.Add("ky_smoke3_4x4");
                assetNames.Add("ky_glow_kai");
                assetNames.Add("ky_light_add");
                assetNames.Add("ky_meteodust_4x2");
                assetNames.Add("ky_swcircle");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Returns the prefab name for a skill id; each listed id gives exactly one name, and unlisted
    /// ids give none. The name must match one of the GetPrefabByName strings at the end of
    /// LoadParticles for a Prefab_ field to be filled. For example, id 45 gives ky_explosion_lv2,
    /// which becomes Prefab_Explosion_LV2.
    /// </summary>
    public List<string> GetPrefabLoadAssetBundleNamesBySkillId(int skillId)
    {
        List<string> assetNames = new List<string>();

        switch (skillId)
        {
            // ZAP バーン.
            case 24:
                assetNames.Add("mega_circle01_silence");
                break;
            // わかれて スタン.
            case 27: // 自分用.
                // Skill 27 maps to ky_skill, which lands in Prefab_Skill_Impact.
                assetNames.Add("ky_skill");
                break;
            // わらわらバーン.
            case 28:
                assetNames.Add("mega_circle01_smoke");
                break;
            // デタラメ.
            case 29:
                assetNames.Add("ky_hallucination");
                break;
            // タイムウォール 時空の歪み.
            case 33:
            case 34:
            case 35:
                // The time-wall families, ids 33–35 and 54–56, all spawn the same
                // ky_chronocirclefast prefab.
                assetNames.Add("ky_chronocirclefast");
                break;
            // サンダー 麻痺.
            case 39:
                assetNames.Add("ky_thunder_lv3a");
                break;
            case 40:
                assetNames.Add("ky_thunder_lv3b");
                break;
            case 41:
                assetNames.Add("ky_thunder_lv4");
                break;
            // ミニバースト 大爆発.
            case 45:
                assetNames.Add("ky_explosion_lv2");
                break;
            case 46:
                assetNames.Add("ky_explosion_lv3");
                break;
            case 47:
                assetNames.Add("ky_explosion_lv4");
                break;
            // ゾルタリウムタイムウォール.
            case 54:
            case 55:
            case 56:
                assetNames.Add("ky_chronocirclefast");
                break;
            // カベツルギ うずまきバリア.
            case 57:
                // Each level of this family gets its own vortex prefab, lv1 to lv3.
                assetNames.Add("ky_vortex_lv1");
                break;
            case 58:
                assetNames.Add("ky_vortex_lv2");
                break;
            case 59:
                assetNames.Add("ky_vortex_lv3");
                break;
            // クエイクゲート.
            case 66:
                assetNames.Add("ky_crack_lv1");
                break;
            case 67:
                assetNames.Add("ky_crack_lv2");
                break;
            case 68:
                assetNames.Add("ky_crack_lv3");
                break;
            // キノコの奇跡 HP自動回復.
            case 69:
                assetNames.Add("mega_flower_lv1");
                break;
            case 70:
                assetNames.Add("mega_flower_lv2");
                break;
            case 71:
                assetNames.Add("mega_flower_lv3");
                break;
            // 波乗りフリーズアタック.
            case 72:
                assetNames.Add("mega_proj_water_lv1");
                break;
            case 73:
                assetNames.Add("mega_proj_water_lv2");
                break;
            case 74:
                assetNames.Add("mega_proj_water_lv3");
                break;
            // アンフィビアンパール.
            case 75:
            case 76:
            case 77:
                // All three ids share one prefab, stored in Prefab_BadStatus.
                assetNames.Add("ky_badstatus_d");
                break;
            // つむじ風.
            case 78:
                assetNames.Add("ky_windcutter_lv1");
                break;
            case 79:
                assetNames.Add("ky_windcutter_lv2");
                break;
            case 80:
                assetNames.Add("ky_windcutter_lv3");
                break;
            // スターライト.
            case 90:
                assetNames.Add("mega_hit_prismatic_lv1");
                break;
            case 91:
                assetNames.Add("mega_hit_prismatic_lv2");
                break;
            case 92:
                assetNames.Add("mega_hit_prismatic_lv3");
                break;
            // ナマシスラッシュ.
            case 99:
                // Slash prefab names carry the level without an underscore: ky_slash1 to
                // ky_slash3.
                assetNames.Add("ky_slash1");
                break;
            case 100:
                assetNames.Add("ky_slash2");
                break;
            case 101:
                assetNames.Add("ky_slash3");
                break;
            // ブースト フレア.
            case 102:
                // Id 102 gives the small meteorite, 103 and 117 the lv2 one, and 104 the lv1 large
                // one. This choice decides which of the GenerateMeteorite methods will have a
                // prefab to spawn.
                assetNames.Add("ky_meteorite_lv2_small");
                break;
            case 103:
            case 117:
                assetNames.Add("ky_meteorite_lv2");
                break;
            case 104:
                assetNames.Add("ky_meteorite_lv1_large");
                break;
        }

        return assetNames;
    }

    /// <summary>
    /// Coroutine: run it with StartCoroutine and wait for it before spawning skill effects. Any of
    /// the four unit arguments may be null and is then skipped. Textures, materials and prefabs are
    /// loaded one at a time, each load yielding until its request finishes, so the total time grows
    /// with the number of distinct names.
    /// </summary>
    public IEnumerator LoadParticles(List<BattleData> battleList, UnitCoreData member1, UnitCoreData member2, UnitCoreData member3, UnitCoreData helperUnit)
    {
        // Start time for the elapsed-time log written at the end.
        float startTime = NLDebug.StartTime();

        // Empties all three caches first, so the result reflects only this battle's units and
        // enemies. A skill field whose prefab is not reloaded this time ends up null when the
        // fields are reassigned below.
        ClearParticles();

        List<int> skillIds = new List<int>();
        List<EnemyActionTypes> actionTypeList = new List<EnemyActionTypes>();

        List<string> textureNames = new List<string>();
        List<string> materialNames = new List<string>();
        List<string> prefabNames = new List<string>();

        // Each unit adds its skill id only if it is not already in the list. For example, if
        // member1 and helperUnit both have skill 45, skillIds ends as [45] and its assets are
        // listed once.
        if (member1 != null && !skillIds.Contains(member1.UnitCharacter.SkillParam.skill_id))
        {
            skillIds.Add(member1.UnitCharacter.SkillParam.skill_id);
        }
        if (member2 != null && !skillIds.Contains(member2.UnitCharacter.SkillParam.skill_id))
        {
            skillIds.Add(member2.UnitCharacter.SkillParam.skill_id);
        }
        if (member3 != null && !skillIds.Contains(member3.UnitCharacter.SkillParam.skill_id))
        {
            skillIds.Add(member3.UnitCharacter.SkillParam.skill_id);
        }
        if (helperUnit != null && !skillIds.Contains(helperUnit.UnitCharacter.SkillParam.skill_id))
        {
            skillIds.Add(helperUnit.UnitCharacter.SkillParam.skill_id);
        }

        // Walks every battle entry, enemy and action, keeping each action type once in first-seen
        // order.
        foreach (var bd in battleList)
        {
            foreach (var ed in bd.EnemyList)
            {
                foreach (var ea in ed.ActionList)
                {
                    if (!actionTypeList.Contains(ea.ActionType))
                    {
                        actionTypeList.Add(ea.ActionType);
                    }
                }
            }
        }

        // Names from every skill and action are appended as they come. Duplicates are removed per
        // kind by Distinct below, so a texture shared by a skill and an enemy action is loaded
        // once.
        foreach (var skillId in skillIds)
        {
            textureNames.AddRange(GetTextureLoadAssetBundleNamesBySkillId(skillId));
            materialNames.AddRange(GetMaterialLoadAssetBundleNamesBySkillId(skillId));
            prefabNames.AddRange(GetPrefabLoadAssetBundleNamesBySkillId(skillId));
        }

        foreach (var actionType in actionTypeList)
        {
            textureNames.AddRange(GetTextureLoadAssetBundleNamesByActionId(actionType));
            materialNames.AddRange(GetMaterialLoadAssetBundleNamesByActionId(actionType));
            prefabNames.AddRange(GetPrefabLoadAssetBundleNamesByActionId(actionType));
        }

        // Full bundle paths of assets that loaded successfully. Only these are passed to
        // UnloadAsset after all three passes.
        List<string> loadAssetBundleNames = new List<string>();

        // Distinct keeps the first occurrence of each name in order, and ToList fixes that
        // sequence before the loop starts yielding.
        foreach (var assetName in textureNames.Distinct().ToList())
        {
            // Skips a name that is already cached.
            if (!loadTextures.ContainsKey(assetName))
            {
                // The bundle path is the folder plus the asset name, and the asset inside is
                // requested by the same name. For example, ky_meteo becomes
                // battle/particles/texture/ky_meteo.
                string bundleName = string.Format("battle/particles/texture/{0}", assetName);

                var itemRequest = LocalAssetLoader.Instance.LoadAsset<Texture>(bundleName, assetName);
                // A null request is logged and the name skipped. Nothing is cached or queued for
                // unloading, and loading goes on with the next name.
                if (itemRequest == null)
                {
                    NLDebug.Log("Texture Asset Load Request Null:" + assetName);
                    continue;
                }
                // Waits for this one request to finish before reading the asset, so loads run
                // strictly in sequence.
                yield return StartCoroutine(itemRequest);

                Texture texture = itemRequest.GetAsset<Texture>();
                // A request that finishes without a texture is logged and skipped too, leaving no
                // cache entry for that name.
                if (texture == null)
                {
                    NLDebug.Log("Texture Asset Load Null:" + assetName);
                    continue;
                }

                // The indexer assignment overwrites an existing key instead of throwing as Add
                // would.
                loadTextures[assetName] = texture;
                loadAssetBundleNames.Add(bundleName);
            }
        }

        // Same steps as the texture pass, with materials from battle/particles/material/.
        foreach (var assetName in materialNames.Distinct().ToList())
        {
            if (!loadMaterials.ContainsKey(assetName))
            {
                string bundleName = string.Format("battle/particles/material/{0}", assetName);

                var itemRequest = LocalAssetLoader.Instance.LoadAsset<Material>(bundleName, assetName);
                if (itemRequest == null)
                {
                    NLDebug.Log("Material Asset Load Request Null:" + assetName);
                    continue;
                }
                yield return StartCoroutine(itemRequest);

                Material material = itemRequest.GetAsset<Material>();
                if (material == null)
                {
                    NLDebug.Log("Material Asset Load Null:" + assetName);
                    continue;
                }

                loadMaterials[assetName] = material;
                loadAssetBundleNames.Add(bundleName);
            }
        }

        // Same steps for prefabs, from battle/particles/prefab/. These are the objects handed to
        // the Prefab_ fields below.
        foreach (var assetName in prefabNames.Distinct().ToList())
        {
            if (!loadPrefabs.ContainsKey(assetName))
            {
                string bundleName = string.Format("battle/particles/prefab/{0}", assetName);

                var itemRequest = LocalAssetLoader.Instance.LoadAsset<GameObject>(bundleName, assetName);
                if (itemRequest == null)
                {
                    NLDebug.Log("Prefab Asset Load Request Null:" + assetName);
                    continue;
                }
                yield return StartCoroutine(itemRequest);

                GameObject go = itemRequest.GetAsset<GameObject>();
                if (go == null)
                {
                    NLDebug.Log("Prefab Asset Load Null:" + assetName);
                    continue;
                }

                loadPrefabs[assetName] = go;
                loadAssetBundleNames.Add(bundleName);
            }
        }

        // Runs once all three passes are done and calls UnloadAsset once for each recorded bundle
        // path. Failed names were never recorded. The Texture, Material and GameObject references
        // stay in the dictionaries.
        foreach (var assetBundleName in loadAssetBundleNames)
        {
            LocalAssetLoader.Instance.UnloadAsset(assetBundleName);
        }

        // Copies cached prefabs into the skill fields. A name not loaded in this call gives null,
        // and the matching Generate method then returns null. Each string must match, character
        // for character, a name produced by one of the prefab lookups.
        Prefab_ChronoCircleFast = GetPrefabByName("ky_chronocirclefast");
        Prefab_BadStatus = GetPrefabByName("ky_badstatus_d");
        Prefab_Heal_LV1 = GetPrefabByName("ky_heal_lv1");
        Prefab_Heal_LV5 = GetPrefabByName("ky_heal_lv5");
        Prefab_Thunder_LV2 = GetPrefabByName("ky_thunder_lv2");
        Prefab_Thunder_LV3A = GetPrefabByName("ky_thunder_lv3a");
        Prefab_Thunder_LV3B = GetPrefabByName("ky_thunder_lv3b");
        Prefab_Thunder_LV4 = GetPrefabByName("ky_thunder_lv4");
        Prefab_Thunder_LV5 = GetPrefabByName("ky_thunder_lv5");
        Prefab_Meteorite_Lv1 = GetPrefabByName("ky_meteorite_lv1");
        Prefab_Meteorite_Lv1_Large = GetPrefabByName("ky_meteorite_lv1_large");
        Prefab_Meteorite_Lv2 = GetPrefabByName("ky_meteorite_lv2");
        Prefab_Meteorite_Lv2_Small = GetPrefabByName("ky_meteorite_lv2_small");
        Prefab_AbsoluteZero = GetPrefabByName("ky_absolute_zero");
        Prefab_AbsoluteZero_Grande = GetPrefabByName("ky_absolute_zero_grande");
        Prefab_Vortex_LV1 = GetPrefabByName("ky_vortex_lv1");
        Prefab_Vortex_LV2 = GetPrefabByName("ky_vortex_lv2");
        Prefab_Vortex_LV3 = GetPrefabByName("ky_vortex_lv3");
        Prefab_Crack_LV1 = GetPrefabByName("ky_crack_lv1");
        Prefab_Crack_LV2 = GetPrefabByName("ky_crack_lv2");
        Prefab_Crack_LV3 = GetPrefabByName("ky_crack_lv3");
        Prefab_Slash_LV1 = GetPrefabByName("ky_slash1");
        Prefab_Slash_LV2 = GetPrefabByName("ky_slash2");
        Prefab_Slash_LV3 = GetPrefabByName("ky_slash3");
        Prefab_Skill_Impact = GetPrefabByName("ky_skill");
        Prefab_Hallucination = GetPrefabByName("ky_hallucination");
        Prefab_Explosion_LV2 = GetPrefabByName("ky_explosion_lv2");
        Prefab_Explosion_LV3 = GetPrefabByName("ky_explosion_lv3");
        Prefab_Explosion_LV4 = GetPrefabByName("ky_explosion_lv4");
        Prefab_WindCutter_LV1 = GetPrefabByName("ky_windcutter_lv1");
        Prefab_WindCutter_LV2 = GetPrefabByName("ky_windcutter_lv2");
        Prefab_WindCutter_LV3 = GetPrefabByName("ky_windcutter_lv3");
        // These paralysis prefabs come only from enemy actions (Action10, 13 and 30), while the
        // fields around them come from unit skills.
        Prefab_Paralysis = GetPrefabByName("mega_paralysis");
        Prefab_ParalysisRange = GetPrefabByName("mega_paralysis_range");
        Prefab_ParalysisRange2x = GetPrefabByName("mega_paralysis_range2x");
        Prefab_Flower_LV1 = GetPrefabByName("mega_flower_lv1");
        Prefab_Flower_LV2 = GetPrefabByName("mega_flower_lv2");
        Prefab_Flower_LV3 = GetPrefabByName("mega_flower_lv3");
        Prefab_SilenceCircle = GetPrefabByName("mega_circle01_silence");
        Prefab_SmokeCircle = GetPrefabByName("mega_circle01_smoke");
        Prefab_Prismatic_LV1 = GetPrefabByName("mega_hit_prismatic_lv1");
        Prefab_Prismatic_LV2 = GetPrefabByName("mega_hit_prismatic_lv2");
        Prefab_Prismatic_LV3 = GetPrefabByName("mega_hit_prismatic_lv3");
        Prefab_Water_Lv1 = GetPrefabByName("mega_proj_water_lv1");
        Prefab_Water_Lv2 = GetPrefabByName("mega_proj_water_lv2");
        Prefab_Water_Lv3 = GetPrefabByName("mega_proj_water_lv3");

        // Logs the time taken since startTime under the given label.
        NLDebug.ElapsedTime(startTime, "Particle Asset LoadTime");
    }

    /// <summary>
    /// Removes cache entries only. Prefab_ fields keep their current values until the next
    /// LoadParticles reassigns them, and effects already spawned are not affected.
    /// </summary>
    public void ClearParticles()
    {
        loadPrefabs.Clear();
        loadMaterials.Clear();
        loadTextures.Clear();
    }

    /// <summary>
    /// Returns the cached prefab or null. TryGetValue leaves the out value at null on a miss, so a
    /// missing name needs no separate check.
    /// </summary>
    GameObject GetPrefabByName(string name)
    {
        GameObject prefab = null;
        loadPrefabs.TryGetValue(name, out prefab);
        return prefab;
    }

    /// <summary>
    /// レアドロップのエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRareDropEffect(Vector3 pos)
    {
        // The shared-effect spawners below follow one pattern: return null if the prefab field is
        // empty, instantiate, set transform values, parent the copy, and return it so the caller
        // can move or destroy it.
        if (Prefab_RareDropEffect == null) { return null; }
        // Instantiated at world position pos with no parent, so localScale and localRotation set
        // next are world values. SetParent afterwards keeps the world pose and recomputes the
        // local values against Parent_Effect.
        var go = Instantiate(Prefab_RareDropEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_RareDropEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// コンボエフェクトエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateComboEffect(Transform parent, bool bigSize)
    {
        // Both prefabs must be set even though only one is used. If either is null, no effect is
        // made.
        if (Prefab_ComboEffect == null || Prefab_ComboEffect2x == null) { return null; }
        var go = Instantiate((bigSize) ? Prefab_ComboEffect2x : Prefab_ComboEffect, Vector3.zero, Quaternion.identity);
        // Parented first and then reset locally, so the effect sits at the given parent's origin
        // with its orientation and scale.
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    /// <summary>
    /// 毒の継続エフェクトを生成.
    /// </summary>
    /// <param name="pos">生成座標.</param>
    public GameObject GeneratePoisonEffect(Vector3 pos, PoisonTypes poisonType)
    {
        // All three levels must be set. Any poisonType other than Level2 or Level3 falls back to
        // the Lv1 prefab.
        if (Prefab_PoisonEffect_Lv1 == null || Prefab_PoisonEffect_Lv2 == null || Prefab_PoisonEffect_Lv3 == null) { return null; }
        GameObject prefab = Prefab_PoisonEffect_Lv1;
        if (poisonType == PoisonTypes.Level2)
        {
            prefab = Prefab_PoisonEffect_Lv2;
        }
        else if (poisonType == PoisonTypes.Level3)
        {
            prefab = Prefab_PoisonEffect_Lv3;
        }
        var go = Instantiate(prefab, pos, Quaternion.identity);
        // Keeps the prefab's own scale and rotation instead of forcing a unit scale.
        go.transform.localScale = prefab.transform.localScale;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 毒の範囲エフェクトを生成.
    /// </summary>
    /// <param name="pos">生成座標.</param>
    public GameObject GeneratePoisonRangeEffect(Vector3 pos, PoisonTypes poisonType, bool isBoss)
    {
        // Level1 selects green and every other type selects purple. isBoss selects the prefab
        // without the 2x suffix, and non-boss the 2x one. Only the chosen prefab is null-checked,
        // so the other three may be empty.
        GameObject prefab = null;
        if (poisonType == PoisonTypes.Level1)
        {
            if (isBoss)
            {
                prefab = Prefab_PoisonRange_Green;
            }
            else
            {
                prefab = Prefab_PoisonRange_Green2x;
            }
        }
        else
        {
            if (isBoss)
            {
                prefab = Prefab_PoisonRange_Purple;
            }
            else
            {
                prefab = Prefab_PoisonRange_Purple2x;
            }
        }
        if (prefab == null) { return null; }
        var go = Instantiate(prefab, pos, Quaternion.identity);
        go.transform.localScale = prefab.transform.localScale;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// スタンの継続エフェクトを生成.
    /// </summary>
    /// <param name="pos">生成座標.</param>
    public GameObject GenerateStunEffect(Vector3 pos)
    {
        // Copies the prefab's scale and rotation, then parents while keeping the world pose.
        if (Prefab_Stun == null) { return null; }
        var go = Instantiate(Prefab_Stun, pos, Quaternion.identity);
        go.transform.localScale = Prefab_Stun.transform.localScale;
        go.transform.localRotation = Prefab_Stun.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// スタンの範囲エフェクトを生成.
    /// </summary>
    /// <param name="pos">生成座標.</param>
    public GameObject GenerateStunRangeEffect(Vector3 pos, bool isBoss)
    {
        // Same selection rule as the poison range: isBoss takes Prefab_StunRange, otherwise
        // Prefab_StunRange2x.
        GameObject prefab = null;
        if (isBoss)
        {
            prefab = Prefab_StunRange;
        }
        else
        {
            prefab = Prefab_StunRange2x;
        }
        if (prefab == null) { return null; }
        var go = Instantiate(prefab, pos, Quaternion.identity);
        go.transform.localScale = prefab.transform.localScale;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// ランダムな色の花火のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRandomFireWork(Vector3 pos)
    {
        // All three colours must be set even though only one is used per call.
        if (Prefab_FireWork_Orange == null || Prefab_FireWork_Blue == null || Prefab_FireWork_Green == null) { return null; }
        GameObject prefab = Prefab_FireWork_Orange;
        // The int overload of Range excludes its maximum, so random is 0, 1 or 2 with equal
        // chance. 0 keeps orange, 1 picks green and 2 picks blue.
        int random = UnityEngine.Random.Range(0, 3);
        switch (random)
        {
            case 1:
                prefab = Prefab_FireWork_Green;
                break;
            case 2:
                prefab = Prefab_FireWork_Blue;
                break;
        }
        var go = Instantiate(prefab, pos, Quaternion.identity);
        go.transform.localScale = prefab.transform.localScale;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// ダメージ時のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateDeadEffect(Vector3 pos)
    {
        // Scale is forced to one in world space before parenting. Only the rotation comes from the
        // prefab.
        if (Prefab_DeadEffect == null) { return null; }
        var go = Instantiate(Prefab_DeadEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_DeadEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 回復アイテムのエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="force"></param>
    public GameObject GenerateHealItem(Vector3 pos, Vector3 force)
    {
        if (Prefab_HealItem == null) { return null; }
        // Created without a position and parented to Parent_Item rather than Parent_Effect. The
        // world position is assigned only after parenting, so the item starts exactly at pos.
        var go = Instantiate(Prefab_HealItem);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Item);
        go.transform.localScale = Prefab_HealItem.transform.localScale;
        go.transform.localRotation = Prefab_HealItem.transform.localRotation;
        go.transform.position = pos;

        // The Rigidbody is optional. Without one, the item stays where it was placed and force is
        // ignored.
        Rigidbody rigidObj = go.GetComponent<Rigidbody>();
        if (rigidObj != null)
        {
            // VelocityChange applies force as an instant change of velocity that ignores mass, so
            // the same force gives the same launch speed whatever the body's mass.
            rigidObj.AddForce(force, ForceMode.VelocityChange);
        }
        return go;
    }

    /// <summary>
    /// スキル：修復時のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRepairEffect(Vector3 pos)
    {
        if (Prefab_RepairEffect == null) { return null; }
        GameObject go = Instantiate(Prefab_RepairEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_RepairEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// スキル：ヒール時のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateHealFeatherEffect(Vector3 pos)
    {
        if (Prefab_HealFeather == null) { return null; }
        // Unlike most neighbours, rotation is not copied from the prefab, so the effect keeps the
        // identity rotation it was created with.
        GameObject go = Instantiate(Prefab_HealFeather, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// スキル：回復時のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRecoveryEffect(Vector3 pos)
    {
        if (Prefab_RecoveryEffect == null) { return null; }
        // Rotation stays identity here as well; only the world scale is set before parenting.
        var go = Instantiate(Prefab_RecoveryEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// UI用回復時のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRecoveryUIEffect(Vector3 pos)
    {
        if (Prefab_RecoveryEffect_UI == null) { return null; }
        var go = Instantiate(Prefab_RecoveryEffect_UI, pos, Quaternion.identity);
        // Parented to the front-particle canvas before scaling, so the unit scale is relative to
        // that canvas.
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_FrontParticle);
        go.transform.localScale = Vector3.one;
        // The z of -50 is applied after parenting, so it is a local value on the canvas, not a
        // world depth.
        go.transform.SetLocalPositionZ(-50f);
        return go;
    }

    /// <summary>
    /// スキル：バフ 攻撃力のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateBuffAttackEffect(Vector3 offset, Transform target)
    {
        if (Prefab_Buff_Attack == null) { return null; }
        // The follow-style spawners below parent the copy first, so the prefab's localRotation and
        // a unit scale are relative to Parent_Effect. The world position is then set to the
        // target's position plus offset.
        var go = Instantiate(Prefab_Buff_Attack);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Buff_Attack.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        // When NLFollowParent is present, it receives the same target and offset used for the
        // initial placement. Without it the effect stays at that first position.
        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// バフ 攻撃力のUI用エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateBuffAttackUIEffect(Vector3 pos)
    {
        if (Prefab_Buff_Attack_UI == null) { return null; }
        // Scale is set before parenting, so SetParent keeps a world scale of one on the canvas.
        var go = Instantiate(Prefab_Buff_Attack_UI, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_FrontParticle);
        return go;
    }

    /// <summary>
    /// スキル：バフ シールドのエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateEnchantEffect(Vector3 offset, Transform target)
    {
        if (Prefab_Enchant == null) { return null; }
        var go = Instantiate(Prefab_Enchant);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Enchant.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// スキル：バフ シールドのUI用エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateEnchantUIEffect(Vector3 pos)
    {
        if (Prefab_Enchant_UI == null) { return null; }
        var go = Instantiate(Prefab_Enchant_UI, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_FrontParticle);
        return go;
    }

    /// <summary>
    /// スキル対象エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateTargetEffect(Vector3 pos)
    {
        if (Prefab_TargetEffect == null) { return null; }
        // Identity rotation and a world scale of one. The prefab's rotation is not copied for this
        // effect or the two attack effects below.
        var go = Instantiate(Prefab_TargetEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// クリティカル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateCriticalDirectAttackEffect(Vector3 pos)
    {
        if (Prefab_CriticalDirectAttackEffect == null) { return null; }
        var go = Instantiate(Prefab_CriticalDirectAttackEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 単体攻撃エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateDirectAttackEffect(Vector3 pos)
    {
        if (Prefab_DirectAttackEffect == null) { return null; }
        var go = Instantiate(Prefab_DirectAttackEffect, pos, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 範囲攻撃エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRangeAttackEffect(Vector3 point)
    {
        if (Prefab_RangeAttackEffect == null) { return null; }
        // Copies the prefab's rotation, unlike the direct-attack spawners above.
        var go = Instantiate(Prefab_RangeAttackEffect, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_RangeAttackEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 範囲攻撃エフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateRangeAttackEffectBoss(Vector3 point)
    {
        if (Prefab_RangeAttackEffectBoss == null) { return null; }
        var go = Instantiate(Prefab_RangeAttackEffectBoss, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_RangeAttackEffectBoss.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// スポーンエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateSpawnEffect(Vector3 point, bool isBoss = false)
    {
        // The normal and boss prefabs must both be set even though only one is used.
        if (Prefab_SpawnEffect == null || Prefab_BossSpawnEffect == null) return null;
        var go = Instantiate((isBoss) ? Prefab_BossSpawnEffect : Prefab_SpawnEffect, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        // The rotation comes from the same prefab that isBoss selected for the instance.
        go.transform.localRotation = (isBoss) ? Prefab_BossSpawnEffect.transform.localRotation : Prefab_SpawnEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 攻撃前のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateReadyAttackEffect(Vector3 point)
    {
        if (Prefab_ReadyAttackEffect == null) { return null; }
        var go = Instantiate(Prefab_ReadyAttackEffect, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_ReadyAttackEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// 通常攻撃エフェクトLv1を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GeneratePunchAttackLv1Effect(Vector3 offset, Color color, Transform target)
    {
        if (Prefab_PunchAttack_Lv1 == null) { return null; }
        var go = Instantiate(Prefab_PunchAttack_Lv1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_PunchAttack_Lv1.transform.localRotation;
        go.transform.position = target.position + offset;

        // startColor is set on the root ParticleSystem only. Child particle systems in the prefab
        // keep their own colours.
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.startColor = color;
        }

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 通常攻撃エフェクトLv2を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GeneratePunchAttackLv2Effect(Vector3 offset, Color color, Transform target)
    {
        if (Prefab_PunchAttack_Lv2 == null) { return null; }
        var go = Instantiate(Prefab_PunchAttack_Lv2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_PunchAttack_Lv2.transform.localRotation;
        go.transform.position = target.position + offset;

        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.startColor = color;
        }

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 通常攻撃エフェクトLv3を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GeneratePunchAttackLv3Effect(Vector3 offset, Color color, Transform target)
    {
        if (Prefab_PunchAttack_Lv3 == null) { return null; }
        var go = Instantiate(Prefab_PunchAttack_Lv3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_PunchAttack_Lv3.transform.localRotation;
        go.transform.position = target.position + offset;

        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.startColor = color;
        }

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 全体攻撃属性ごとのエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateAllAttackAttrEffect(int attribute)
    {
        // Attribute -1 picks the no-attribute prefab and 0 to 4 pick Attr0 to Attr4. Any other
        // value, or an empty field, returns null.
        GameObject prefab = null;

        switch (attribute)
        {
            case -1:
                prefab = Prefab_AllAttack_NoAttr;
                break;
            case 0:
                prefab = Prefab_AllAttack_Attr0;
                break;
            case 1:
                prefab = Prefab_AllAttack_Attr1;
                break;
            case 2:
                prefab = Prefab_AllAttack_Attr2;
                break;
            case 3:
                prefab = Prefab_AllAttack_Attr3;
                break;
            case 4:
                prefab = Prefab_AllAttack_Attr4;
                break;
        }

        if (prefab == null) { return null; }

        // Placed at Parent_Effect's local origin with unit scale and the prefab's own rotation.
        return InstantiateParticleLocal(prefab, Vector3.zero, Vector3.one, prefab.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    /// <summary>
    /// ウェーブ攻撃ごとのエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public void GenerateWaveLineAttackEffect(Vector3 position, Vector3 rotate, bool forward, bool back, bool right, bool left, int attribute, bool isBoss)
    {
        // Here isBoss selects the 2x prefab, the reverse of the poison, stun and paralysis range
        // spawners.
        GameObject prefab = (isBoss) ? Prefab_WaveLineEffect2x : Prefab_WaveLineEffect;
        if (prefab == null) { return; }

        // Attribute 1 and any value outside -1 to 4 both leave the colour white.
        Color attrColor = Color.white;
        switch (attribute)
        {
            case -1:
                attrColor = Color.grey;
                break;
            case 0:
                attrColor = Color.green;
                break;
            case 1:
                attrColor = Color.white;
                break;
            case 2:
                attrColor = Color.blue;
                break;
            case 3:
                attrColor = Color.red;
                break;
            case 4:
                attrColor = Color.yellow;
                break;
        }

        // Each enabled direction spawns its own copy at the same world position. Up to four copies
        // are made and none is returned to the caller.
        if (forward)
        {
            GameObject goForward = Instantiate(prefab, position, Quaternion.identity);
            goForward.transform.localScale = Vector3.one;
            // Vector3.zero + rotate equals rotate. The rotation is set before parenting, so the
            // copy faces rotate in world space.
            goForward.transform.localRotation = Quaternion.Euler(Vector3.zero + rotate);
            goForward.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
            ParticleSystem prForward = goForward.GetComponent<ParticleSystem>();
            if (prForward != null)
            {
                // startRotation takes radians, so the yaw in degrees is converted. For example,
                // rotate.y = 30 gives about 0.524 rad.
                prForward.startRotation = rotate.y * Mathf.Deg2Rad;
                prForward.startColor = attrColor;
            }
        }
        if (back)
        {
            GameObject goBack = Instantiate(prefab, position, Quaternion.identity);
            goBack.transform.localScale = Vector3.one;
            // Back adds 180° of yaw to rotate, on both the transform and the particle start
            // rotation.
            goBack.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f) + rotate);
            goBack.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
            ParticleSystem prBack = goBack.GetComponent<ParticleSystem>();
            if (prBack != null)
            {
                // For example, rotate.y = 30 gives 210° here, about 3.665 rad.
                prBack.startRotation = (180f + rotate.y) * Mathf.Deg2Rad;
                prBack.startColor = attrColor;
            }
        }
        if (right)
        {
            GameObject goRight = Instantiate(prefab, position, Quaternion.identity);
            goRight.transform.localScale = Vector3.one;
            // Right adds 90° of yaw. With rotate.y = 0 the particle start rotation is about 1.571
            // rad.
            goRight.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f) + rotate);
            goRight.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
            ParticleSystem prRight = goRight.GetComponent<ParticleSystem>();
            if (prRight != null)
            {
                prRight.startRotation = (90f + rotate.y) * Mathf.Deg2Rad;
                prRight.startColor = attrColor;
            }
        }
        if (left)
        {
            GameObject goLeft = Instantiate(prefab, position, Quaternion.identity);
            goLeft.transform.localScale = Vector3.one;
            // Left adds 270° of yaw. With rotate.y = 0 the particle start rotation is about 4.712
            // rad.
            goLeft.transform.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f) + rotate);
            goLeft.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
            ParticleSystem prLeft = goLeft.GetComponent<ParticleSystem>();
            if (prLeft != null)
            {
                prLeft.startRotation = (270f + rotate.y) * Mathf.Deg2Rad;
                prLeft.startColor = attrColor;
            }
        }
    }

    /// <summary>
    /// 赤のシングル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackRedEffect(Transform target, Vector3 offset)
    {
        if (Prefab_SwordAttack_Red == null) { return null; }
        var go = Instantiate(Prefab_SwordAttack_Red);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        // Parented first, so the prefab's rotation applies relative to Parent_Effect before the
        // world position is set.
        go.transform.localRotation = Prefab_SwordAttack_Red.transform.localRotation;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 黄のシングル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackYellowEffect(Transform target, Vector3 offset)
    {
        if (Prefab_SwordAttack_Yellow == null) { return null; }
        // Spawned straight at the world point with identity rotation, and SetParent keeps that
        // pose. The prefab's rotation is not copied, here or in the Double and Triple variants
        // below.
        var go = Instantiate(Prefab_SwordAttack_Yellow, target.position + offset, Quaternion.identity);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // The unit scale is set after parenting, so it is relative to Parent_Effect.
        go.transform.localScale = Vector3.one;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// レアリティノーマルダブル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackDoubleEffect(Transform target, Vector3 offset)
    {
        if (Prefab_SwordAttack_Double == null) { return null; }
        // Same placement as the yellow variant: world point and identity rotation, with the follow
        // component taking the same offset.
        var go = Instantiate(Prefab_SwordAttack_Double, target.position + offset, Quaternion.identity);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// レアリティノーマルトリプル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackTripleEffect(Transform target, Vector3 offset)
    {
        if (Prefab_SwordAttack_Triple == null) { return null; }
        // Same placement again for the triple variant.
        var go = Instantiate(Prefab_SwordAttack_Triple, target.position + offset, Quaternion.identity);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// ウェポン：ダガー攻撃のエフェクトを生成.
    /// </summary>
    /// <param name="pos"></param>
    public GameObject GenerateDaggerAttackEffect(Transform target, Vector3 offset)
    {
        if (Prefab_DaggerAttack == null) { return null; }
        var go = Instantiate(Prefab_DaggerAttack);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // Same follow pattern as the other parented spawners: local rotation from the prefab, then
        // world position at target plus offset.
        go.transform.localRotation = Prefab_DaggerAttack.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 星HQ：シングル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackWhiteLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_SwordAttack_White_Lv1 == null) { return null; }
        var go = Instantiate(Prefab_SwordAttack_White_Lv1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // The three White levels differ only in which prefab field they read.
        go.transform.localRotation = Prefab_SwordAttack_White_Lv1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 星HQ：シングル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackWhiteLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_SwordAttack_White_Lv2 == null) { return null; }
        var go = Instantiate(Prefab_SwordAttack_White_Lv2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_SwordAttack_White_Lv2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 星HQ：シングル攻撃エフェクトを生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateSwordAttackWhiteLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_SwordAttack_White_Lv3 == null) { return null; }
        var go = Instantiate(Prefab_SwordAttack_White_Lv3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_SwordAttack_White_Lv3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 火属性ヒットエフェクトLv1を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateFireHitLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_FireHit_Lv1 == null) { return null; }
        var go = Instantiate(Prefab_FireHit_Lv1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // The three FireHit levels share this same parented follow pattern.
        go.transform.localRotation = Prefab_FireHit_Lv1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 火属性ヒットエフェクトLv2を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateFireHitLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_FireHit_Lv2 == null) { return null; }
        GameObject go = Instantiate(Prefab_FireHit_Lv2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_FireHit_Lv2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        NLFollowParent follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// 火属性ヒットエフェクトLv3を生成.
    /// </summary>
    /// <param name="target"></param>
    public GameObject GenerateFireHitLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_FireHit_Lv3 == null) { return null; }
        var go = Instantiate(Prefab_FireHit_Lv3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_FireHit_Lv3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    /// <summary>
    /// Needs LoadParticles to have loaded ky_chronocirclefast, which only the time-wall skill ids
    /// request.
    /// </summary>
    public GameObject GenerateChronoCircelFastEffect(Vector3 point)
    {
        if (Prefab_ChronoCircleFast == null) { return null; }
        var go = Instantiate(Prefab_ChronoCircleFast);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_ChronoCircleFast.transform.localRotation;
        // point is assigned after parenting, so it is a position local to Parent_Effect, not a
        // world position.
        go.transform.localPosition = point;
        return go;
    }

    public GameObject GenerateBadStatusEffect(Vector3 offset, Transform target)
    {
        if (Prefab_BadStatus == null) { return null; }
        // Filled only when a unit has skill 75, 76 or 77. It follows its target like the other
        // follow-style effects.
        var go = Instantiate(Prefab_BadStatus);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_BadStatus.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateHealLv1Effect(Vector3 point)
    {
        if (Prefab_Heal_LV1 == null) { return null; }
        // The heal, thunder Lv2/Lv5, absolute-zero and paralysis spawners place the copy at a
        // world point before parenting, keeping the prefab's rotation and a world scale of one.
        var go = Instantiate(Prefab_Heal_LV1, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Heal_LV1.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateHealLv5Effect(Vector3 point)
    {
        if (Prefab_Heal_LV5 == null) { return null; }
        var go = Instantiate(Prefab_Heal_LV5, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Heal_LV5.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateThunderLv2Effect(Vector3 point)
    {
        if (Prefab_Thunder_LV2 == null) { return null; }
        var go = Instantiate(Prefab_Thunder_LV2, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Thunder_LV2.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// Takes no position: the effect always appears at Parent_Effect's origin, as placed by
    /// InstantiateParticleLocal.
    /// </summary>
    public GameObject GenerateThunderLv3AEffect()
    {
        if (Prefab_Thunder_LV3A == null) { return null; }
        return InstantiateParticleLocal(Prefab_Thunder_LV3A, Vector3.zero, Vector3.one, Prefab_Thunder_LV3A.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateThunderLv3BEffect()
    {
        if (Prefab_Thunder_LV3B == null) { return null; }
        return InstantiateParticleLocal(Prefab_Thunder_LV3B, Vector3.zero, Vector3.one, Prefab_Thunder_LV3B.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateThunderLv4Effect()
    {
        if (Prefab_Thunder_LV4 == null) { return null; }
        // Uses the prefab's own localPosition, so where it appears is set in the prefab, relative
        // to Parent_Effect.
        return InstantiateParticleLocal(Prefab_Thunder_LV4, Prefab_Thunder_LV4.transform.localPosition, Vector3.one, Prefab_Thunder_LV4.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateThunderLv5Effect(Vector3 point)
    {
        if (Prefab_Thunder_LV5 == null) { return null; }
        var go = Instantiate(Prefab_Thunder_LV5, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Thunder_LV5.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateMeteoriteLv1Effect(Vector3 point)
    {
        if (Prefab_Meteorite_Lv1 == null) { return null; }
        // Only x and z come from point, shifted by the prefab's x and z, while the height is the
        // prefab's y alone. For example, point (2, 0, 5) with prefab position (1, 10, -3) spawns
        // at (3, 10, 2).
        var go = Instantiate(Prefab_Meteorite_Lv1, new Vector3(point.x + Prefab_Meteorite_Lv1.transform.position.x, Prefab_Meteorite_Lv1.transform.position.y, point.z + Prefab_Meteorite_Lv1.transform.position.z), Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Meteorite_Lv1.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateMeteoriteLv1LargeEffect(Vector3 point)
    {
        if (Prefab_Meteorite_Lv1_Large == null) { return null; }
        // Same offset rule as the Lv1 meteorite, using the large prefab's stored position.
        var go = Instantiate(Prefab_Meteorite_Lv1_Large, new Vector3(point.x + Prefab_Meteorite_Lv1_Large.transform.position.x, Prefab_Meteorite_Lv1_Large.transform.position.y, point.z + Prefab_Meteorite_Lv1_Large.transform.position.z), Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Meteorite_Lv1_Large.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// Takes no position at all.
    /// </summary>
    public GameObject GenerateMeteoriteLv2Effect()
    {
        if (Prefab_Meteorite_Lv2 == null) { return null; }
        var go = Instantiate(Prefab_Meteorite_Lv2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // Copies the prefab's local position, rotation and scale under Parent_Effect, so the
        // effect reproduces the prefab's authored placement.
        go.transform.localPosition = Prefab_Meteorite_Lv2.transform.localPosition;
        go.transform.localRotation = Prefab_Meteorite_Lv2.transform.localRotation;
        go.transform.localScale = Prefab_Meteorite_Lv2.transform.localScale;
        return go;
    }

    public GameObject GenerateMeteoriteLv2SmallEffect()
    {
        if (Prefab_Meteorite_Lv2_Small == null) { return null; }
        var go = Instantiate(Prefab_Meteorite_Lv2_Small);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // Same full local copy as the Lv2 meteorite, for the small variant requested by skill 102.
        go.transform.localPosition = Prefab_Meteorite_Lv2_Small.transform.localPosition;
        go.transform.localRotation = Prefab_Meteorite_Lv2_Small.transform.localRotation;
        go.transform.localScale = Prefab_Meteorite_Lv2_Small.transform.localScale;
        return go;
    }

    public GameObject GenerateAbsoluteZeroEffect(Vector3 point)
    {
        if (Prefab_AbsoluteZero == null) { return null; }
        var go = Instantiate(Prefab_AbsoluteZero, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_AbsoluteZero.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateAbsoluteZeroGrandeEffect()
    {
        if (Prefab_AbsoluteZero_Grande == null) { return null; }
        // The grande variant sits at Parent_Effect's origin, while the plain one takes a world
        // point.
        return InstantiateParticleLocal(Prefab_AbsoluteZero_Grande, Vector3.zero, Vector3.one, Prefab_AbsoluteZero_Grande.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateVortexLv1Effect(Vector3 point)
    {
        if (Prefab_Vortex_LV1 == null) { return null; }
        var go = Instantiate(Prefab_Vortex_LV1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Vortex_LV1.transform.localRotation;
        // Like the chrono circle, point is a local position under Parent_Effect because it is
        // assigned after parenting.
        go.transform.localPosition = point;
        return go;
    }

    public GameObject GenerateVortexLv2Effect(Vector3 point)
    {
        if (Prefab_Vortex_LV2 == null) { return null; }
        var go = Instantiate(Prefab_Vortex_LV2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Vortex_LV2.transform.localRotation;
        go.transform.localPosition = point;
        return go;
    }

    public GameObject GenerateVortexLv3Effect(Vector3 point)
    {
        if (Prefab_Vortex_LV3 == null) { return null; }
        var go = Instantiate(Prefab_Vortex_LV3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Vortex_LV3.transform.localRotation;
        go.transform.localPosition = point;
        return go;
    }

    public GameObject GenerateCrackLv1Effect()
    {
        if (Prefab_Crack_LV1 == null) { return null; }
        // The crack effects sit at Parent_Effect's origin and take no position.
        return InstantiateParticleLocal(Prefab_Crack_LV1, Vector3.zero, Vector3.one, Prefab_Crack_LV1.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateCrackLv2Effect()
    {
        if (Prefab_Crack_LV2 == null) { return null; }
        return InstantiateParticleLocal(Prefab_Crack_LV2, Vector3.zero, Vector3.one, Prefab_Crack_LV2.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateCrackLv3Effect()
    {
        if (Prefab_Crack_LV3 == null) { return null; }
        return InstantiateParticleLocal(Prefab_Crack_LV3, Vector3.zero, Vector3.one, Prefab_Crack_LV3.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateSlashLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Slash_LV1 == null) { return null; }
        var go = Instantiate(Prefab_Slash_LV1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Slash_LV1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        // The Slash, Flower, Prismatic and Water spawners all follow the target with the given
        // offset when NLFollowParent is present.
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateSlashLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Slash_LV2 == null) { return null; }
        var go = Instantiate(Prefab_Slash_LV2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Slash_LV2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateSlashLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Slash_LV3 == null) { return null; }
        var go = Instantiate(Prefab_Slash_LV3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Slash_LV3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateSkillImpactEffect(Transform target, Vector3 offset)
    {
        if (Prefab_Skill_Impact == null) { return null; }
        var go = Instantiate(Prefab_Skill_Impact);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Skill_Impact.transform.localRotation;
        // Filled only when a unit has skill 27.
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateHallucinationEffect(Transform target, Vector3 offset)
    {
        if (Prefab_Hallucination == null) { return null; }
        var go = Instantiate(Prefab_Hallucination);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Hallucination.transform.localRotation;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateExplosionLv2Effect()
    {
        if (Prefab_Explosion_LV2 == null) { return null; }
        // The explosion and wind-cutter spawners all reuse the prefab's localPosition under
        // Parent_Effect, so their placement is set in each prefab.
        return InstantiateParticleLocal(Prefab_Explosion_LV2, Prefab_Explosion_LV2.transform.localPosition, Vector3.one, Prefab_Explosion_LV2.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateExplosionLv3Effect()
    {
        if (Prefab_Explosion_LV3 == null) { return null; }
        return InstantiateParticleLocal(Prefab_Explosion_LV3, Prefab_Explosion_LV3.transform.localPosition, Vector3.one, Prefab_Explosion_LV3.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateExplosionLv4Effect()
    {
        if (Prefab_Explosion_LV4 == null) { return null; }
        return InstantiateParticleLocal(Prefab_Explosion_LV4, Prefab_Explosion_LV4.transform.localPosition, Vector3.one, Prefab_Explosion_LV4.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateWindCutterLv1Effect()
    {
        if (Prefab_WindCutter_LV1 == null) { return null; }
        return InstantiateParticleLocal(Prefab_WindCutter_LV1, Prefab_WindCutter_LV1.transform.localPosition, Vector3.one, Prefab_WindCutter_LV1.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateWindCutterLv2Effect()
    {
        if (Prefab_WindCutter_LV2 == null) { return null; }
        return InstantiateParticleLocal(Prefab_WindCutter_LV2, Prefab_WindCutter_LV2.transform.localPosition, Vector3.one, Prefab_WindCutter_LV2.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateWindCutterLv3Effect()
    {
        if (Prefab_WindCutter_LV3 == null) { return null; }
        return InstantiateParticleLocal(Prefab_WindCutter_LV3, Prefab_WindCutter_LV3.transform.localPosition, Vector3.one, Prefab_WindCutter_LV3.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateParalysisEffect(Vector3 point)
    {
        if (Prefab_Paralysis == null) { return null; }
        var go = Instantiate(Prefab_Paralysis, point, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Prefab_Paralysis.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    /// <summary>
    /// isBoss selects the plain range prefab and non-boss the 2x one, matching the stun and poison
    /// range rules.
    /// </summary>
    public GameObject GenerateParalysisRangeEffect(Vector3 point, bool isBoss)
    {
        GameObject prefab = null;
        if (isBoss)
        {
            prefab = Prefab_ParalysisRange;
        }
        else
        {
            prefab = Prefab_ParalysisRange2x;
        }
        if (prefab == null) { return null; }
        var go = Instantiate(prefab, point, Quaternion.identity);
        // Scale is forced to one here, where the poison and stun range spawners keep the prefab's
        // scale.
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        return go;
    }

    public GameObject GenerateFlowerLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Flower_LV1 == null) { return null; }
        var go = Instantiate(Prefab_Flower_LV1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Flower_LV1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateFlowerLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Flower_LV2 == null) { return null; }
        var go = Instantiate(Prefab_Flower_LV2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Flower_LV2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateFlowerLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Flower_LV3 == null) { return null; }
        var go = Instantiate(Prefab_Flower_LV3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Flower_LV3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateSilenceCircleEffect()
    {
        if (Prefab_SilenceCircle == null) { return null; }
        // Sits at Parent_Effect's origin. The smoke circle below uses its prefab's localPosition
        // instead.
        return InstantiateParticleLocal(Prefab_SilenceCircle, Vector3.zero, Vector3.one, Prefab_SilenceCircle.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GenerateSmokeCircleEffect()
    {
        if (Prefab_SmokeCircle == null) { return null; }
        return InstantiateParticleLocal(Prefab_SmokeCircle, Prefab_SmokeCircle.transform.localPosition, Vector3.one, Prefab_SmokeCircle.transform.localRotation, Singleton<BattleBridgeManager>.Instance.Parent_Effect);
    }

    public GameObject GeneratePrismaticLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Prismatic_LV1 == null) { return null; }
        var go = Instantiate(Prefab_Prismatic_LV1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Prismatic_LV1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GeneratePrismaticLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Prismatic_LV2 == null) { return null; }
        var go = Instantiate(Prefab_Prismatic_LV2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Prismatic_LV2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GeneratePrismaticLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Prismatic_LV3 == null) { return null; }
        var go = Instantiate(Prefab_Prismatic_LV3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Prismatic_LV3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateWaterLv1Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Water_Lv1 == null) { return null; }
        var go = Instantiate(Prefab_Water_Lv1);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Water_Lv1.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateWaterLv2Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Water_Lv2 == null) { return null; }
        var go = Instantiate(Prefab_Water_Lv2);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Water_Lv2.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateWaterLv3Effect(Vector3 offset, Transform target)
    {
        if (Prefab_Water_Lv3 == null) { return null; }
        var go = Instantiate(Prefab_Water_Lv3);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        go.transform.localRotation = Prefab_Water_Lv3.transform.localRotation;
        go.transform.localScale = Vector3.one;
        go.transform.position = target.position + offset;

        var follow = go.GetComponent<NLFollowParent>();
        if (follow != null)
        {
            follow.StartFollow(target, offset);
        }
        return go;
    }

    public GameObject GenerateUIWordEffect(Vector3 point, Sprite wordSprite)
    {
        if (Prefab_WordEffect == null) { return null; }
        // The world point is converted to a screen point by BattleBridgeManager before
        // instantiating, and SetParent keeps that position on the word-effect canvas.
        var go = Instantiate(Prefab_WordEffect, Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(point), Quaternion.identity);
        go.transform.localScale = Prefab_WordEffect.transform.localScale;
        go.transform.localRotation = Prefab_WordEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_WordEffect);
        // The sprite is applied only when the prefab carries BattleWordEffect. Otherwise the copy
        // is returned as is.
        BattleWordEffect wordEffect = go.GetComponent<BattleWordEffect>();
        if (wordEffect != null)
        {
            wordEffect.SetWordSprite(wordSprite);
        }
        return go;
    }

    public GameObject GenerateUIComboWordEffect(Vector3 point, int comboCount)
    {
        if (Prefab_ComboWordEffect == null) { return null; }
        var go = Instantiate(Prefab_ComboWordEffect, Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(point), Quaternion.identity);
        go.transform.localScale = Prefab_ComboWordEffect.transform.localScale;
        go.transform.localRotation = Prefab_ComboWordEffect.transform.localRotation;
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_WordEffect);
        // The combo count is handed to BattleComboWordEffect when present. It is not checked, so
        // zero or negative counts pass through.
        BattleComboWordEffect attackNumComboWordEffect = go.GetComponent<BattleComboWordEffect>();
        if (attackNumComboWordEffect != null)
        {
            attackNumComboWordEffect.SetNumber(comboCount);
        }
        return go;
    }

    public DummySlammerComponent GenerateDummySlammer(Texture tx, Vector3 position, Vector3 scale)
    {
        if (Prefab_DummySlammer == null) { return null; }
        var go = Instantiate(Prefab_DummySlammer);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Parent_Effect);
        // Position and scale are applied locally under Parent_Effect, not in world space.
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        // The prefab's world rotation is used as the local rotation under Parent_Effect.
        go.transform.localRotation = Prefab_DummySlammer.transform.rotation;
        var slammerComp = go.GetComponent<DummySlammerComponent>();
        // Without the component the copy is destroyed and null is returned. Unity carries out the
        // destruction at the end of the frame.
        if (slammerComp == null)
        {
            Destroy(go);
            return null;
        }
        // InitSlammer receives the same local position and scale already applied above, together
        // with the texture.
        slammerComp.InitSlammer(tx, position, scale);
        return slammerComp;
    }

    /// <summary>
    /// Returns nothing, so the caller cannot move or remove the text after spawning it.
    /// </summary>
    public void GenerateFlyText(string message, Vector3 spawnPosition, Color textColor, int fontSize)
    {
        if (Prefab_FlyText == null) { return; }
        var go = Instantiate(Prefab_FlyText);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_SlammerEffect);

        // The prefab root is used as a RectTransform. Its world position is set to the screen
        // point from WorldToScreenPoint after parenting to the slammer-effect canvas.
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        rect.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(spawnPosition);

        BattleFlyText text = go.GetComponent<BattleFlyText>();
        // The text component is added when the prefab lacks one, so SetText always has a target.
        if (text == null)
        {
            text = go.AddComponent(typeof(BattleFlyText)) as BattleFlyText;
        }
        text.SetText(message, textColor, fontSize);
    }

    /// <summary>
    /// Same as GenerateFlyText but with BattleFlyDownText.
    /// </summary>
    public void GenerateFlyDownText(string message, Vector3 spawnPosition, Color textColor, int fontSize)
    {
        if (Prefab_FlyDownText == null) { return; }
        var go = Instantiate(Prefab_FlyDownText);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_SlammerEffect);

        RectTransform rect = go.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        rect.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(spawnPosition);

        BattleFlyDownText text = go.GetComponent<BattleFlyDownText>();
        if (text == null)
        {
            text = go.AddComponent(typeof(BattleFlyDownText)) as BattleFlyDownText;
        }
        text.SetText(message, textColor, fontSize);
    }

    /// <summary>
    /// Unlike GenerateFlyText, spawnPosition is used as given, with no world-to-screen conversion.
    /// The parent is the front-particle canvas, and the local z is reset to 0 after parenting.
    /// </summary>
    public void GenerateFlyTextUI(string message, Vector3 spawnPosition, Color textColor, int fontSize)
    {
        if (Prefab_FlyText == null) { return; }
        var go = Instantiate(Prefab_FlyText, spawnPosition, Quaternion.identity);
        go.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_FrontParticle);

        go.transform.localScale = Vector3.one;
        go.transform.SetLocalPositionZ(0f);

        BattleFlyText text = go.GetComponent<BattleFlyText>();
        if (text == null)
        {
            text = go.AddComponent(typeof(BattleFlyText)) as BattleFlyText;
        }
        text.SetText(message, textColor, fontSize);
    }

    /// <summary>
    /// 待機射程範囲を生成.
    /// </summary>
    /// <param name="pos">生成座標.</param>
    /// <param name="scale">倍率 (射程が増加する天性スキル時).</param>
    public void ShowWithinRange(Vector3 pos, float scale)
    {
        // Unity's bool conversion treats a missing or destroyed object as false, so without a
        // WithinRange object this does nothing.
        if (WithinRange)
        {
            WithinRange.transform.position = pos;
            // scale is divided by 10 for x and z only. For example, scale 15 gives (1.5, 1, 1.5),
            // and scale 10 gives unit size.
            WithinRange.transform.localScale = new Vector3(scale / 10.0f, 1.0f, scale / 10.0f);
            WithinRange.SetActive(true);
        }
    }

    /// <summary>
    /// Any poison type other than Level2 or Level3 returns the Level1 sprite, so the result is
    /// never chosen as null, though the field itself may be empty.
    /// </summary>
    public Sprite GetPoisonIconImage(PoisonTypes poisonType)
    {
        Sprite sprite = PoisonLevel1Sprite;
        switch (poisonType)
        {
            case PoisonTypes.Level2:
                sprite = PoisonLevel2Sprite;
                break;
            case PoisonTypes.Level3:
                sprite = PoisonLevel3Sprite;
                break;
        }
        return sprite;
    }
    
    /// <summary>
    /// Enchant types not listed return null, and callers must handle that.
    /// </summary>
    public Sprite GetEnchantTypeImage(SlammerEnchantTypes enchantType)
    {
        Sprite enchantSprite = null;
        switch (enchantType)
        {
            case SlammerEnchantTypes.Poison_Lv1:
                enchantSprite = PoisonLv1EnchantSprite;
                break;
            case SlammerEnchantTypes.Poison_Lv2:
                enchantSprite = PoisonLv2EnchantSprite;
                break;
            case SlammerEnchantTypes.Poison_Lv3:
                enchantSprite = PoisonLv3EnchantSprite;
                break;
            case SlammerEnchantTypes.Paralysis:
                enchantSprite = ParalysisEnchantSprite;
                break;
            case SlammerEnchantTypes.Stun:
                enchantSprite = StunEnchantSprite;
                break;
        }
        return enchantSprite;
    }

    /// <summary>
    /// Picks the Up sprite for a status type. Types not listed return null.
    /// </summary>
    public Sprite GetBuffStatusTypeImage(SlammerStatusTypes statusType)
    {
        Sprite sprite = null;
        switch (statusType)
        {
            case SlammerStatusTypes.HP:
                sprite = HpUpSprite;
                break;
            case SlammerStatusTypes.Attack:
                sprite = AttackUpSprite;
                break;
            case SlammerStatusTypes.Heal:
                sprite = HealUpSprite;
                break;
            case SlammerStatusTypes.AttackAttribute:
                sprite = AttributeUpSprite;
                break;
            case SlammerStatusTypes.DefenceAttribute:
                sprite = AttributeDefenceUpSprite;
                break;
        }
        return sprite;
    }

    /// <summary>
    /// Mirrors the buff lookup with the Down sprites. Types not listed return null.
    /// </summary>
    public Sprite GetDeBuffStatusTypeImage(SlammerStatusTypes statusType)
    {
        Sprite sprite = null;
        switch (statusType)
        {
            case SlammerStatusTypes.HP:
                sprite = HpDownSprite;
                break;
            case SlammerStatusTypes.Attack:
                sprite = AttackDownSprite;
                break;
            case SlammerStatusTypes.Heal:
                sprite = HealDownSprite;
                break;
            case SlammerStatusTypes.AttackAttribute:
                sprite = AttributeDownSprite;
                break;
            case SlammerStatusTypes.DefenceAttribute:
                sprite = AttributeDefenceDownSprite;
                break;
        }
        return sprite;
    }
	
	/// <summary>
	/// Shared spawner that applies position, scale and rotation as local values. With a null
	/// parent, the copy stays at the scene root and those values act as world values.
	/// </summary>
	private static GameObject InstantiateParticleLocal(GameObject prefab, Vector3 localPosition, Vector3 localScale, Quaternion localRotation, Transform parent)
    {
        if (prefab == null)
        {
            return null;
        }

        GameObject go = Instantiate(prefab);

        // SetParent comes before the local values, so the three assignments below are relative to
        // the parent and override the pose kept by SetParent.
        if (parent != null) { go.transform.SetParent(parent); }

        go.transform.localPosition = localPosition;
        go.transform.localScale = localScale;
        go.transform.localRotation = localRotation;
        return go;
    }

    /// <summary>
    /// 色変更.
    /// </summary>
    /// 
    /// <param name="particle">変更対象のオブジェクト.</param>
    /// <param name="colorHUE">色相.</param>
    private static void ChangeColor(GameObject particle, float colorHUE)
    {
        // newColor starts as Hue(colorHUE / 255f) and is used only if no material has _TintColor
        // or _CoreColor. Each matching property then replaces it, and the light at the end gets
        // whichever value was set last. For example, colorHUE 180 gives Hue(0.706) = (1, 0, 0.706)
        // as that fallback.
        Color newColor = Hue(colorHUE / 255f);

        // パーティクルオブジェクトからマテリアルを取ってくる準備
        Renderer[] pr = particle.GetComponentsInChildren<Renderer>();
        // Renderer.material returns a per-renderer instance in Unity, so these edits recolour only
        // this effect and not others sharing the original material.
        foreach (Renderer r in pr)
        {
            Material material = r.material;

            if (material == null) { continue; }
            // マテリアルにTintColorと言うプロパティがある場合のみ、以下処理
            if (material.HasProperty("_TintColor"))
            {
                // Hueで作った変化前色に、取ってきたマテリアルの_TintColorを指定
                Color nowColor = material.GetColor("_TintColor");

                // 取ってきた色のh値=色相（0～1）、今回だけstatic修飾子をつけて宣言した構造体の色相に代入
                HSBColor nhsb = ColorToHSV(nowColor);
                // Only the hue is replaced; saturation and brightness come from the current
                // colour, and alpha is restored below. colorHUE is divided by 360 here, so 180
                // gives hue 0.5, cyan for a fully saturated colour.
                nhsb.h = colorHUE / 360;

                // 変更した色相を、「変化後の色」のHUEに代入
                newColor = HSVToColor(nhsb);

                // A値はもとの色のままで指定
                newColor.a = nowColor.a;

                // 書き換え処理。
                material.SetColor("_TintColor", newColor);
            }
            // マテリアルにCoreColorと言うプロパティがある場合のみ、以下処理
            if (material.HasProperty("_CoreColor"))
            {
                // Hueで作った変化前色に、取ってきたマテリアルの_CoreColorを指定
                Color nowColor = material.GetColor("_CoreColor");

                // 取ってきた色のh値=色相（0～1）、今回だけstatic修飾子をつけて宣言した構造体の色相に代入
                HSBColor nhsb = ColorToHSV(nowColor);
                // A material with both properties has both recoloured, and newColor then holds the
                // _CoreColor result.
                nhsb.h = colorHUE / 360;

                // 変更した色相を、「変化後の色」のHUEに代入
                newColor = HSVToColor(nhsb);

                // A値はもとの色のままで指定
                newColor.a = nowColor.a;

                // 書き換え処理。
                material.SetColor("_CoreColor", newColor);
            }
        }

        // Projector materials are checked for _TintColor only.
        Projector[] projectors = particle.GetComponentsInChildren<Projector>();
        foreach (Projector p in projectors)
        {
            Material material = p.material;

            if (material == null) { continue; }
            // マテリアルにTintColorと言うプロパティがある場合のみ、以下処理
            if (material.HasProperty("_TintColor"))
            {
                // Hueで作った変化前色に、取ってきたマテリアルの_TintColorを指定
                Color nowColor = material.GetColor("_TintColor");

                // 取ってきた色のh値=色相（0～1）、今回だけstatic修飾子をつけて宣言した構造体の色相に代入
                HSBColor nhsb = ColorToHSV(nowColor);
                nhsb.h = colorHUE / 360;

                // 変更した色相を、「変化後の色」のHUEに代入
                newColor = HSVToColor(nhsb);

                // A値はもとの色のままで指定
                newColor.a = nowColor.a;

                // 書き換え処理。
                p.material.SetColor("_TintColor", newColor);
            }
        }

        // ライトも取ってきて色変更
        Light pl = particle.GetComponentInChildren<Light>();
        // GetComponentInChildren returns the first Light found, so only one light is recoloured.
        // It also takes newColor's alpha.
        if (pl != null)
        {
            pl.color = newColor;
        }
    }

    // 以下、数学な計算テーブル。色相によって色が変わります

    static Color Hue(float H)
    {
        // Piecewise ramp for H from 0 up to but not including 6: red to magenta, blue, cyan, green
        // and yellow, then back toward red. Any H outside that range, including 6 and negatives,
        // returns pure red. For example, H = 2.5 gives (0, 0.5, 1).
        Color color = new Color(1f, 0f, 0f);
        if (H >= 0 && H < 1)
        {
            color = new Color(1f, 0, H);
        }
        if (H >= 1 && H < 2)
        {
            color = new Color(2f - H, 0, 1f);
        }
        if (H >= 2 && H < 3)
        {
            color = new Color(0f, H - 2f, 1f);
        }
        if (H >= 3 && H < 4)
        {
            color = new Color(0, 1f, 4 - H);
        }
        if (H >= 4 && H < 5)
        {
            color = new Color(H - 4, 1f, 0);
        }
        if (H >= 5 && H < 6)
        {
            color = new Color(1f, 6 - H, 0);
        }
        return color;
    }

    /// <summary>
    /// Hue/saturation/brightness colour with alpha. ColorToHSV stores h in 0..1, not degrees, and
    /// HSVToColor expects the same.
    /// </summary>
    public struct HSBColor
    {
        public float h;
        public float s;
        public float b;
        public float a;

        public HSBColor(float h, float s, float b, float a)
        {
            this.h = h;
            this.s = s;
            this.b = b;
            this.a = a;
        }
    }

    public static HSBColor ColorToHSV(Color color)
    {
        // Alpha is carried over unchanged, while the other fields start at zero.
        HSBColor ret = new HSBColor(0f, 0f, 0f, color.a);
        float r = color.r;
        float g = color.g;
        float b = color.b;
        float max = Mathf.Max(r, Mathf.Max(g, b));
        // Black, with every channel at or below 0, returns hue, saturation and brightness of 0.
        // This also prevents the division by max further down.
        if (max <= 0)
        {
            return ret;
        }
        float min = Mathf.Min(r, Mathf.Min(g, b));
        float dif = max - min;
        // When all channels are equal (grey), hue stays 0 and saturation becomes 0.
        if (max > min)
        {
            // Green is tested first, so yellow (1, 1, 0) takes this branch: (0 - 1) / 1 * 60 + 120
            // = 60°.
            if (g == max)
            {
                ret.h = (b - r) / dif * 60f + 120f;
            }
            else if (b == max)
            {
                ret.h = (r - g) / dif * 60f + 240f;
            }
            else if (b > g)
            {
                // Red is the maximum and blue exceeds green, so the result lies between 300 and
                // 360. For example, (1, 0, 0.5) gives -0.5 * 60 + 360 = 330°.
                ret.h = (g - b) / dif * 60f + 360f;
            }
            else
            {
                // Red is the maximum and green is at least blue. For example, (1, 0.5, 0) gives
                // 0.5 * 60 = 30°.
                ret.h = (g - b) / dif * 60f;
            }
            // Wraps any negative angle into 0..360.
            if (ret.h < 0)
            {
                ret.h = ret.h + 360f;
            }
        }
        else
        {
            ret.h = 0;
        }
        // Converts degrees to 0..1. For example, 330° becomes about 0.917.
        ret.h *= 1f / 360f;
        // Saturation is the spread relative to the maximum. (1, 0.5, 0) gives 1, and (0.5, 0.25,
        // 0.25) gives 0.5.
        ret.s = (dif / max) * 1f;
        ret.b = max;
        return ret;
    }

    public static Color HSVToColor(HSBColor hsbColor)
    {
        // With zero saturation, the result is the grey level b in all three channels.
        float r = hsbColor.b;
        float g = hsbColor.b;
        float b = hsbColor.b;
        if (hsbColor.s != 0)
        {
            float max = hsbColor.b;
            float dif = hsbColor.b * hsbColor.s;
            float min = hsbColor.b - dif;

            // Back to degrees; each 60° sector raises or lowers one channel between min and max.
            // For example, h 0.0833, s 1, b 1 gives dif 1, min 0 and h 30, so (1, 0.5, 0), the
            // inverse of the ColorToHSV example.
            float h = hsbColor.h * 360f;

            if (h < 60f)
            {
                r = max;
                g = h * dif / 60f + min;
                b = min;
            }
            else if (h < 120f)
            {
                r = -(h - 120f) * dif / 60f + min;
                g = max;
                b = min;
            }
            else if (h < 180f)
            {
                r = min;
                g = max;
                b = (h - 120f) * dif / 60f + min;
            }
            else if (h < 240f)
            {
                r = min;
                g = -(h - 240f) * dif / 60f + min;
                b = max;
            }
            else if (h < 300f)
            {
                r = (h - 240f) * dif / 60f + min;
                g = min;
                b = max;
            }
            else if (h <= 360f)
            {
                r = max;
                g = min;
                b = -(h - 360f) * dif / 60 + min;
            }
            else
            {
                r = 0;
                g = 0;
                b = 0;
            }
        }

        // Each channel is clamped into 0..1, which also catches values pushed below min by a
        // negative hue in the first sector. Alpha is passed through as stored.
        return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), hsbColor.a);
    }
}
