// The start: it does the game's part and no more. It loads the plugin as BepInEx does, builds the scene
// that the plugin looks for, then reads game events from standard input, one a line, and makes for each
// the call that the game makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using GameNetcodeStuff;
using LethalLib.Modules;
using moose.dev;
using TMPro;
using Unity.Netcode;
using UnityEngine;

public class Program
{
    /// <summary>
    /// Keyed by the registered Item's name, which is also how an event line names the item (e.g.
    /// "grab BirthdayCake"); a second scrap registered under the same name replaces the first
    /// spawned copy.
    /// </summary>
    public readonly Dictionary<string, GrabbableObject> Scrap = new Dictionary<string, GrabbableObject>();
    public AudioSource Door;
    public AudioSource RecordPlayer;
    public BoomboxItem Boombox;
    public PlayerControllerB Player;

    public static void Main(string[] args)
    {
        var game = Start(args.FirstOrDefault());
        string line;
        // Each line is handled in full before the next is read, so "wait" holds back every later
        // event; the loop ends at end of input.
        while ((line = Console.ReadLine()) != null)
        {
            game.Handle(line);
        }
    }

    // Loads the plugin, then builds the scene, as the game does.
    public static Program Start(string screamsDirectory)
    {
        // Set before the plugin component is added, because AddComponent runs the plugin's Awake
        // at once and anything read there must already see the folder.
        if (screamsDirectory != null)
        {
            JumpScreamPlugin.ScreamsDirectory = screamsDirectory;
        }
        new GameObject("BepInEx_Manager").AddComponent<JumpScreamPlugin>();

        var game = new Program();
        // Builds the chain Systems/UI/Canvas, which the stub's GameObject.Find matches by walking
        // parents from the Canvas upward.
        var systems = new GameObject("Systems");
        var ui = new GameObject("UI");
        ui.transform.SetParent(systems.transform);
        new GameObject("Canvas").transform.SetParent(ui.transform);
        var hud = new GameObject("HUDManager");
        // AddComponent runs HUDManager's Awake, which sets HUDManager.Instance before UIAudio is
        // assigned on the same object.
        hud.AddComponent<HUDManager>().UIAudio = hud.AddComponent<AudioSource>();
        // Not kept in a variable: the Object constructor registers it, so
        // Resources.FindObjectsOfTypeAll can still find this font asset by its name.
        new TMP_FontAsset { name = "b", material = new Material() };
        // Spawn throws unless the first NetworkManager found is a server; the tests switch this
        // flag to check the client path.
        new GameObject("NetworkManager").AddComponent<NetworkManager>().IsServer = true;

        // The dog prefab needs a NetworkObject so that its clone can be spawned and then found by
        // the tests.
        var dog = new GameObject("MouthDog");
        dog.AddComponent<NetworkObject>();
        var moon = new SelectableLevel
        {
            Enemies = new List<SpawnableEnemyWithRarity> { new SpawnableEnemyWithRarity { enemyType = new EnemyType { name = "Centipede", enemyName = "Centipede" } } },
            DaytimeEnemies = new List<SpawnableEnemyWithRarity>(),
            OutsideEnemies = new List<SpawnableEnemyWithRarity> { new SpawnableEnemyWithRarity { enemyType = new EnemyType { name = "MouthDog", enemyName = "MouthDog", enemyPrefab = dog } } }
        };
        // The only moon lists the Centipede as an inside enemy with no prefab, and the MouthDog as
        // an outside enemy whose prefab is the object above.
        new GameObject("Terminal").AddComponent<Terminal>().moonsCatalogueList = new[] { moon };
        // Three tagged nodes, at (0,0,0), (10,0,5) and (20,0,10).
        for (int i = 0; i < 3; i++)
        {
            new GameObject("OutsideAINode") { tag = "OutsideAINode" }.transform.position = new Vector3(10f * i, 0f, 5f * i);
        }

        game.Door = new GameObject("Door").AddComponent<AudioSource>();
        game.RecordPlayer = new GameObject("RecordPlayer").AddComponent<AudioSource>();
        game.RecordPlayer.clip = new AudioClip { name = "RecordPlayerJazz" };
        game.Boombox = new GameObject("Boombox").AddComponent<BoomboxItem>();
        game.Boombox.boomboxAudio = game.Boombox.gameObject.AddComponent<AudioSource>();
        game.Boombox.stopAudios = new[] { new AudioClip { name = "BoomboxStop" } };
        // The stub engine never calls Start, so it is called by hand here, as it is for each scrap
        // item below.
        game.Boombox.Start();
        game.Player = new GameObject("Player").AddComponent<PlayerControllerB>();

        // A level spawns the scrap registered for it.
        foreach (var scrap in Items.scrapItems)
        {
            // Instantiate clones the prefab's components, so GetComponent returns the cloned
            // GrabbableObject subclass and not the prefab's own.
            var item = UnityEngine.Object.Instantiate(scrap.item.spawnPrefab, Vector3.zero, default).GetComponent<GrabbableObject>();
            item.Start();
            game.Scrap[scrap.item.name] = item;
        }
        return game;
    }

    public void Handle(string line)
    {
        // The line splits into a command and the rest; a blank line gives no words, so the switch
        // sees null and falls to default.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        // item stays null for an argument that is not a scrap name, and the "when item" guards
        // then send the line to default.
        Scrap.TryGetValue(argument, out var item);
        switch (words.FirstOrDefault())
        {
            case "door":
                Door.PlayOneShot(new AudioClip { name = argument });
                break;
            case "record":
                RecordPlayer.Play();
                break;
            case "boombox" when argument == "on" || argument == "off":
                Boombox.StartMusic(argument == "on");
                break;
            // Invariant culture, so "wait 1.5" sleeps 1.5 s under any locale; an unparseable
            // number falls to default.
            case "wait" when double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                break;
            // The holder fields are set before OnGainedOwnership, so an override already sees the
            // item held by Player.
            case "grab" when item:
                item.playerHeldBy = Player;
                item.isHeld = true;
                item.OnGainedOwnership();
                break;
            case "use" when item:
                item.ItemActivate(true, true);
                break;
            // The guard covers all four words. The holder is cleared first, then the matching call
            // runs, with "land" mapped to OnHitGround.
            case "drop" or "place" or "pocket" or "land" when item:
                item.playerHeldBy = null;
                item.isHeld = false;
                Action letGo = words[0] switch { "drop" => item.DiscardItem, "place" => item.OnPlaceObject, "pocket" => item.PocketItem, _ => item.OnHitGround };
                letGo();
                break;
            default:
                Console.WriteLine($"Unknown event or item: {line}");
                break;
        }
        // This check runs after every line, unknown ones included, and prints the HUD text only
        // while the text object is active.
        var plugin = JumpScreamPlugin.Instance;
        if (plugin.textObject != null && plugin.textObject.activeSelf)
        {
            Console.WriteLine($"HUD: {plugin.textComponent.text}");
        }
    }
}
