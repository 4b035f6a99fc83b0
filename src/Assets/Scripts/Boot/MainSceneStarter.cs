/*
 * On entering the main scene, stops the loading shown during the scene change and then shows
 * pending notices in turn. These are a helper-reward dialog, a login-bonus summary and the
 * information view, each only when DataManager has something to show. Each dialog is awaited
 * before the next one, and its DataManager value is reset afterwards so it isn't shown again.
 */
using System.Collections;
using System.Text;

using UnityEngine;
using System.Collections.Generic;

public class MainSceneStarter : MonoBehaviour {
    void Start()
    {
        StartCoroutine(Show());
    }

    void Update()
    {
    }

    private IEnumerator Show()
    {
        // シーン切り替えのNow Loading...終了
        Singleton<UIModalManager>.Instance.StopLoading();

        // 助っ人報酬チェック
        if (Singleton<DataManager>.Instance.HelpFriendPoint > 0)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(
                    string.Format(
                    "\n助っ人報酬として\n" +
                    "フレンドポイント{0}獲得", Singleton<DataManager>.Instance.HelpFriendPoint),
                    "OK"));
            }
            Singleton<DataManager>.Instance.ResetHelpFriendPoint();
            yield return new WaitForEndOfFrame();
        }

        // ログインボーナスチェック
        if (Singleton<DataManager>.Instance.LoginBonusList.Count > 0)
        {
            // Builds one block per bonus: its name, its day number, and a reward line chosen by
            // reward type, followed by a blank line. A reward type outside the four cases gets no
            // reward line.
            StringBuilder builder = new StringBuilder();
            foreach (var bonus in Singleton<DataManager>.Instance.LoginBonusList)
            {
                builder.AppendLine(bonus.MasterData.name);
                builder.AppendLine(string.Format("{0}日目", bonus.AddNo));

                switch (bonus.InfoMasterData.reward_type)
                {
                    case RewardType.Unit:
                        builder.AppendLine(string.Format("スラマー:{0}獲得", bonus.UnitCharacter.CharacterParam.name));
                        break;
                    case RewardType.Gold:
                        builder.AppendLine(string.Format("{0}G獲得", bonus.InfoMasterData.num));
                        break;
                    case RewardType.Diamond:
                        builder.AppendLine(string.Format("ダイヤ{0}個獲得", bonus.InfoMasterData.num));
                        break;
                    case RewardType.FriendPoint:
                        builder.AppendLine(string.Format("フレンドポイント{0}獲得", bonus.InfoMasterData.num));
                        break;
                }
                builder.AppendLine();
            }
            builder.AppendLine("プレゼントBOXから受け取れます");

            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(builder.ToString(), "OK"));
            }
            Singleton<DataManager>.Instance.ResetLoginBonus();
            yield return new WaitForEndOfFrame();
        }

        // 簡易お知らせ
        if (Singleton<DataManager>.Instance.ShowInformationFlg == true)
        {
            // The flag is cleared before the view is shown so the information appears once.
            // GameStarter sets it true after a successful start.
            Singleton<DataManager>.Instance.ShowInformationFlg = false;
            Singleton<UIModalManager>.Instance.ShowInformationView();
        }
    }
}
