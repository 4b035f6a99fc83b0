/*
 * Wraps one battle unit's SlammerComponent and its BattlePlayerIcon. The Init coroutine loads the
 * character texture, asks BattleBridgeManager to generate the slammer, subscribes to its damage,
 * heal and status events, and leaves it hidden until AppearStage shows it. Each turn, ReadyAttack
 * clears the attack flag, LockOn aims, and Fire acts at most once before the next ReadyAttack.
 * TurnElapsed counts the skill cooldown down and mirrors it on the icon. Damage and heal events
 * from the slammer are re-raised through this class's own events, and Dead tears everything down.
 */
using UnityEngine;
using System.Collections;

public class SlammerPlayer : MonoBehaviour
{

	public delegate void DamageHandler( int damage )						;
	/// <summary>
	/// Raised by Damage only once Init has finished; Dead sets it to null, which drops every
	/// subscriber.
	/// </summary>
	public event DamageHandler damageHandler								;
	                                                                        	
	public delegate void HealHandler( int heal )							;
	public event HealHandler healHandler									;

	                                                                        	
	protected SlammerComponent slammer										;
	public SlammerComponent Slammer { get { return slammer; } }

	protected BattlePlayerIcon battleIcon									;
	/// <summary>
	/// Set by SkillFire so that the next TurnElapsed or Revival leaves the full cooldown in place
	/// and only redraws it without animation.
	/// </summary>
	protected bool isSkillFire = false										;
	/// <summary>
	/// Stays false if Init exits early, so polling GeneratCompleted tells callers whether setup
	/// actually finished.
	/// </summary>
	protected bool generateCompleted = false                                ;
	public bool GeneratCompleted { get { return generateCompleted; } }

	protected bool isActive = false											;
	public bool IsAttacked { get { return isAttacked; } }
	/// <summary>
	/// Set by Fire and CancelAttack, and cleared by ReadyAttack and Init; while true, Fire does
	/// nothing and SkillReady is false.
	/// </summary>
	protected bool isAttacked = false										;


	protected int playerNo													;
	public int PlayerNo { get { return playerNo; } }

	protected int characterId												;
	public int CharacterId { get { return characterId; } }

	protected int skillId													;
	public int SkillId { get { return skillId; } }
	public string SkillName {
		get {
			if ( unit == null )
				return string.Empty;
			return unit.UnitCharacter.SkillParam.name;
		}
	}
	
	protected int skillTurnCount											;
	public int SkillTurnCount { get { return skillTurnCount; } }

	/// <summary>
	/// Example: with a skill turn of 3, three non-penalty TurnElapsed calls while not stunned bring
	/// the count to 0; the skill is then ready if no attack was made this turn.
	/// </summary>
	public bool SkillReady {
		get {
			return ( SkillTurnCount == 0 && !IsAttacked );
		}
	}

	protected UnitCoreData unit;
	public UnitCoreData Unit { get { return unit; } }

	/// <summary>
	/// Init overwrites this default with the generated slammer's x scale.
	/// </summary>
	protected float slammerScale = 1.2f ;
	public float SlammerScale { get { return slammerScale; } }

	public bool IsParalysis { get { return slammer ? slammer.IsParalysis : false ; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public IEnumerator Init( UnitCoreData playerData , int playerNo , Vector3 pos , BattlePlayerIcon battleIcon )
	{
		generateCompleted = false ;

		// Null data ends the coroutine before anything is created, so generateCompleted stays
		// false.
		if( playerData == null )	yield break;

		unit = playerData;
		characterId = unit.UnitCharacter.CharacterParam.character_id;
		// マテリアルテクスチャのロード
		var textureRequest = Singleton<NLResourceManager>.Instance.GetPlayerMaterialTexture( characterId );
		yield return StartCoroutine( textureRequest );

		// Current holds the texture coroutine's last yielded value; anything other than
		// ResourceLoadTexture falls back to the empty texture.
		var response = textureRequest.Current as ResourceLoadTexture;
		Texture slammerTexture = null ;
		if( response == null )
		{
			// 失敗時は空テクスチャにしておく
			slammerTexture = Singleton<NLResourceManager>.Instance.EmptyPlayerTexture;
		}
		else
		{
			slammerTexture = response.LoadTexture;
		}
		// Slammer生成
		slammer = Singleton<BattleBridgeManager>.Instance.GenerateSlammer( playerData , transform , pos, playerNo );
		slammer.damageHandler += new SlammerComponent.DamageHandler( Damage );
		slammer.healHandler += new SlammerComponent.HealHandler( Heal );
		slammer.statusInfoUpdateHandler += new SlammerComponent.StatusInfoUpdateHandler( StatusInfoUpdateHandler );
		slammer.statusUpdateHandler += new SlammerComponent.StatusUpdateHandler( StatusUpdateHandler );
		slammer.buffDebuffUpdateHandler += new SlammerComponent.BuffDebuffUpdateHandler( BuffDebuffUpdateHandler );
		slammer.SetMaterialTexture( slammerTexture );
		slammerScale = slammer.transform.localScale.x ;

		this.battleIcon = battleIcon;

		// スキル情報
		skillId = playerData.UnitCharacter.SkillParam.skill_id;
		// The cooldown starts full, so the skill is not ready on the first turn unless turn is 0.
		skillTurnCount = playerData.UnitCharacter.SkillParam.turn;

		this.playerNo = playerNo;
		isSkillFire = false;
		isAttacked = false;
		// From here on, Damage and Heal forward events to subscribers.
		isActive = true;

		// HIDE!
		HideSlammer();

		generateCompleted = true ;

	}

	/// <summary>
	/// バトル開始のために登場演出する
	/// </summary>
	public void AppearStage()
	{
		// 表示のみ
		if( slammer )
			slammer.ShowSlammer();
	}

	/// <summary>
	/// 寝てるか?
	/// </summary>
	/// <returns>寝てるかどうか</returns>
	public bool IsSleep()
	{
		// An uninitialised player, or one with no slammer, counts as asleep.
		if( isActive == false )
			return true;
		// 動いていない状態
		if( slammer )
			return slammer.IsSleep;
		return true;
	}


	/// <summary>
	/// Slammerを不可視状態にする
	/// </summary>
	public void HideSlammer()
	{
		if( slammer )
			slammer.HideSlammer();
	}


	/// <summary>
	/// 今ターン使用しないためのフラグ
	/// </summary>
	public void CancelAttack()
	{
		// Marks the turn as used, so Fire is ignored and SkillReady is false until ReadyAttack.
		isAttacked = true;
	}


	/// <summary>
	/// 攻撃準備可能演出
	/// </summary>
	public void ReadyEffect()
	{
		// Spawns the effect only when the slammer is rendered. It sits at height 1, half the
		// slammer's z scale behind its centre; for example, z 2 with scale 1.2 gives 1.4.
		if( slammer && slammer._MeshRenderer.enabled == true )
			Singleton<NLParticleManager>.Instance.GenerateReadyAttackEffect( new Vector3( slammer.transform.position.x , 1f , slammer.transform.position.z -slammer.transform.localScale.z *0.5f  ) ) ;
	}
	/// <summary>
	/// 攻撃待機
	/// </summary>
	public void ReadyAttack( Vector3 initPosition )
	{
		isAttacked = false;
		// Slammer移動
		if( slammer )
			slammer.ReadyAttack( initPosition );
	}

	
	/// <summary>
	/// ターゲット対象指定
	/// </summary>
	/// <param name="attackPosition">ターゲット攻撃対象の位置</param>
	public void LockOn( Vector3 attackPosition )
	{
		if( slammer )
			slammer.LockOnDirectAttack( attackPosition );
	}


	/// <summary>
	/// 攻撃実行
	/// </summary>
	public void Fire()
	{
		if( IsAttacked == true )
			return;
		if( slammer )
			slammer.Fire();
		// Set even when no slammer exists, so a second Fire in the same turn is always ignored.
		isAttacked = true;
	}


	/// <summary>
	/// スキル攻撃実行
	/// </summary>
	public void SkillFire()
	{
		// Cut-in, skill, emptied icon, then the cooldown resets to the unit's full turn value.
		// isAttacked is not set here.
		if( SkillReady == false )
			return;
		Singleton<PlayerManager>.Instance.ShowSkillCutIn( playerNo , SkillName );
		isSkillFire = true;
		if( slammer )
			slammer.SkillFire( SkillId );
		if( battleIcon )
			battleIcon.EmptySkillCount();
		skillTurnCount = unit.UnitCharacter.SkillParam.turn ;
	}


	/// <summary>
	/// マヒ時に操作する時の移動
	/// </summary>
	public void ParalysisMove()
	{
		if( slammer )
			 slammer.ParalysisMove( 0.9f );
	}


	/// <summary>
	/// ターン経過ごとのダメージ
	/// </summary>
	public IEnumerator DamageOverTurn()
	{
		if( slammer )
			yield return StartCoroutine( slammer.DamageOverTurn() );
		yield break;
	}

	/// <summary>
	/// ターン経過
	/// </summary>
	/// <param name="penalty">ペナルティかどうか</param>
	public void TurnElapsed( bool penalty )
	{
		// Example, normal branch: count 2 with no penalty and no stun drops to 1 and animates the
		// icon. A penalty, a stun or a count already at 0 leaves it unchanged.
		if( slammer )
		{
			// スキルを打った直後はスキル表示をそのままに
			if( isSkillFire == true )
			{
				isSkillFire = false;
				if( battleIcon )
					battleIcon.SetSkillCountNoAnimation( skillTurnCount );
			}
			else
			{
				// 通常時
				if( penalty == false && skillTurnCount > 0 && slammer.IsStun == false )
				{
					--skillTurnCount;

					// アニメーション付きで数字変更
					if( battleIcon )
						battleIcon.SetSkillCount( skillTurnCount );
				}
			}
			
			// Runs on every call, whichever branch handled the skill count.
			slammer.TurnElapsed();
		}
	}


	/// <summary>
	/// ぶっとばされた時のスキルターン数
	/// </summary>
	public void SubtractSkillCount( int count )
	{
		if ( slammer ) {
			// Clamped at zero; for example, 1 minus 3 gives -2, which becomes 0. A count already
			// at 0 is left alone, but the icon is still refreshed.
			if( skillTurnCount > 0 ) {
				skillTurnCount -= count;
				if( skillTurnCount < 0 )
					skillTurnCount = 0;
			}
				
            if ( battleIcon == true )
				battleIcon.SetSkillCount( skillTurnCount );
		}
	}

	/// <summary>
	///スキルターン数を増やす
	/// </summary>
	public void AddSkillCount( int count )
	{
		if ( slammer ) {
			// No upper bound or clamp is applied, so a negative count can push the total below
			// zero.
			skillTurnCount += count;
            if ( battleIcon == true)
				battleIcon.SetSkillCount(  skillTurnCount );
		}
	}


	/// <summary>
	/// 攻撃リセット
	/// </summary>
	public void ResetCondition()
	{
		if( slammer )
			slammer.ResetCondition();
	}

	/// <summary>
	/// コンボ継続数リセット
	/// </summary>
	public void ResetCombo()
	{
		if( slammer )
			slammer.ResetCombo();
	}


	/// <summary>
	/// Slammer破棄
	/// </summary>
	public void SlammerDestroy()
	{
		Dead();
	}


	/// <summary>
	/// 復活した時の処理
	/// </summary>
	public void Revival()
	{
		// Like TurnElapsed, this clears a pending skill flag without changing the count, then
		// resets the slammer's status.
		if( isSkillFire == true )
		{
			isSkillFire = false;
			if( battleIcon )
				battleIcon.SetSkillCountNoAnimation( skillTurnCount );
		}
		if( slammer )
			slammer.ResetStatus();
	}

	/// <summary>
	/// 勝利モーション
	/// </summary>
	public void WinningMove()
	{
		if( slammer )
			slammer.WinningMove();
	}


	/// <summary>
	/// プレイヤー回復
	/// </summary>
	void Heal( int heal )
	{
		// Subscribed to the slammer in Init; the isActive check keeps events from reaching
		// listeners before setup completes.
		if( isActive == false )
			return;
		if( healHandler != null )
			healHandler( heal );
	}


	/// <summary>
	/// プレイヤーダメージ
	/// </summary>
	void Damage( int damage )
	{
		if( isActive == false )
			return;
		if( damageHandler != null )
			damageHandler( damage );
	}

	/// <summary>
	/// 死亡時の行動
	/// </summary>
	void DeadEffect()
	{
		Dead();
	}

	/// <summary>
	/// Reached from both SlammerDestroy and DeadEffect. It kills and destroys the slammer first,
	/// then clears both events and destroys this GameObject.
	/// </summary>
	void Dead()
	{
		// デスしたときにSlammerも破棄する
		if( slammer )
		{
			slammer.Dead();
			slammer.SlammerDestroy();
		}
		damageHandler = null;
		healHandler = null;
		Destroy( gameObject );
	}


	/// <summary>
	/// These three handlers run on slammer status events and pass the slammer to the icon so it can
	/// redraw.
	/// </summary>
	void StatusUpdateHandler()
	{
		if( battleIcon )
			battleIcon.UpdateStatus( slammer );
	}

	void BuffDebuffUpdateHandler()
	{
		if( battleIcon )
			battleIcon.UpdateBuffDebuff( slammer );
	}

	void StatusInfoUpdateHandler()
	{
		if( battleIcon )
			battleIcon.UpdateStatusInfo( slammer );
	}

	/// <summary>
	/// 攻撃バフ表示を明示的に強制的に表示する
	/// </summary>
	public void ShowBuffAttack()
	{
		if( battleIcon )
			battleIcon.ShowBuffAttack();
	}
}
