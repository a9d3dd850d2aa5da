// A plain stand-in for the game's own classes that the plugin uses or patches: their fields and the
// methods that it overrides or hooks, with none of the game's logic.
using System.Collections.Generic;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;

public class GrabbableObject : NetworkBehaviour
{
    public bool grabbable;
    public bool isInFactory;
    public bool isInShipRoom;
    public bool scrapPersistedThroughRounds;
    public bool isHeld;
    public bool isBeingUsed;
    public Item itemProperties;
    public PlayerControllerB playerHeldBy;

    public virtual void Start() { }

    public virtual void ItemActivate(bool used, bool buttonDown = true) { }

    public virtual void OnPlaceObject() { }

    public virtual void DiscardItem() { }

    public virtual void OnHitGround() { }

    public virtual void PocketItem() { }
}

public class PhysicsProp : GrabbableObject { }

public class BoomboxItem : GrabbableObject
{
    public AudioSource boomboxAudio;
    public AudioClip[] musicAudios;
    public AudioClip[] stopAudios;
    public bool isPlayingMusic;
    private int timesPlayedWithoutTurningOff;

    public override void Start() => base.Start();

    /// <summary>
    /// Empty here, while the game's StartMusic plays or stops boomboxAudio and sets isPlayingMusic.
    /// </summary>
    public void StartMusic(bool startMusic, bool pitchDown = false) { }
}

public class Item : ScriptableObject
{
    public GameObject spawnPrefab;
}

public class EnemyType : ScriptableObject
{
    public string enemyName;
    public GameObject enemyPrefab;
}

public class SpawnableEnemyWithRarity
{
    public EnemyType enemyType;
}

public class SelectableLevel : ScriptableObject
{
    public List<SpawnableEnemyWithRarity> Enemies;
    public List<SpawnableEnemyWithRarity> DaytimeEnemies;
    public List<SpawnableEnemyWithRarity> OutsideEnemies;
}

public class Terminal : NetworkBehaviour
{
    public SelectableLevel[] moonsCatalogueList;
}

public class HUDManager : NetworkBehaviour
{
    public static HUDManager Instance;
    public AudioSource UIAudio;

    private void Awake() => Instance = this;
}

namespace GameNetcodeStuff
{
    public class PlayerControllerB : NetworkBehaviour { }
}
