// Stand-in for the game's scene files: one builder per scene name the game loads, making the objects
// the scene holds with their components and settings. Scene 0 (the first registered) is the login scene.
// Array fields that a scene would fill get the lengths in scene-arrays.txt (the fixed indices the code
// reads); the others stay empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    // Singletons that live in scene 0 and survive it (children of Main, or DontDestroyOnLoad themselves).
    static readonly Type[] MainChildren = { typeof(UserInfo), typeof(TownInfo), typeof(HeroInven), typeof(ItemInven), typeof(EquipInven),
        typeof(PvpArenaManager), typeof(PvpTeamManager), typeof(AchieveStorage), typeof(SoundManager) };
    static readonly Type[] Persistent = { typeof(ClientSocket), typeof(PacketManager), typeof(PlatformHelper), typeof(InAppManager),
        typeof(ResourceManager), typeof(ArenaSocket), typeof(ChattingUI) };
    static readonly Type[] LoginScreens = { typeof(LoginUI), typeof(MakeNicknameUI), typeof(PrologueUI), typeof(ConnectUI) };
    static readonly Type[] LoginBoxes = { typeof(MessageBoxUI), typeof(ExitMessageBoxUI) };
    // Singletons that only a battle map or another scene holds, never UIScene.
    static readonly Type[] NotInUIScene = { typeof(Main), typeof(LoginMain), typeof(LoginUI), typeof(MakeNicknameUI), typeof(PrologueUI),
        typeof(LoginLoadingUI), typeof(DataTable), typeof(StoveGameListener), typeof(MapTestSceneMain),
        typeof(TestMain), typeof(PvpArenaPositionInfo), typeof(TownPositionInfo), typeof(MotionBlur), typeof(LoadingUI) };

    static Dictionary<string, int> arrays;

    public static void Register()
    {
        Engine.RegisterScene("Login", BuildLogin);
        Engine.RegisterScene("UIScene", BuildUIScene);
        Engine.RegisterScene("LobbyBridge", () => { Add<LobbyBridge>("LobbyBridge"); Lobby(); });
        Engine.RegisterScene("main_lobby_01", Lobby);
        // Scene builders of other parts of the game, each in its own Scenes.<Part>.cs file:
        RegisterBattle();
        RegisterTown();
    }

    static void BuildLogin()
    {
        GameObject main = Add<Main>("Main").gameObject;
        foreach (Type t in MainChildren) Add(t, t.Name, main.transform);
        foreach (Type t in Persistent) Add(t, t.Name);
        ChattingUI chat = Find<ChattingUI>();
        Panel(chat, "_uiObj", false, "_input", "_label_Chat", "_label_Channel");
        Panel(chat, "_simpleChatObj", true, "_label_SimpleChat");
        chat._input.onSubmit.Add(new EventDelegate(chat.OnSubmit));
        // GAME_SERVER_TYPE names the server type (default kStove: the address comes from the SDK's
        // settings); every login server address is the server stand-in's.
        ClientSocket socket = UnityEngine.Object.FindObjectOfType<ClientSocket>();
        string type = Environment.GetEnvironmentVariable("GAME_SERVER_TYPE");
        socket.connectServer = Enum.Parse<ClientSocket.ServerType>(string.IsNullOrEmpty(type) ? "kStove" : type);
        socket._loginServerIP = Enum.GetNames(typeof(ClientSocket.ServerType)).Select(n => "127.0.0.1").ToArray();
        socket._loginServerPort = socket._loginServerIP.Select(ip => Convert.ToInt32(StoveSDK.Settings["server_port"])).ToArray();
        LoginLoadingUI loading = Add<LoginLoadingUI>("LoginLoadingUI");
        loading._root = Add<UIRoot>("LoginRoot");
        loading.transform.SetParent(loading._root.transform, false);
        loading._loginNGUILayer = Add<UIRoot>("LoginUI");
        loading._loginMssageBoxLayer = Add<UIRoot>("LoginMessageBox");
        main.GetComponent<Main>().LoginLoadingObj = loading._root.gameObject;
        foreach (Type t in LoginScreens) Add(t, t.Name, loading._loginNGUILayer.transform);
        foreach (Type t in LoginBoxes) Add(t, t.Name, loading._loginMssageBoxLayer.transform);
        LoginMain login = Add<LoginMain>("LoginMain");
        Panel(login, "_loginNoticeObj", false, "_loginNoticeSprite", "_noticeTodayViewCheck", "_noticeCheck");
        Panel(login, "_loadPanelObj", true, "_label_TotalProgress", "_label_CurFileProgress", "_sprite_CurProgress", "_staticLabel_DownloadTip");
        Panel(Find<PrologueUI>(), "_downloadPanelObj", true, "_label_TotalProgress", "_label_CurFileProgress", "_sprite_CurProgress", "_staticLabel_DownloadTip");
    }

    // A panel of the owner, shown or hidden as the scene holds it, with the owner's parts named after it inside.
    static void Panel(Component owner, string panel, bool active, params string[] parts)
    {
        GameObject p = (GameObject)owner.GetType().GetField(panel).GetValue(owner);
        p.SetActive(active);
        foreach (string part in parts)
        {
            FieldInfo f = owner.GetType().GetField(part);
            if (f.GetValue(owner) == null) f.SetValue(owner, Add(f.FieldType, part, p.transform));
            else ((Component)f.GetValue(owner)).transform.SetParent(p.transform, false);
        }
    }

    // One root (LoadingUI keeps it alive) holding every screen of the game.
    static void BuildUIScene()
    {
        Transform root = Add<UIRoot>("UIRoot").transform;
        Add<LoadingUI>("LoadingUI", root);
        foreach (Type t in typeof(Main).Assembly.GetTypes().Where(IsScreen).OrderBy(t => t.Name))
            if (UnityEngine.Object.FindObjectOfType(t) == null) Add(t, t.Name, root);
        UnityEngine.Object.FindObjectOfType<ManagementUI>()._manageUIs = new ManagementBase[] { Find<HeroManageUI>(), Find<HeroEnchantUI>(),
            Find<HeroEvolutionUI>(), Find<HeroMixUI>(), Find<FormationManageUI>(), Find<EquipEnchantUI>() };
        // HeroUIConst.StateType kX is the screen HeroUIX.
        Find<HeroUIManager>()._states = Enum.GetNames(typeof(HeroUIConst.StateType))
            .Select(n => typeof(Main).Assembly.GetType("HeroUI" + n.Substring(1)))
            .Select(t => t == null ? null : UnityEngine.Object.FindObjectOfType(t) as HeroUIStateBase).ToArray();
        WireHeroScreens(root);
        ScreenParts();
        BattleScreens();
        StartScreens();
        // Screens start hidden, after their Awake has run; the lobby's own parts, the tutorial guide and the event popup (they hide their own panels) and the managers stay.
        List<GameObject> screens = root.Cast<Transform>().Select(t => t.gameObject)
            .Where(g => g.GetComponents<MonoBehaviour>().Any(c => Hidden(c.GetType()))).ToList();
        Engine.Post(() => screens.ForEach(g => g.SetActive(false)));
    }

    static readonly string[] Shown = { "TopInfoUI", "AccountUI", "LoadingUI", "MainLobbyUI", "HeroUIValidation", "TutorialUI", "BigSizeEventPopupUI" };
    static bool Hidden(Type t) { return !Shown.Contains(t.Name) && !t.Name.EndsWith("Manager"); }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    static bool IsScreen(Type t)
    {
        return typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !NotInUIScene.Contains(t) && !MainChildren.Contains(t)
            && !Persistent.Contains(t) && t.GetField("Instance", BindingFlags.Static | BindingFlags.Public) != null;
    }

    // The lobby map: hero places and a camera.
    static void Lobby()
    {
        Transform group = new GameObject("CH_Position_Group").transform;
        for (int i = 1; i <= 3; i++) new GameObject("CH0" + i).transform.SetParent(group, false);
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
    }

    static T Add<T>(string name, Transform parent = null) where T : Component { return (T)Add(typeof(T), name, parent); }

    static Component Add(Type t, string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        Component c = g.AddComponent(t);
        FillArrays(c, g.transform);
        return c;
    }

    // As the scene gives each array field the length its inspector had.
    static void FillArrays(object o, Transform owner)
    {
        if (arrays == null)
            arrays = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scene-arrays.txt")).Select(l => l.Split(' '))
                .ToDictionary(p => p[0], p => int.Parse(p[1]));
        for (Type t = o.GetType(); t != null && t.Assembly == typeof(Main).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!arrays.TryGetValue(t.Name + "." + f.Name, out int n)) continue;
                Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                IList list = f.FieldType.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(f.FieldType);
                for (int i = 0; i < n; i++)
                {
                    object item = Element(owner, e, f.Name + i);
                    if (list is Array a) a.SetValue(item, i); else list.Add(item);
                }
                f.SetValue(o, list);
            }
    }

    static object Element(Transform owner, Type e, string name)
    {
        object o;
        if (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e))
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(owner, false);
            if (e == typeof(GameObject)) return g;
            o = g.AddComponent(e);
            owner = g.transform;
        }
        else
        {
            o = Activator.CreateInstance(e);
            foreach (FieldInfo f in e.GetFields())
                if (f.GetValue(o) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    f.SetValue(o, Element(owner, f.FieldType, name + "_" + f.Name));
        }
        FillArrays(o, owner);
        return o;
    }
}
