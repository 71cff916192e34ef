using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The persistent root made in the Loading scene: the towers and heroes of both sides, the pools of
/// bullets and effects, and the values that pass from one scene to the next.
/// </summary>
public class LoadData : MonoBehaviour
{
    public static LoadData THIS;

    public int randomBackGround;
    public int playingGame;
    public bool isMainMenu = true; // false when the end panel's Shop button loads Begin
    public bool canTouchOnlyOne;
    public bool canTouchMultiple;
    public bool isClickPlayFirstGame;

    [Header("Towers And Heroes")]
    public GameObject playerCharacter;
    public GameObject enemysCharacter;
    public Sprite[] characterSprites;
    public Sprite[] towerSpriteNomals;
    public GameObject[] towerPlayers;
    public GameObject[] towerEnemys;
    public int[] towerTypes; // tower type of each player tower slot
    public List<int> listTowerPlayerChoosed = new List<int>();

    public Transform parentPlayer;
    public Transform parentEnemy;
    public Transform parentOther;

    [Header("Pooling")]
    public GameObject[] bulletPrefabs; // bullets 1 to 7: machine, canon, flame, rocket, laser, tesla, plasma
    public GameObject[] rainOfFirePrefabs;
    public GameObject[] breakEffectPrefabs; // 0 tower, 1 hero
    private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        // Only the first instance is kept, so a scene that holds it again does not make a second.
        if (THIS != null && THIS != this)
        {
            Destroy(gameObject);
            return;
        }
        THIS = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Read in Start, after InitGame's Awake has written the defaults on a first launch.
        towerTypes = new int[towerPlayers.Length];
        for (int i = 0; i < towerPlayers.Length; i++)
        {
            towerTypes[i] = int.Parse(PlayerPrefs.GetString("TowerCharacter" + i).Split('/')[0]);
        }
    }

    public GameObject GetObjectPoolingBullet(int number)
    {
        return GetObjectPooling(bulletPrefabs[number - 1]);
    }

    public GameObject GetObjectPollingRainOfFire(int number)
    {
        return GetObjectPooling(rainOfFirePrefabs[number]);
    }

    public GameObject GetobjectPoolingBreakEffect(int number)
    {
        return GetObjectPooling(breakEffectPrefabs[number]);
    }

    /// <summary>
    /// Returns an inactive copy of the prefab under parentOther, made when all copies are in use.
    /// </summary>
    private GameObject GetObjectPooling(GameObject prefab)
    {
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new List<GameObject>();
        }
        foreach (GameObject obj in pools[prefab])
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }
        GameObject newObj = Instantiate(prefab) as GameObject;
        newObj.SetActive(false);
        newObj.transform.parent = parentOther;
        pools[prefab].Add(newObj);
        return newObj;
    }
}
