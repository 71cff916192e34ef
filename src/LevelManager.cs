/*
 * Runs one battle scene between the player's towers and an enemy side. On start it reads the level
 * layout from a text resource and spawns both sides' towers and heroes through staggered
 * coroutines. Tower health is summed into totals that drive two fill-bar images. Update polls
 * flags that other components set: a shake counter, a request to recharge the player's power item,
 * and a pending player item attack, which it turns into an effect on enemy towers. A rescheduling
 * coroutine makes the enemy hero heal, shield or attack after random waits, and pause, resume and
 * scene exits share flags, Time.timeScale and one reset coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the running manager. Awake assigns it, so other scripts can use it from
    /// their own Start onward. A later instance replaces it.
    /// </summary>
    public static LevelManager THIS;
    [Header("Tower Spawn Point")]
    public GameObject[]  pointSpawnPlayer;
    /// <summary>
    /// Same layout as the player side: indexes below numberEnemyTower hold tower positions, and
    /// index numberEnemyTower holds the enemy hero position.
    /// </summary>
    public GameObject[] pointSpawnEnemy;
    /// <summary>
    /// AppearTowerPlayer plays indexes 0 through NumberTower inclusive. ResetTowerToDefault plays
    /// as many as it found active towers.
    /// </summary>
    public Animator[] animsAppearTowerPlayer;
    /// <summary>
    /// Played for indexes 0 through numberEnemyTower inclusive when the enemy side appears.
    /// </summary>
    public Animator[] animAppearTowerEnemy;

    public GameObject towerFloorEnemy;


    //tower enemy
    public GameObject[] towerEnemys;
    /// <summary>
    /// Set from the level file's "Number" line; it bounds the enemy spawn and reset loops.
    /// </summary>
    public int numberEnemyTower;
    /// <summary>
    /// Set from the level file's "Hero" line. It picks the enemy hero's child object, portrait
    /// sprite, sound set and skill.
    /// </summary>
    public int numberHeroChoose;
    /// <summary>
    /// Stays NONE until AppearTowerEnemy finishes its waits and maps numberHeroChoose to a skill.
    /// While it is NONE, an enemy attack roll has no effect.
    /// </summary>
    private TypeItem typeSkillOfEnemys; // item be use by skill of hero enemy .
    /// <summary>
    /// Six slots, filled by lines Tower1 to Tower6. The value indexes LoadData's tower sprites and
    /// the "TowerHealth" preference keys.
    /// </summary>
    private int[] towerTypeEnemys; //tower type of tower enemy
    /// <summary>
    /// The value is used as a child index on the enemy tower to enable its gun, and is cast to
    /// GunType.
    /// </summary>
    private int[] gunTypeEnemys; // gun tue of tower enemy
    /// <summary>
    /// Raw per-gun levels from the level file's GunDame line, before they are multiplied into
    /// dameEnemyGuns.
    /// </summary>
    public int[] listLevelGunEnemys; // list level gun enemy .

    //background
    public GameObject backGroundLoadScene;
    public GameObject snipper;
    public GameObject backGrounds;


    [Header("UI Play Game")]

    public Image imgSlideHealthEnemy;
    public Image imgSlideHealthPlayer;
    public Image imgSlidePower;
    public Image imgCharacterPlayer;
    public Image imgCharacterEnemy;

    //health
    private int healthPlayer;
    /// <summary>
    /// healthPlayer and healthEnemy are totals summed while towers spawn. The current values are
    /// lowered by the Caculator methods, and the bars show current divided by total.
    /// </summary>
    private int healthEnemy;
    private int currentHealthEnemy;
    private int currentHealthPlayer;
    
    /// <summary>
    /// PauseGame acts only in PLAY, and the enemy's item routine acts only in PLAY.
    /// </summary>
    public GameState gameState;

    public GameObject canvasEndGame;
    /// <summary>
    /// True while paused or leaving the scene. It stops PauseGame from running a second time.
    /// </summary>
    private bool buttonPauseCLicked;
    /// <summary>
    /// One-shot guard: after the first transition or menu button, later clicks are ignored.
    /// </summary>
    private bool isClick;
    //ui game play
    public Text levelText; // level text when start game .
    public Animator itemPowerAnim;
    public GameObject itemShowCanvas;
    public Image[] itemFollowCharacters;
    public GameObject[] bgChooseItems;
    public Sprite[] spriteFollowCharacter;
    public Image powerUpImage;
    /// <summary>
    /// Shown when the power charge finishes, and hidden again when a new charge starts.
    /// </summary>
    public GameObject powerUpReady; // object effect item power ready .
    private Animator canvasEndGameAnim;

    //animation of hero
    public Animator animPlayerCharacter;
    public Animator animEnemyCharacter;

    //item power
    public bool useItemPower; // is use item ;
    public TypeItem itemUsing;
    /// <summary>
    /// Consumed by Update to start one UpPowerItem charge. Start sets it true, so the first charge
    /// begins on the first frame.
    /// </summary>
    public bool resetUpPowerItem;
    /// <summary>
    /// Holds the most recent single-target effect. It is parented to the hit tower, so it follows
    /// that tower.
    /// </summary>
    public GameObject objSaveItemPowerUsing; // save item be use and destroy when not be used 
    /// <summary>
    /// Update consumes this as a one-frame trigger and fires whatever itemUsing holds at that
    /// moment.
    /// </summary>
    public bool isPlayerUseItemAttack;
    /// <summary>
    /// Index into LoadData.THIS.towerEnemys that Update's ice, poison, thunderstorm and
    /// rain-of-fire branches aim at.
    /// </summary>
    public int numberEnemyAttackByItem; // number of tower enemy be attack by one thunder storm .. 
    /// <summary>
    /// False means no enemy item use is scheduled, so Update starts EnemyUseItemPower and sets it
    /// true.
    /// </summary>
    private bool isEnemyUseItemPower;

    // list tower of enemy and player
    public List<TowerEnemyController> listTowerEnemyControllers;
    public List<TowerPlayerController> listTowerPlayerControllers;

    //audio
    [HideInInspector]
    public AudioClip[] playerAudioClips; // audio of player hero.
    [HideInInspector]
    public AudioClip[] enemyAudioClips; // audio of enemy hero .

    //camera
    public GameObject cameraMain;
    private Animation cameraShakeAnimation;
    /// <summary>
    /// Update plays the shake and clears the counter whenever the value mod 4 is 1.
    /// </summary>
    public int numberShake;

    //dame of guns
    public int[] damePlayerGuns = new int[7];
    private int[] dameForGunPlayerLevel1s = new int[] { 3, 22, 25, 35, 9, 12, 50 };

    /// <summary>
    /// Per-gun enemy damage: the level file's gun level times the enemy level-1 base, computed
    /// while parsing GunDame.
    /// </summary>
    public int[] dameEnemyGuns = new int[7];
    private int[] dameForGunEnemyLevel1s = new int[] { 3, 20, 23, 33, 7, 10, 45 };
    /// <summary>
    /// Filled in NextLevel with tower indexes 0 to NumberTower-1.
    /// </summary>
    public List<int> listPlayersLiving = new List<int>();

    private void Awake()
    {
        THIS = this;
        // Runs in Awake, so the orthographic size is set before any Start positions objects.
        EnableCamera();
    }

    // caculatordame for tower player and enemy

    public void CaculatorHealthPlayer(int hitDame)
    {
        currentHealthPlayer -= hitDame;
        // Rounds the fill to two decimals. For example, 233 of 300 gives 0.7767, then 77.67, which
        // rounds to 78, then 0.78.
        imgSlideHealthPlayer.fillAmount = Mathf.Round(((float)currentHealthPlayer / healthPlayer)*100 )/ 100;
    }

    public void CaculatorHealthEnemy(int hitDame)
    {
        currentHealthEnemy -= hitDame;
        // Same rounding as the player bar. Health below zero gives a negative fill.
        imgSlideHealthEnemy.fillAmount = Mathf.Round(((float)currentHealthEnemy / healthEnemy) * 100) / 100;
    }

    // Use this for initialization
    void Start()
    {
        Musics.THIS.musicAudioSource.Stop();
        Musics.THIS.musicAudioSource.loop = true;
        // Integer Random.Range excludes its upper bound, so this picks track 1, 2 or 3. Track 0 is
        // the one ResetTowerToDefault plays when leaving.
        Musics.THIS.musicAudioSource.clip = Musics.THIS.backgroundMusic[UnityEngine.Random.Range(1, 4)];
        Musics.THIS.musicAudioSource.Play();

        // Enables the background child that LoadData chose. ResetTowerToDefault rolls a new choice
        // for the next scene.
        backGrounds.transform.GetChild(LoadData.THIS.randomBackGround).gameObject.SetActive(true);

        gameState = GameState.PLAY;
        buttonPauseCLicked = false;
        isClick = false;
        useItemPower = false;
        itemUsing = TypeItem.NONE;
        resetUpPowerItem = true;

        typeSkillOfEnemys = TypeItem.NONE;
        //canvas
        canvasEndGameAnim = canvasEndGame.GetComponent<Animator>();

        cameraShakeAnimation = Camera.main.GetComponent<Animation>();

        // These arrays must exist before NextLevel runs. AppearTowerEnemy parses the level file
        // synchronously, before its first yield, and writes into them.
        towerTypeEnemys = new int[6];
        gunTypeEnemys = new int[6];
        listLevelGunEnemys = new int[7];

        // The appear coroutines fill these lists once their 0.5 second wait ends, so they are
        // empty for the first frames.
        listTowerEnemyControllers = new List<TowerEnemyController>();
        listTowerPlayerControllers = new List<TowerPlayerController>();

        // appear tower player and enemy ..
        NextLevel(PlayerPrefs.GetInt("CurrentLevel"));

        //dame guns
        for (int i = 0; i < 7; i++)
        {
            // Example: GunLevel1 stored as 3 gives 3 × 22 = 66. A gun level of 0 gives 0 damage.
            damePlayerGuns[i] = PlayerPrefs.GetInt("GunLevel" + i) * dameForGunPlayerLevel1s[i];
        }

        //slider health
        StartCoroutine(UpSlideHealthImage(imgSlideHealthPlayer));
        // Both bars animate from empty to full over one second, replacing the 1 that NextLevel
        // set.
        StartCoroutine(UpSlideHealthImage(imgSlideHealthEnemy));

        //text level
        StartCoroutine(ShowTextLevel());
        LoadData.THIS.playingGame = 1;


        //anim character
        animPlayerCharacter = LoadData.THIS.playerCharacter.transform.GetChild(PlayerPrefs.GetInt("Hero")).GetComponent<Animator>();
        // numberHeroChoose is already parsed here, because the AppearTowerEnemy coroutine ran up
        // to its first yield inside NextLevel.
        animEnemyCharacter = LoadData.THIS.enemysCharacter.transform.GetChild(numberHeroChoose).GetComponent<Animator>();


        // Portraits share one sprite array, indexed by hero number for both sides.
        imgCharacterEnemy.sprite = LoadData.THIS.characterSprites[numberHeroChoose];
        imgCharacterPlayer.sprite = LoadData.THIS.characterSprites[PlayerPrefs.GetInt("Hero")];

    }

    /// <summary>
    /// Maps the saved hero index 0 to 5 to its sound set. Any other value leaves playerAudioClips
    /// as it was.
    /// </summary>
    private void GetAudioOfCharacterPlayer()
    {
        switch (PlayerPrefs.GetInt("Hero"))
        {
            case 0:
                // the character
                playerAudioClips = FXSounds.THIS.soundTheCharacter;
                break;
            case 1:
                // the warrior

                playerAudioClips = FXSounds.THIS.soundTheWarrior;
                break;
            case 2:
                // the orc
                playerAudioClips = FXSounds.THIS.soundTheOrc;
                break;
            case 3:
                //the wizards
                playerAudioClips = FXSounds.THIS.soundTheWizards;
                break;
            case 4:
                // the undead
                playerAudioClips = FXSounds.THIS.soundTheUndead;
                break;
            case 5:
                // the faladins
                playerAudioClips = FXSounds.THIS.soundThePaladins;
                break;
        }
    }

    /// <summary>
    /// Same mapping as the player version, driven by the level file's hero number.
    /// </summary>
    private void GetAudioOfCharacterEnemy()
    {
        switch (numberHeroChoose)
        {
            case 0:
                // the character
                enemyAudioClips = FXSounds.THIS.soundTheCharacter;
                break;
            case 1:
                // the warrior

                enemyAudioClips = FXSounds.THIS.soundTheWarrior;
                break;
            case 2:
                // the orc
                enemyAudioClips = FXSounds.THIS.soundTheOrc;
                break;
            case 3:
                //the wizards
                enemyAudioClips = FXSounds.THIS.soundTheWizards;
                break;
            case 4:
                // the undead
                enemyAudioClips = FXSounds.THIS.soundTheUndead;
                break;
            case 5:
                // the faladins
                enemyAudioClips = FXSounds.THIS.soundThePaladins;
                break;
        }
    }
    // updat every frame
    void Update()
    {
        // camare shake 
        if (numberShake % 4 == 1)
        {
            // Clearing the counter to 0 means one shake for each time the counter reaches 1 again.
            numberShake = 0;
            cameraShakeAnimation.Play("CameraShake");
        }

        if (resetUpPowerItem)
        {
            // The flag is cleared before starting the coroutine, so only one charge runs per
            // request.
            resetUpPowerItem = false;
            StartCoroutine(UpPowerItem());
        }

        if (isPlayerUseItemAttack)
        {
            // Cleared first, so the attack fires on this frame only, even if the branch below
            // starts a coroutine.
            isPlayerUseItemAttack = false; // reset attack if attack  once time 
            // The ice, poison, thunderstorm and rain-of-fire branches each reset the item UI,
            // request a new charge and clear useItemPower before spawning their effect.
            if (itemUsing == TypeItem.ICE)
            {
                FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(0, playerAudioClips.Length)]);
                itemUsing = TypeItem.NONE;
                itemPowerAnim.Play("ItemShowOut");
                ResetDefaultItemShow();

                resetUpPowerItem = true;
                useItemPower = false;
                // The effect is created at the target tower and then parented to it, so it moves
                // with the tower.
                objSaveItemPowerUsing = Instantiate(Resources.Load("Prefabs/EffectItem/IcePower"), LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform.position, this.transform.rotation) as GameObject;
                objSaveItemPowerUsing.transform.parent = LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform;

            }
            else if (itemUsing == TypeItem.POISON)
            {
                FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(0, playerAudioClips.Length)]);
                itemUsing = TypeItem.NONE; // reset item use to none
                itemPowerAnim.Play("ItemShowOut"); // anim show power item out
                ResetDefaultItemShow(); // reset to default

                resetUpPowerItem = true; // item player icon
                useItemPower = false;
                objSaveItemPowerUsing = Instantiate(Resources.Load("Prefabs/EffectItem/PoisonPower"), LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform.position, this.transform.rotation) as GameObject;
                objSaveItemPowerUsing.transform.parent = LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform;
            }

            else if (itemUsing == TypeItem.THUNDERSTORM)
            {
                FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(0, playerAudioClips.Length)]);
                itemUsing = TypeItem.NONE; // reset item use to none
                itemPowerAnim.Play("ItemShowOut"); // anim show power item out
                ResetDefaultItemShow(); // reset to default

                resetUpPowerItem = true;
                useItemPower = false;

                GameObject flashThunderStorm = Instantiate(Resources.Load("Prefabs/EffectItem/ThunderStormFlash")) as GameObject; // create effect thunder storm

                // Top centre of the screen in world space. Z is dropped so the flash lies on the
                // 2D plane.
                Vector3 posScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
                Vector3 pos = new Vector3(posScreen.x, posScreen.y, 0f);

                flashThunderStorm.transform.position = pos; // position of flash thunder status
                // The Y scale stretches the flash to reach the tower. At a distance of 12 units
                // the scale is 1, and at 24 it is 2.
                flashThunderStorm.transform.localScale = new Vector3(1f, Vector3.Distance(pos, LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform.position) / 12f, 0f);

                // Vector3.Angle returns an unsigned angle from straight down. The player attack
                // applies it as positive Z, and the enemy version negates it.
                float angle = Vector3.Angle(LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform.position - pos, Vector3.down);
                Quaternion qua = Quaternion.Euler(0, 0, angle);
                flashThunderStorm.transform.rotation = qua;

                //thunder status attack tower

                objSaveItemPowerUsing = Instantiate(Resources.Load("Prefabs/EffectItem/ThunderStormHit"), LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform.position, this.transform.rotation) as GameObject;
                objSaveItemPowerUsing.transform.parent = LoadData.THIS.towerEnemys[numberEnemyAttackByItem].transform;
            }

            else if (itemUsing == TypeItem.TORNADO)
            {
                // The reset of item state for the tornado happens at the start of
                // TornadoAttackAllEnemy instead of here.
                FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(0, playerAudioClips.Length)]);
                // tornado status for all tower enemy
                StartCoroutine(TornadoAttackAllEnemy());
            }
            else if (itemUsing == TypeItem.RAINOFFIRE)
            {
                FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(0, playerAudioClips.Length)]);
                // reset default and anim 
                itemUsing = TypeItem.NONE; // reset item use to none
                itemPowerAnim.Play("ItemShowOut"); // anim show power item out
                ResetDefaultItemShow(); // reset to default

                resetUpPowerItem = true; // item player icon
                useItemPower = false;

                //create rain of fire bullet attack all tower
                Vector3 posScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 3f / 4f, Screen.height, 0));

                // Three bullets come from the pool at three quarters of the screen width along the
                // top. A random X jitter of 0 to 1 and Y steps of 0, 3 and 6 make them arrive one
                // after another.
                for (int i = 0; i < 3; i++)
                {
                    GameObject bullet = LoadData.THIS.GetObjectPollingRainOfFire(0); // get bullet of rain of fire and attack to tower enemy ..
                    bullet.transform.position = posScreen + new Vector3(UnityEngine.Random.Range(0, 1f), 3*i, 0f);
                    RainOfFirerBulletController bulletController = bullet.GetComponent<RainOfFirerBulletController>();
                    bulletController.target = LoadData.THIS.towerEnemys[numberEnemyAttackByItem];
                    bulletController.isAttackEnemy = true;
                    // The bullet keeps the target index and side flag, so whatever it does on hit
                    // can find the right tower.
                    bulletController.numberTargetAttack = numberEnemyAttackByItem;
                    bullet.SetActive(true);
                }
            }

           
        }

        // After each finished enemy turn the routine clears the flag and Update schedules the next
        // one. If the wait ends outside PLAY, the flag stays true and no further turn is
        // scheduled.
        if (!isEnemyUseItemPower)
        {
            // enemy uses an item power after a random delay
            isEnemyUseItemPower = true;
            StartCoroutine(EnemyUseItemPower());
        }
    }

    /// <summary>
    /// Scans enemy towers in list order and returns the index of the first living one whose
    /// subHealth is above 70, or -1 when none qualifies.
    /// </summary>
    private int GetTowerNeedShieldOrHealth() // return number tower need shield or healing ..
    {
        int number = -1;
        int minHealth = 70;

        for( int i = 0; i < listTowerEnemyControllers.Count; i++)
        {
            if(listTowerEnemyControllers[i].isDead == false && listTowerEnemyControllers[i].subHealth > minHealth)
            {
                number = i;
                return number;
            }
        }
        return number;
    }

    private IEnumerator EnemyUseItemPower()
    {
        // The enemy acts after a random wait of 16 to 19 seconds. The wait uses scaled time, so it
        // stalls while paused.
        yield return new WaitForSeconds(UnityEngine.Random.Range(16f, 19f));

        if(gameState == GameState.PLAY)
        {
            // one time create more effect item 
            isEnemyUseItemPower = false; // reset isEnemyUseItemPower to false to call enemy use item again
            // State 1 on the enemy hero's animator, also set when the hero appears, plays its
            // action animation.
            animEnemyCharacter.SetInteger("State", 1);
            FXSounds.THIS.fxSound.PlayOneShot(enemyAudioClips[UnityEngine.Random.Range(0, enemyAudioClips.Length)]);
            // random use item type
            int randomItemUse = UnityEngine.Random.Range(0, 3);

            // Roll 0 heals. If no tower qualifies, the roll becomes 1, and because the checks
            // below are separate ifs, the same turn falls through to the attack.
            if (randomItemUse == 0) // heal
            {
               int towerNeedHealing = GetTowerNeedShieldOrHealth();
                if(towerNeedHealing != -1)
                {
                    listTowerEnemyControllers[towerNeedHealing].UseHealingPower();
                }
                else
                {
                    randomItemUse = 1;
                }
                
            }
            // Roll 2 shields, and it falls back to the attack the same way as healing.
            if (randomItemUse == 2) // shield
            {
                int towerNeedShield = GetTowerNeedShieldOrHealth();
                if(towerNeedShield != -1)
                {
                    listTowerEnemyControllers[towerNeedShield].UseShieldPower();
                }
                else
                {
                    randomItemUse = 1;
                }
            }
            if (randomItemUse == 1) // attack
            {
                // Picks a random player tower index below NumberTower and draws again until it
                // hits one that is not dead.
                int numberPlayerChoose = UnityEngine.Random.Range(0, PlayerPrefs.GetInt("NumberTower"));

                while (listTowerPlayerControllers[numberPlayerChoose].isDead)
                {
                    numberPlayerChoose = UnityEngine.Random.Range(0, PlayerPrefs.GetInt("NumberTower"));
                }

                // The enemy's skill decides the attack form. ICE and POISON call the tower
                // directly, and the others spawn effects or coroutines.
                switch (typeSkillOfEnemys)
                {
                    case TypeItem.ICE: // ice attack to player
                        listTowerPlayerControllers[numberPlayerChoose].AttackByIce();
                        break;
                    case TypeItem.POISON: // poison attack to player
                        listTowerPlayerControllers[numberPlayerChoose].AttackByPoison();
                        break;
                    case TypeItem.RAINOFFIRE: // rain of fle attack to player
                        Vector3 posScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 3f / 4f, Screen.height, 0));

                        for (int i = 0; i < 3; i++)
                        {
                            GameObject bullet = LoadData.THIS.GetObjectPollingRainOfFire(0); // get bullet of rain of fire and attack to tower player ..
                            bullet.transform.position = posScreen + new Vector3(UnityEngine.Random.Range(0, 1f), 3 * i, 0f);
                            RainOfFirerBulletController bulletController = bullet.GetComponent<RainOfFirerBulletController>();
                            bulletController.target = LoadData.THIS.towerPlayers[numberPlayerChoose];
                            bulletController.isAttackEnemy = false;
                            bulletController.numberTargetAttack = numberPlayerChoose;
                            bullet.SetActive(true);
                        }
                        break;
                    case TypeItem.TORNADO: // tornado attack all player
                        StartCoroutine(TornadoAttackAllPlayer());
                        break;
                    case TypeItem.THUNDERSTORM: // thunder storm attack to player
                        print(numberPlayerChoose);
                        // Passes 0.3 seconds as the gap between the thunderstorm's three strikes.
                        StartCoroutine(AttackPlayerTowerByThunderStorm(numberPlayerChoose, 0.3f));
                        break;
                }
            }
            // random use item power for enemy
            isEnemyUseItemPower = false;
        }
    }

    /// <summary>
    /// Shows "Level : n" with a sound one second after the scene starts.
    /// </summary>
    private IEnumerator ShowTextLevel() // function show text level
    {
        yield return new WaitForSeconds(1f);
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.showLevelText);
        levelText.text = "Level : " + PlayerPrefs.GetInt("CurrentLevel");
        levelText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each living player tower takes 15 damage and an upward impulse three times, so 45 damage in
    /// total.
    /// </summary>
    private IEnumerator TornadoAttackAllPlayer() // tornado attack all tower player
    {
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.tornado);
        GameObject tornado = Instantiate(Resources.Load("Prefabs/EffectItem/Tornaldo"), pointSpawnPlayer[0].transform.position, Quaternion.identity) as GameObject;

        for (int i = 0; i < 3; i++)
        {
            // The waits are 1/3, 2/3 and 1 second, so the hits land at about 0.33, 1 and 2
            // seconds.
            yield return new WaitForSeconds((i+1f)/3);
            for (int iTower = 0; iTower < listTowerPlayerControllers.Count; iTower++)
            {
                if (!listTowerPlayerControllers[iTower].isDead)
                {
                    listTowerPlayerControllers[iTower].TakeDame(15);

                    listTowerPlayerControllers[iTower].m_rigidbody.AddForce(
                          new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(4f, 7f)), ForceMode2D.Impulse);

                }
            }
        }
    }
    /// <summary>
    /// Strikes one player tower with damage that grows each time: 30 at once, then 50 after `time`,
    /// then 70 after another `time`. A strike is skipped once the tower is dead, so the total is at
    /// most 150.
    /// </summary>
    private IEnumerator AttackPlayerTowerByThunderStorm(int numberPlayerChoose, float time)
    {
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.thunderStorm[UnityEngine.Random.Range(0, FXSounds.THIS.thunderStorm.Length)]);


        GameObject flashThunderStorm = Instantiate(Resources.Load("Prefabs/EffectItem/ThunderStormFlash")) as GameObject; // create effect thunder storm

        Vector3 posScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
        Vector3 pos = new Vector3(posScreen.x, posScreen.y, 0f);

        flashThunderStorm.transform.position = pos; // position of flash thunder status
        flashThunderStorm.transform.localScale = new Vector3(1f, Vector3.Distance(pos, LoadData.THIS.towerPlayers[numberPlayerChoose].transform.position) / 12f, 0f);

        float angle = Vector3.Angle(LoadData.THIS.towerPlayers[numberPlayerChoose].transform.position - pos, Vector3.down);
        // The angle is negated here, the opposite of the player's own thunderstorm in Update,
        // which uses +angle.
        Quaternion qua = Quaternion.Euler(0, 0, -angle);
        flashThunderStorm.transform.rotation = qua;

        //thunder status attack tower

        GameObject effecFlash = Instantiate(Resources.Load("Prefabs/EffectItem/ThunderStormHit"), LoadData.THIS.towerPlayers[numberPlayerChoose].transform.position, this.transform.rotation) as GameObject;
        effecFlash.transform.parent = LoadData.THIS.towerPlayers[numberPlayerChoose].transform;

        // Each strike adds an impulse of -2 to 2 in X and 2 to 4 in Y.
        listTowerPlayerControllers[numberPlayerChoose].m_rigidbody.AddForce(
                                new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(2f, 4f)), ForceMode2D.Impulse);

        listTowerPlayerControllers[numberPlayerChoose].TakeDame(30);

        yield return new WaitForSeconds(time);
        if (!listTowerPlayerControllers[numberPlayerChoose].isDead)
        {
            listTowerPlayerControllers[numberPlayerChoose].m_rigidbody.AddForce(
                           new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(2f, 4f)), ForceMode2D.Impulse);

            listTowerPlayerControllers[numberPlayerChoose].TakeDame(50);

            yield return new WaitForSeconds(time);
            if (!listTowerPlayerControllers[numberPlayerChoose].isDead)
            {
                listTowerPlayerControllers[numberPlayerChoose].m_rigidbody.AddForce(
                               new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(2f, 4f)), ForceMode2D.Impulse);

                listTowerPlayerControllers[numberPlayerChoose].TakeDame(70);
            }
        }
    }

    /// <summary>
    /// Resets the item UI and requests a recharge first, then deals 10 damage per tick over three
    /// ticks, 30 in total, to each living enemy tower.
    /// </summary>
    private IEnumerator TornadoAttackAllEnemy() // attack all Tower Enemy 
    {
        itemUsing = TypeItem.NONE; // reset item use to none
        itemPowerAnim.Play("ItemShowOut"); // anim show power item out
        ResetDefaultItemShow(); // reset to default

        resetUpPowerItem = true; // item player icon
        useItemPower = false;

        // The tornado object is spawned at the first enemy spawn point.
        GameObject tornado = Instantiate(Resources.Load("Prefabs/EffectItem/Tornaldo"), pointSpawnEnemy[0].transform.position, Quaternion.identity) as GameObject;

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds((i+1f)/3);
            for (int iTower = 0; iTower < listTowerEnemyControllers.Count; iTower++)
            {
                if (!listTowerEnemyControllers[iTower].isDead)
                {
                    listTowerEnemyControllers[iTower].TakeDame(10);

                    listTowerEnemyControllers[iTower].m_rigidbody.AddForce(
                          new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(5f, 7f)), ForceMode2D.Impulse);

                }
            }
        }
    }
    // upPowerItem
    public IEnumerator UpPowerItem()
    {
        // Starts from an empty bar and hides the ready effect, so a previous charge's display is
        // cleared.
        powerUpImage.fillAmount = 0f;
        powerUpReady.SetActive(false);
        
        yield return new WaitForSeconds(1.5f);

        float time = 0f;
        // Fills linearly over 15 seconds after a 1.5 second delay. At 7.5 seconds of filling the
        // bar is at 0.5.
        while (time < 15f)
        {
            time = time + Time.deltaTime;
            powerUpImage.fillAmount = (time) / 15;
            yield return new WaitForFixedUpdate();
        }
        // Slot 1, the attack slot, gets the icon for the player's saved hero.
        itemFollowCharacters[1].sprite = spriteFollowCharacter[PlayerPrefs.GetInt("Hero")];

        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.showPowerUp);
        powerUpReady.SetActive(true);
        itemShowCanvas.SetActive(true);
        itemPowerAnim.Play("ItemShowAnim");
    }

    /// <summary>
    /// Clears the selection background on all three item slots and restores full colour.
    /// </summary>
    public void ResetDefaultItemShow() // function reset item
    {
        for (int i = 0; i < 3; i++)
        {
            bgChooseItems[i].SetActive(false);
            itemFollowCharacters[i].color = Color.white;
        }
    }
    /// <summary>
    /// Handles a tap on item slot 0, 1 or 2. It drops any tower selection, highlights the tapped
    /// slot, greys the others and sets itemUsing.
    /// </summary>
    public void ItemClickedPower(int number) // function show item power
    {
        // Living selected towers lose their highlight. The list is then cleared whole, dead towers
        // included.
        for (int i = 0; i < LoadData.THIS.listTowerPlayerChoosed.Count; i++)
        {
            TowerPlayerController t = LoadData.THIS.towerPlayers[LoadData.THIS.listTowerPlayerChoosed[i]].GetComponent<TowerPlayerController>();
            if (!t.isDead)
            {
                t.isClickedTower = false;
                t.lightChoose.SetActive(false);
            }
        }
        LoadData.THIS.listTowerPlayerChoosed.Clear();

        for (int i = 0; i < 3; i++)
        {
            if (i != number)
            {
                bgChooseItems[i].SetActive(false);
                itemFollowCharacters[i].color = Color.gray;
            }
            else
            {
                bgChooseItems[i].SetActive(true);
                itemFollowCharacters[i].color = Color.white;
            }
        }

        // Slot 0 is healing, slot 2 is shield, and slot 1 is the hero's attack, mapped the same
        // way as the enemy skill in AppearTowerEnemy.
        if(number == 0) // item healing 
        {
            itemUsing = TypeItem.HEALING;
        }
        else if(number == 2) // shield
        {
            itemUsing = TypeItem.SHIELD;
        }
        else if(number == 1) // attack power
        {
            switch (PlayerPrefs.GetInt("Hero"))
            {
                case 0: // ice
                    itemUsing = TypeItem.ICE;
                    break;
                case 1: // ice
                    itemUsing = TypeItem.ICE;
                    break;
                case 2: // rain of fire
                    itemUsing = TypeItem.RAINOFFIRE;
                    break;
                case 3: // tornado
                    itemUsing = TypeItem.TORNADO;
                    break;
                case 4: // poison
                    itemUsing = TypeItem.POISON;
                    break;
                case 5: // thunder storm
                    itemUsing = TypeItem.THUNDERSTORM;
                    break;
            }
        }
        // Set even for healing and shield, which do not go through Update's attack branch.
        useItemPower = true;
    }
    /// <summary>
    /// Grows the image from empty to full over one second of scaled time.
    /// </summary>
    private IEnumerator UpSlideHealthImage(Image img)
    {
        float time = 0f;
        while (time < 1f)
        {
            time = time + Time.deltaTime;
            float fillImage = Mathf.Lerp(0f, 1f, time / 1f);
            img.fillAmount = fillImage;
            yield return new WaitForFixedUpdate();
        }
    }

    #region NextLevel, change play to nex level
    /// <summary>
    /// Prepares a level: clears the health totals, hides all six hero children on both sides, fills
    /// both bars and starts the two appear coroutines.
    /// </summary>
    public void NextLevel(int level)
    {
        // reset default when create tower
        healthEnemy = 0;
        healthPlayer = 0;   

        // Six hero children per character are hidden. Child 6 is a separate object that the appear
        // coroutines toggle.
        for(int i = 0; i < 6; i++)
        {
            LoadData.THIS.enemysCharacter.transform.GetChild(i).gameObject.SetActive(false);
            LoadData.THIS.playerCharacter.transform.GetChild(i).gameObject.SetActive(false);
        }

        imgSlideHealthEnemy.fillAmount = 1f;
        imgSlideHealthPlayer.fillAmount = 1f;


        // appear tower player and tower enemy
        StartCoroutine(AppearTowerPlayer());
        StartCoroutine(AppearTowerEnemy(level));

        //add into list number player living
        for (int i = 0; i < PlayerPrefs.GetInt("NumberTower"); i++)
        {
            // Each call appends to listPlayersLiving without clearing it first.
            listPlayersLiving.Add(i);
        }
    }

    /// <summary>
    /// Sets the orthographic camera size from the screen aspect rounded to two decimals.
    /// </summary>
    private void EnableCamera()
    {
        float screenSizeRatio = ((float)Screen.width / Screen.height);
        // Example: 1920×1080 gives 1.777…, which rounds to 1.78 and gives size 7.6. 1024×768 gives
        // 1.33, which falls to the else case and gives 7.5.
        float ratio = Mathf.Round(screenSizeRatio * 100) / 100;

        if (ratio == 1.67f)
        {
            Camera.main.orthographicSize = 7.6f;
        }
        else if (ratio == 1.78f)
        {
            Camera.main.orthographicSize = 7.6f;
        }
        else if (ratio == 1.71f)
        {
            Camera.main.orthographicSize = 7.6f;
        }
        else if (ratio == 1.60f)
        {
            Camera.main.orthographicSize = 7.6f;
        }
        else if (ratio == 1.50f)
        {
            Camera.main.orthographicSize = 7.5f;
        }
        else
        {
            Camera.main.orthographicSize = 7.5f;
        }
    }

    /// <summary>
    /// Loads the player hero's sounds, plays the appear animations, and after 0.5 seconds places,
    /// activates and registers each player tower, summing its health.
    /// </summary>
    private IEnumerator AppearTowerPlayer() // function appear tower .
    {
        GetAudioOfCharacterPlayer();

        int number = PlayerPrefs.GetInt("NumberTower");

        // Runs through index `number` inclusive, so number+1 animators must exist.
        for (int i = 0; i <= number; i++)
        {
            animsAppearTowerPlayer[i].Play("Appear");
        }

        yield return new WaitForSeconds(0.5f);

        // Tower i goes to spawn point i. Its type comes from LoadData.towerTypes[i], and its
        // health from the "TowerHealth" key for that type.
        for (int i = 0; i < PlayerPrefs.GetInt("NumberTower"); i++)
        {
            LoadData.THIS.towerPlayers[i].transform.position = pointSpawnPlayer[i].transform.position; // set position appear tower

            LoadData.THIS.towerPlayers[i].SetActive(true); // active tower player

            TowerPlayerController towerPlayerController = LoadData.THIS.towerPlayers[i].GetComponent<TowerPlayerController>();
            listTowerPlayerControllers.Add(towerPlayerController);
            int towerTypeOfTower = LoadData.THIS.towerTypes[i];
            towerPlayerController.towerType = towerTypeOfTower; // enable tower type 

            healthPlayer += PlayerPrefs.GetInt("TowerHealth" + towerTypeOfTower);
        }
        // Both current and total health equal the sum of the towers, so the bar starts at 1.
        currentHealthPlayer = healthPlayer;

        // appear hero player
        LoadData.THIS.playerCharacter.transform.position = pointSpawnPlayer[number].transform.position;
        GameObject hero = LoadData.THIS.playerCharacter.transform.GetChild(PlayerPrefs.GetInt("Hero")).gameObject;
        hero.SetActive(true);
        LoadData.THIS.playerCharacter.SetActive(true);
        // Child 6 is shown for one second while the hero appears, then hidden.
        LoadData.THIS.playerCharacter.transform.GetChild(6).gameObject.SetActive(true);


        // The random index starts at 1, so clip 0 of the set is skipped for the appear sound.
        FXSounds.THIS.fxSound.PlayOneShot(playerAudioClips[UnityEngine.Random.Range(1, playerAudioClips.Length)]);
        hero.GetComponent<Animator>().SetInteger("State", 1);
        yield return new WaitForSeconds(1f);
        LoadData.THIS.playerCharacter.transform.GetChild(6).gameObject.SetActive(false);
    }

    /// <summary>
    /// Parses the level, loads the enemy hero's sounds, spawns enemy towers after 0.5 seconds, then
    /// shows the hero and finally records the hero's skill about 2.5 seconds in.
    /// </summary>
    private IEnumerator AppearTowerEnemy(int currentLevel) // funcion appear tower enemy
    {
        // This runs before the first yield, so the parsed values are ready as soon as the caller's
        // StartCoroutine returns.
        LoadDataFromLocal(currentLevel);

        GetAudioOfCharacterEnemy();

        // Like the player side, this plays numberEnemyTower+1 animators.
        for (int i = 0; i <= numberEnemyTower; i++)
        {
            animAppearTowerEnemy[i].Play("Appear");
        }
               
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < numberEnemyTower; i++)
        {
            //set position before load
            GameObject tower = LoadData.THIS.towerEnemys[i];
            tower.transform.position = pointSpawnEnemy[i].transform.position;
            // Enables the gun child whose index equals the gun type read from the file.
            tower.transform.GetChild(gunTypeEnemys[i]).gameObject.SetActive(true);
            tower.GetComponent<SpriteRenderer>().sprite = LoadData.THIS.towerSpriteNomals[towerTypeEnemys[i]];

            //get tower enemy controller 
            TowerEnemyController towerEnemyController = tower.GetComponent<TowerEnemyController>();
            // The controller gets its current health, gun type and tower type from the parsed slot
            // before the tower is activated.
            listTowerEnemyControllers.Add(towerEnemyController);

            // get health of tower .
            towerEnemyController.currentHealth = PlayerPrefs.GetInt("TowerHealth" + towerTypeEnemys[i]);

            //set gun type  and enemy type
            towerEnemyController.gunType = (GunType)(gunTypeEnemys[i]);
            towerEnemyController.towerType = towerTypeEnemys[i];

            healthEnemy += (PlayerPrefs.GetInt("TowerHealth" + towerTypeEnemys[i])); // get health
            tower.SetActive(true); // start game
        }

        currentHealthEnemy = healthEnemy;

        // appear hero enemy
        LoadData.THIS.enemysCharacter.transform.position = pointSpawnEnemy[numberEnemyTower].transform.position;
        // The enemy hero's child is chosen by the file's hero number.
        GameObject hero = LoadData.THIS.enemysCharacter.transform.GetChild(numberHeroChoose).gameObject;
        hero.SetActive(true);
        LoadData.THIS.enemysCharacter.SetActive(true);
        // Unlike the player side, child 6 is shown only after an extra one-second wait.
        yield return new WaitForSeconds(1f);
        LoadData.THIS.enemysCharacter.transform.GetChild(6).gameObject.SetActive(true);
        
        FXSounds.THIS.fxSound.PlayOneShot(enemyAudioClips[UnityEngine.Random.Range(1, enemyAudioClips.Length)]);
        hero.GetComponent<Animator>().SetInteger("State", 1);
        yield return new WaitForSeconds(1f);
        LoadData.THIS.enemysCharacter.transform.GetChild(6).gameObject.SetActive(false);

        // check skill of hero enemy and save 
        switch (numberHeroChoose)
        {
            // Heroes 0 and 1 both map to ice.
            case 0: // ice
                typeSkillOfEnemys = TypeItem.ICE;
                break;
            case 1: // ice
                typeSkillOfEnemys = TypeItem.ICE;
                break;
            case 2: // rain of fire
                typeSkillOfEnemys = TypeItem.RAINOFFIRE;
                break;
            case 3: // tornado
                typeSkillOfEnemys = TypeItem.TORNADO;
                break;
            case 4: // poison
                typeSkillOfEnemys = TypeItem.POISON;
                break;
            case 5: // thunder storm
              typeSkillOfEnemys = TypeItem.THUNDERSTORM;
                break;
        }

    }

    /// <summary>
    /// Reads the text asset named after the level number under Resources/Levels and hands its text
    /// to the parser.
    /// </summary>
    public void LoadDataFromLocal(int currentLevel)
    {
        TextAsset textFile = Resources.Load("Levels/" + currentLevel) as TextAsset;
        if (textFile == null)
        {
            textFile = Resources.Load("Levels/" + currentLevel) as TextAsset;
            print(textFile);
        }
        ProcessGameDataFromString(textFile.text);
    }

    /// <summary>
    /// Parses lines such as "Number 3", "Hero 2", "Tower2 3/1" and "GunDame 1/2/1/1/1/1/1". Each
    /// key sets its fields, and a key that appears again overwrites the earlier value.
    /// </summary>
    void ProcessGameDataFromString(string mapText)
    {
        // Empty lines are dropped. Trim on each value strips a trailing carriage return before
        // int.Parse.
        string[] lines = mapText.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            if (line.StartsWith("Number"))
            { // number tower 
                string value_string_number = line.Replace("Number", string.Empty).Trim();
                numberEnemyTower = int.Parse(value_string_number);
            }
            else if (line.StartsWith("Hero"))
            {
                string value_string_hero = line.Replace("Hero", string.Empty).Trim();
                numberHeroChoose = int.Parse(value_string_hero);
            }
            else if (line.StartsWith("Tower1"))
            {
                string value_string_tower1 = line.Replace("Tower1", string.Empty).Trim();
                // Example: "Tower2 3/1" sets tower type 3 and gun type 1 in slot 1.
                string[] strings_tower1 = value_string_tower1.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[0] = int.Parse(strings_tower1[0]);
                gunTypeEnemys[0] = int.Parse(strings_tower1[1]);
            }
            else if (line.StartsWith("Tower2"))
            {
                string value_string_tower2 = line.Replace("Tower2", string.Empty).Trim();
                string[] strings_tower2 = value_string_tower2.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[1] = int.Parse(strings_tower2[0]);
                gunTypeEnemys[1] = int.Parse(strings_tower2[1]);
            }
            else if (line.StartsWith("Tower3"))
            {
                string value_string_tower3 = line.Replace("Tower3", string.Empty).Trim();
                string[] strings_tower3 = value_string_tower3.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[2] = int.Parse(strings_tower3[0]);
                gunTypeEnemys[2] = int.Parse(strings_tower3[1]);
            }
            else if (line.StartsWith("Tower4"))
            {
                string value_string_tower4 = line.Replace("Tower4", string.Empty).Trim();
                string[] strings_tower4 = value_string_tower4.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[3] = int.Parse(strings_tower4[0]);
                gunTypeEnemys[3] = int.Parse(strings_tower4[1]);
            }
            else if (line.StartsWith("Tower5"))
            {
                string value_string_tower5 = line.Replace("Tower5", string.Empty).Trim();
                string[] strings_tower5 = value_string_tower5.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[4] = int.Parse(strings_tower5[0]);
                gunTypeEnemys[4] = int.Parse(strings_tower5[1]);
            }
            else if (line.StartsWith("Tower6"))
            {
                string value_string_tower6 = line.Replace("Tower6", string.Empty).Trim();
                string[] strings_tower6 = value_string_tower6.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                towerTypeEnemys[5] = int.Parse(strings_tower6[0]);
                gunTypeEnemys[5] = int.Parse(strings_tower6[1]);
            }
            else if (line.StartsWith("GunDame"))
            {
                string value_string_gundame = line.Replace("GunDame", string.Empty).Trim();
                string[] strings_gundame = value_string_gundame.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                // GunDame needs seven slash-separated values.
                for (int i = 0; i < 7; i++)
                {
                    listLevelGunEnemys[i] = int.Parse(strings_gundame[i]);
                    // Example: a level of 2 for gun 1 gives 2 × 20 = 40 enemy damage.
                    dameEnemyGuns[i] = int.Parse(strings_gundame[i]) * dameForGunEnemyLevel1s[i];
                }
            }
        }
    }
    #endregion

    #region Load NextScene MainMeNu Or Operation
    /// <summary>
    /// Pauses only from PLAY when not already paused or leaving. A timeScale of 0 freezes movement
    /// and the scaled-time waits in every coroutine here.
    /// </summary>
    public void PauseGame()
    {
        if (buttonPauseCLicked == false && gameState == GameState.PLAY)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canvasMenuIn);

            buttonPauseCLicked = true;
            gameState = GameState.PAUSE;
            Time.timeScale = 0f;
            canvasEndGame.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the click sound, blocks further clicks and pausing, then starts the reset that loads
    /// MainGame or Begin.
    /// </summary>
    public void TrainsitionScene(bool isLoadMainScene)
    {
        if (!isClick)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);

            isClick = true;
            buttonPauseCLicked = true;
            StartCoroutine(ResetTowerToDefault(isLoadMainScene));
        }
    }

    /// <summary>
    /// Records the choice in LoadData.isMainMenu, then in both cases runs the reset with false,
    /// which loads the "Begin" scene.
    /// </summary>
    public void LoadMainMenuOrLoadShop(bool isLoadMainMenu)
    {
        if (!isClick)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);

            isClick = true;
            buttonPauseCLicked = true;
            if (isLoadMainMenu == true)
            {
                LoadData.THIS.isMainMenu = true;
                StartCoroutine(ResetTowerToDefault(false));
            }
            else
            {
                LoadData.THIS.isMainMenu = false;
                StartCoroutine(ResetTowerToDefault(false));
            }
        }
    }
    /// <summary>
    /// Reset tower appear in every level to default 
    /// </summary>
    private IEnumerator ResetTowerToDefault(bool loadMainScene) // load main menu or load operation for game play
    {
        //music
        Musics.THIS.musicAudioSource.Stop();

        // Counts and hides the active children among the first seven under the player parent, then
        // plays that many appear animations.
        int numberPlayer = 0;
        Transform _parentPlayer = LoadData.THIS.parentPlayer;
        for (int i = 0; i < 7; i++)
        {
            if (_parentPlayer.GetChild(i).gameObject.activeInHierarchy == true)
            {
                numberPlayer++;
                _parentPlayer.GetChild(i).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < numberPlayer; ++i)
        {
            THIS.animsAppearTowerPlayer[i].Play("Appear");
        }

        // Child 8 of each tower is hidden along with the tower itself.
        for (int i = 0; i < PlayerPrefs.GetInt("NumberTower"); i++)
        {
           
            LoadData.THIS.towerPlayers[i].transform.GetChild(8).gameObject.SetActive(false);
            LoadData.THIS.towerPlayers[i].SetActive(false);
        }

        int numberEnemy = 0;
        Transform _parentEnemy = LoadData.THIS.parentEnemy;
        for (int i = 0; i < 7; i++)
        {
            if (_parentEnemy.GetChild(i).gameObject.activeInHierarchy == true)
            {
                numberEnemy++;
                _parentEnemy.GetChild(i).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < numberEnemy; ++i)
        {
            THIS.animAppearTowerEnemy[i].Play("Appear");
        }

        // Uses numberEnemyTower from the level file to know how many enemy towers to hide.
        for (int i = 0; i < numberEnemyTower; i++)
        {
            
            LoadData.THIS.towerEnemys[i].transform.GetChild(8).gameObject.SetActive(false);
            LoadData.THIS.towerEnemys[i].SetActive(false);
        }

        LoadData.THIS.playerCharacter.SetActive(false);

        
        // The selection list is cleared after all towers are hidden.
        LoadData.THIS.listTowerPlayerChoosed.Clear();
        canvasEndGameAnim.Play("EndGameOut");
        // timeScale must be restored before the scaled one-second wait, or a reset started from
        // the pause menu would never get past it.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(1f);
        // Shows the loading background for the current choice, then rolls a new choice from 0, 1
        // or 2 for the next battle.
        backGroundLoadScene.transform.GetChild(LoadData.THIS.randomBackGround).gameObject.SetActive(true);
        snipper.SetActive(true);
        LoadData.THIS.randomBackGround = UnityEngine.Random.Range(0, 3);

        // Hides every child under LoadData's parentOther.
        SetActiveChildrenInOtherParent(); // reset other parent to default .

        //show ads when pass five levels and load main scene 
        if (PlayerPrefs.GetInt("CurrentLevel") % 5 == 0 && PlayerPrefs.GetInt("NoAds", 0) == 0)
        {
            // Runs on levels divisible by 5 when NoAds is 0. It tries the AdMob interstitial first
            // and falls back to Chartboost when AdMob has none ready.
            UnityEngine.Debug.Log("hackyhack: show interstitial");
            if (AdMobManager.instance.IsInterstitialReady() == true)
            {
                AdMobManager.instance.ShowInterstitial();
            }
            else if (ChartboostManager.instance.HasIntersitial() == true)
            {
                ChartboostManager.instance.ShowIntersitial();
            }
        }

        // Both branches restart music track 0. The choice only changes the scene loaded and
        // LoadData's touch flags.
        if (loadMainScene)
        {
            Musics.THIS.musicAudioSource.clip = Musics.THIS.backgroundMusic[0];
            Musics.THIS.musicAudioSource.Play();

            // The touch flags are set after LoadScene returns. LoadScene only starts the switch,
            // so this code still runs.
            SceneManager.LoadScene("MainGame"); // load main game 
            LoadData.THIS.canTouchOnlyOne = false;
            LoadData.THIS.canTouchMultiple = true;
        }
        else
        {
            Musics.THIS.musicAudioSource.clip = Musics.THIS.backgroundMusic[0];
            Musics.THIS.musicAudioSource.Play();

            SceneManager.LoadScene("Begin"); // load operation game 
            LoadData.THIS.canTouchOnlyOne = false;
            LoadData.THIS.canTouchMultiple = false;
        }
            
    }

    /// <summary>
    /// When user pause game ..call this function to resume ..
    /// </summary>
    public void ResumeClicked()
    {
        // Undoes PauseGame: it plays the menu-out animation, restores timeScale 1 and returns to
        // PLAY, so pausing works again.
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canvasMenuOut);

        buttonPauseCLicked = false;
        canvasEndGameAnim.Play("EndGameOut");
        Time.timeScale = 1f;
        gameState = GameState.PLAY;
    }

    /// <summary>
    /// Deactivates every child under LoadData's parentOther.
    /// </summary>
    private void SetActiveChildrenInOtherParent()
    {
        Transform _parentOther = LoadData.THIS.parentOther;
        for (int i = 0; i < _parentOther.childCount; i++)
        {
            _parentOther.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion

    #region Pause Game when user turn off game
    /// <summary>
    /// Losing focus pauses through PauseGame, whose guard makes a repeated call harmless.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            PauseGame();
        }
    }

    /// <summary>
    /// Pausing the application, for example when it goes to the background, pauses the game the
    /// same way.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
           PauseGame();
        }
    }
    #endregion
}
