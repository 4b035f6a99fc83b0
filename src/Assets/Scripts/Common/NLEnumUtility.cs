/*
 * Turns raw numbers and code strings into the game's enum values. Result codes map 0 to OK and
 * anything else to NG, and error strings are matched one by one against a fixed list of codes.
 * Most int converters check Enum.IsDefined and fall back to an Unknown, None or Attribute member
 * instead of yielding an unnamed value. The two flag converters cast without any check, and the
 * last method chooses which icon text goes with a sort type.
 */
using System;

/// <summary>
/// 数値からEnum・InspectorのEnumの取得
/// </summary>
public static class NLEnumUtility
{
    /// <summary>
    /// 結果コードからAPI結果種別を返す
    /// </summary>
    /// <param name="resultCode"></param>
    /// <returns></returns>
    public static APIResultCode GetResultCode(int resultCode)
    {
        // Only 0 counts as success; every other value, negative ones included, maps to NG.
        if (resultCode == 0)
        {
            return APIResultCode.OK;
        }
        return APIResultCode.NG;
    }

    /// <summary>
    /// エラーコードからエラー種別を返す
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    public static APIErrorCode GetErrorCode(string error)
    {
        // Null or empty means no error was reported, which is kept apart from an unrecognised code
        // that returns Another.
        if (string.IsNullOrEmpty(error))
        {
            return APIErrorCode.None;
        }
        else if (error.Equals("E0001"))
        {
            // Each code is compared with exact ordinal equality, so a lower-case "e0001" or one
            // with surrounding spaces matches nothing and falls through to Another.
            return APIErrorCode.DB;
        }
        else if (error.Equals("E0002"))
        {
            return APIErrorCode.Parameter;
        }
        else if (error.Equals("E0003"))
        {
            return APIErrorCode.Hash;
        }
        else if (error.Equals("E0004"))
        {
            return APIErrorCode.Login;
        }
        else if (error.Equals("E0005"))
        {
            return APIErrorCode.GachaPoint;
        }
        else if (error.Equals("E0006"))
        {
            return APIErrorCode.Inconsistent;
        }
        else if (error.Equals("E0007"))
        {
            return APIErrorCode.Maintenance;
        }
        else if (error.Equals("E0008"))
        {
            return APIErrorCode.ServiceEnd;
        }
        else if (error.Equals("E0009"))
        {
            return APIErrorCode.Account;
        }
        else if (error.Equals("E0010"))
        {
            return APIErrorCode.PHPError;
        }
        else if (error.Equals("E0011"))
        {
            return APIErrorCode.InvalidPresentId;
        }
        else if (error.Equals("E0012"))
        {
            return APIErrorCode.ReceivePresent;
        }
        else if (error.Equals("E0013"))
        {
            return APIErrorCode.StaminaShortage;
        }
        else if (error.Equals("E0014"))
        {
            return APIErrorCode.EventQuestTimeout;
        }
        else if (error.Equals("E0015"))
        {
            return APIErrorCode.InvalidQuestId;
        }
        else if (error.Equals("E0016"))
        {
            return APIErrorCode.InvalidUnitUniqueId;
        }
        else if (error.Equals("E0017"))
        {
            return APIErrorCode.MoneyShortage;
        }
        else if (error.Equals("E0018"))
        {
            return APIErrorCode.StaminaMax;
        }
        else if (error.Equals("E0019"))
        {
            return APIErrorCode.DiaShortage;
        }
        else if (error.Equals("E0020"))
        {
            return APIErrorCode.GachaTimeout;
        }
        else if (error.Equals("E0021"))
        {
            return APIErrorCode.FrameMax;
        }
        else if (error.Equals("E0022"))
        {
            return APIErrorCode.InvalidUser;
        }
        else if (error.Equals("E0023"))
        {
            return APIErrorCode.AlreadyFriend;
        }
        else if (error.Equals("E0024"))
        {
            return APIErrorCode.FriendFrameMax;
        }
        else if (error.Equals("E0025"))
        {
            return APIErrorCode.OppFriendFrameMax;
        }
        else if (error.Equals("E0026"))
        {
            return APIErrorCode.PermitFriend;
        }
        else if (error.Equals("E0027"))
        {
            return APIErrorCode.RejectFriend;
        }
        else if (error.Equals("E0028"))
        {
            return APIErrorCode.OppCancelFriend;
        }
        else if (error.Equals("E0029"))
        {
            return APIErrorCode.ReceiptError;
        }
        else if (error.Equals("E0030"))
        {
            return APIErrorCode.ReceiptDuplicate;
        }

        // Any non-empty string outside E0001 to E0030 ends up here.
        return APIErrorCode.Another;
    }

    /// <summary>
    /// プレゼント種別コードからプレゼント種別を返す
    /// </summary>
    /// <param name="typeCode"></param>
    /// <returns></returns>
    public static PresentTypes GetPresentTypes(int typeCode)
    {
        // Casting first lets Enum.IsDefined accept only numbers that name a declared member; any
        // other int returns Unknown rather than an unnamed PresentTypes value that a switch on the
        // type would not match.
        if (Enum.IsDefined(typeof(PresentTypes), (PresentTypes)typeCode))
        {
            return (PresentTypes)typeCode;
        }
        return PresentTypes.Unknown;
    }

    /// <summary>
    /// ミッション種別コードからミッション種別を返す
    /// </summary>
    /// <param name="typeCode"></param>
    /// <returns></returns>
    public static MissionTypes GetMissionType(int typeCode)
    {
        // Same check as GetPresentTypes; undefined codes become MissionTypes.Unknown.
        if (Enum.IsDefined(typeof(MissionTypes), (MissionTypes)typeCode))
        {
            return (MissionTypes)typeCode;
        }
        return MissionTypes.Unknown;
    }

    /// <summary>
    /// ミッション条件コードからミッション条件種別を返す
    /// </summary>
    /// <param name="conditionCode"></param>
    /// <returns></returns>
    public static MissionStatusTypes GetMissionConditionType(int conditionCode)
    {
        // Undefined condition codes become MissionStatusTypes.Unknown.
        if (Enum.IsDefined(typeof(MissionStatusTypes), (MissionStatusTypes)conditionCode))
        {
            return (MissionStatusTypes)conditionCode;
        }
        return MissionStatusTypes.Unknown;
    }

    /// <summary>
    /// クエスト達成条件度別を返す
    /// </summary>
    /// <param name="achievementCode"></param>
    /// <returns></returns>
    public static QuestAchievementTypes GetQuestAchievementType(int achievementCode)
    {
        // Undefined codes fall back to None, so a caller can't tell an unknown code from the code
        // that is defined as None.
        if (Enum.IsDefined(typeof(QuestAchievementTypes), (QuestAchievementTypes)achievementCode))
        {
            return (QuestAchievementTypes)achievementCode;
        }
        return QuestAchievementTypes.None;
    }

    /// <summary>
    /// 敵の行動種別を返す
    /// </summary>
    /// <param name="actionCode"></param>
    /// <returns></returns>
    public static EnemyActionTypes GetEnemyActionType(int actionCode)
    {
        // Same fallback to None for action codes that name no EnemyActionTypes member.
        if (Enum.IsDefined(typeof(EnemyActionTypes), (EnemyActionTypes)actionCode))
        {
            return (EnemyActionTypes)actionCode;
        }
        return EnemyActionTypes.None;
    }

    /// <summary>
    /// ソート種別を返す
    /// </summary>
    /// <param name="sortCode"></param>
    /// <returns></returns>
    public static SortTypes GetSortTypes(int sortCode)
    {
        if (Enum.IsDefined(typeof(SortTypes), (SortTypes)sortCode))
        {
            return (SortTypes)sortCode;
        }
        // The fallback here is Attribute rather than an Unknown member, so an undefined sort code
        // acts the same as sorting by attribute.
        return SortTypes.Attribute;
    }

    /// <summary>
    /// 属性種別フラグを返す
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static AttributeFlags GetAttributeFlags(int code)
    {
        // Enum.ToObject does no range check, so every bit of code is kept, including bits that no
        // declared flag uses; for example, 5 yields the value with bits 1 and 4 set.
        return (AttributeFlags)Enum.ToObject(typeof(AttributeFlags), code);
    }

    /// <summary>
    /// タイプ種別フラグを返す
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static TypeFlags GetTypeFlags(int code)
    {
        // Same unchecked conversion as GetAttributeFlags, so undeclared bits survive.
        return (TypeFlags)Enum.ToObject(typeof(TypeFlags), code);
    }

    /// <summary>
    /// アイコンテキスト種別を取得する
    /// </summary>
    /// <param name="sortType"></param>
    /// <returns></returns>
    public static IconTextTypes GetIconTextType(SortTypes sortType)
    {
        // Level is both the starting value and the default branch, so sort types without their own
        // icon text, such as Attribute, show the level.
        var type = IconTextTypes.Level;
        switch (sortType)
        {
            // Each of these five sort types maps one to one onto the icon text of the same name.
            case SortTypes.Rare:
                type = IconTextTypes.Rare;
                break;
            case SortTypes.Hp:
                type = IconTextTypes.Hp;
                break;
            case SortTypes.Attack:
                type = IconTextTypes.Attack;
                break;
            case SortTypes.Heal:
                type = IconTextTypes.Heal;
                break;
            case SortTypes.Ambition:
                type = IconTextTypes.Ambition;
                break;
            default:
                type = IconTextTypes.Level;
                break;
        }
        return type;
    }
}
