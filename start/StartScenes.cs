// The start's scene table and boot, shared by the start program and the tests: sets the player's folders and server, builds the
// boot scene, and builds each scene that Application.LoadLevel asks for from its root objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static class StartScenes
    {
        // Scene name -> its root objects: (object name, component class, serialized fields; a Func makes an asset at load). A scene is only its root objects.
        public static readonly Dictionary<string, (string obj, string type, (string field, object value)[] fields)[]> Table =
            new Dictionary<string, (string, string, (string, object)[])[]>
            {
                ["Title"] = new[] { ("TitleMain", "Title.TitleMain", new (string, object)[0]) },   // name entry for a new user, else on to My page
                ["Mypage"] = new[] { ("MyPageMain", "MyPageMain", new (string, object)[0]) },   // the hub: header, banners, units, notices, menu
                ["AssetBundleTestMain"] = new[] { ("AssetBundleTestMain", "AssetBundleTestMain", new (string, object)[0]) },
                ["TestPlayEffect"] = new[] { ("TestPlayEffect", "TestPlayEffect", new (string, object)[] { ("_obj", (Func<object>)(() => Resources.Load<GameObject>("Effect/TestPlayEffect"))) }) },
                ["Shop"] = new[] { ("ShopSceneManager", "Shop.ShopSceneManager", new (string, object)[0]) },
                // battle: end and start-show state on "GameMain", the boot (Battle.Main) beside it; the HUD and the camera rig are in its UiRoot
                ["GameMain"] = new[] {
                    ("GameMain", "game.GameMain", new (string, object)[0]),
                    ("BattleMain", "BattleMain", new (string, object)[0]) },
                ["PVP"] = new[] { ("PvPSceneManager", "PvP.Menu.SceneManager", new (string, object)[0]) },   // PvP menu (My page Btn_PvP); opens on SceneManager.StartScene's menu
                ["MapEdit"] = new[] { ("MapEditScene", "PvP.MapEditScene", new (string, object)[0]) },   // PvP defence map editor (MapEditScene.StartScene); cameras in its UiRoot
                ["PvPResult"] = new[] { ("PvPResultMain", "PvP.Menu.PvPResultMain", new (string, object)[0]) },   // PvP battle result
                ["Friend"] = new[] { ("FriendSceneManager", "Friend.FriendSceneManager", new (string, object)[0]) },   // friends; opens on its top
                ["UnitCompose"] = new[] { ("ComposeSceneManager", "composeScene.ComposeSceneManager", new (string, object)[0]) },   // unit menu; opens on its top
                ["Quest"] = new[] { ("QuestMain", "QuestMain", new (string, object)[0]) },   // quest list (Quest.Main)
                ["Select_Stage"] = new[] { ("SelectStageSceneManager", "SelectStageSceneManager", new (string, object)[0]) },   // stage select, support, sortie, prologue
                ["Result"] = new[] { ("ResultMain", "Menu.Result.ResultMain", new (string, object)[0]) },   // battle result after a clear: exp, drops, level-ups, rank-up, support friend request
                ["Option"] = new[] { ("OptionMenuManager", "OptionMenuManager", new (string, object)[0]) },   // options (My page Btn_Option): sound volumes, auto ESP
                ["Gacha"] = new[] { ("GachaSceneManager", "GachaSceneManager", new (string, object)[0]) },   // gacha: tabs and gachas, the draw and its effect
                ["Guild"] = new[] { ("GuildSceneManager", "Guild.GuildSceneManager", new (string, object)[0]) },   // guild (My page Btn_Guild): seek / create / apply, or the own guild's top
            };

        // Scenes whose UI root "2DUI" is a scene object (their root classes do not make it): the prefab description it is built from.
        public static readonly Dictionary<string, string> UiRoot = new Dictionary<string, string>
        {
            ["GameMain"] = "2D/Prefabs/IngameUI_Root",   // the battle HUD: BattleUIManager, UI and game cameras, in-game UI set, dialog panel
            ["Shop"] = "Prefabs/2DUI", ["Friend"] = "Prefabs/2DUI_Friend", ["UnitCompose"] = "Prefabs/2DUI",
            ["PVP"] = "Prefabs/2DUI", ["PvPResult"] = "Prefabs/2DUI", ["MapEdit"] = "2D/Prefabs/MapEditUI_Root",
        };

        public static readonly List<string> Loaded = new List<string>();

        // repo: the checkout (data/ under it); run: the device's folders (persistent/, streaming/); server: the game server stand-in.
        public static void Setup(string repo, string run, string server)
        {
            Engine.Reset();
            Loaded.Clear();
            string data = Path.Combine(repo, "data");
            string persistent = Path.Combine(run, "persistent"), streaming = Path.Combine(run, "streaming");
            Engine.DataPath = data;
            Engine.PersistentDataPath = persistent;
            Engine.StreamingAssetsPath = streaming;
            // Master tables as a device holds them after download; bundles shipped in StreamingAssets, encrypted as on a device.
            CopyAll(Path.Combine(data, "table"), Path.Combine(persistent, "table"), "*.bytes", null);
            CopyAll(Path.Combine(data, "table"), Path.Combine(streaming, "Debug", "table"), "*.bytes", null);
            CopyAll(Path.Combine(data, "StreamingAssets"), streaming, "*.txt", b => TBassetBundleHandle.EncryptData(b));
            CopyAll(Path.Combine(data, "bundles"), persistent, "*.txt", b => TBassetBundleHandle.EncryptData(b));
            AppInfo.access_url = server.TrimEnd('/');
            Engine.SceneLoader = LoadScene;
        }

        static void CopyAll(string from, string to, string pattern, Func<byte[], byte[]> convert)
        {
            if (!Directory.Exists(from)) { Debug.LogWarning("start: no folder " + from); return; }
            foreach (var f in Directory.GetFiles(from, pattern, SearchOption.AllDirectories))
            {
                string dest = Path.Combine(to, Path.GetRelativePath(from, f));
                if (convert != null) dest = Path.ChangeExtension(dest, ".enc");
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.WriteAllBytes(dest, convert == null ? File.ReadAllBytes(f) : convert(File.ReadAllBytes(f)));
            }
        }

        // The boot scene: the resident root and the boot controller that moves on to bootScene.
        public static void Boot(string bootScene = "Title")
        {
            new GameObject("brivovio").AddComponent<brivovio.BrivoVioInstance>();
            new GameObject("BootMain").AddComponent<boot.BootMain>()._bootSceneName = bootScene;
        }

        // The store lists the products of ShopParam, so it starts once the master data is in.
        static System.Collections.IEnumerator StartStore()
        {
            while (g_db.IsLoading) yield return null;
            PurchaseInterface.Inst.Initialize();
        }

        public static bool LoadScene(string name)
        {
            if (!Table.TryGetValue(name, out var roots)) { Console.Error.WriteLine("start: unknown scene " + name); return false; }
            // The scene's UI root (UiRoot); the shop's scene also holds the store it waits for, which nothing in the game creates.
            if (UiRoot.TryGetValue(name, out string ui) && GameObject.Find("2DUI") == null) UnityEngine.Object.Instantiate(Resources.Load(ui)).name = "2DUI";
            if (name == "Shop" && PurchaseInterface.Inst == null) { PurchaseInterface.CreateInstance(); PurchaseInterface.Inst.StartCoroutine(StartStore()); }
            foreach (var (obj, type, fields) in roots)
            {
                Type t = typeof(brivovio.BrivoVioInstance).Assembly.GetType(type);
                if (t == null) { Console.Error.WriteLine("start: scene " + name + ": no class " + type); continue; }
                var g = new GameObject(obj);
                bool active = g.activeSelf;
                g.SetActive(false);   // fields are set before Awake, as a scene's serialized values are
                Component c = g.AddComponent(t);
                foreach (var (field, value) in fields)
                    t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value is Func<object> make ? make() : value);
                g.SetActive(active);
            }
            Loaded.Add(name);
            return true;
        }
    }
}
