/*
 * Modal content that shows one unit's details through a SlammerDetailController and lets the
 * player toggle that unit's lock. ContentActive clears state, then picks a path by the argument's
 * runtime type: an owned unit by unique id, a character by unit id, a friend entry, friend info or
 * a helper. Only the owned-unit path sets unit, so the lock button and the save on close work only
 * for that case. On close, a lock state that differs from the one at opening is sent to
 * DataManager and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlammerDetailContent : NLContents {

    [SerializeField]
    private SlammerDetailController detailController;

    /// <summary>
    /// Set only when opened with a unit unique id; null for character, friend and helper views.
    /// </summary>
    private UnitData unit;

    /// <summary>
    /// Lock state when the view opened, compared on close to detect a change.
    /// </summary>
    private bool isLocked;

    public override void ContentActive(ContentsArgument arg = null) {
        base.ContentActive(arg);
        SetEmpty();

        // スラマー指定
        if (arg is SlammerDetailArgument) {
            SlammerDetailArgument arguemnt = (SlammerDetailArgument) arg;
            // A unique id wins over a unit id when both are present.
            if (arguemnt.UnitUniqueId.HasValue) {
                unit = Singleton<DataManager>.Instance.GetUnitDataOfId(arguemnt.UnitUniqueId.Value);
                UpdateData();
            } else if (arguemnt.UnitId.HasValue) {
                UpdateCharacterData(Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(arguemnt.UnitId.Value));
            }
        }

        // フレンド
        if (arg is FriendSlammerDetailArgument) {
            FriendSlammerDetailArgument arguemnt = (FriendSlammerDetailArgument) arg;
            UpdateFriendData(arguemnt.FriendData);
        }

        // フレンド詳細
        if (arg is FriendInfoArgument) {
            UpdateFriendInfo((FriendInfoArgument) arg);
        }

        // ヘルパー
        if (arg is HelperArgument) {
            UpdateHelperData((HelperArgument) arg);
        }
    }

    public override void ContentDeactive(ContentTypes nextContent) {
        // 操作ロックの適用
        if (unit != null && isLocked != unit.Locked) {
            var succeed = unit.Locked
                ? Singleton<DataManager>.Instance.LockUnit(unit.UnitUniqueID)
                : Singleton<DataManager>.Instance.UnlockUnit(unit.UnitUniqueID);

            // The lock is saved only when the lock or unlock call reports success.
            if (succeed) {
                Singleton<DataManager>.Instance.SaveLock();
            }
        }

        detailController.Deactive();

        base.ContentDeactive(nextContent);
    }

    public void LockButtonTapped() {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        if (unit != null) {
            // Only the in-memory flag and the view change here; DataManager is updated when the
            // content deactivates.
            unit.Locked = !unit.Locked;
            detailController.SetUnitLock(unit.Locked);
        }
    }

    public void ReturnButtonTapped() {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        var moveToList = new SlammerDetailArgument() {
            UnitUniqueId = null,
            UnitId = null
        };
        // The unit id is passed back only when the lock changed; the list uses it to refresh just
        // that icon, and with both ids null it leaves its icons as they are.
        if (unit != null && isLocked != unit.Locked) {
            moveToList = new SlammerDetailArgument() {
                UnitUniqueId = unit.UnitUniqueID,
            };
        }

        Singleton<ContentsManager>.Instance.HideModalContents(moveToList);

        // Deactivation runs after the modal is hidden, and it is what applies and saves the lock
        // change.
        ContentDeactive(ContentTypes.None);
    }

    private void SetEmpty() {
        unit = null;
        isLocked = false;

        detailController.SetEmpty();
    }

    // UnitDataをセット
    private void UpdateData() {
        if (unit != null) {
            isLocked = unit.Locked;
            detailController.UpdateData(unit);
        }
    }

    // UnitCharacterDataをセット
    private void UpdateCharacterData(UnitCharacterData unitCharacter) {
        detailController.UpdateCharacterData(unitCharacter);
    }

    // PlayerListNodeDataをセット
    private void UpdateFriendData(PlayerListNodeData friend) {
        detailController.UpdateFriendData(friend);
    }

    // FriendInfoArgumentをセット
    private void UpdateFriendInfo(FriendInfoArgument friend) {
        detailController.UpdateFriendInfo(friend);
    }

    // HelperArgumentをセット
    private void UpdateHelperData(HelperArgument helper) {
        detailController.UpdateHelperData(helper);
    }

    // UnitCoreDataをセット
    private void UpdateUnitCoreData(UnitCoreData coreData) {
        detailController.UpdateUnitCoreData(coreData);
    }
}
