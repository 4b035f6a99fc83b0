using System;
using System.IO;
using AssetBundles;
using UnityEngine;
using Xunit;

// GameManager.GameStart: the asset download against the stand-in, then the master and resource loads.
public class AssetTests
{
	static void GameStart()
	{
		Singleton<GameManager>.Instance.StartCoroutine(Singleton<GameManager>.Instance.GameStart());
		Player.Settle();
	}

	static DateTime Fetched(string bundle) => File.GetLastWriteTimeUtc(LocalAssetLoader.GetLocalPath(bundle));

	[Fact]
	public void BundlesAreFetchedOnce()
	{
		Game.NewDevice();
		GameStart();
		Assert.True(Singleton<GameManager>.Instance.GameStartReady);
		Assert.True(Singleton<DataManager>.Instance.MasterLoadCompleted);
		Assert.True(Singleton<NLResourceManager>.Instance.ResourceLoadCompleted);
		Assert.NotNull(Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(174));
		DateTime first = Fetched("master/unit");

		Game.Restart();
		GameStart();
		Assert.True(Singleton<DataManager>.Instance.MasterLoadCompleted);
		Assert.Equal(first, Fetched("master/unit"));
	}

	[Fact]
	public void ACorruptMasterFailsTheLoadAndIsFetchedAgain()
	{
		Game.NewDevice();
		GameStart();
		File.WriteAllText(LocalAssetLoader.GetLocalPath("master/unit"), "{\"assets\": {\"UnitMaster\": {\"param\": \"broken\"}}}");

		Game.Restart();
		GameStart();
		Assert.False(Singleton<DataManager>.Instance.MasterLoadCompleted);
		Assert.False(Singleton<GameManager>.Instance.GameStartReady);
		Assert.Contains("データの読み込みに失敗しました", Game.Message());

		Player.Run("call NLModalWindow.okButtonTapped");
		Game.Restart();
		GameStart();
		Assert.True(Singleton<DataManager>.Instance.MasterLoadCompleted);
	}
}
