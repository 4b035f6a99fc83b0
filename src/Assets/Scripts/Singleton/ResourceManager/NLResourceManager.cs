/*
 * A persistent singleton that hands out sprites, materials, textures, prefabs and audio clips.
 * Inspector-set fields supply fixed icons and the fallback assets used when a load fails.
 * InitialResourceLoad must finish before GetSlammerIcon can return real icons; until then it gives
 * the no-image icon. Each public Get coroutine builds a bundle path and asset name from an ID or
 * name and delegates to one private loader per asset type. That loader loads through
 * LocalAssetLoader, unloads the bundle only on success and yields a result object as its last
 * value.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class NLResourceManager : Singleton<NLResourceManager> 
{
	#region Member

	/// <summary>
	/// Returned by GetSlammerIcon whenever the preload data or the requested icon is missing.
	/// </summary>
	[SerializeField]
	protected Sprite noImageIcon;					// NoImageIcon
	
	[SerializeField]
	protected Sprite emptyImageIcon;				// EmptyImageIcon
	
	[SerializeField]
	protected Sprite plusImageIcon;					// PlusImageIcon
	
	/// <summary>
	/// Fallback for GetEventBannerImage when the event banner bundle cannot be loaded.
	/// </summary>
	[SerializeField]
	protected Sprite eventBannerImage;				// EventBanner

	/// <summary>
	/// Fallback material shared by both the enemy and the player material loads.
	/// </summary>
	[SerializeField]
	protected Material slammerDefaultMaterial;		// SlammerDefaultMaterial


	// Texture
	[SerializeField]
	private Texture	emptyPlayerTexture;				// Player Slammerの鍵穴統一を狙ってます
	
	/// <summary>
	/// Fallback for GetEnemyMaterialTexture; the player texture above plays the same part for
	/// GetPlayerMaterialTexture.
	/// </summary>
	[SerializeField]
	private Texture	emptyEnemyTexture;				// Enemy Slammerの鍵穴統一を狙ってます
	
	/// <summary>
	/// Fallback for GetBattleBackgroundTexture.
	/// </summary>
	[SerializeField]
	private Texture	emptyBattleTexture;				// EmptyBattleTexture

	// UnitInfo
	[SerializeField]
	private Sprite[] typeIconImages;				// TypeIconImage

	/// <summary>
	/// The gold, diamond and friend point icons are chosen by GetRewardIconImage, and the two
	/// mission icons below by GetMissionIconImage.
	/// </summary>
	[SerializeField]
	private Sprite goldImageIcon;                   // GoldImageIcon

	[SerializeField]
	private Sprite diamondImageIcon;				// DiamondImageIcon

	[SerializeField]
	private Sprite friendPointImageIcon;			// FriendPointImageIcon

	[SerializeField]
	private Sprite missionCompleteImageIcon;		// MissionCompleteImageIcon
	
	[SerializeField]
	private Sprite missionNotCompleteImageIcon;		// MissionNotCompleteImageIcon


	// Gacha
	[SerializeField]
	private Sprite capsuleImage;					// CapsuleImage
	
	/// <summary>
	/// GetCapsuleImage picks the plain, rare or super rare capsule from a rarity number.
	/// </summary>
	[SerializeField]
	private Sprite capsuleRareImage;				// CapsuleRareImage
	
	[SerializeField]
	private Sprite capsuleSuperRareImage;			// CapsuleSuperRareImage
	
	/// <summary>
	/// The six battle word sprites map to word numbers 1 to 6 in GetWordSprite.
	/// </summary>
	[SerializeField]
	private Sprite battleWord_Baki;					// BattleWord_Baki
	
	[SerializeField]
	private Sprite battleWord_Doka;					// BattleWord_Doka
	
	[SerializeField]
	private Sprite battleWord_Zudon;				// BattleWord_Zudon
	
	[SerializeField]
	private Sprite battleWord_Dogaga;				// BattleWord_Dogaga
	
	[SerializeField]
	private Sprite battleWord_Gusha;				// BattleWord_Gusha
	
	[SerializeField]
	private Sprite battleWord_Dogon;				// BattleWord_Dogon
	
	[SerializeField]
	private Sprite reverseImage;					// ReverseImage

	/// <summary>
	/// Indexed directly by combo number in GetComboNumber.
	/// </summary>
	[SerializeField]
	private Sprite[] comboNumber;					// ComboNumber

	/// <summary>
	/// Set true only at the end of a successful InitialResourceLoad; cleared by Initialize and at
	/// the start of each load.
	/// </summary>
	private bool	resourceLoadCompleted;
	/// <summary>
	/// Preloaded set used for slammer icon lookups; stays null until InitialResourceLoad succeeds.
	/// </summary>
	private PreLoadSpriteAssets preloadSprites;
	#endregion

	#region Get_Set
	
	public Sprite EventBannerImage
	{
		get{ return eventBannerImage; }
	}

	public Material SlammerDefaultMaterial
	{
		get{ return slammerDefaultMaterial; }
	}

	// UnitInfo
	public Texture EmptyPlayerTexture
	{
		get{ return emptyPlayerTexture; }
	}

	public Texture EmptyEnemyTexture
	{
		get{ return emptyEnemyTexture; }
	}

	public Texture EmptyBattleTexture
	{
		get{ return emptyBattleTexture; }
	}

	// gacha
	public Sprite BattleWord_Baki
	{
		get{ return battleWord_Baki; }
	}
	
	public Sprite BattleWord_Doka
	{
		get{ return battleWord_Doka; }
	}
	
	public Sprite BattleWord_Zudon
	{
		get{ return battleWord_Zudon; }
	}
	
	public Sprite BattleWord_Dogaga
	{
		get{ return battleWord_Dogaga; }
	}
	
	public Sprite BattleWord_Gusha
	{
		get{ return battleWord_Gusha; }
	}
	
	public Sprite BattleWord_Dogon
	{
		get{ return battleWord_Dogon; }
	}

	public Sprite ReverseImage
	{
		get{ return reverseImage; }
	}

	#endregion

	#region Initialize

	/// <summary>
	/// An object that is not the reported Instance destroys its own GameObject, so only one manager
	/// remains and it survives scene loads.
	/// </summary>
	void Awake()
	{
		// 重複破棄
		if( this != Instance )
		{
			Destroy( gameObject );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// Lets callers tell whether InitialResourceLoad reached its end successfully.
	/// </summary>
	public bool ResourceLoadCompleted
	{
		get
		{
			return resourceLoadCompleted;
		}
	}

	public Sprite EmptyIcon
	{
		get{ return emptyImageIcon; }
	}

	public Sprite PlusIcon
	{
		get{ return plusImageIcon; }
	}

	/// <summary>
	/// Only clears the completion flag; any preloaded sprites stay in place.
	/// </summary>
	public void Initialize()
	{
		resourceLoadCompleted = false;
	}

	/// <summary>
	/// ゲーム起動時に必要なロード処理
	/// </summary>
	/// <returns>The resource load.</returns>
	public IEnumerator InitialResourceLoad()
	{
		// Must be run as a coroutine; an early exit on a null request or a null asset leaves
		// ResourceLoadCompleted false.
		float startTime = NLDebug.StartTime();

		resourceLoadCompleted = false;
		AssetBundleLoadOperationLocalAsset	resourceRequest = null;
		resourceRequest = Singleton<LocalAssetLoader>.Instance.LoadAsset<PreLoadSpriteAssets>( "resource/preloadsprites", "PreLoadSpriteAssets" );
		if( resourceRequest == null )
		{
			yield break;
		}
		// Waits for the bundle load to finish before the asset can be read.
		yield return StartCoroutine( resourceRequest );
		preloadSprites = resourceRequest.GetAsset<PreLoadSpriteAssets>();
		if( preloadSprites == null )
		{
			NLDebug.Log( "PreLoadSpriteAssets Asset Load Null" );
			yield break;
		}
		// The bundle is unloaded after the asset reference is taken, and only on this success
		// path.
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( "resource/preloadsprites" );
		NLDebug.Log( "PreLoadSpriteAssets Asset Load Complete" );
		// Called before the flag is set, so anything checking ResourceLoadCompleted sees
		// SettingDictionary already done.
		preloadSprites.SettingDictionary();

		resourceLoadCompleted = true;

		NLDebug.ElapsedTime( startTime, "Resource LoadTime" );
	}
	#endregion

	#region Bundle Load

	/// <summary>
	/// Image読み込み
	/// </summary>
	/// <returns>The sprite asset.</returns>
	private IEnumerator SpriteLoadAsset( string assetbundleName, string assetName, Sprite defaultImage = null )
	{
		// The response starts as a failure carrying the default image, so every exit yields a
		// usable object; callers read the last yielded value, e.g. a missing help bundle gives
		// LoadCompleted false and a null image.
		var response = new ResourceLoadResponse();
		response.LoadCompleted = false;
		response.LoadImage = defaultImage;

		// A null request means no load was started, so the failure response is yielded at once.
		AssetBundleLoadOperationLocalAsset request = Singleton<LocalAssetLoader>.Instance.LoadAsset<Sprite>( assetbundleName, assetName );
		if( request == null )
		{
			NLDebug.Log( "Sprite Asset Load Request Null" );
			yield return response;
			yield break;
		}

		// Runs the load operation as a nested coroutine on this manager.
		yield return StartCoroutine( request );

		Sprite image = request.GetAsset<Sprite>();
		if( image == null )
		{
			NLDebug.Log( "Sprite Asset Load Null" );
			yield return response;
			yield break;
		}
		// Unloaded only after a non-null sprite is obtained; the failure paths never call
		// UnloadAsset.
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( assetbundleName );
		
		response.LoadCompleted = true;
		response.LoadImage = image;
		
		yield return response;
	}

	/// <summary>
	/// Material読み込み
	/// </summary>
	/// <returns>The material asset.</returns>
	private IEnumerator MaterialLoadAsset( string assetbundleName, string assetName, Material defaultMaterial )
	{
		// Same pattern as the sprite loader with the supplied material as fallback; particle
		// materials pass null, so a failure there yields no material.
		var response = new ResourceLoadMaterial();
		response.LoadCompleted = false;
		response.LoadMaterial = defaultMaterial;
		
		AssetBundleLoadOperationLocalAsset request = Singleton<LocalAssetLoader>.Instance.LoadAsset<Material>( assetbundleName, assetName );
		if( request == null )
		{
			NLDebug.Log( "Material Asset Load Request Null" );
			yield return response;
			yield break;
		}
		
		yield return StartCoroutine( request );
		
		Material material = request.GetAsset<Material>();
		if( material == null )
		{
			NLDebug.Log( "Material Asset Load Null" );
			yield return response;
			yield break;
		}
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( assetbundleName );
		
		response.LoadCompleted = true;
		response.LoadMaterial = material;
		
		yield return response;
	}

	/// <summary>
	/// Texture読み込み
	/// </summary>
	/// <returns>The texture asset.</returns>
	private IEnumerator TextureLoadAsset( string assetbundleName, string assetName, Texture defaultTexture )
	{
		// Same pattern for textures; the log for a null asset includes the asset name.
		var response = new ResourceLoadTexture();
		response.LoadCompleted = false;
		response.LoadTexture = defaultTexture;
		
		AssetBundleLoadOperationLocalAsset request = Singleton<LocalAssetLoader>.Instance.LoadAsset<Texture>( assetbundleName, assetName );
		if( request == null )
		{
			NLDebug.Log( "Texture Asset Load Request Null" );
			yield return response;
			yield break;
		}
		
		yield return StartCoroutine( request );
		
		Texture texture = request.GetAsset<Texture>();
		if( texture == null )
		{
			NLDebug.Log( "Texture Asset Load Null " + assetName );
			yield return response;
			yield break;
		}
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( assetbundleName );
		
		response.LoadCompleted = true;
		response.LoadTexture = texture;
		
		yield return response;
	}

	/// <summary>
	/// Particle(GameObject)読み込み
	/// </summary>
	/// <returns>The particle asset.</returns>
	private IEnumerator ParticleLoadAsset( string assetbundleName, string assetName, GameObject defaultParticle )
	{
		// Loads a GameObject prefab; the only caller in this class, GetParticlePrefab, passes a
		// null fallback.
		var response = new ResourceLoadParticle();
		response.LoadCompleted = false;
		response.LoadParticle = defaultParticle;
		
		AssetBundleLoadOperationLocalAsset request = Singleton<LocalAssetLoader>.Instance.LoadAsset<GameObject>( assetbundleName, assetName );
		if( request == null )
		{
			NLDebug.Log( "Particle Asset Load Request Null" );
			yield return response;
			yield break;
		}
		
		yield return StartCoroutine( request );
		
		GameObject go = request.GetAsset<GameObject>();
		if( go == null )
		{
			NLDebug.Log( "Particle Asset Load Null " + assetName );
			yield return response;
			yield break;
		}
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( assetbundleName );
		
		response.LoadCompleted = true;
		response.LoadParticle = go;
		yield return response;
	}

	/// <summary>
	/// AudioClip読み込み
	/// </summary>
	/// <returns>The audio asset.</returns>
	private IEnumerator AudioClipLoadAsset( string assetbundleName, string assetName )
	{
		// Takes no fallback parameter, so a failed load yields a null clip with LoadCompleted
		// false.
		var response = new ResourceLoadAudioClip();
		response.LoadCompleted = false;
		response.LoadAudioClip = null;
		
		AssetBundleLoadOperationLocalAsset request = Singleton<LocalAssetLoader>.Instance.LoadAsset<AudioClip>( assetbundleName, assetName );
		if( request == null )
		{
			NLDebug.Log( "AudioClip Asset Load Request Null" );
			yield return response;
			yield break;
		}
		
		yield return StartCoroutine( request );
		
		AudioClip clip = request.GetAsset<AudioClip>();
		if( clip == null )
		{
			NLDebug.Log( "AudioClip Asset Load Null " + assetName );
			yield return response;
			yield break;
		}
		Singleton<LocalAssetLoader>.Instance.UnloadAsset( assetbundleName );
		
		response.LoadCompleted = true;
		response.LoadAudioClip = clip;
		
		yield return response;
	}

	/// <summary>
	/// 驚獣アイコンサムネ取得(メモリ常駐)
	/// </summary>
	/// <returns>The slammer icon.</returns>
	/// <param name="id">Identifier.</param>
	public Sprite GetSlammerIcon( int id )
	{
		// A synchronous lookup in the preloaded set, with no bundle load; before preloading, or
		// for an unknown ID, the no-image icon comes back.
		if( preloadSprites == null )
		{
			return noImageIcon;
		}
		// The key is the ID appended to a prefix, e.g. ID 12 gives iconimage12.
		string spritePath = string.Format( "iconimage{0}", id.ToString() );
		Sprite sprite = preloadSprites.GetSlammerIcon( spritePath );
		if( sprite == null )
		{
			return noImageIcon;
		}
		return sprite;
	}
	
	/// <summary>
	/// ヘルプ画像
	/// </summary>
	/// <returns>The help image.</returns>
	/// <param name="assetName">Asset name.</param>
	public IEnumerator GetHelpImage( string assetName )
	{
		// The help bundle path ends with the asset name itself, e.g. asset guide is read from
		// bundle help/guide.
		string assetbundleName = string.Format( "help/{0}", assetName );
		return SpriteLoadAsset( assetbundleName, assetName ); 
	}

	/// <summary>
	/// 驚獣フルスクリーンイメージ
	/// </summary>
	/// <returns>The slammer image.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetSlammerImage( int id )
	{
		// ID 12 loads asset character12 from bundle slammer/character/character12; no fallback
		// sprite is passed, so a failure yields null.
		string assetbundleName = string.Format( "slammer/character/character{0}", id.ToString() );
		string assetName = string.Format( "character{0}", id.ToString() );
		return SpriteLoadAsset( assetbundleName, assetName ); 
	}

	/// <summary>
	/// ガチャバナー
	/// </summary>
	/// <returns>The gacha banner image.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetGachaBannerImage( int id )
	{
		// Bundle and asset names follow the same ID suffix pattern under gacha/banner.
		string assetbundleName = string.Format( "gacha/banner/gacha{0}", id.ToString() );
		string assetName = string.Format( "gacha{0}", id.ToString() );
		return SpriteLoadAsset( assetbundleName, assetName ); 
	}

	/// <summary>
	/// ガチャレアカプセル(エフェクト)
	/// </summary>
	/// <returns>The gacha rare image.</returns>
	public IEnumerator GetGachaRareImage()
	{
		// Fixed bundle and asset name, with no ID involved.
		return SpriteLoadAsset( "gacha/gacha_bg_rare1", "gacha_bg_rare1" );
	}

	/// <summary>
	/// イベントバナー
	/// </summary>
	/// <returns>The event banner image.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetEventBannerImage( int id )
	{
		string assetbundleName = string.Format( "event/banner/event{0}", id.ToString() );
		string assetName = string.Format( "event{0}", id.ToString() );
		// The inspector banner becomes the fallback, so a failed event banner load still yields a
		// sprite.
		return SpriteLoadAsset( assetbundleName, assetName, eventBannerImage );
	}

	/// <summary>
	/// 敵用マテリアル
	/// </summary>
	/// <returns>The enemy material.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetEnemyMaterial( int id )
	{
		string assetbundleName = string.Format( "slammer/material/enemy/enemymaterial{0}", id.ToString() );
		string assetName = string.Format( "enemymaterial{0}", id.ToString() );
		// Enemy and player materials both fall back to the default slammer material.
		return MaterialLoadAsset( assetbundleName, assetName, Singleton<NLResourceManager>.Instance.SlammerDefaultMaterial );
	}

	/// <summary>
	/// 味方用マテリアル
	/// </summary>
	/// <returns>The player material.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetPlayerMaterial( int id )
	{
		string assetbundleName = string.Format( "slammer/material/player/playermaterial{0}", id.ToString() );
		string assetName = string.Format( "playermaterial{0}", id.ToString() );
		return MaterialLoadAsset( assetbundleName, assetName, Singleton<NLResourceManager>.Instance.SlammerDefaultMaterial );
	}

	/// <summary>
	/// 敵用テクスチャ
	/// </summary>
	/// <returns>The enemy material texture.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetEnemyMaterialTexture( int id )
	{
		string assetbundleName = string.Format( "slammer/texture/enemy/enemytexture{0}", id.ToString() );
		string assetName = string.Format( "enemytexture{0}", id.ToString() );
		// Enemy textures fall back to the shared empty enemy texture.
		return TextureLoadAsset( assetbundleName, assetName, emptyEnemyTexture );
	}

	/// <summary>
	/// 味方用テクスチャ
	/// </summary>
	/// <returns>The player material texture.</returns>
	/// <param name="id">Identifier.</param>
	public IEnumerator GetPlayerMaterialTexture( int id )
	{
		string assetbundleName = string.Format( "slammer/texture/player/playertexture{0}", id.ToString() );
		string assetName = string.Format( "playertexture{0}", id.ToString() );
		// Player textures fall back to the shared empty player texture.
		return TextureLoadAsset( assetbundleName, assetName, emptyPlayerTexture );
	}

	/// <summary>
	/// パーティクルテクスチャ
	/// </summary>
	/// <returns>The particle texture.</returns>
	public IEnumerator GetParticleTexture( string assetName )
	{
		string assetbundleName = string.Format( "battle/particles/texture/{0}", assetName );
		// Particle textures have no fallback; a failure yields a null texture.
		return TextureLoadAsset( assetbundleName, assetName, null );
	}

	/// <summary>
	/// パーティクルマテリアル
	/// </summary>
	/// <returns>The particle material.</returns>
	public IEnumerator GetParticleMaterial( string assetName )
	{
		string assetbundleName = string.Format( "battle/particles/material/{0}", assetName );
		return MaterialLoadAsset( assetbundleName, assetName, null );
	}

	/// <summary>
	/// パーティクルプレファブ
	/// </summary>
	/// <returns>The particle prefab.</returns>
	public IEnumerator GetParticlePrefab( string assetName )
	{
		string assetbundleName = string.Format( "battle/particles/prefab/{0}", assetName );
		// Particle prefabs likewise have no fallback GameObject.
		return ParticleLoadAsset( assetbundleName, assetName, null );
	}

	/// <summary>
	/// バトル背景テクスチャ
	/// </summary>
	/// <returns>The battle background texture.</returns>
	public IEnumerator GetBattleBackgroundTexture( string assetName )
	{
		string assetbundleName = string.Format( "battle/bg/{0}", assetName );
		// Battle backgrounds fall back to the empty battle texture.
		return TextureLoadAsset( assetbundleName, assetName, emptyBattleTexture );
	}

	/// <summary>
	/// BGM
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	public IEnumerator GetBGMAudioClip( string assetName )
	{
		string assetbundleName = string.Format( "audio/bgm/{0}", assetName );
		// BGM and SE differ only in the bundle folder, audio/bgm versus audio/se.
		return AudioClipLoadAsset( assetbundleName, assetName );
	}

	/// <summary>
	/// SE
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	public IEnumerator GetSEAudioClip( string assetName )
	{
		string assetbundleName = string.Format( "audio/se/{0}", assetName );
		return AudioClipLoadAsset( assetbundleName, assetName );
	}

	#endregion

	#region Image GetMethod

	/// <summary>
	/// ユニット種類のアイコン画像を取得
	/// </summary>
	/// <returns>The unit type icon image.</returns>
	public Sprite GetUnitTypeIconImage( int unitType )
	{
		Sprite icon = null;
		// A type at or beyond the array length gives null, e.g. type 5 when four icons are set.
		if( typeIconImages.Length > unitType )
		{
			icon = typeIconImages[unitType];
		}
		return icon;
	}
	
	/// <summary>
	/// 報酬アイテムアイコンを取得
	/// </summary>
	/// <returns>The reward icon image.</returns>
	public Sprite GetRewardIconImage( PresentTypes presentType )
	{
		Sprite icon = null;
		// Present types other than money, diamond and friend point give null.
		switch( presentType )
		{
			case PresentTypes.Money:
			{
				icon = goldImageIcon;
				break;
			}
			case PresentTypes.Diamond:
			{
				icon = diamondImageIcon;
				break;
			}
			case PresentTypes.FriendPoint:
			{
				icon = friendPointImageIcon;
				break;
			}
		}
		return icon;
	}
	
	/// <returns>The mission icon image.</returns>
	public Sprite GetMissionIconImage( bool completed )
	{
		Sprite icon = null;
		if( completed )
		{
			icon = missionCompleteImageIcon;
		}
		else
		{
			icon = missionNotCompleteImageIcon;
		}
		return icon;
	}
	
	/// <summary>
	/// 獲得カプセルイメージを取得
	/// </summary>
	/// <returns>The capsule image.</returns>
	/// <param name="rarity">Rarity.</param>
	public Sprite GetCapsuleImage( int rarity )
	{
		Sprite icon = null;
		
		// Rarity 3 gives the rare capsule, anything above 3 the super rare one, and anything below
		// 3 the plain one, e.g. 5 gives super rare and 1 gives plain.
		if( rarity == 3 )
		{
			icon = capsuleRareImage;
		}
		// Enumで管理の方がきれいだけど、量が多いので強制的に整数化して大小で行う
		else if( rarity > 3 )
		{
			icon = capsuleSuperRareImage;
		}
		else
		{
			icon = capsuleImage;
		}
		
		return icon;
	}

	/// <summary>
	/// バトルワードイメージを取得
	/// </summary>
	/// <returns>The word sprite.</returns>
	/// <param name="wordNo">Word no.</param>
	public Sprite GetWordSprite( int wordNo )
	{
		Sprite image = null;
		switch( wordNo )
		{
		case 1:
			image = BattleWord_Baki;
			break;
		case 2:
			image = BattleWord_Doka;
			break;
		case 3:
			image = BattleWord_Zudon;
			break;
		case 4:
			image = BattleWord_Dogaga;
			break;
		case 5:
			image = BattleWord_Gusha;
			break;
		case 6:
			image = BattleWord_Dogon;
			break;
		// Numbers outside 1 to 6, such as 0 or 7, fall back to the first battle word.
		default:
			image = BattleWord_Baki;
			break;
		}

		return image;
	}

	/// <summary>
	/// 数字表示イメージを取得
	/// </summary>
	/// <returns>The comboword.</returns>
	/// <param name="comboNo">Combo no.</param>
	public Sprite GetComboNumber( int comboNo )
	{
		Sprite image = null;

		// A combo number past the end of the array gives null, e.g. 10 when ten sprites are set.
		if( comboNumber.Length > comboNo )
		{
			image = comboNumber[comboNo];
		}

		return image;
	}


	#endregion
}
