/*
 * Parses the server's reply that lists the player's decks. It reads the selected deck number and
 * five decks keyed "1" to "5" under deck_list into fixed DeckData slots, the same way
 * UnitDeckEditResponse does. Failures are collected rather than returned early, so every readable
 * deck is filled. SetTestData builds a full OK reply with GetDeckJson and runs it through the same
 * parse, which exercises the deck path end to end.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads the same reply shape as UnitDeckEditResponse and fills fields of the same names, but it is
/// a separate APIResponse subclass rather than one derived from that class.
/// </summary>
public class UnitDeckListResponse : APIResponse
{
    /// <summary>
    /// Deck number from the reply; it stays 0 when the result is NG, because parsing stops before
    /// this field.
    /// </summary>
    protected int selectedDeck;
    /// <summary>
    /// Each deck is created up front, so the Deck properties never return null, even when deck
    /// parsing is skipped.
    /// </summary>
    protected DeckData deck1 = new DeckData();
    protected DeckData deck2 = new DeckData();
    protected DeckData deck3 = new DeckData();
    protected DeckData deck4 = new DeckData();
    protected DeckData deck5 = new DeckData();

    public DeckData Deck1 { get { return deck1; } }
    public DeckData Deck2 { get { return deck2; } }
    public DeckData Deck3 { get { return deck3; } }
    public DeckData Deck4 { get { return deck4; } }
    public DeckData Deck5 { get { return deck5; } }
    public int SelectedDeck { get { return this.selectedDeck; } }

    public UnitDeckListResponse()
    {

    }

    public override bool DeserializeResponse(Dictionary<string, object> dic)
    {
        // A false from the base parse is passed straight back without touching deck data.
        bool ret = base.DeserializeResponse(dic);
        if (ret == false)
        {
            return ret;
        }

        // An NG result counts as success with all five decks left as constructed, so callers must
        // check ResultCode before trusting the decks.
        if (ResultCode == APIResultCode.NG)
        {
            // ResultCodeがNGの場合は後続の処理を全て飛ばす
            return true;
        }

        // A failed field only sets ret to false, so the decks below are still parsed.
        if (JsonConverter.TryParseInt(dic, "selected_deck", out this.selectedDeck) == false)
        {
            ret = false;
        }
        if (dic.ContainsKey("deck_list"))
        {
            // A deck_list value that is not a dictionary becomes null and counts as a failure.
            Dictionary<string, object> deckList = dic["deck_list"] as Dictionary<string, object>;
            if (deckList != null)
            {
                // Every slot from "1" to "5" must be present; a missing key marks failure but
                // leaves that DeckData as constructed. An entry that is not a dictionary is passed
                // on as null.
                if (deckList.ContainsKey("1"))
                {
                    if (this.deck1.DeserializeResponse(deckList["1"] as Dictionary<string, object>) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
                if (deckList.ContainsKey("2"))
                {
                    if (this.deck2.DeserializeResponse(deckList["2"] as Dictionary<string, object>) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
                if (deckList.ContainsKey("3"))
                {
                    if (this.deck3.DeserializeResponse(deckList["3"] as Dictionary<string, object>) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
                if (deckList.ContainsKey("4"))
                {
                    if (this.deck4.DeserializeResponse(deckList["4"] as Dictionary<string, object>) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
                if (deckList.ContainsKey("5"))
                {
                    if (this.deck5.DeserializeResponse(deckList["5"] as Dictionary<string, object>) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }
        }
        else
        {
            ret = false;
        }

        // True only if selected_deck and all five decks parsed.
        return ret;
    }

    /// <summary>
    /// Wraps the base text in the class name and brackets; deck lines appear only for an OK result,
    /// one line per deck listing unit1, unit2, unit3 and leader.
    /// </summary>
    public override string OutputText()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(string.Format("{0}[", this.GetType().Name));
        text.AppendLine(base.OutputText());
        if (this.ResultCode == APIResultCode.OK)
        {
            text.AppendLine(string.Format("{0}:{1}", "selected_deck", this.SelectedDeck));
            text.Append(string.Format("Deck1["));
            text.Append(string.Format("{0}:{1},", "unit1", this.Deck1.Member1.ToString()));
            text.Append(string.Format("{0}:{1},", "unit2", this.Deck1.Member2.ToString()));
            text.Append(string.Format("{0}:{1},", "unit3", this.Deck1.Member3.ToString()));
            text.Append(string.Format("{0}:{1}", "leader", this.Deck1.Leader.ToString()));
            text.AppendLine(string.Format("]"));
            text.Append(string.Format("Deck2["));
            text.Append(string.Format("{0}:{1},", "unit1", this.Deck2.Member1.ToString()));
            text.Append(string.Format("{0}:{1},", "unit2", this.Deck2.Member2.ToString()));
            text.Append(string.Format("{0}:{1},", "unit3", this.Deck2.Member3.ToString()));
            text.Append(string.Format("{0}:{1}", "leader", this.Deck2.Leader.ToString()));
            text.AppendLine(string.Format("]"));
            text.Append(string.Format("Deck3["));
            text.Append(string.Format("{0}:{1},", "unit1", this.Deck3.Member1.ToString()));
            text.Append(string.Format("{0}:{1},", "unit2", this.Deck3.Member2.ToString()));
            text.Append(string.Format("{0}:{1},", "unit3", this.Deck3.Member3.ToString()));
            text.Append(string.Format("{0}:{1}", "leader", this.Deck3.Leader.ToString()));
            text.AppendLine(string.Format("]"));
            text.Append(string.Format("Deck4["));
            text.Append(string.Format("{0}:{1},", "unit1", this.Deck4.Member1.ToString()));
            text.Append(string.Format("{0}:{1},", "unit2", this.Deck4.Member2.ToString()));
            text.Append(string.Format("{0}:{1},", "unit3", this.Deck4.Member3.ToString()));
            text.Append(string.Format("{0}:{1}", "leader", this.Deck4.Leader.ToString()));
            text.AppendLine(string.Format("]"));
            text.Append(string.Format("Deck5["));
            text.Append(string.Format("{0}:{1},", "unit1", this.Deck5.Member1.ToString()));
            text.Append(string.Format("{0}:{1},", "unit2", this.Deck5.Member2.ToString()));
            text.Append(string.Format("{0}:{1},", "unit3", this.Deck5.Member3.ToString()));
            text.Append(string.Format("{0}:{1}", "leader", this.Deck5.Leader.ToString()));
            text.AppendLine(string.Format("]"));
        }
        text.AppendLine(string.Format("]"));
        return text.ToString();
    }

    public override bool SetTestData()
    {
        // Result 0 with an empty error code, selected deck 1, and five decks mixing full, partial
        // and empty member sets, so DeckData parsing is exercised with both numeric and
        // empty-string slots.
        base.SetTestData();

        Dictionary<string, object> json = new Dictionary<string, object>();
        json.Add("result", 0);
        json.Add("error_cd", string.Empty);
        json.Add("selected_deck", 1);
        json.Add("deck_list", new Dictionary<string, object>()
        {
            { "1", this.GetDeckJson(1, 2, 3, 1) },
            { "2", this.GetDeckJson(1, null, null, 1) },
            { "3", this.GetDeckJson(null, null, null, null) },
            { "4", this.GetDeckJson(1, 2, null, 2) },
            { "5", this.GetDeckJson(null, null, null, null) },
        });
        // The return value is the parse result, so a DeckData that rejects any of these entries
        // makes SetTestData report false.
        return this.DeserializeResponse(json);
    }

    /// <summary>
    /// Builds one deck entry in the reply format and turns each null unit into an empty string; for
    /// example, (1, 2, null, 2) gives unit1 "1", unit2 "2", unit3 "" and leader "2".
    /// </summary>
    protected Dictionary<string, object> GetDeckJson(int? unit1, int? unit2, int? unit3, int? leaderUnit)
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        json.Add("unit1", unit1.HasValue ? unit1.Value.ToString() : string.Empty);
        json.Add("unit2", unit2.HasValue ? unit2.Value.ToString() : string.Empty);
        json.Add("unit3", unit3.HasValue ? unit3.Value.ToString() : string.Empty);
        json.Add("leader", leaderUnit.HasValue ? leaderUnit.Value.ToString() : string.Empty);
        return json;
    }
}
