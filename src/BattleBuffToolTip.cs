/*
 * Fills a list of potion lines for the running battle. SetPotionBuff takes the selected potion ids
 * from the team or town battle hero screen. It writes each known potion's icon, name and tooltip
 * into the next free slot and hides the unused slots.
 */
using UnityEngine;

/// <summary>
/// Lists the potions used in the running battle: their icon, name and tooltip, one line each.
/// </summary>
public class BattleBuffToolTip : MonoBehaviour
{
    public enum BattleType
    {
        kTeam,
        kTown,
    }

    public UISprite[] _sprite_Icon;
    public UILabel[] _label_Name;

    public void SetPotionBuff(BattleType type)
    {
        gameObject.SetActive(true);
        int[] select = null;
        switch (type)
        {
            case BattleType.kTeam:
                if (HeroUIStatePvpTeam.Instance) select = HeroUIStatePvpTeam.Instance.GetSelectPortion();
                break;
            case BattleType.kTown:
                if (HeroUIStateTownBattle.Instance) select = HeroUIStateTownBattle.Instance.GetSelectPortion();
                break;
        }
        int count = 0;
        if (select != null)
        {
            // Zero ids and ids that ItemInven cannot find are skipped without using a slot. The
            // loop stops once every label is filled; for example, the ids {0, a, b} fill slots 0
            // and 1.
            for (int i = 0; i < select.Length && count < _label_Name.Length; i++)
            {
                ItemInfo info;
                if (select[i] != 0 && ItemInven.Instance.GetItemInfo(select[i], out info))
                {
                    _sprite_Icon[count].spriteName = info.tableData.IconID;
                    _label_Name[count].text = string.Format("{0} {1}", info.tableData.Name, info.tableData.ToolTip);
                    _label_Name[count].gameObject.SetActive(true);
                    _sprite_Icon[count].gameObject.SetActive(true);
                    count++;
                }
            }
        }
        // Slots from count onward are hidden, so a null selection hides them all. _sprite_Icon
        // must be at least as long as _label_Name.
        for (int i = count; i < _label_Name.Length; i++)
        {
            _label_Name[i].gameObject.SetActive(false);
            _sprite_Icon[i].gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
