// The engine's part that Unity's editor files would hold: the scenes and prefabs of the game,
// built in code, and blank placeholder art under the names the scripts ask for.
using System;
using System.IO;
using Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    /// <summary>
    /// Builds each scene and prefab as a GameObject tree with its components and fields wired in
    /// code, and registers blank clips, sprites and meshes under the Resources paths that scripts
    /// load. Register must run before any scene or prefab is requested. Scenes are stored as
    /// builder delegates keyed by name, and prefab paths are given builder methods rather than
    /// built objects.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each customer name gets a portrait sprite and four voice clips.
        /// </summary>
        static readonly string[] customers = { "Alice", "Bob" };
        /// <summary>
        /// Role ids are also used as indexes into the lobby store's price array, so every id must
        /// stay within that array's three entries.
        /// </summary>
        static readonly int[] roles = { 0, 1, 2 };

        public static void Register(string serverAddress)
        {
            // StartScene's builder needs the server address, so it is captured in a lambda; the
            // other builders take no argument.
            Engine.Scenes["StartScene"] = () => StartScene(serverAddress);
            Engine.Scenes["LabbyScene"] = LabbyScene;
            Engine.Scenes["GameScene"] = GameScene;
            Engine.Scenes["AdTestScene"] = AdTestScene;

            // Rooms set bgmName to their level name, which is why DontBeLate, Work and Parkour
            // appear among these clips.
            foreach (string clip in new[] { "Labby", "DontBeLate", "Work", "Parkour", "cash-register", "HaHa", "Applause", "button" })
                Resources.Register("Audio/" + clip, new AudioClip());
            foreach (string customer in customers)
            {
                Resources.Register("Customers/" + customer, new Sprite());
                // Gives four clips per customer: Alice yields Audio/Alice0 through Audio/Alice3.
                for (int i = 0; i < 4; i++) Resources.Register("Audio/" + customer + i, new AudioClip());
            }
            foreach (int role in roles)
            {
                // Each role gets a rank sprite, a portrait and a skin mesh; for example, role 2
                // gives Rank/2, Portraits/2 and Skins/2.
                Resources.Register("Rank/" + role, new Sprite());
                Resources.Register("Portraits/" + role, new Sprite());
                Resources.Register("Skins/" + role, new Mesh());
            }

            Resources.Register("Prefabs/UI/RegisterUIForm", RegisterUIForm);
            Resources.Register("Prefabs/Player/Dummy/Dummy", Dummy);
            Resources.Register("Prefabs/Player/Player", Player);
            Resources.Register("Prefabs/Goods/Phone", Phone);
            // DontBeLate is a plain Room, so a lambda supplies its level, title and content; Work
            // and Parkour build on Room with their own methods.
            Resources.Register("Prefabs/Room/DontBeLate", () => Room(LevelType.DontBeLate, "别迟到", "在上班铃响前冲到公司门口！"));
            Resources.Register("Prefabs/Room/Work", Work);
            Resources.Register("Prefabs/Room/Parkour", Parkour);
        }

        /// <summary>
        /// Parenting with worldPositionStays false keeps the local transform, so positions set
        /// later are relative to the parent. A child of an inactive parent stays inactive in the
        /// hierarchy even when its own flag is true.
        /// </summary>
        static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        static Text Label(string name, GameObject parent, string text = "", bool active = true)
        {
            Text label = Obj(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// Without onClick the object gets no Button, so Look does not list it as clickable unless
        /// a form later adds an EventTriggerListener to it, as LabbyUIForm does for MatchBtn and
        /// CancelBtn.
        /// </summary>
        static GameObject Btn(string name, GameObject parent, Action onClick = null, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            if (onClick != null) go.AddComponent<Button>().onClick.AddListener(onClick);
            return go;
        }

        /// <summary>
        /// The trigger flag defaults to true; in these scenes only the Glass pane passes false and
        /// is solid.
        /// </summary>
        static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 scale, string tag = "Untagged", bool trigger = true)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            go.tag = tag;
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }

        static void StartScene(string serverAddress)
        {
            GameObject root = Obj("GameRoot");
            // The address here is the one Game received as its first argument, or its default.
            root.AddComponent<PhotonEngine>().serverAddress = serverAddress;
            root.AddComponent<PlayerManager>();
            root.AddComponent<AudioController>();
            root.AddComponent<ADController>();

            GameObject canvas = Obj("Canvas");
            VideoPlayer videoPlayer = Obj("VideoPlayer").AddComponent<VideoPlayer>();
            videoPlayer.clip = new VideoClip { name = "Intro", length = 2 };
            // The video image and the hidden Advice label are handed to PlayVideoOnUGUI together
            // with the player holding the two-second Intro clip.
            PlayVideoOnUGUI video = canvas.AddComponent<PlayVideoOnUGUI>();
            video.videoPlayer = videoPlayer;
            video.rawImage = Obj("Video", canvas).AddComponent<RawImage>();
            video.advice = Label("Advice", canvas, "健康游戏忠告：适度游戏益脑，沉迷游戏伤身。", false).gameObject;
        }

        static void LabbyScene()
        {
            // The request and event components get their codes first, and LabbyManager is added
            // and wired to them further down.
            GameObject manager = Obj("LabbyManager");
            LoginRequest login = manager.AddComponent<LoginRequest>();
            login.OpCode = OperationCode.Login;
            MatchRequest match = manager.AddComponent<MatchRequest>();
            match.OpCode = OperationCode.Match;
            RoleRequest role = manager.AddComponent<RoleRequest>();
            role.OpCode = OperationCode.Role;
            manager.AddComponent<MatchEvent>().EventCode = EventCode.Match;

            GameObject model = Obj("Model");
            SkinController skin = model.AddComponent<SkinController>();
            skin.meshFilter = model.AddComponent<MeshFilter>();

            GameObject canvas = Obj("LabbyUIForm");
            LabbyUIForm form = canvas.AddComponent<LabbyUIForm>();
            form.moneyText = Label("Coin", canvas);
            // The hint starts hidden; PopupHint shows it and hides it again after three seconds.
            form.hintText = Label("Hint", canvas, "", false);
            form.matchBtn = Btn("MatchBtn", canvas);
            // The Matching label and CancelBtn sit under Load, which starts inactive, so cancel
            // can only be targeted after OnMatch activates Load.
            form.loadObj = Obj("Load", canvas, false);
            Label("Matching", form.loadObj, "匹配中...");
            form.cancelBtn = Btn("CancelBtn", form.loadObj);
            GameObject store = Obj("Store", canvas);
            // Prices are indexed by role id: role 0 costs 0, role 1 costs 10 and role 2 costs 30.
            // A new role id needs a price here too.
            int[] prices = { 0, 10, 30 };
            foreach (int id in roles)
            {
                GameObject item = Obj("Role" + id, store);
                Label("Text", item);
                RoleItem roleItem = item.AddComponent<RoleItem>();
                roleItem.roleID = id;
                roleItem.price = prices[id];
            }

            LabbyManager labby = manager.AddComponent<LabbyManager>();
            // Gives three positions spaced 2 units apart along x.
            labby.posVector3 = new[] { new Vector3(2, 0, 0), new Vector3(4, 0, 0), new Vector3(6, 0, 0) };
            labby.skinController = skin;
            labby.labbyUIForm = form;
            labby.loginRequest = login;
            labby.matchRequest = match;
            labby.roleRequest = role;

            CheckControl check = Obj("CheckControl").AddComponent<CheckControl>();
            check.gameID = "10086";
            // The check panel starts hidden, and with it its hint label and ViewBtn, which is
            // itself also created inactive and without a click listener.
            check.checkObj = Obj("CheckPanel", canvas, false);
            check.hintText = Label("CheckHint", check.checkObj);
            check.viewObj = Btn("ViewBtn", check.checkObj, null, false);
        }

        static GameObject RegisterUIForm()
        {
            GameObject go = Obj("RegisterUIForm");
            RegisterUIForm form = go.AddComponent<RegisterUIForm>();
            form.sensitive = go.AddComponent<Sensitive>();
            // The word list is addressed as a file URI to words.json in the program's base
            // directory, so it is read through a URL path like any web address.
            form.sensitive.URLpath = new Uri(Path.Combine(AppContext.BaseDirectory, "words.json")).AbsoluteUri;
            form.usernameIF = Obj("Username", go).AddComponent<InputField>();
            form.registerBtn = Btn("RegisterBtn", go);
            form.hintText = Label("RegisterHint", go);
            return go;
        }

        static GameObject Dummy()
        {
            GameObject go = Obj("Dummy");
            // The Dummy's skin swaps the mesh on its own root, unlike Player, whose mesh sits on
            // the chair.
            go.AddComponent<SkinController>().meshFilter = go.AddComponent<MeshFilter>();
            Label("Username", Obj("Canvas", go));
            return go;
        }

        static GameObject Player()
        {
            // PlayerController and SkinController sit on the root while the rigidbody, collider
            // and mesh are on Chair, so the player's position and physics are those of Chair.
            GameObject go = Obj("Player");
            PlayerController controller = go.AddComponent<PlayerController>();
            GameObject chair = Obj("Chair", go);
            chair.layer = 8;
            controller.PlayerRigidbody = chair.AddComponent<Rigidbody>();
            chair.AddComponent<BoxCollider>();
            go.AddComponent<SkinController>().meshFilter = chair.AddComponent<MeshFilter>();
            GameObject nameCanvas = Obj("Canvas", chair);
            // The name canvas floats 1.5 units above the chair and turns with LookAtCamera.
            nameCanvas.transform.localPosition = new Vector3(0, 1.5f, 0);
            nameCanvas.AddComponent<LookAtCamera>();
            controller.usernameText = Label("Username", nameCanvas);
            return go;
        }

        static GameObject Phone()
        {
            // A unit trigger box at the origin carries the phone, with Ring and Portrait images as
            // children.
            GameObject go = Box("Phone", null, Vector3.zero, Vector3.one);
            Phone phone = go.AddComponent<Phone>();
            phone.ring = Obj("Ring", go).AddComponent<Image>();
            phone.portrait = Obj("Portrait", go).AddComponent<Image>();
            return go;
        }

        /// <summary>Four lanes from x = 0 with an Award each at z = 6 and one EndPoint at z = 20.</summary>
        static GameObject Room(LevelType level, string title, string content)
        {
            // The room object is named after its level, for example "Work".
            GameObject go = Obj(level.ToString());
            Room room = go.AddComponent<Room>();
            room.CountdownText = Label("Countdown", go);
            // Every room lasts 40 and shares the camera settings below: follow on, smoothing 5,
            // rotation (30, 0, 0) and offset (0, 5, −8).
            room.GameTime = 40;
            room.Title = title;
            room.Content = content;
            room.bgmName = level.ToString();
            // SpawnPoint has four entries, one per lane, at x = 0, 2, 4 and 6, each with its Award
            // six units ahead.
            room.SpawnPoint = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                room.SpawnPoint[i] = Obj("Spawn" + i, go).transform;
                room.SpawnPoint[i].localPosition = new Vector3(2 * i, 0, 0);
                Box("Award" + i, go, new Vector3(2 * i, 0, 6), Vector3.one, "Award");
            }
            room.IsFollow = true;
            room.Smoothing = 5;
            room.Rot = new Vector3(30, 0, 0);
            room.Pos = new Vector3(0, 5, -8);
            // The EndPoint is 16 wide and centred at x = 3, so it spans x = −5 to 11 and covers
            // every lane.
            Box("EndPoint", go, new Vector3(3, 0, 20), new Vector3(16, 2, 1), "EndPoint");
            return go;
        }

        static GameObject Work()
        {
            GameObject go = Room(LevelType.Work, "上班", "接起每一通客户电话！");
            PhoneController phones = go.AddComponent<PhoneController>();
            // Three phone spawns sit at z = 10 in the lanes at x = 0, 2 and 4, between the Awards
            // at z = 6 and the EndPoint at z = 20.
            phones.SpawnTra = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                phones.SpawnTra[i] = Obj("PhoneSpawn" + i, go).transform;
                phones.SpawnTra[i].localPosition = new Vector3(2 * i, 0, 10);
            }
            return go;
        }

        /// <summary>A glass pane across the lanes at z = 4, the checkpoint at z = 8 and a pit in the first two lanes at z = 12 that revives in the third lane at z = 10.</summary>
        static GameObject Parkour()
        {
            GameObject go = Room(LevelType.Parkour, "跑酷", "撞碎玻璃，小心坑洞！");
            // The pane is 10 wide and centred at x = 3, spanning x = −2 to 8 across all four
            // lanes; it is non-trigger, so chairs collide with it.
            GameObject glass = Box("Glass", go, new Vector3(3, 0.5f, 4), new Vector3(10, 2, 0.2f), "Untagged", false);
            glass.AddComponent<MeshFilter>().mesh = UnitCube();
            glass.AddComponent<MeshRenderer>().material = new Material { name = "Glass" };
            glass.AddComponent<Glass>();
            // The checkpoint box is also 10 wide, and its ArchivePoint holds the revive position
            // (5, 0, 10).
            Box("Archive", go, new Vector3(3, 0, 8), new Vector3(10, 1, 1), "Archive").AddComponent<ArchivePoint>().revivePos = new Vector3(5, 0, 10);
            // The pit box is 4 wide and centred at x = 1, spanning x = −1 to 3, which covers the
            // lanes at x = 0 and 2.
            Box("Revive", go, new Vector3(1, 0, 12), new Vector3(4, 1, 1), "Revive");
            return go;
        }

        static Mesh UnitCube()
        {
            System.Collections.Generic.List<Vector3> corners = new System.Collections.Generic.List<Vector3>();
            // Corner i takes bit 0 as x, bit 1 as y and bit 2 as z, each mapped to −0.5 or +0.5;
            // for example, i = 5 (binary 101) gives (0.5, −0.5, 0.5).
            for (int i = 0; i < 8; i++) corners.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
            Mesh mesh = new Mesh { name = "Cube" };
            mesh.SetVertices(corners);
            // Because the cube is centred on the origin, reusing the corners as normals makes each
            // normal point outward along its diagonal.
            mesh.SetNormals(corners);
            // Twelve triangles, two per face, go into submesh 0; for example, 0,2,1 and 1,2,3 form
            // the z = −0.5 face.
            mesh.SetTriangles(new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 }, 0);
            return mesh;
        }

        static void GameScene()
        {
            // The camera is tagged MainCamera, and its CameraFollow is handed to GameParameter
            // further down.
            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            CameraFollow follow = camera.AddComponent<CameraFollow>();

            GameObject canvas = Obj("GameUIForm");
            GameUIForm ui = canvas.AddComponent<GameUIForm>();
            // The Explain, Popup, Operate and Score panels all start inactive, so nothing under
            // them can be targeted until the game shows them.
            ui.Explain = Obj("Explain", canvas, false);
            GameObject explainPanel = Obj("Panel", ui.Explain);
            Label("Title", explainPanel);
            Label("Content", explainPanel);
            ui.Popup = Obj("Popup", canvas, false);
            GameObject popupPanel = Obj("Panel", ui.Popup);
            popupPanel.AddComponent<Image>();
            Label("Username", popupPanel);
            Label("Rank", popupPanel);
            ui.Operate = Obj("Operate", canvas, false);
            ui.Operate.AddComponent<ButtonController>();
            // The six operation buttons get no onClick here.
            foreach (string button in new[] { "LeftBrake", "LeftKickOut", "LefPullBack", "RightBrake", "RightKickOut", "RightPullBack" })
                Btn(button, ui.Operate);
            ui.Score = Obj("Score", canvas, false);
            GameObject board = Obj("Board", ui.Score);
            // Builds four score rows, Item0 to Item3, each with a Portrait, a Username and a
            // Score.
            for (int i = 0; i < 4; i++)
            {
                GameObject row = Obj("Item" + i, board);
                ScoreItem item = row.AddComponent<ScoreItem>();
                item.Portrait = Obj("Portrait", row).AddComponent<Image>();
                item.UsernameText = Label("Username", row);
                item.ScoreText = Label("Score", row);
            }
            // These three buttons start inactive and call GameUIForm methods through Button
            // onClick, so tap reaches them once they are shown.
            Btn("CloseBtn", board, ui.CloseScore, false);
            Btn("BackBtn", ui.Score, ui.OnBackLaaby, false);
            Btn("WatchAD", ui.Score, ui.WatchAD, false);

            GameObject manager = Obj("GameManager");
            GameManager game = manager.AddComponent<GameManager>();
            game.playerParameter = manager.AddComponent<PlayerParameter>();
            game.gameParameter = manager.AddComponent<GameParameter>();
            game.gameParameter.cameraFollow = follow;
            game.gameUIForm = ui;
            manager.AddComponent<GameDataRequest>().OpCode = OperationCode.GameData;
            manager.AddComponent<SyncPositionRequest>().OpCode = OperationCode.SyncPosition;
            // Among the request and event components, only QuitRoomRequest is also kept on
            // GameManager.
            game.quitRoomRequest = manager.AddComponent<QuitRoomRequest>();
            game.quitRoomRequest.OpCode = OperationCode.QuitRoom;
            manager.AddComponent<GameDataEvent>().EventCode = EventCode.GameData;
            manager.AddComponent<SyncPositionEvent>().EventCode = EventCode.SyncPosition;
            manager.AddComponent<QuitRoomEvent>().EventCode = EventCode.QuitRoom;
        }

        static void AdTestScene()
        {
            main ads = Obj("main").AddComponent<main>();
            Obj("ADController").AddComponent<ADController>();
            GameObject canvas = Obj("Canvas");
            // These five buttons get a Button with no listener; the four below call main's load
            // and show methods.
            foreach (string button in new[] { "InitButton", "InitInterstitial", "ShowInterstitial", "InitReward", "ShowReward" })
                Obj(button, canvas).AddComponent<Button>();
            Btn("SplashButton", canvas, ads.loadSplash);
            Btn("NativeButton", canvas, ads.loadNative);
            Btn("InitFullScreen", canvas, ads.loadFullScreenVideo);
            Btn("ShowFullScreen", canvas, ads.showFullScreenVideo);
            Obj("Test01").AddComponent<Test01>();
        }
    }
}
