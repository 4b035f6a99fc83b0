// Stand-in for the Main scene file, its home, shop, gacha, present, friend and other screens: the gacha's detail,
// effects and result, the present's detail, the friend's info, the settings, and the buttons by which the home, friend,
// other and support screens (plain NLContents) lead on. MainScene.cs sets each one's content type and tab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void OtherScreens(Dictionary<ContentTypes, ScreenBuilder> screens)
	{
		screens[ContentTypes.HomeMain] = p =>
		{
			var s = Screen<NLContents>(p, ContentTypes.HomeMain);
			OtherButton(s, "presentButton", "プレゼント", GoTo(ContentTypes.PresentList));
			OtherButton(s, "missionButton", "ミッション", GoTo(ContentTypes.MissionList));
			return s;
		};
		screens[ContentTypes.PresentDetail] = p =>
		{
			var s = Screen<PresentDetailContent>(p, ContentTypes.PresentDetail);
			OtherButton(s, "receiveButton", "受け取る", s.ReceiveButtonTapped);
			return s;
		};
		screens[ContentTypes.ShopMain] = p =>
		{
			var s = Screen<ShopContent>(p, ContentTypes.ShopMain);
			OtherButton(s, "purchaseButton", "ダイヤ購入", s.PurchaseButtonTapped);
			OtherButton(s, "staminaButton", "スタミナ回復", s.StaminaRepairButtonTapped);
			OtherButton(s, "boxExtensionButton", "BOX拡張", s.BoxExtensionButtonTapped);
			return s;
		};
		screens[ContentTypes.GachaDetail] = p =>
		{
			var s = Screen<GachaDetailContent>(p, ContentTypes.GachaDetail);
			OtherButton(s, "playButton", "ガチャを回す", s.PlayButtonTapped);
			return s;
		};
		screens[ContentTypes.GachaEffect] = p =>
		{
			var s = Screen<GachaEffectContent>(p, ContentTypes.GachaEffect);
			Set(s, "modalContents", true);
			Get<GachaEffectController>(s, "effectController").gameObject.SetActive(false);
			return s;
		};
		screens[ContentTypes.GachaResult] = p => Screen<GachaResultContent>(p, ContentTypes.GachaResult);
		screens[ContentTypes.GachaOpenEffect] = p =>
		{
			var s = Screen<GachaOpenEffectContent>(p, ContentTypes.GachaOpenEffect);
			Set(s, "modalContents", true);
			Get<GachaOpenEffectController>(s, "effectController").gameObject.SetActive(false);
			return s;
		};
		screens[ContentTypes.FriendMain] = p =>
		{
			var s = Screen<NLContents>(p, ContentTypes.FriendMain);
			OtherButton(s, "friendListButton", "フレンド一覧", GoTo(ContentTypes.FriendList));
			OtherButton(s, "friendSearchButton", "フレンド検索", GoTo(ContentTypes.FriendSearch));
			OtherButton(s, "friendPermitButton", "承認待ち", GoTo(ContentTypes.FriendPermit));
			OtherButton(s, "friendRequestButton", "申請中", GoTo(ContentTypes.FriendRequest));
			return s;
		};
		screens[ContentTypes.FriendInfo] = p =>
		{
			var s = Screen<FriendInfoContent>(p, ContentTypes.FriendInfo);
			Get<Text>(s, "actionButtonText").gameObject.AddComponent<Button>().onClick.AddListener(s.ActionButtonTapped);
			OtherButton(Get<GameObject>(s, "rejectButton").transform, null, "拒否", s.RejectButtonTapped);
			return s;
		};
		screens[ContentTypes.OtherMain] = p =>
		{
			var s = Screen<NLContents>(p, ContentTypes.OtherMain);
			OtherButton(s, "helpButton", "ヘルプ", GoTo(ContentTypes.Help));
			OtherButton(s, "settingsButton", "設定", GoTo(ContentTypes.Settings));
			OtherButton(s, "userInfoEditButton", "名前変更", GoTo(ContentTypes.UserInfoEdit));
			OtherButton(s, "transferButton", "引き継ぎ", GoTo(ContentTypes.TransferPassword));
			OtherButton(s, "supportButton", "お問い合わせ", GoTo(ContentTypes.Support));
			return s;
		};
		screens[ContentTypes.Settings] = p =>
		{
			var s = Screen<SettingsContent>(p, ContentTypes.Settings);
			foreach (string name in new[] { "bgmToggle", "seToggle" })
			{
				Toggle toggle = Get<Toggle>(s, name);
				toggle.gameObject.AddComponent<Text>().text = name == "bgmToggle" ? "BGM" : "SE";
				toggle.onValueChanged.AddListener(s.ToggleValueChanged);
			}
			return s;
		};
		screens[ContentTypes.Support] = p =>
		{
			var s = Screen<NLContents>(p, ContentTypes.Support);
			OtherButton(s, "contactButton", "お問い合わせ", () => Singleton<UIModalManager>.Instance.ShowWebView(ServerUrl + "web/support"));
			OtherButton(s, "privacyButton", "プライバシーポリシー", () => Singleton<UIModalManager>.Instance.ShowPrivacyPolicyView());
			return s;
		};
	}

	static UnityAction GoTo(ContentTypes type)
	{
		return () => Singleton<ContentsManager>.Instance.ShowContents(type);
	}

	/// <summary>A labelled button on a screen (or, with no name, the object itself made one), wired to its handler.</summary>
	static void OtherButton(Component parent, string name, string label, UnityAction tapped)
	{
		GameObject button = name == null ? parent.gameObject : Obj(name, parent.transform);
		LabelledButton(button, label, tapped);
	}
}
