// The host's part: the engine's scene files are not in the project, so the three scenes are built
// here in code, with the objects, components and field values the scripts read, and the animation
// clips whose events the scripts rely on and the effects' prefabs are registered with the engine
// stand-in. Clips, sprites and prefabs are blank placeholders with names.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the three scenes in code and registers each builder with StandIn under the
/// names Loading, Begin and MainGame. Register must run before Program boots "Loading". Register
/// also adds the animation clips, whose timed events name the methods they call, and the effect
/// prefabs. Each builder makes objects through Node, then writes the component fields directly, so
/// the scripts' references are set before those scripts run. BuildLoading fills the persistent
/// LoadData root with the sounds, music, towers, heroes and pool prefabs. BuildBegin and
/// BuildMainGame wire the menu panels and the battle's UI.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Tower slots per side. LoadData.Start sizes towerTypes from towerPlayers.Length, so this is
    /// also how many "TowerCharacter" keys it parses, 0 to 5.
    /// </summary>
    const int Towers = 6;

    public static void Register()
    {
        // Scene names map to their builders.
        StandIn.RegisterScene("Loading", BuildLoading);
        StandIn.RegisterScene("Begin", BuildBegin);
        StandIn.RegisterScene("MainGame", BuildMainGame);

        // Turrets: an event turns the gun, a later one fires; the tesla only fires.
        string[] shots = { "ShootMachineGun", "ShootCanonGun", "ShootFlameGun", "ShootRocketGun", "ShootLaserGun", "ShootTeslaGun", "ShootPlasmaGun" };
        // Clip lengths in seconds, parallel to shots. Index i names clip "Shoot" + (i + 1), so
        // Shoot1 is the machine gun at 1.5 s and Shoot7 the plasma gun at 2.5 s.
        float[] lengths = { 1.5f, 2f, 1.5f, 2.5f, 2f, 2f, 2.5f };
        for (int i = 0; i < shots.Length; i++)
        {
            // Index 5 is GunType.TESLA, so Shoot6 gets the fire event at 0.6 s alone; every other
            // clip turns the gun at 0.2 s first.
            if (i == 5)
                StandIn.AddClip("Shoot6", lengths[i], true, (0.6f, shots[i]));
            else
                StandIn.AddClip("Shoot" + (i + 1), lengths[i], true, (0.2f, "RotateBeforeShoot"), (0.6f, shots[i]));
        }
        // Clips that end by hiding their object.
        StandIn.AddClip("CanvasChoosePlayHide", 0.3f, false, (0.3f, "HideCanvas"));
        // Each event sits at the clip's own length, 0.3 s, so the object hides just as its clip
        // finishes.
        StandIn.AddClip("CanvasChooseCharacterOut", 0.3f, false, (0.3f, "SetActiveFalse"));
        StandIn.AddClip("CanvasBuyHide", 0.3f, false, (0.3f, "SetFalseGameObject"));
        StandIn.AddClip("EndGameOut", 0.3f, false, (0.3f, "HideGameObject"));
        StandIn.AddClip("BonusCoinsOut", 0.3f, false, (0.3f, "SetActiveFalse"));
        StandIn.AddClip("ItemShowOut", 0.3f, false, (0.3f, "SetActiveFalse"));
        // Beam is the default state of the laser and tesla beam prefabs built in Beam below.
        StandIn.AddClip("Beam", 0.3f, false, (0.3f, "SetActiveFalse"));
        // Break is one second long and is the default state of both break effects.
        StandIn.AddClip("Break", 1f, false, (1f, "SetActiveFalse"));
        // The enemy hero's clip gives its State back to 0 at each end.
        StandIn.AddClip("EnemyHero", 1f, true, (1f, "ChangeState"));

        // The powers' effects, loaded from Resources: each copy's clip ends by deleting it.
        StandIn.AddClip("EffectItem", 2f, false, (2f, "DeleteObj"));
        // Each effect prefab starts in EffectItem, so its DeleteObj event fires 2 s after a copy
        // appears.
        foreach (string effect in new[] { "IcePower", "PoisonPower", "ThunderStormFlash", "ThunderStormHit", "Tornaldo" })
        {
            GameObject prefab = StandIn.AddPrefab("Prefabs/EffectItem/" + effect);
            Animated(prefab, "EffectItem");
            prefab.AddComponent<DeleteGameObject>();
        }
    }

    /// <summary>
    /// Parents the object to parent when one is given, otherwise it stays at the scene root. Then
    /// it sets the local position with z 0 and sets the active state last. Components added after
    /// Node on an inactive node are added to an inactive object.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A Text on an active child of parent.
    /// </summary>
    static Text Label(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Calls make with 0 to count - 1 in order, so nodes made inside make are parented in index
    /// order.
    /// </summary>
    static T[] Array<T>(int count, Func<int, T> make)
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
            items[i] = make(i);
        return items;
    }

    /// <summary>
    /// Sprites("Hero", 6) gives sprites Hero0 to Hero5.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        return Array(count, i => new Sprite(name + i));
    }

    /// <summary>
    /// A null defaultState gives the Animator no starting clip; a name picks one of the clips added
    /// in Register.
    /// </summary>
    static Animator Animated(GameObject go, string defaultState = null)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.defaultState = defaultState;
        return animator;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Bullets with gravity 0 fly straight. The canon ball gets 1, which BulletCanonController
    /// feeds into its arc's upward speed.
    /// </summary>
    static Rigidbody2D Body(GameObject go, float gravityScale)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    // Three background pictures, one of which the scripts turn on.
    static GameObject Backgrounds(string name)
    {
        // All three pictures start off, named Background0 to Background2.
        GameObject backgrounds = Node(name, null);
        for (int i = 0; i < 3; i++)
            Node("Background" + i, backgrounds, false);
        return backgrounds;
    }

    static void BuildLoading()
    {
        Node("InitGame", null).AddComponent<InitGame>();
        Node("LoadingScene", null).AddComponent<LoadingScene>();

        // LoadData.Awake keeps this root across scene loads, so the sounds, music, towers, heroes
        // and pools under it outlive Loading.
        GameObject root = Node("LoadData", null);
        LoadData data = root.AddComponent<LoadData>();

        GameObject fx = Node("FXSounds", root);
        fx.AddComponent<AudioSource>();
        FXSounds sounds = fx.AddComponent<FXSounds>();
        // Reflection over FXSounds' public fields gives each AudioClip field one clip named after
        // the field. Each AudioClip[] field gets six clips, for example rainOfFires0 to
        // rainOfFires5, which RainOfFirerBulletController picks from by Length. Fields of other
        // types are left alone.
        foreach (FieldInfo field in typeof(FXSounds).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sounds, new AudioClip(field.Name));
            else if (field.FieldType == typeof(AudioClip[]))
                field.SetValue(sounds, Array(6, i => new AudioClip(field.Name + i)));

        GameObject music = Node("Musics", root);
        music.AddComponent<AudioSource>();
        // The order matters: Musics.Start plays element 0 as the menu music, and 1 to 3 are the
        // battle music.
        music.AddComponent<Musics>().backgroundMusic = new[] { new AudioClip("MenuMusic"), new AudioClip("BattleMusic1"), new AudioClip("BattleMusic2"), new AudioClip("BattleMusic3") };

        GameObject players = Node("PlayerTowers", root);
        GameObject enemies = Node("EnemyTowers", root);
        data.parentPlayer = players.transform;
        data.parentEnemy = enemies.transform;
        data.parentOther = Node("Pools", root).transform;
        // Towers are named by index, 0 to 5, and start inactive under their side's parent.
        data.towerPlayers = Array(Towers, i => Tower(i, players, false));
        data.towerEnemys = Array(Towers, i => Tower(i, enemies, true));
        data.playerCharacter = Heroes("PlayerHero", players, false);
        data.enemysCharacter = Heroes("EnemyHero", enemies, true);
        // Only the enemy hero group gets a controller, a body with gravity 1 and a collider, so it
        // can fall when EnemyFloor goes.
        data.enemysCharacter.AddComponent<CharacterEnemyController>();
        Body(data.enemysCharacter, 1f);
        Box(data.enemysCharacter, 1f, 2f);
        data.characterSprites = Sprites("Hero", 6);
        // Five tower sprites for six tower slots.
        data.towerSpriteNomals = Sprites("Tower", 5);

        // The pools' prefabs: inactive, so their copies are made inactive.
        GameObject prefabs = Node("Prefabs", root, false);
        // The order must follow GunType, because GetObjectPoolingBullet(number) reads
        // bulletPrefabs[number - 1]. Number 2 gives CanonBall at index 1.
        data.bulletPrefabs = new[]
        {
            Bullet("MachineBullet", prefabs, 0f), Bullet("CanonBall", prefabs, 1f), Bullet("FlameBullet", prefabs, 0f),
            Bullet("Rocket", prefabs, 0f), Beam("LaserBeam", prefabs), Beam("TeslaBeam", prefabs), Bullet("PlasmaBullet", prefabs, 0f)
        };
        // Index 1 is the canon ball and 3 the rocket; their controllers aim them at a target on
        // enable or each frame.
        data.bulletPrefabs[1].AddComponent<BulletCanonController>();
        data.bulletPrefabs[3].AddComponent<RocketBulletController>();
        GameObject fireBall = Node("FireBall", prefabs, false);
        fireBall.AddComponent<RainOfFirerBulletController>();
        // GetObjectPollingRainOfFire(0) returns copies of this single fire ball.
        data.rainOfFirePrefabs = new[] { fireBall };
        // Index 0 is the tower's break effect, 1 the hero's, as in LoadData's field.
        data.breakEffectPrefabs = new[] { Effect("TowerBreak", prefabs), Effect("HeroBreak", prefabs) };
    }

    // A tower named by its index: guns 0-6 (an enemy's carry the turrets), 7 the light, 8 the shield.
    static GameObject Tower(int index, GameObject parent, bool enemy)
    {
        GameObject tower = Node(index.ToString(), parent, false);
        tower.AddComponent<SpriteRenderer>();
        Body(tower, 1f);
        Box(tower, 1.2f, 3f);
        // Seven holders, Gun0 to Gun6, in GunType order. A player tower's holders stay empty,
        // since only enemy towers carry turrets.
        for (int gun = 0; gun < 7; gun++)
        {
            // The box is 3 units tall around the tower's centre, so y 1.5 sets each holder on its
            // top edge.
            GameObject holder = Node("Gun" + gun, tower, false, 0f, 1.5f);
            if (!enemy)
                continue;
            GameObject turret = Node("Turret", holder);
            Animated(turret);
            // The muzzle sits 0.8 left of the turret. Enemy towers spawn at positive x, so the
            // shots leave toward the player's side.
            Node("Muzzle", turret, true, -0.8f, 0f);
            // The loop index cast to GunType picks one controller for each of the seven values.
            switch ((GunType)gun)
            {
                case GunType.MACHINE: turret.AddComponent<MachineController>(); break;
                case GunType.CANON: turret.AddComponent<CanonController>(); break;
                case GunType.FLAME: turret.AddComponent<FlameController>(); break;
                case GunType.ROCKET: turret.AddComponent<RocketController>(); break;
                case GunType.LASER: turret.AddComponent<LaserController>(); break;
                case GunType.TESLA: turret.AddComponent<TeslaController>(); break;
                case GunType.PLASMA: turret.AddComponent<PlasmaController>(); break;
            }
        }
        // Light and Shield follow the seven guns, so they are children 7 and 8. Only a player
        // tower's controller is given its light.
        GameObject light = Node("Light", tower, false);
        Node("Shield", tower, false);
        if (enemy)
            tower.AddComponent<TowerEnemyController>();
        else
            tower.AddComponent<TowerPlayerController>().lightChoose = light;
        return tower;
    }

    // The six heroes of a side, then the talk bubble as child 6.
    static GameObject Heroes(string name, GameObject parent, bool enemy)
    {
        // Children 0 to 5 are heroes; Talk, made after the loop, is child 6.
        GameObject heroes = Node(name, parent, false);
        for (int i = 0; i < 6; i++)
        {
            GameObject hero = Node("Hero" + i, heroes, false);
            // Enemy heroes start in EnemyHero, whose ChangeState event at 1 s is answered by
            // ChangeStateAnimEnemy.
            Animated(hero, enemy ? "EnemyHero" : null);
            if (enemy)
                hero.AddComponent<ChangeStateAnimEnemy>();
        }
        Node("Talk", heroes, false);
        return heroes;
    }

    static GameObject Bullet(string name, GameObject parent, float gravityScale)
    {
        GameObject bullet = Node(name, parent, false);
        Body(bullet, gravityScale);
        // A 0.4 by 0.4 trigger, so bullets sense towers without pushing them.
        Box(bullet, 0.4f, 0.4f, true);
        return bullet;
    }

    // A beam 10 units long at scale 1; its tip, child 0, carries the trigger.
    static GameObject Beam(string name, GameObject parent)
    {
        // The DisableGameObject component is on the same object as the Beam clip, whose
        // SetActiveFalse event comes at 0.3 s. The tip sits at x 10 to match the 10-unit length.
        GameObject beam = Node(name, parent, false);
        Animated(beam, "Beam");
        beam.AddComponent<DisableGameObject>();
        Box(Node("Tip", beam, true, 10f, 0f), 0.2f, 0.5f, true);
        return beam;
    }

    static GameObject Effect(string name, GameObject parent)
    {
        // The same pattern as Beam, with the one-second Break clip.
        GameObject effect = Node(name, parent, false);
        Animated(effect, "Break");
        effect.AddComponent<DisableGameObject>();
        return effect;
    }

    static void BuildBegin()
    {
        GameObject backGround = Backgrounds("Backgrounds");
        GameObject backGroundLoad = Backgrounds("LoadBackgrounds");
        GameObject spinner = Node("Spinner", null, false);

        GameObject canvas = Node("Canvas", null);
        GameObject mainMenu = Node("MainMenu", canvas, false);

        GameObject popUp = Node("PopUp", canvas, false);
        PopUpController popUpController = popUp.AddComponent<PopUpController>();
        popUpController.txtInformation = Label("Text", popUp);
        // Seven messages for indices 0 to 6: 2 not enough coins, 5 the level-10 lock, 6 friends.
        popUpController.stringInformations = new[]
        {
            "Coming soon", "Coming soon", "You don't have enough coins", "Coming soon", "Coming soon",
            "This hero unlocks at level 10", "Playing with friends is not available yet"
        };

        GameObject store = Node("Store", canvas, false);
        Animated(store);
        ShopController shop = store.AddComponent<ShopController>();
        shop.yourCoins = Label("Coins", store);
        shop.showCanGetCoinsAds = Node("AdsBadge", store);
        CanvasBuyMoreController buyMore = store.AddComponent<CanvasBuyMoreController>();
        buyMore.shopController = shop;
        buyMore.realStore = Node("RealStore", store, false);
        // Five price labels sit under RealStore, which starts off, while AdsStore starts on.
        buyMore.realTextNominal = Array(5, i => Label("Price" + i, buyMore.realStore));
        buyMore.adsStore = Node("AdsStore", store);
        GameObject[] ads = Array(6, i => Node("Ad" + i, buyMore.adsStore));
        // Ad i, its button, its Count label and its GetIt child share the index i through ads[i].
        // All six buttons start non-interactable.
        buyMore.btnClickShowAds = Array(6, i => ads[i].AddComponent<Button>());
        foreach (Button button in buyMore.btnClickShowAds)
            button.interactable = false;
        buyMore.textNumberClickedAds = Array(6, i => Label("Count", ads[i]));
        buyMore.buttonGetIts = Array(6, i => Node("GetIt", ads[i], false));

        GameObject playMenu = Node("PlayMenu", canvas, false);
        GameObject help = Node("Help", canvas, false);
        Animated(playMenu);
        CanvasChoosePlay choosePlay = playMenu.AddComponent<CanvasChoosePlay>();
        choosePlay.backGround = backGround;
        choosePlay.mainCavasMenu = mainMenu;
        choosePlay.shoppingCanvas = store;
        choosePlay.backGroundLoadScene = backGroundLoad;
        choosePlay.snipper = spinner;
        choosePlay.helpPanel = help;
        choosePlay.popUp = popUp;
        choosePlay.txtNumberLevel = Label("Level", playMenu);
        choosePlay.yourPoints = Label("Points", playMenu);
        choosePlay.slideImageStar = Node("StarBar", playMenu).AddComponent<Image>();

        HelpPanelController helpPanel = help.AddComponent<HelpPanelController>();
        helpPanel.backGround = backGround;
        helpPanel.mainCanvasPlay = playMenu;
        GameObject pages = Node("Pages", help);
        ScrollSnapRect pager = pages.AddComponent<ScrollSnapRect>();
        pager.content = pages.transform;
        pager.txtInformationTut = Label("Text", help);
        pager.stringInformations = new[]
        {
            "Tap your towers to choose them, then tap an enemy tower to attack it.",
            "Enemy turrets shoot your towers; the bar on top shows your health.",
            "When the power bar is full, choose an item: healing or shield on your tower, your hero's attack on an enemy tower.",
            "Bring down every enemy tower to win the level."
        };
        // One page per tip, so the pager has as many pages as stringInformations, four.
        for (int i = 0; i < pager.stringInformations.Length; i++)
            Node("Page" + i, pages);

        GameObject chooseHero = Node("ChooseHero", canvas, false);
        Animated(chooseHero);
        CanvasChooseCharacter chooseCharacter = chooseHero.AddComponent<CanvasChooseCharacter>();
        // Six top and six bottom names, parallel to the six Hero nodes below.
        chooseCharacter.topNameCharacters = new[] { "Human", "Warrior", "Orc", "Wizard", "Undead", "Paladin" };
        chooseCharacter.botNameCharacters = new[] { "Ice", "Ice", "Rain of fire", "Tornado", "Poison", "Thunderstorm" };
        chooseCharacter.txtTopName = Label("TopName", chooseHero);
        chooseCharacter.txtBottomName = Label("BottomName", chooseHero);
        chooseCharacter.txtCoinsBuy = Label("Price", chooseHero);
        chooseCharacter.popUp = popUp;
        GameObject heroes = Node("Heroes", chooseHero);
        chooseCharacter.scr = heroes.AddComponent<ScrollSnapRectItem>();
        chooseCharacter.scr.content = heroes.transform;
        for (int i = 0; i < 6; i++)
            Node("Hero" + i, heroes);

        GameObject settings = Node("Settings", canvas, false);
        Node("Credits", canvas, false).AddComponent<CreditController>().canvasSetting = settings;

        // The DailyGift object starts active, while its Panel starts off.
        GameObject dailyGift = Node("DailyGift", canvas);
        NotificationTest notification = dailyGift.AddComponent<NotificationTest>();
        notification.gift = Node("Panel", dailyGift, false);
        notification.buttonGetGifts = Array(3, i => Node("Gift" + i, notification.gift));
        notification.particles = Array(3, i => Node("Particle" + i, notification.gift, false));
        notification.textCollected = Array(3, i => Label("Coins" + i, notification.gift));
        // showCoins reuses the labels' own objects, so showing entry i shows label i.
        notification.showCoins = Array(3, i => notification.textCollected[i].gameObject);

        // Added last, after every field it reads; its Start turns on either the main menu or the
        // store.
        MainMenuController menu = canvas.AddComponent<MainMenuController>();
        menu.mainCanvasMenu = mainMenu;
        menu.shoppingCanvas = store;
    }

    static void BuildMainGame()
    {
        GameObject cameraObject = Node("Main Camera", null);
        // The MainCamera tag is what Camera.main looks up. At z -10 the camera stands in front of
        // the objects at z 0.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<Animation>();

        // The player's towers stand on the ground; the enemy's on a raised floor that the enemy
        // hero falls from when the floor goes.
        GameObject ground = Node("Ground", null, true, 0f, -6f);
        // The 2-unit box centred at y -6 has its top at -5.
        ground.tag = "Finish";
        Box(ground, 60f, 2f);
        // The 12-wide box centred at x 8.5 spans 2.5 to 14.5, with its top at -4.
        GameObject floor = Node("EnemyFloor", null, true, 8.5f, -4.5f);
        Box(floor, 12f, 1f);

        GameObject levelObject = Node("LevelManager", null);
        LevelManager level = levelObject.AddComponent<LevelManager>();
        level.cameraMain = cameraObject;
        level.towerFloorEnemy = floor;
        // Point i sits at x -3.5 - 1.6 i, so 0 gives -3.5 and 6 gives -13.1. The enemy's points
        // mirror these from 3.5 to 13.1, still over the 14.5 end of the floor.
        level.pointSpawnPlayer = Array(7, i => Node("SpawnPlayer" + i, null, true, -3.5f - 1.6f * i, -3.5f));
        level.pointSpawnEnemy = Array(7, i => Node("SpawnEnemy" + i, null, true, 3.5f + 1.6f * i, -2.5f));
        // Each spawn point carries its own Animator, the one used where a tower appears.
        level.animsAppearTowerPlayer = Array(7, i => Animated(level.pointSpawnPlayer[i]));
        level.animAppearTowerEnemy = Array(7, i => Animated(level.pointSpawnEnemy[i]));
        level.backGrounds = Backgrounds("Backgrounds");
        level.backGroundLoadScene = Backgrounds("LoadBackgrounds");
        level.snipper = Node("Spinner", null, false);

        GameObject ui = Node("UI", null);
        level.levelText = Label("LevelText", ui);
        level.levelText.gameObject.SetActive(false);
        level.imgSlideHealthPlayer = Node("PlayerBar", ui).AddComponent<Image>();
        level.imgSlideHealthEnemy = Node("EnemyBar", ui).AddComponent<Image>();
        // The same Image goes into both fields, so a change made through either field shows in the
        // other.
        level.imgSlidePower = level.powerUpImage = Node("PowerBar", ui).AddComponent<Image>();
        level.powerUpReady = Node("PowerReady", ui, false);
        level.imgCharacterPlayer = Node("PlayerHero", ui).AddComponent<Image>();
        level.imgCharacterEnemy = Node("EnemyHero", ui).AddComponent<Image>();
        level.spriteFollowCharacter = Sprites("Item", 6);

        GameObject items = Node("Items", ui, false);
        items.AddComponent<ItemShowController>();
        items.AddComponent<DisableGameObject>();
        level.itemShowCanvas = items;
        level.itemPowerAnim = Animated(items);
        // Three item slots, each with an inactive Choose child at the same index in bgChooseItems.
        level.itemFollowCharacters = Array(3, i => Node("Item" + i, items).AddComponent<Image>());
        level.bgChooseItems = Array(3, i => Node("Choose", level.itemFollowCharacters[i].gameObject, false));

        GameObject end = Node("EndGame", ui, false);
        Animated(end);
        level.canvasEndGame = end;
        EndGameCanvas endGame = end.AddComponent<EndGameCanvas>();
        // The texts in the order win, lose, pause.
        endGame.stringStateGame = new[] { "You Win", "You Lose", "Pause" };
        endGame.txtStateGame = Label("State", end);
        endGame.currentLeveltxt = Label("Level", end);
        endGame.objCoinsShow = Node("CoinsShow", end, false);
        endGame.yourCoinsCollected = Label("Coins", endGame.objCoinsShow);
        endGame.sunShine = Node("SunShine", end, false);
        endGame.Hand = Node("Hand", end, false);
        endGame.canvasRateUs = Node("RateUs", end, false);
        endGame.showGift = Node("Gift", end, false);
        endGame.bonusCoins = Node("BonusCoins", end, false);
        endGame.bonusCoins.AddComponent<BonusCoins>();
        // The bonus coins button starts non-interactable, like the ad buttons in the store.
        endGame.bonusCoins.AddComponent<Button>().interactable = false;
        endGame.bonusCoins.AddComponent<DisableGameObject>();
        Animated(endGame.bonusCoins);
        // Names are picked by index, so buttons[0] is NextLevel through buttons[4] Resume, as
        // assigned below.
        GameObject[] buttons = Array(5, i => Node(new[] { "NextLevel", "PlayAgain", "MainMenu", "Shop", "Resume" }[i], end, false));
        foreach (GameObject button in buttons)
            button.AddComponent<Button>();
        endGame.objNextLevel = buttons[0];
        endGame.objPlayAgain = buttons[1];
        endGame.objMainMenu = buttons[2];
        endGame.objShop = buttons[3];
        endGame.objResume = buttons[4];
    }
}
