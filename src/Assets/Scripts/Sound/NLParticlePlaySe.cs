using UnityEngine;

/// <summary>
/// パーティクル（エフェクト）の表示に合わせてSEを鳴らす
/// </summary>
public class NLParticlePlaySe : MonoBehaviour
{
}
