using UnityEngine;

/// <summary>
/// NLParentFollow.
/// 親に追従するスクリプト。ユニットのUIなどで使用中
/// </summary>
public class NLFollowParent : MonoBehaviour 
{
	/// <summary>
	/// 追従するトランスフォーム
	/// </summary>
	protected Transform target;
	
	/// <summary>
	/// 追従フラグ
	/// </summary>
	protected bool isFollow;
	
	/// <summary>
	/// 追従オブジェクトからのオフセット（デフォルトでは親子関係を維持するためにゼロに設定）
	/// </summary>
	protected Vector3 offset = Vector3.zero;
	
	/// <summary>
	/// 追従開始
	/// </summary>
	/// <param name="tf">追従先トランスフォーム</param>
	/// <param name="offsetPosition">オフセット</param>
	public void StartFollow(Transform tf, Vector3 offsetPosition)
	{
		target = tf;
		offset = offsetPosition;
		isFollow = true;
	}
    
    /// <summary>
    /// LateUpdate runs after every Update, so the target's movement for this frame is already
    /// applied when its position is copied.
    /// </summary>
    private void LateUpdate() 
    {
    	if (!isFollow) { return; }
    	// Following pauses while the target is null, without clearing isFollow.
    	if (target == null) { return; }
		// Only position is copied. The target's rotation and scale are ignored.
		transform.position = target.position + offset;
    }
}
