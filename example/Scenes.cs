/*
 * Builds the game's three scenes in code, so the host can load them without scene files. Launch
 * resets the engine and registers one builder per scene, and the engine calls a builder each time
 * that scene loads. Every builder starts from Managers, and the launch scene is GamePlay's objects
 * plus the menu, shop and rewards. The placeholder assets sit in static fields, so each scene load
 * reuses the same objects. The helpers create GameObjects with their components, parent them
 * without moving them, and set private serialized fields by reflection where the game has no
 * public field.
 */
using System;
using System.Linq;
using System.Reflection;
using Lean.Localization;
using NiobiumStudios;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game: the three scenes, built in code from the game's own classes with
/// blank placeholder art, wired as the scene files would wire them.
/// </summary>
public static class Scenes
{
    // Placeholder art and data, made once and shared by the scenes, as assets are.
    static readonly Material[] ballMats = Many(6, i => new Material { name = "Ball" + i });
    /// <summary>
    /// Six ball sprites and materials, one for each of the six shop character images built in
    /// MainMenu; Managers and the shop hand out these same arrays, so every scene sees the same
    /// indexes.
    /// </summary>
    static readonly Sprite[] ballSprites = Many(6, i => new Sprite { name = "Ball" + i });
    static readonly Mesh[] ballMeshes = Many(3, i => new Mesh { name = "BallMesh" + i });
    /// <summary>
    /// The ten stage meshes and two stage materials are used only by the map scene, as map.stages
    /// and map.stageMat.
    /// </summary>
    static readonly Mesh[] stageMeshes = Many(10, i => new Mesh { name = "Stage" + i });
    static readonly Material[] stageMats = Many(2, i => new Material { name = "Stage" + i });
    static readonly Material[] tileMats = Many(3, i => new Material { name = "Tile" + i });
    /// <summary>
    /// Each texture is 1 by 1 pixel; ColorManager receives this array as TileTexture.
    /// </summary>
    static readonly Texture2D[] tileTextures = Many(3, i => new Texture2D(1, 1) { name = "TileTexture" + i });
    static readonly Material plainMat = new Material { name = "Plain" };
    static readonly Mesh lockedMesh = new Mesh { name = "Locked" };
    static readonly Sprite lockedSprite = new Sprite { name = "Locked" };

    /// <summary>Entry 0 is unused; levels 1 to 80, level 2 marked BONUS; tiles are 1-based pathObjects.</summary>
    static readonly Leveldata[] levelData = Many(81, i =>
    {
        var data = ScriptableObject.CreateInstance<Leveldata>();
        data.name = "Level" + i;
        data.LevelNo = i;
        data.BunusStatus = i == 2 ? "BONUS" : "NONE";
        // LevelSpeed grows by one per level: level 1 gets 6 and level 80 gets 85.
        data.LevelSpeed = 5 + i;
        // The tile count grows by one every three levels, and each entry cycles through 1 to 3, a
        // 1-based index into the three tile prefabs. For level 5 there are 3 + 5/3 = 4 entries:
        // (0+5)%3+1 = 3, then 1, 2 and 3, giving {3, 1, 2, 3}.
        data.TileCount = Many(3 + i / 3, k => (k + i) % 3 + 1);
        // TileSpeed has as many entries as TileCount, so both can be read with the same index;
        // level 5 gives {9, 10, 11, 12}.
        data.TileSpeed = Many(3 + i / 3, k => 4 + i + k);
        return data;
    });

    /// <summary>
    /// Each word becomes one AlphabetLevelData that carries only its name; GamePlay later reads
    /// these names to build one letter tile per distinct letter.
    /// </summary>
    static readonly AlphabetLevelData[] words = new[] { "FUN", "GO UP" }.Select(word =>
    {
        var data = ScriptableObject.CreateInstance<AlphabetLevelData>();
        data.name = word;
        return data;
    }).ToArray();

    /// <summary>
    /// Calls make with 0 to count-1 in order and collects the results; a count of 0 gives an empty
    /// array.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    /// <summary>Starts the engine afresh with the scenes registered and loads scene 0.</summary>
    public static void Launch()
    {
        // Reset comes first, so a relaunch starts with no objects, prefs or resources from an
        // earlier run, and with static fields back at their first values.
        Engine.Reset();
        // Registration order sets the scene indexes: the main menu is 0, the map 1 and the play
        // scene 2. Any load by index depends on this order.
        Engine.AddScene(Constants.MainMenu, MainMenu);
        Engine.AddScene(Constants.Levels, Map);
        // GamePlay is wrapped in a lambda because it returns its GameManager, and a scene builder
        // must return nothing.
        Engine.AddScene(Constants.GamePlay, () => GamePlay());
        // Loads index 0, the main menu, at once rather than at the end of a frame.
        Engine.Start();
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        // With worldPositionStays false, the child keeps its local position, rotation and scale
        // under the new parent rather than its world ones.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Obj(string name, Transform parent, float x, float y, float z, params Type[] types)
    {
        var go = Obj(name, parent, types);
        // The position is set after parenting, so the coordinates are relative to the parent.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Creates a new object holding only component T and returns that component; without a parent
    /// the object is a scene root.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Works like Add but adds a RectTransform first, for objects placed under a canvas.
    /// </summary>
    static T UI<T>(string name, Transform parent) where T : Component => Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static GameObject Panel(string name, Transform parent, bool active = true, params Type[] types)
    {
        var go = Obj(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
        // The active flag is set during the build. When the load activates the roots, it skips
        // children that are inactive themselves, so scripts under a hidden panel get no Awake
        // until the game shows the panel.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = UI<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A serialized private field, as the inspector sets it.</summary>
    static void Field(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static GameObject Tagged(GameObject go, string tag)
    {
        // Returns the same object, so the call can wrap a creation call.
        go.tag = tag;
        return go;
    }

    /// <summary>Every scene has a GameManager and an AudioManager with one source per AudioName.</summary>
    static GameManager Managers()
    {
        // GameManager is given the shared static arrays themselves, not copies.
        var game = Add<GameManager>("GameManager");
        game.LEVELDATA = levelData;
        game.ALD = words;
        game.playermat = ballMats;
        game.playerMesh = ballMeshes;
        game.playerSprite = ballSprites;
        var audio = Add<AudioManager>("AudioManager");
        // Adds one AudioSource child per AudioName, in the order Enum.GetNames lists the names, so
        // audiosource[n] is the source named after the nth name.
        audio.audiosource = Enum.GetNames(typeof(AudioName)).Select(n => Add<AudioSource>("Audio-" + n, audio.transform)).ToArray();
        return game;
    }

    static InputField TextInput(string name, Transform parent)
    {
        var field = UI<InputField>(name, parent);
        // The input field gets its own Text child as its textComponent.
        field.textComponent = Label("Text", field.transform);
        return field;
    }

    /// <summary>
    /// A track tile: the tag, three materials, a TileEnd child, an Enemies child with each kind of
    /// mover and a direction changer, and a spot for a pickup.
    /// </summary>
    static GameObject Tile(string name, string tag, Transform parent, int steps, bool enemies, bool pickup)
    {
        // The tag is the tile's kind. The three prefabs use their own names as tags, while the
        // start tile and the letter tiles use Ground.
        var tile = Tagged(Obj(name, parent, typeof(MeshRenderer), typeof(BoxCollider), typeof(Tile)), tag);
        // ToArray gives each tile its own array of the three shared tile materials.
        tile.GetComponent<MeshRenderer>().sharedMaterials = tileMats.ToArray();
        // TileEnd sits on the last step. Steps are 3.5 units apart along z, so 4 steps put it at
        // (4 - 1) * 3.5 = 10.5.
        tile.GetComponent<Tile>().TileEnd = Obj("TileEnd", tile.transform, 0, 0, (steps - 1) * 3.5f).transform;
        tile.GetComponent<Tile>().TileSteps = steps;
        // Every tile gets an Enemies child, which stays empty when enemies is false.
        var root = Obj("Enemies", tile.transform).transform;
        if (enemies)
        {
            // These are the four corners of a rectangle at height 0.5: i=0 (-2, 2), i=1 (-2, 5),
            // i=2 (2, 5), i=3 (2, 2), which walks round the rectangle in that order.
            var corners = Many(4, i => Obj("Corner" + i, tile.transform, i < 2 ? -2 : 2, 0.5f, i % 3 == 0 ? 2 : 5).transform);
            var center = Obj("Center", tile.transform, 0, 0.5f, 3.5f).transform;
            // The square mover is given all four corners; the ping-pong mover below gets only the
            // first three.
            Enemy("SquareEnemy", root, -2, 2, typeof(SquareMovement)).GetComponent<SquareMovement>().target = corners;
            Enemy("CircleEnemy", root, 2, 3.5f, typeof(CircularMovement)).GetComponent<CircularMovement>().center = center;
            Enemy("PingPongEnemy", root, -2, 5, typeof(pingpongMovement)).GetComponent<pingpongMovement>().target = corners.Take(3).ToArray();
            var mover = Enemy("MoverEnemy", root, 0, 5.5f, typeof(EnemyMovement)).GetComponent<EnemyMovement>();
            mover.center = center;
            // degreesPerSecond is a private serialized field of EnemyMovement, so it is set
            // through Field by reflection.
            Field(mover, "degreesPerSecond", 30f);
            // The direction changer sits under the same Enemies root, beside the enemies, at x 3.
            Obj("DirectionChanger", root, 3, 0.5f, 3.5f, typeof(MeshRenderer), typeof(BoxCollider), typeof(Changedirection)).GetComponent<MeshRenderer>().sharedMaterial = plainMat;
        }
        // The pickup spot is 3.5 times the middle step, found with integer division: 4 steps give
        // 3.5 * 2 = 7, and 3 steps give 3.5 * 1 = 3.5.
        if (pickup) Obj("Collectable", tile.transform, 0, 0, 3.5f * (steps / 2), typeof(CreateCollectable));
        return tile;
    }

    static GameObject Enemy(string name, Transform root, float x, float z, Type mover)
    {
        // Every enemy is tagged Enemy and placed at height 0.5 under the tile's Enemies root.
        var enemy = Tagged(Obj(name, root, x, 0.5f, z, typeof(MeshRenderer), typeof(SphereCollider), mover), "Enemy");
        // Each enemy gets a new red material of its own instead of a shared one.
        enemy.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "Enemy", color = new Color(1, 0, 0) };
        return enemy;
    }

    /// <summary>
    /// The play scene; the launch scene holds it too, in its title state. Prefabs hang under an
    /// inactive holder, so that only their copies run.
    /// </summary>
    static GameManager GamePlay()
    {
        var game = Managers();
        // The prefab originals live under this inactive root, so they never get Awake or Start.
        // Copies made by Instantiate have no parent and start active.
        var prefabs = Obj("Prefabs", null);
        prefabs.SetActive(false);
        var holder = prefabs.transform;

        var camera = Tagged(Obj("MainCamera", null, 0, 8, -10, typeof(Camera), typeof(CompleteCameraController), typeof(WHCameraRandomShaker)), "MainCamera");
        camera.transform.rotation = Quaternion.Euler(20, 0, 0);
        // CamPos is an empty marker; the camera controller receives its transform.
        var camPos = Obj("CamPos", null, 0, 6, -8);
        camPos.transform.rotation = Quaternion.Euler(35, 0, 0);
        Add<EventSystem>("EventSystem");

        // The ball and what PlayerJump wires.
        var ball = Tagged(Obj("Ball", null, 0, 1, 0, typeof(MeshRenderer), typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerJump)), Constants.PlayerTag);
        var player = ball.GetComponent<PlayerJump>();
        player.gravitySpeed = 40;
        player.jumpSpeed = 12;
        player.maxSpeed = 5;
        // The ball's visual is two levels deep: BounceObj carries the Animator, and BallMesh below
        // it is the rolling mesh.
        var bounce = Obj("BounceObj", ball.transform, typeof(Animator));
        var ballMesh = Obj("BallMesh", bounce.transform, typeof(MeshRenderer), typeof(MeshFilter));
        player.BounceObj = bounce;
        player.BounceAnimator = bounce.GetComponent<Animator>();
        player.RollingMesh = ballMesh.transform;
        // The shield starts inactive, and Panel gives it a RectTransform.
        player.sheild = Panel("Shield", ball.transform, false, typeof(Animator));
        player.ringParticle = Obj("Ring", ball.transform, typeof(ParticleSystem));
        player.tailtParticle = Obj("Tail", ball.transform, typeof(ParticleSystem));
        player.FireAlpha = Obj("FireAlpha", ball.transform, typeof(MeshRenderer));
        // FireAlpha's material starts as yellow with alpha 0, fully transparent.
        player.FireAlpha.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "FireAlpha", color = new Color(1, 1, 0, 0) };
        player.FireParticle = Add<ParticleSystem>("FireParticle", ball.transform);
        player.FeverParticle = Panel("FeverParticle", ball.transform, false);
        player.plusfiveAnim = Obj("PlusFive", ball.transform, typeof(Animator));
        // The blast effects hang under the prefab holder, so only their copies play.
        player.BlastParticle = Obj("Blast", holder, typeof(ParticleSystem));
        player.levelendParticle = Obj("LevelEndBlast", holder, typeof(ParticleSystem));
        var sphereBlast = Obj("SphereBlast", holder, typeof(AddExplosion));
        // AddExplosion's blast array holds four pieces, each with a Rigidbody.
        sphereBlast.GetComponent<AddExplosion>().blast = Many(4, i => Obj("Piece" + i, sphereBlast.transform, typeof(Rigidbody), typeof(MeshRenderer)));
        player.SphereBlast = sphereBlast;
        var camera3d = camera.GetComponent<CompleteCameraController>();
        // The camera follows the ball and takes its placement marker from CamPos.
        camera3d.objectToFollow = ball;
        camera3d.CamPos = camPos.transform;

        // The track: the start tile, the tile prefabs, the letter tiles and the level end.
        var startTile = Tile("StartTile", "Ground", null, 3, false, false);
        // Order matters here. The pool pairs these prefabs with PoolType's Ground, MovingTile and
        // AlignTile in turn, and the level TileCount values 1 to 3 index this array from 1. The
        // three prefabs have 4, 3 and 5 steps.
        var tiles = new[] { Tile("Ground", "Ground", holder, 4, true, true), Tile("MovingTile", "MovingTile", holder, 3, true, true), Tile("AlignTile", "AlignTile", holder, 5, true, true) };
        // Takes the letters of every word, once each, and drops the space: FUN and GO UP give F,
        // U, N, G, O and P. Each letter tile is registered as a resource under its letter, so
        // Resources.Load with that letter returns it.
        foreach (char letter in string.Concat(words.Select(w => w.name)).Distinct().Where(char.IsLetter))
            Engine.AddResource(letter.ToString(), Tile(letter.ToString(), "Ground", holder, 3, true, false));
        var levelEnd = Tagged(Obj("LevelEnd", null, typeof(BoxCollider)), "LevelEnd");
        var pools = Add<ObjectPoolsInitializers>("ObjectPoolsInitializers");
        pools.pathObjects = tiles;
        // Two copies of each tile prefab are made up front; the pool makes more when all of them
        // are active.
        pools.pathObjectsPoolSizes = 2;
        // The path cleaner sits at z -12, behind the start tile.
        Obj("PathCleaner", null, 0, 0, -12, typeof(BoxCollider), typeof(makePathInactive), typeof(CheckCollisionStayDelete));
        var curve = Obj("Curve", null, 0, 1, 5, typeof(BezierCurve));
        curve.transform.rotation = Quaternion.Euler(0, 90, 0);
        curve.GetComponent<BezierCurve>().Reset();

        // The interface.
        var canvas = Panel("Canvas", null).transform;
        var ui = Add<UIManager>("UIManager");
        ui.GameTitle = Panel("Title", canvas, false);
        // One touch panel is shared by UIManager and PlayerJump.
        ui.touchbtn = player.touchButton = Panel("TouchButton", canvas, false, typeof(Button));
        ui.Score_Text = Label("ScoreText", canvas, "0");
        ui.cointext = Label("CoinText", canvas, "0");
        ui.ProgressBar = Panel("ProgressBar", canvas, true, typeof(ProgressBar));
        ui.ProgressBar.GetComponent<ProgressBar>().Fill = UI<Image>("ProgressFill", ui.ProgressBar.transform);
        player.FeverMeter = UI<Image>("FeverMeter", canvas);
        // The fever meter starts empty.
        player.FeverMeter.fillAmount = 0;
        player.FireBall = UI<Image>("FireBall", canvas);
        player.FireBall.gameObject.SetActive(false);
        player.FeverCover = Panel("FeverCover", canvas);
        ui.resetpanel = Panel("ResetPanel", canvas, false);
        // The save-me pop-up lives inside the reset panel, so it shows only while that panel is
        // active.
        player.SaveMePopUp = Panel("SaveMe", ui.resetpanel.transform);
        ui.ResetPanel_Score = Label("ResetScore", ui.resetpanel.transform);
        ui.ResetPanel_HiScore = Label("ResetBestScore", ui.resetpanel.transform);
        ui.LevelNo = Label("ResetLevel", ui.resetpanel.transform);
        ui.LevelPanel = Panel("LevelPanel", canvas, true, typeof(Animator));
        var levelPanel = ui.LevelPanel.transform;
        ui.LevelPanel_Score = Label("LevelScore", levelPanel);
        ui.Leveltext = Label("LevelText", levelPanel);
        ui.CollectCoinBtn = UI<Button>("Btn-Collect", levelPanel);
        Label("CollectValue", ui.CollectCoinBtn.transform);
        ui.NextLevelBtn = UI<Button>("Btn-NextLevel", levelPanel);
        // The next-level button starts disabled.
        ui.NextLevelBtn.interactable = false;
        ui.SpinBtn = UI<Button>("Btn-Spin", levelPanel);
        ui.freezeBtn = UI<Button>("Btn-Shield", canvas);
        Label("ShieldPrice", ui.freezeBtn.transform, "100");
        Panel("UICoinCollectParticle", canvas, true, typeof(ParticleSystem));
        Panel("TextBlast", canvas, true, typeof(ParticleSystem));
        ui.UILevelUpParticle = UI<ParticleSystem>("UILevelUpParticle", canvas);
        Add<NextLevel>("NextLevel");

        // The level-select settings panel.
        ui.LevelSelectionRoot = Panel("LevelSelectionRoot", canvas, true, typeof(Animator), typeof(LevelSelectionRoot));
        var settings = ui.LevelSelectionRoot.transform;
        // Eighty buttons, LevelBtn1 to LevelBtn80, one for each level 1 to 80 in levelData; the
        // loop below disables them all.
        ui.levelBtns = Many(80, i => UI<Button>("LevelBtn" + (i + 1), settings));
        foreach (var button in ui.levelBtns) button.interactable = false;
        ui.levelselectionText = Label("LevelSelectionText", settings);
        ui.IF = TextInput("LevelField", settings);

        // The spin wheel: segments named by their prize around the wheel, the needle above it.
        ui.SpinWheeler = Panel("SpinWheel", canvas, false);
        var wheel = ui.SpinWheeler.transform;
        var spin = Panel("Spinner", wheel, true, typeof(spinner)).GetComponent<spinner>();
        // Seven prizes, each taking an equal slice of 360/7 degrees. The segment names and the
        // sprite options below share this order.
        string[] prizes = { "Spin", "5", "Player", "25", "10", "50", "15" };
        for (int i = 0; i < prizes.Length; i++)
            Panel(prizes[i], spin.transform, true, typeof(Collider2D)).transform.localPosition = Quaternion.AngleAxis(i * 360f / prizes.Length, Vector3.forward) * new Vector3(0, 100, 0);
        var needle = Obj("Needle", wheel, 0, 120, 0, typeof(RectTransform), typeof(needle), typeof(AudioSource), typeof(Collider2D)).GetComponent<needle>();
        // The needle and the spinner hold references to each other, and the needle's tick sound is
        // its own AudioSource.
        needle._spinner = spin;
        needle.tiktik = needle.GetComponent<AudioSource>();
        spin.needles = needle;
        spin.Coin = UI<ParticleSystem>("SpinCoins", wheel);
        spin.SpinWheel = UI<Button>("Btn-SpinWheel", wheel);
        spin.spintext = Label("SpinText", spin.SpinWheel.transform);
        spin.playersprite = UI<Image>("PlayerPrize", wheel);
        spin.spinBonus = Panel("SpinBonus", wheel, false, typeof(Animator));
        spin.bonus = UI<Image>("BonusPrize", spin.spinBonus.transform);
        // One prize sprite per segment, in the same order as prizes.
        spin.Options = prizes.Select(p => new Sprite { name = "Prize" + p }).ToArray();

        // The pool of the level, pickups and coins, colours, progress.
        var pool = Add<PoolManager>("PoolManager");
        // The pool starts from the start tile, which is already placed.
        pool.CurrentObj = startTile;
        pool.LevelEnd = levelEnd.transform;
        pool.NameRoot = (RectTransform)Panel("NameRoot", canvas).transform;
        // The letter prefab sits under the inactive holder, so only its copies run.
        pool.Letter = Panel("Letter", holder, true, typeof(Text));
        pool.textColor = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        var powerUps = Add<PowerUpManager>("PowerUpManager");
        string[] pickups = { "shield", "doublejump", "freeze", "doublethecoin", "shieldwithDoublejump", "coinpowerup" };
        // Each pickup prefab is tagged with its kind, using the same strings that PowerUpManager
        // switches on; coinpowerup has no case there.
        powerUps.PowerUps = pickups.Select(tag => Tagged(Obj("PowerUp-" + tag, holder, typeof(MeshRenderer), typeof(SphereCollider)), tag)).ToArray();
        powerUps.Coins = Tagged(Obj("Coin", holder, typeof(MeshRenderer), typeof(SphereCollider), typeof(Coin)), "coins");
        powerUps.PowerUpMeter = UI<Image>("PowerUpMeter", canvas);
        powerUps.PowerUpMeter.gameObject.SetActive(false);
        var colors = Add<ColorManager>("ColorManager");
        colors.color = new[] { new Color(1, 1, 1), new Color(0.9f, 0.5f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.5f, 0.9f, 0.4f) };
        colors.Gradient = UI<Image>("Gradient", canvas);
        colors.TileTexture = tileTextures;
        Add<PlayerManager>("PlayerManager");
        // Builds the phrase table: BestScore and BonusLevel get spaces, and every other key
        // becomes a capitalised word, so SPIN gives Spin and Level stays Level.
        Add<LeanLocalization>("LeanLocalization").Phrases = new[] { "Level", "BestScore", "BonusLevel", "SPIN", "COLLECT", "CLOSE" }
            .ToDictionary(p => p, p => p == "BestScore" ? "Best Score" : p == "BonusLevel" ? "Bonus Level" : p.Substring(0, 1) + p.Substring(1).ToLower());
        return game;
    }

    /// <summary>The launch scene: the play scene in its title state, with the menu, shop and daily rewards.</summary>
    static void MainMenu()
    {
        // The launch scene is the whole play scene plus a second canvas; the GameManager built
        // there receives the rewards panels below.
        var game = GamePlay();
        var canvas = Panel("MenuCanvas", null).transform;
        var menu = Add<UIMainMenu>("UIMainMenu");
        menu.MenuRootObj = Panel("MenuRoot", canvas);
        var root = menu.MenuRootObj.transform;
        menu.Soundbtn = Panel("Btn-Sound", root, true, typeof(Button), typeof(Image));
        menu.soundButtonTexs = new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
        menu.inputValue = TextInput("LevelInput", root);
        // The help and about pop-ups each use one panel for both of their fields.
        menu.HelpPopUp = menu.PopUp_HelpBtn = Panel("HelpPopUp", canvas, false, typeof(Animator), typeof(CrossyBall));
        menu.AboutPopUp = menu.PopUp_AboutBtn = Panel("AboutPopUp", canvas, false, typeof(Animator), typeof(CrossyBall));
        menu.SplashObj = Panel("Splash", canvas, false, typeof(Animator), typeof(CrossyBall));
        Add<SceneCaller>("SceneCaller", canvas);

        // The character shop: two pages of three characters.
        var shop = Panel("Shop", canvas).transform;
        var stage = Panel("Stage", shop).transform;
        // Two pages 1080 units apart along x inside the stage; SwipeLevels is handed that stage.
        var pages = Many(2, i => Obj("Page" + (i + 1), stage, i * 1080, 0, 0, typeof(RectTransform)).transform);
        var pager = Add<SwipeLevels>("ShopPager", shop);
        pager.Stage = stage;
        pager.left = UI<Button>("Btn-Left", shop);
        pager.Right = UI<Button>("Btn-Right", shop);
        var characters = Add<CharacterManager>("CharacterManager", shop);
        // i / 3 puts characters 0 to 2 on page 1 and characters 3 to 5 on page 2.
        characters.Characters = Many(6, i => UI<Image>("Character" + i, pages[i / 3]));
        // Every character image starts with the locked sprite.
        foreach (var image in characters.Characters) image.sprite = lockedSprite;
        characters.UnlockedSprite = ballSprites;
        characters.CointCount = Label("ShopCoins", shop);
        characters.CharacterUnlockedPanel = Panel("CharacterUnlocked", shop, false);
        UI<Image>("UnlockedCharacter", Panel("Frame", characters.CharacterUnlockedPanel.transform).transform);
        characters.notEnoughCoins = Panel("NotEnoughCoins", shop, false);
        characters.selected = (RectTransform)Panel("Selected", shop).transform;
        characters.CharacterUnlockedEffects = UI<ParticleSystem>("UnlockEffects", shop);

        // The daily rewards, shown at launch.
        var rewards = Add<DailyRewards>("DailyRewards");
        // Seven daily rewards of coins, from 10 on day 1 up to 70 on day 7; GetReward(day) reads
        // entry day - 1.
        rewards.rewards = Many(7, i => new Reward { unit = "coins", reward = 10 * (i + 1) }).ToList();
        game.DailyRewardedPanel = Panel("DailyRewardsPanel", canvas);
        game.Overlay = Panel("Overlay", canvas);
        // Both panels start at zero scale, so they are hidden without being deactivated.
        game.DailyRewardedPanel.transform.localScale = game.Overlay.transform.localScale = Vector3.zero;
        var rewardUI = Add<DailyRewardsInterface>("DailyRewardsInterface", game.DailyRewardedPanel.transform);
        rewardUI.rewardText = Label("RewardText", game.DailyRewardedPanel.transform);
        rewardUI.btnClaim = UI<Button>("Btn-Claim", game.DailyRewardedPanel.transform);
        Add<IntegrationDailyRewards>("IntegrationDailyRewards");
    }

    /// <summary>The level map: nodes 1 to 80, the player on it, its pop-up and the dragging camera.</summary>
    static void Map()
    {
        // The map scene builds its own GameManager and AudioManager each time it loads.
        Managers();
        Tagged(Obj("MainCamera", null, 0, 40, -34, typeof(Camera), typeof(cameradragger)), "MainCamera");
        var map = Add<LevelSelectionPlayer>("LevelPlayer");
        // The Animator goes on the same object as LevelSelectionPlayer.
        map.levelplayer = map.gameObject.AddComponent<Animator>();
        Obj("PlayerMesh", map.transform, typeof(MeshRenderer), typeof(MeshFilter));
        map.Levels = Many(80, i =>
        {
            // The nodes are named 1 to 80 and zigzag: odd levels at x -3, even levels at x 3, 15
            // units apart in z, so level 80 sits at z 1185.
            var node = Obj((i + 1).ToString(), null, i % 2 == 0 ? -3 : 3, 0, i * 15, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(LevelInput));
            // Every node starts with the locked mesh and the plain material.
            node.GetComponent<MeshFilter>().mesh = lockedMesh;
            node.GetComponent<MeshRenderer>().sharedMaterial = plainMat;
            Add<TextMesh>("Label", node.transform);
            return node.transform;
        });
        map.stages = stageMeshes;
        map.stageMat = stageMats;
        map.levelunlocked = Add<ParticleSystem>("LevelUnlocked");
        map.levelup = Add<ParticleSystem>("LevelUp");
        map.Arrowpos = Obj("Arrow", null).transform;
        var canvas = Panel("Canvas", null).transform;
        // The play pop-up starts hidden, with its two level texts inside it.
        map.PopUp_Play = Panel("PopUpPlay", canvas, false);
        map.preLevelText = Label("PreLevelText", map.PopUp_Play.transform);
        map.NextLevelText = Label("NextLevelText", map.PopUp_Play.transform);
    }
}
