/*
 * Holds one deck as nullable unique IDs for three unit slots and a leader, with null meaning an
 * empty slot. The UnitDeckData constructor builds it for sending and takes the leader's ID from
 * the marked slot. DeserializeResponse fills it from a parsed response dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 通信用のデッキ情報 (ユニークIDのみ)
/// deck_list の各デッキ { unit1, unit2, unit3, leader }、空き枠は空文字
/// </summary>
public class DeckData
{
    protected long? member1;
    protected long? member2;
    protected long? member3;
    protected long? leader;

    /// <summary>メイン (unit1)</summary>
    public long? Member1 { get { return this.member1; } }
    /// <summary>サブ1 (unit2)</summary>
    public long? Member2 { get { return this.member2; } }
    /// <summary>サブ2 (unit3)</summary>
    public long? Member3 { get { return this.member3; } }
    /// <summary>リーダー (leader)</summary>
    public long? Leader { get { return this.leader; } }

    public DeckData()
    {
    }

    /// <summary>
    /// 編集したデッキから送信用のデッキ情報を作る
    /// </summary>
    /// <param name="deck">デッキ (null の場合は空のデッキ)</param>
    public DeckData(UnitDeckData deck)
    {
        if (deck == null)
        {
            return;
        }
        this.member1 = (deck.Unit1 != null) ? deck.Unit1.UnitUniqueID : (long?)null;
        this.member2 = (deck.Unit2 != null) ? deck.Unit2.UnitUniqueID : (long?)null;
        this.member3 = (deck.Unit3 != null) ? deck.Unit3.UnitUniqueID : (long?)null;
        // A leader type matching none of the cases leaves the leader null, and the fallback below
        // handles it.
        switch (deck.LeaderType)
        {
            case DeckLeaderTypes.Unit1: this.leader = this.member1; break;
            case DeckLeaderTypes.Unit2: this.leader = this.member2; break;
            case DeckLeaderTypes.Unit3: this.leader = this.member3; break;
        }
        // リーダーの枠が空いている場合は先頭のユニット
        if (!this.leader.HasValue)
        {
            // The first filled slot wins. With the leader on Unit2, Unit1 and Unit2 empty, and
            // Unit3 holding 42, the leader is 42. With every slot empty the leader stays null.
            this.leader = this.member1 ?? this.member2 ?? this.member3;
        }
    }

    public bool DeserializeResponse(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            return false;
        }
        // Stops at the first key that fails and returns false. Because out arguments are always
        // assigned, the fields read so far and the failing one are already overwritten.
        if (!JsonConverter.TryParseNullableLong(dic, "unit1", out this.member1)) { return false; }
        if (!JsonConverter.TryParseNullableLong(dic, "unit2", out this.member2)) { return false; }
        if (!JsonConverter.TryParseNullableLong(dic, "unit3", out this.member3)) { return false; }
        if (!JsonConverter.TryParseNullableLong(dic, "leader", out this.leader)) { return false; }
        return true;
    }
}
