using UnityEngine;

///<summary>
///  スラマー強化クラス
///</summary>
public class SlammerStatus {
	///<summary>
	///  強化するステータスタイプ
	///</summary>
	public SlammerStatusTypes StatusType;
	///<summary>
	///  補正値
	///</summary>
	public float CorrectionValue;
	///<summary>
	///  有効ターン数
	///</summary>
	public int EffectiveTurn;
	///<summary>
	///  攻撃属性
	///</summary>
	public int AttackAttribute;

	///<summary>
	///  コンストラクタ
	///</summary>
	///<param name="statusType">ステータスタイプ</param>
	///<param name="correctionValue">補正値</param>
	///<param name="turn">有効ターン数</param>
	public SlammerStatus(SlammerStatusTypes statusType, float correctionValue, int turn) {
		this.StatusType = statusType;
		this.CorrectionValue = correctionValue;
		this.EffectiveTurn = turn;
		// -1 is used when no attack attribute is given.
		this.AttackAttribute = -1;
	}

	///<summary>
	///  コンストラクタ
	///</summary>
	///<param name="statusType">ステータスタイプ</param>
	///<param name="correctionValue">補正値</param>
	///<param name="turn">有効ターン数</param>
	///<param name="attackAttribute">攻撃属性</param>
	public SlammerStatus(SlammerStatusTypes statusType, float correctionValue, int turn, int attackAttribute) {
		this.StatusType = statusType;
		this.CorrectionValue = correctionValue;
		this.EffectiveTurn = turn;
		this.AttackAttribute = attackAttribute;
	}

	///<summary>
	///  効いているか
	///</summary>
	public bool Effective {
		get {
			// A status created with zero or negative turns is never effective.
			return EffectiveTurn > 0;
		}
	}

	///<summary>
	///  ターン経過
	///</summary>
	///<returns>効いているか</returns>
	public bool TurnElapsed() {
		// Decrements before checking, so a status with 1 turn reports false after its first
		// elapsed turn; further calls keep going below zero.
		this.EffectiveTurn--;
		return this.Effective;
	}
}

///<summary>
///  スラマー付与クラス
///</summary>
public class SlammerEnchant {
	///<summary>
	///  付与タイプ
	///</summary>
	public SlammerEnchantTypes EnchantType;
	///<summary>
	///  付与確率
	///</summary>
	public float EnchantRatio;
	///<summary>
	///  有効ターン数
	///</summary>
	public int Turn;

	public SlammerEnchant(SlammerEnchantTypes enchantType, float ratio, int turn) {
		this.EnchantType = enchantType;
		this.EnchantRatio = ratio;
		this.Turn = turn;
	}

	///<summary>
	///  更新
	///</summary>
	public void UpdateRatio(float ratio, int turn) {
		// Only a strictly higher ratio replaces the current one, and the turn is replaced with it,
		// so an equal ratio with a longer turn is ignored.
		if (this.EnchantRatio < ratio) {
			this.EnchantRatio = ratio;
			this.Turn = turn;
		}
	}

	///<summary>
	///  付与されるかどうか
	///</summary>
	public bool IsEnchant() {
		// Random.value is in [0, 1] inclusive, so a ratio of 1 always enchants and a negative
		// ratio never does.
		return Random.value <= this.EnchantRatio;
	}
}

///<summary>
///  スラマー状態異常クラス
///</summary>
public class SlammerCondition {
	///<summary>
	///  毒
	///</summary>
	public bool IsPoison;
	///<summary>
	///  毒タイプ
	///</summary>
	public PoisonTypes PoisonType;
	///<summary>
	///  毒有効ターン
	///</summary>
	public int PoisonTurn;
	///<summary>
	///  麻痺
	///</summary>
	public bool IsParalysis;
	///<summary>
	///  麻痺ターン
	///</summary>
	public int ParalysisTurn;
	///<summary>
	///  スタン
	///</summary>
	public bool IsSturn;
	///<summary>
	///  スタンターン
	///</summary>
	public int StunTurn;


	public SlammerCondition() {
	}

	///<summary>
	///  イベントによるリセットで解除される状態異常が無いか
	///</summary>
	public bool IsClearCondition() {
		// Only the three flags are checked; leftover turn counts are ignored.
		return !this.IsPoison && !this.IsParalysis && !this.IsSturn;
	}
}
