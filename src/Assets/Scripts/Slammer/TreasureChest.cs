/*
 * Destroys itself three seconds after Start. It can glide to the battle's treasure target over two
 * seconds and spawn a rare-drop effect where it stands.
 */
using UnityEngine;

public class TreasureChest : MonoBehaviour {

	void Start()
	{
		Invoke( "Dead" , 3f );
	}

	/// <summary>
	/// マップ上部に移動
	/// </summary>
	public void MoveStart()
	{
		iTween.MoveTo( gameObject , iTween.Hash( "position" , Singleton<BattleBridgeManager> .Instance.TreasureTarget.position, "time" , 2 ) ) ;
	}

	/// <summary>
	/// レア宝箱だった時のエフェクト
	/// </summary>
	public void RareEffect()
	{
		Singleton<NLParticleManager>.Instance.GenerateRareDropEffect ( transform.position );
	}

	void Dead()
	{
		Destroy( gameObject );
	}
}
