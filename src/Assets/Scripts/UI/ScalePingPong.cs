/*
 * Pulses the object's local scale back and forth between minScaleRatio and maxScaleRatio times the
 * scale it had at Start, on only the axes whose flag is set.
 */
using UnityEngine;

public class ScalePingPong : MonoBehaviour {

    [SerializeField]
    private float minScaleRatio = 1.0f;
    [SerializeField]
    private float maxScaleRatio = 1.2f;

    [SerializeField]
    private bool ScaleX = true;//xを拡大するかどうかのフラグ
    [SerializeField]
    private bool ScaleY = true;//yを拡大するかどうかのフラグ
    [SerializeField]
    private bool ScaleZ = true;//zを拡大するかどうかのフラグ

    private Vector3 baseScale;//元々の大きさ
    private float betweenScaleRatio;//元の大きさと最大倍率からの差を求めるための変数

	void Start ()
    {
        //元々の大きさを求めておく
        baseScale = transform.localScale;
        //元々の大きさから最大倍率までの差を求めておく
        betweenScaleRatio = Mathf.Max(0.0f, (maxScaleRatio - minScaleRatio));
	}
	

	/// <summary>
	/// Because PingPong runs on Time.time, the ratio moves at one unit per second: with 1.0 and 1.2
	/// it rises from 1.0 to 1.2 in 0.2 s and falls back over the next 0.2 s.
	/// </summary>
	void Update ()
    {
        //PingPong関数でその差の隔たりを0~差の値の範囲でいったり着たりさせて、次に倍率にするために最小倍率を足しておく
        float scale = minScaleRatio + Mathf.PingPong(Time.time, betweenScaleRatio);
        //元々の大きさに倍率をかけて大きさを更新する
        this.transform.localScale = new Vector3((ScaleX ? baseScale.x * scale : this.transform.localScale.x),
            (ScaleY ? baseScale.y * scale : this.transform.localScale.y),
            (ScaleZ ? baseScale.z * scale : this.transform.localScale.z));
	}
}
