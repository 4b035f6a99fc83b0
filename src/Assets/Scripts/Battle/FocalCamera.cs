using UnityEngine;

[ ExecuteInEditMode ]
public class FocalCamera : MonoBehaviour {

	[SerializeField]
	private Vector2 groundSize = new Vector2( 10.8f , 12.15f ) ;

	private Camera _camera ;
	private float groundAspect ;
	private float distance ;
	private float height ;
	private float diff ;

	// Use this for initialization
	void Start () {

		_camera = GetComponent< Camera >() ;
		groundAspect = groundSize.x / groundSize.y ;
		distance = _camera.transform.position.y ;
		SetFOV() ;
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// set fov.
	/// Widthを固定してHeightの差分を求める
	/// </summary>
	void SetFOV()
	{
		// Fits the ground width: at aspect 0.5625, height is 10.8 / 0.5625 = 19.2. Screens wider
		// than the ground aspect fit its full height instead.
		height = groundSize.x / _camera.aspect ;		// 合わせる
		if( _camera.aspect > groundAspect )
			height = groundSize.y ;
		_camera.fieldOfView = Mathf.Atan ( height* 0.5f / distance ) * 2f * Mathf.Rad2Deg ;
	}

}
