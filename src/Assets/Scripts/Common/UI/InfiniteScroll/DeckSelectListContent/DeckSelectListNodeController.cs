/*
 * Fills one deck-selection node with the deck number label, icons for three deck units and a
 * helper, and HP and ambition totals. DeckSelectListContent calls UpdateItem with the deck whose
 * Id matches the node's page, or with null to blank the node.
 */
using UnityEngine;
using UnityEngine.UI;


public class DeckSelectListNodeController : NodeController
{
    [SerializeField]
    private SlammerIconController mainSlammerIcon;

    [SerializeField]
    private SlammerIconController sub1SlammerIcon;

    [SerializeField]
    private SlammerIconController sub2SlammerIcon;

    [SerializeField]
    private SlammerIconController helperSlammerIcon;

    [SerializeField]
    Text deckNoText;

    [SerializeField]
    Text totalHpText;

    [SerializeField]
    Text totalAmbitionText;

    /// <summary>
    /// デッキNo
    /// </summary>
    public int? Id;

    public override void UpdateItem(int rowCount)
    {
        base.UpdateItem(rowCount);
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    public void UpdateItem(int rowCount, DeckSelectListNodeData data)
    {
        base.UpdateItem(rowCount);
        if (data == null)
        {
            // With no data, Id is cleared, every icon is emptied and the label shows only its
            // prefix with no number.
            Id = null;
            mainSlammerIcon.SetEmpty();
            sub1SlammerIcon.SetEmpty();
            sub2SlammerIcon.SetEmpty();
            helperSlammerIcon.SetEmpty();

            deckNoText.text = "デッキNo";
            totalHpText.text = string.Empty;
            totalAmbitionText.text = string.Empty;
        }
        else
        {
            Id = data.Id;
            deckNoText.text = string.Format("デッキNo {0}", Id);

            mainSlammerIcon.SetupIcon(data.deckData.Unit1, IconTextTypes.Level);
            sub1SlammerIcon.SetupIcon(data.deckData.Unit2, IconTextTypes.Level);
            sub2SlammerIcon.SetupIcon(data.deckData.Unit3, IconTextTypes.Level);
            // The helper icon gets null when there is no helper, leaving the empty case to
            // SetupIconCoreData.
            helperSlammerIcon.SetupIconCoreData(data.helperData == null ? null : data.helperData.LeaderUnit, IconTextTypes.Level);

            var totalHp = data.deckData.TotalHp();
            var totalAmbition = data.deckData.TotalAmbition();
            // ヘルパーのデータも加算する
            if (data.helperData != null && data.helperData.LeaderUnit != null)
            {
                totalHp += data.helperData.LeaderUnit.TotalHp;
                totalAmbition += data.helperData.LeaderUnit.Ambition;
            }
            totalHpText.text = totalHp.ToString();
            totalAmbitionText.text = totalAmbition.ToString();
        }
    }
}
