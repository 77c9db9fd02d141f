using UnityEngine;

/// <summary>
/// The constellation: the stars opened so far (up to the account's constellationID) grant option
/// buffs to every hero; the screen shows the last star opened and what the next one gives.
/// </summary>
public class ConstellationUI : MonoBehaviour
{
    public static ConstellationUI Instance = null;

    public UILabel _label_Name;
    public UILabel _label_NextCost;
    public UILabel _label_NextOption;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// The buff of one option type: every opened star's option, plus the extra option of the
    /// stars whose ID ends in 10.
    /// </summary>
    public float GetConstellationBuff(OptionTypeEnum optionType)
    {
        float buff = 0f;
        if (UserInfo.Instance == null || UserInfo.Instance.UserInfoData == null)
            return buff;

        int openID = UserInfo.Instance.UserInfoData.constellationID;
        foreach (ConstellationTableData row in Table<ConstellationTableData>.TableList)
        {
            if (row.ID > openID)
                continue;
            if (row.OptionType == optionType)
                buff += row.Option_Count;
            if (row.ID % 100 == 10 && row.Add_Option_Type == optionType)
                buff += row.Add_Option_Count;
        }
        return buff;
    }

    ConstellationTableData NextStar()
    {
        int openID = UserInfo.Instance.UserInfoData.constellationID;
        if (openID <= 0)
            return Table<ConstellationTableData>.GetProperty(ConstellationTable.GetMinTableID());
        ConstellationTableData current = Table<ConstellationTableData>.GetProperty(openID);
        return current != null ? Table<ConstellationTableData>.GetProperty(current.Next_ID) : null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateUI();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void UpdateUI()
    {
        ConstellationTableData current = Table<ConstellationTableData>.GetProperty(UserInfo.Instance.UserInfoData.constellationID);
        ConstellationTableData next = NextStar();

        _label_Name.text = current != null ? current.Name : string.Empty;
        _label_NextCost.text = next != null ? next.Gold.ToString("N0") : string.Empty;
        _label_NextOption.text = next != null && next.OptionData != null ? string.Format("{0} +{1}", next.OptionData.Name, next.Option_Count) : string.Empty;
    }
}
