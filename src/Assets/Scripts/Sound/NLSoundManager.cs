/*
 * Keeps one persistent audio manager that plays background music and sound effects through a
 * mixer. Title and home music use fixed sources set in the inspector, and each stops the other
 * before it plays. Battle music, battle effects and general effects are built at runtime: each
 * Regist method makes a child GameObject with its own AudioSource and stores it in a dictionary
 * under the clip name, and the matching Play and Stop methods look sources up by that name. Clips
 * must be registered before play calls can find them, and the Clear methods stop, forget and
 * destroy a whole group at once. The mute switches act on the mixer rather than on individual
 * sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class NLSoundManager : Singleton<NLSoundManager>
{
	//▼========================================================
	//メンバー
	//==========================================================

	NLParticlePlaySe particlePlaySe;

	[SerializeField]
	UnityEngine.Audio.AudioMixer audioMixer;

	[SerializeField]
	UnityEngine.Audio.AudioMixerGroup bgmMixerGroup;

	[SerializeField]
	UnityEngine.Audio.AudioMixerGroup seMixerGroup;

	[SerializeField]
	AudioSource titleBgmSource;

	[SerializeField]
	AudioSource homeBgmSource;

	[SerializeField]
	AudioSource buttonSource;

	[SerializeField]
	GameObject parentSE;

	[SerializeField]
	GameObject parentBattleBGM;

	[SerializeField]
	GameObject parentBattleSE;

	/// <summary>
	/// Each map holds one source per clip name. Registering a clip whose name is already present is
	/// ignored, so two clips that share a name cannot both be played.
	/// </summary>
	private Dictionary<string, AudioSource> seAudios = new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource> battleBgmAudios = new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource> battleSeAudios = new Dictionary<string, AudioSource>();

	//▲========================================================

	//▼========================================================
	//メソッド
	//==========================================================

	void Awake()
	{
		// Any copy that is not the instance Singleton reports, such as one placed in a later
		// scene, destroys itself here. The kept one survives scene loads.
		if (this != Singleton<NLSoundManager>.Instance)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	//===============================================
	//【BGM】
	//===============================================
	public void SetBGMVolume(bool mute)
	{
		if (audioMixer)
		{
			// In the Unity mixer, -80 dB is the bottom of the range and is silent, while 0 dB
			// leaves the group at its authored level. The name must be an exposed mixer parameter,
			// otherwise SetFloat returns false and nothing changes.
			audioMixer.SetFloat("BGMVolume", mute ? -80.0f : 0.0f);
		}
	}

	//===============================================
	//【SE】
	//===============================================
	public void SetSEVolume(bool mute)
	{
		if (audioMixer)
		{
			// Uses the same scale as the BGM switch, applied to the effects group's parameter.
			audioMixer.SetFloat("SEVolume", mute ? -80.0f : 0.0f);
		}
	}



	//▼========================================================
	//title
	//==========================================================

	#region titleBGM
	public void TitleBGMPlay()
	{
		// 同時には鳴らせないので、停止・再生でローテーション.
		this.HomeBGMStop();

		// HomeBGMStop does nothing while no home clip is set, which does no harm because a source
		// without a clip cannot be playing.
		if (this.titleBgmSource)
		{
			this.titleBgmSource.Play();
		}
	}


	public void TitleBGMStop()
	{
		if (this.titleBgmSource)
		{
			this.titleBgmSource.Stop();
		}
	}
	#endregion
	//▲========================================================


	//▼========================================================
	//home
	//==========================================================

	#region homeBGM
	public void HomeBGMPlay()
	{
		// 同時には鳴らせないので、停止・再生でローテーション.
		this.TitleBGMStop();

		// The home source needs a clip from RegistHomeBgm. Until then, play is skipped silently.
		if (this.homeBgmSource && this.homeBgmSource.clip != null)
		{
			this.homeBgmSource.Play();
		}
	}
	public void HomeBGMStop()
	{
		if (this.homeBgmSource && this.homeBgmSource.clip != null)
		{
			this.homeBgmSource.Stop();
		}
	}
	#endregion
	//▲========================================================


	//▼========================================================
	//battle
	//==========================================================

	#region battleBGM
	public void BattleBGMPlay(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		// Unknown names are ignored, so the source must first be made by
		// RegistBattleBgmAudioSource. Calling Play on a track that is already playing restarts it
		// from the start.
		if (this.battleBgmAudios.TryGetValue(audioName, out audioSource))
		{
			audioSource.Play();
		}
	}

	public void BattleBGMStop(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		if (this.battleBgmAudios.TryGetValue(audioName, out audioSource))
		{
			audioSource.Stop();
		}
	}

	#endregion
	//▲========================================================


	//▼========================================================
	//se
	//==========================================================

	#region SE
	public void SEButtonPlay()
	{
		if (this.buttonSource)
		{
			this.buttonSource.Play();
		}
	}

	/// <summary>
	/// The gacha, swipe and tab sounds all play the same button source, so each one restarts
	/// whichever of them is sounding.
	/// </summary>
	public void SEGachaStartPlay()
	{
		if (this.buttonSource)
		{
			this.buttonSource.Play();
		}
	}

	public void SEPageSwipePlay()
	{
		if (this.buttonSource)
		{
			this.buttonSource.Play();
		}
	}

	public void SETabButtonPlay()
	{
		if (this.buttonSource)
		{
			this.buttonSource.Play();
		}
	}

	public void PlaySE(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		// General effects are checked first, so if a name is in both maps, the general one plays.
		if (this.seAudios.TryGetValue(audioName, out audioSource))
		{
			audioSource.Play();
		}
		else if(this.battleSeAudios.TryGetValue(audioName, out audioSource))
		{
			audioSource.Play();
		}
	}

	public void StopSE(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		if (this.seAudios.TryGetValue(audioName, out audioSource))
		{
			// Stop is called only on a playing source, and an idle one is left alone.
			if(audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
		else if (this.battleSeAudios.TryGetValue(audioName, out audioSource))
		{
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
	}
	#endregion
	//▲========================================================

	public void PlayBattleSE(string audioName, bool isLoop = false)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		// Only battle effects are searched, so a name first registered as a general effect cannot
		// be reached here.
		if (this.battleSeAudios.TryGetValue(audioName, out audioSource))
		{
			if(isLoop)
			{
				// Looping is switched on here but never off. A looped source keeps looping on
				// later plays, PlaySE included, until StopBattleSE resets it.
				audioSource.loop = true;
			}
			audioSource.Play();
		}
	}

	public void StopBattleSE(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
		{ return; }

		AudioSource audioSource = null;
		if (this.battleSeAudios.TryGetValue(audioName, out audioSource))
		{
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}

			// Resetting loop after the stop returns the source to one-shot play for the next call.
			audioSource.loop = false;
		}
	}


	// home画面のBGMをセット
	public void RegistHomeBgm(AudioClip clip)
	{
		// The new clip takes effect at the next HomeBGMPlay, and passing null makes that call
		// skip.
		if(this.homeBgmSource)
		{
			this.homeBgmSource.clip = clip;
		}
	}

	public void RegistBattleBgmAudioSource(AudioClip clip)
	{
		if (clip == null)
		{ return; }

		// Names already registered return early, so registering a scene's clips again creates no
		// extra objects.
		if (this.battleBgmAudios.ContainsKey(clip.name))
		{ return; }

		// Each clip gets its own child object under parentBattleBGM, which must be assigned. The
		// object is named after the clip, and the track loops by default.
		GameObject bgm = new GameObject();
		bgm.name = clip.name;
		bgm.transform.SetParent(this.parentBattleBGM.transform);

		AudioSource audioSource = bgm.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = true;

		audioSource.outputAudioMixerGroup = bgmMixerGroup;

		this.battleBgmAudios[clip.name] = audioSource;
	}

	public void ClearBattleBGM()
	{
		// 再生中止
		foreach (AudioSource audioSource in this.battleBgmAudios.Values)
		{
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}

		// The map is cleared before the objects go so that later lookups cannot reach sources,
		// which Destroy only removes at the end of the frame.
		this.battleBgmAudios.Clear();

		foreach (Transform child in parentBattleBGM.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void RegistBattleSeAudioSource(AudioClip clip)
	{
		if (clip == null)
		{ return; }

		// 既に普通のseで登録されていたら、追加しない
		if (this.seAudios.ContainsKey(clip.name))
		{ return; }

		if (this.battleSeAudios.ContainsKey(clip.name))
		{ return; }

		GameObject se = new GameObject();
		se.name = clip.name;
		se.transform.SetParent(this.parentBattleSE.transform);

		AudioSource audioSource = se.AddComponent<AudioSource>();
		audioSource.clip = clip;

		// Battle effects share seMixerGroup with general effects, so SetSEVolume mutes both.
		// Unlike battle music, they do not loop unless PlayBattleSE asks.
		audioSource.outputAudioMixerGroup = seMixerGroup;

		this.battleSeAudios[clip.name] = audioSource;
	}

	public void ClearBattleSE()
	{
		// 再生中止
		foreach (AudioSource audioSource in this.battleSeAudios.Values)
		{
			if(audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}

		this.battleSeAudios.Clear();

		// Every child under parentBattleSE is destroyed, including any that the register call did
		// not make.
		foreach (Transform child in parentBattleSE.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void RegistSeAudioSource(AudioClip clip)
	{
		if(clip == null)
		{ return; }

		if(this.seAudios.ContainsKey(clip.name))
		{ return; }

		GameObject se = new GameObject();
		se.name = clip.name;
		se.transform.SetParent(this.parentSE.transform);

		AudioSource audioSource = se.AddComponent<AudioSource>();
		audioSource.clip = clip;

		audioSource.outputAudioMixerGroup = seMixerGroup;

		this.seAudios[clip.name] = audioSource;
	}

	/// <summary>
	/// Uses the same stop, clear and destroy steps as the battle clears, applied to general effects
	/// under parentSE.
	/// </summary>
	public void ClearSE()
	{
		// 再生中止
		foreach (AudioSource audioSource in this.seAudios.Values)
		{
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}

		this.seAudios.Clear();

		foreach (Transform child in parentSE.transform)
		{
			Destroy(child.gameObject);
		}
	}

	//▲========================================================
}
