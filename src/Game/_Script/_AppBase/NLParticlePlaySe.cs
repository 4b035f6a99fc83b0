using UnityEngine;

/// <summary>
/// パーティクル（エフェクト）の表示に合わせてSEを鳴らす
/// </summary>
public class NLParticlePlaySe : MonoBehaviour
{
	//▼========================================================
	//メンバー
	//==========================================================

	// 鳴らすSE名
	[SerializeField]
	string seName;

	// 戦闘用SEか（false:共通SE）
	[SerializeField]
	bool isBattleSe = true;

	// 表示から鳴らすまでの時間
	[SerializeField]
	float delay = 0.0f;

	//▲========================================================

	//▼========================================================
	//メソッド
	//==========================================================

	void OnEnable()
	{
		if (delay > 0.0f)
		{
			Invoke("PlaySe", delay);
		}
		else
		{
			PlaySe();
		}
	}

	void OnDisable()
	{
		CancelInvoke("PlaySe");
	}

	void PlaySe()
	{
		if (string.IsNullOrEmpty(seName))
		{ return; }

		NLSoundManager soundManager = Singleton<NLSoundManager>.Instance;
		if (soundManager == null)
		{ return; }

		if (isBattleSe)
		{
			soundManager.PlayBattleSE(seName);
		}
		else
		{
			soundManager.PlaySE(seName);
		}
	}
	//▲========================================================
}
