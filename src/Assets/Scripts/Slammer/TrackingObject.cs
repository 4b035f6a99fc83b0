/*
 * Each frame, turns toward the target, then moves onto its position.
 */
using UnityEngine;

public class TrackingObject : MonoBehaviour {

	public Transform TargetObject ;


	void Update () {
		if( TargetObject == null )
			return ;
		transform.LookAt( TargetObject );
		transform.position = TargetObject.position;
	}
}
