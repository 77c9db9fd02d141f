/*
 * Gives other code one shared set of prefab GameObject and UIAtlas references through the static
 * Instance field. The public fields are serialized by Unity, so they can be filled in the
 * Inspector. Awake registers the first component and then deactivates its GameObject.
 */
using UnityEngine;

public class LinkObjects : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first LinkObjects runs Awake, so reads before that see null.
    /// </summary>
    public static LinkObjects Instance;

    public GameObject AdvQuestUIRes;
    public GameObject ApplyEffect;
    public GameObject DamageFont_Blue;
    public GameObject DamageFont_Green;
    public GameObject DamageFont_Red;
    public GameObject HPBarPanel;
    public GameObject BossHpBar;
    public GameObject RankSlotUI;
    public GameObject TownObjectHPBar;
    public UIAtlas HeroAtlas;
    public UIAtlas ItemAtlas;
    public UIAtlas CostumeAtlas;
    public UIAtlas SkillAtlas;
    public UIAtlas GameUIAtlas;
    public GameObject CriticalText;
    public GameObject CriticalTextPvpTeam;
    public GameObject EvasionText;
    public GameObject TownObjectIcon_Coin;
    public GameObject TownObjectIcon_Iron;
    public GameObject TownObjectIcon_Leather;
    public GameObject TownObjectIcon_Mineral;
    public GameObject TownObjectIcon_Mana;
    public GameObject TownObjectIcon_Wood;
    public GameObject TownObjectIcon_Gate_0;
    public GameObject TownObjectIcon_Gate_1;
    public GameObject TownObjectIcon_Gate_2;
    public GameObject TownObjectIcon_Gate_3;
    public GameObject TownObjectIconGet_Coin;
    public GameObject TownObjectIconGet_Iron;
    public GameObject TownObjectIconGet_Leather;
    public GameObject TownObjectIconGet_Mineral;
    public GameObject TownObjectIconGet_Mana;
    public GameObject TownObjectIconGet_Wood;
    public GameObject CriticalScreenEffect;
    public GameObject SkillText;
    public GameObject ExclamationMark;
    public GameObject AdvHeroSlotBuff;
    public GameObject AdvStarReward;
    public GameObject LineBoxObject;

    void Awake()
    {
        // Only the first instance registers; later ones leave Instance unchanged and keep their
        // GameObject active.
        if (Instance == null)
        {
            Instance = this;
            // Instance still refers to this component after deactivation, so its fields stay
            // readable.
            gameObject.SetActive(false);
        }
    }
}
