using UnityEngine;
using System.Collections;

/// <summary>
/// The loading screen of the UI scene: loads a map scene and, once it is in, opens the screen that
/// the state names (the main lobby, the adventure map, the picture book, the castle lobby; the raid
/// and the skill test start here, the other battle maps start themselves), then runs the caller's
/// follow-up if one was given. It keeps the whole UI scene (its root) alive across the scene loads.
/// </summary>
public class LoadingUI : MonoBehaviour
{
    public enum LoadingUIState
    {
        kNone,
        kMainLobby,
        kSelectStage,
        kLobbyToPictureUI,
        kCastleLobby,
        kTownBattle,
        kBossRaid,
        kSkillTest
    }

    public static LoadingUI Instance = null;

    public GameObject _uiObj;
    public UISprite _progressBar;

    LoadingUIState _state = LoadingUIState.kNone;
    TopInfoUI.TopInfoUIState _barState;
    bool _isLoading = false;
    System.Action _afterLoad = null;

    public LoadingUIState State
    {
        get { return _state; }
    }

    public bool IsLoading
    {
        get { return _isLoading; }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(transform.root.gameObject);
        _uiObj.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void LoadSecene(string sceneName, LoadingUIState state)
    {
        LoadSecene(sceneName, state, null);
    }

    /// <summary>afterLoad runs once the scene is in and the state's screen is open.</summary>
    public void LoadSecene(string sceneName, LoadingUIState state, System.Action afterLoad)
    {
        _state = state;
        _isLoading = true;
        _afterLoad = afterLoad;
        _uiObj.SetActive(true);
        _progressBar.fillAmount = 0f;

        // The lobby's hero models belong to the lobby map, which is about to go.
        if (MainLobbyUI.Instance != null)
        {
            if (MainLobbyUI.Instance.gameObject.activeSelf)
                MainLobbyUI.Instance.Hide();
            MainLobbyUI.Instance.SceneChangeFromLobby();
        }
        // So do the hero screens (the guild battle's ready screen is left for its fight).
        if (HeroUIManager.Instance != null)
            HeroUIManager.Instance.Hide();
        _barState = TopInfoUI.Instance._state;

        StopCoroutine("Load");
        StartCoroutine("Load", sceneName);
    }

    IEnumerator Load(string sceneName)
    {
        AsyncOperation operation = Application.LoadLevelAsync(sceneName);
        while (!operation.isDone)
        {
            _progressBar.fillAmount = operation.progress;
            yield return null;
        }
        _progressBar.fillAmount = 1f;

        // Lets the new scene's objects run their Awake and Start first.
        yield return new WaitForEndOfFrame();

        switch (_state)
        {
            case LoadingUIState.kMainLobby:
                // A screen opened while loading, or by the answer to a request sent then (the guild
                // battle after its fight, the shop that the adventure result's shortcut asked for),
                // keeps its bar.
                while (PacketManager.Instance._recvWaitPacketSeq.Count > 0)
                {
                    yield return null;
                }
                if (TopInfoUI.Instance._state != _barState)
                    break;
                MainLobbyUI.Instance.Show();
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
                break;
            case LoadingUIState.kSelectStage:
                QuestLobbyUI.Instance.Show();
                TopInfoUI.Instance.Show();
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
                break;
            case LoadingUIState.kLobbyToPictureUI:
                TopInfoUI.Instance.Show();
                PictureBookUI.Instance.Show();
                break;
            case LoadingUIState.kCastleLobby:
                CastleLobbyUI.Instance.Show();
                break;
            case LoadingUIState.kBossRaid:
                BossRaidManager.Instance.BossRaidStart();
                break;
            case LoadingUIState.kSkillTest:
                // The book's hero, by hand, against a dummy (the table's first monster) at each of
                // the map's places; they are group 1, which the attack button aims at.
                CharacterManager.Instance.ClearCharacter();
                BattleManager.Instance.StartBattle(BattleTypeEnum.kSkillTest);
                // A clear or a pause left by a quest would block the back or the buffs.
                QuestManager.Instance.SetPause(false);
                QuestManager.Instance._bQuestClear = false;
                AdvQuestUI.Instance.ShowQuestUIPanel();
                int dummyID = Table<MonsterTableData>.TableList[0].ID;
                for (int i = 0; i < QuestManager.Instance._skillTestEnemmyPos.Length; i++)
                {
                    GameObject pos = GameObject.Find("SkillTestEnemyPos" + i);
                    QuestManager.Instance._skillTestEnemmyPos[i] = pos;
                    if (pos != null)
                        QuestManager.Instance.SpawnMonster(dummyID, pos.transform.position, 1, false).name += i;
                }
                PlayerManager.Instance.CreateTutorialPlayerParty(GameObject.Find("SkillTest"),
                    new int[] { PictureBookUI.Instance._heroData.ID });
                PlayerManager.Instance.SkillTestSetting();
                break;
        }

        _isLoading = false;
        _uiObj.SetActive(false);

        if (_afterLoad != null)
        {
            System.Action afterLoad = _afterLoad;
            _afterLoad = null;
            afterLoad();
        }
    }
}
