/*
 * Holds one shared AudioSource and the sound effect clips for units, weapons, towers, spells and
 * menus, reachable through the static THIS reference. Other scripts play effects by passing one of
 * these clips to fxSound, as NotificationTest does with PlayOneShot. The volume comes from the
 * saved Sound preference when the component starts.
 */
using UnityEngine;

public class FXSounds : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake, so callers must not use it before that Awake has run.
    /// </summary>
    public static FXSounds THIS;
    [HideInInspector]
    public AudioSource fxSound;


    public AudioClip[] soundTheWizards;
    public AudioClip[] soundThePaladins;
    public AudioClip[] soundTheWarrior;
    public AudioClip[] soundTheOrc;
    public AudioClip[] soundTheUndead;


    public AudioClip[] soundTheCharacter;
    public AudioClip[] characterSelecteds;

    public AudioClip machineShoot;
    public AudioClip canonShoot;

    public AudioClip[] flameShoots;
    public AudioClip[] rocketShoots;

    public AudioClip laserShoot;
    public AudioClip[] teslaShoots;

    public AudioClip plasmaShoot;
    public AudioClip[] towerBreaks;
    public AudioClip[] towerFloorHits;

    public AudioClip healing;
    public AudioClip shieldDown, shieldHit, shieldUp;
    public AudioClip iceDown, iceUp;
    public AudioClip poisonDown, poisionUp;
    public AudioClip[] thunderStorm;
    public AudioClip tornado;
    public AudioClip[] rainOfFires;


    public AudioClip dailyReward;
    public AudioClip towerCharacterDestroy;
    public AudioClip clickFalse;
    public AudioClip showLevelText;
    public AudioClip canvasMenuIn, canvasMenuOut;
    public AudioClip buttonClick;
    public AudioClip addMoreTower, upgradeTower;
    public AudioClip addNewGun, upgradeGun;
    public AudioClip buyCashDone;
    public AudioClip showPowerUp;
    public AudioClip showPopup;
    public AudioClip scrollClicked;
    public AudioClip win, lose;

    // Use this for initialization
    void Awake () {
        // Only the first instance registers itself and fetches its AudioSource; any later instance
        // leaves THIS unchanged.
        if (THIS == null)
        {
            THIS = this;
            fxSound = GetComponent<AudioSource>();
        }
    }

    void Start()
    {
        // The saved integer becomes the volume directly, so 1 plays at full volume and 0 mutes
        // every effect played through this source.
        fxSound.volume = PlayerPrefs.GetInt("Sound");
    }
}
