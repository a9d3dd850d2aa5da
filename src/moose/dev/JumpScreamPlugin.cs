/*
 * BepInEx entry point whose Awake binds the two scream settings, loads the asset bundle, collects
 * scream clips, fills the music-box queue and registers replacements for the record-player song,
 * registers the peanut butter and cake props as scrap, and finally applies every Harmony patch in
 * the assembly. The music box and scrap steps load from Assets, and the patches read the config
 * entries, Screams and MusicBoxClips, so this order matters. DisplayText shows a message centered
 * on the HUD canvas for five seconds, timed on CoroutineRunner.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using JumpScream;
using LCSoundTool;
using LethalLib.Modules;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using Levels = LethalLib.Modules.Levels;
using Logger = UnityEngine.Logger;
using File = System.IO.File;

namespace moose.dev
{
    [BepInDependency("LCSoundTool")]
    [BepInDependency("evaisa.lethallib")]
    [BepInPlugin(modGUID, modName, modVersion)]
    public class JumpScreamPlugin : BaseUnityPlugin
    {
        public const string modGUID = "solrerio.jumpscream";
        public const string modName = "JumpScream";
        public const string modVersion = "1.0.0.0";
        /// <summary>
        /// Set by the first Awake only; PeanutButterScript reaches DisplayText through it and
        /// LoadScreams reads its Info.
        /// </summary>
        public static JumpScreamPlugin Instance;
        private readonly Harmony harmony = new Harmony(modGUID);
        internal static ManualLogSource Log;
        public static string ScreamsDirectory;
        public static ConfigEntry<int> ScreamTriggerPercent;
        public static ConfigEntry<double> ScreamTimeoutSeconds;

        /// <summary>
        /// The boombox patch rotates this queue on each start: it dequeues the front clip, plays it
        /// and enqueues it at the back.
        /// </summary>
        public static Queue<AudioClip> MusicBoxClips;
        public static AssetBundle Assets;
        public GameObject textObject;
        public TextMeshProUGUI textComponent;

        public static List<AudioClip> Screams = new List<AudioClip>();
        private static string[] AllowedSoundExtensions = { ".mp3", ".wav", ".ogg" };

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            Log = BepInEx.Logging.Logger.CreateLogSource(modGUID);
            Log.LogMessage("Applying patch.");
            LoadConfig();
            LoadAssetBundle();
            LoadScreams();
            ChangeMusicBox();
            LoadScrap();
            // Patched last so the postfixes never run before the config entries and clip
            // collections exist.
            harmony.PatchAll();
            Log.LogMessage("Loaded succesfully.");
        }

        private void LoadConfig()
        {
            // Bind reads the stored value from the plugin's config file, or writes the default if
            // the key is absent. The door patch passes a roll when Next(100) is below this value,
            // so 0 never fires and 100 or more always does.
            ScreamTriggerPercent = Config.Bind("Config",
                "ScreamTriggerPercent",
                5,
                "The chance, in percent (0-100), that a door action will trigger a scream. Defaults to 5 percent.");
            ScreamTimeoutSeconds = Config.Bind("Config",
                "ScreamTimeout",
                30.0,
                "The minimum amount of seconds between screams. Defaults to 30 seconds.");
            Log.LogMessage("Configuration loaded.");
            Log.LogDebug($"ScreamTriggerPercent: {ScreamTriggerPercent.Value}");
            Log.LogDebug($"ScreamTimeout: {ScreamTimeoutSeconds.Value}");
        }
        private void LoadAssetBundle()
        {
            // The bundle is a file named peanutbutter in the same folder as the plugin DLL.
            var dllFolderPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var assetBundlePath = System.IO.Path.Combine(dllFolderPath, "peanutbutter");
            Assets = AssetBundle.LoadFromFile(assetBundlePath);
        }

        private void ChangeMusicBox()
        {
            MusicBoxClips = new Queue<AudioClip>();
            string[] songArray = { "Music1.mp3", "Music2.mp3", "Music3.mp3", "Music4.mp3", "Music5.mp3", "Music6.mp3", "Music7.mp3", "Music8.mp3", "Music9.mp3" };
            foreach (var song in songArray)
            {
                var newMusic = Assets.LoadAsset<AudioClip>("Assets/" + song);
                Log.LogDebug("Loaded " + newMusic.name);
                // The log shows the bundle's own clip name; afterwards each clip carries its file
                // name, such as Music3.mp3.
                newMusic.name = song;
                MusicBoxClips.Enqueue(newMusic);
            }

            foreach (var clip in MusicBoxClips.ToList())
            {
                // With nine clips each replacement gets weight 1/9, about 0.111, so the weights
                // across all nine add up to 1.
                SoundTool.ReplaceAudioClip("RecordPlayerJazz", clip, 1f / (MusicBoxClips.Count));
            }
        }

        private void LoadScreams()
        {
            // Set only when still null, so a directory assigned before Awake is kept; otherwise it
            // resolves to the folder holding the plugin DLL.
            if (ScreamsDirectory == null)
            {
                ScreamsDirectory = Path.Combine(new string[]
                {
                    Path.GetDirectoryName(Instance.Info.Location)
                });
                Log.LogMessage($"Sounds directory set to: {ScreamsDirectory}");
            }

            if (!Directory.Exists(ScreamsDirectory))
            {
                Log.LogMessage("Sounds directory not found, creating");
                Directory.CreateDirectory(ScreamsDirectory);
            }

            string[] soundFiles = Directory.GetFiles(ScreamsDirectory)
                .Where(file => AllowedSoundExtensions.Any(file.ToLower().EndsWith))
                .ToArray();

            foreach (string soundFile in soundFiles)
            {
                // Each file loads in its own try, so one unreadable file is logged and skipped
                // while the others still load.
                try
                {
                    string soundFileName = Path.GetFileName(soundFile);

                    AudioClip scream = SoundTool.GetAudioClip(ScreamsDirectory, soundFileName);
                    // This shared name is what the door patch checks to avoid triggering on its
                    // own screams.
                    scream.name = modName;
                    Screams.Add(scream);

                    Log.LogDebug($"Loaded scream: {soundFile}");
                }
                catch (Exception)
                {
                    Log.LogError($"Failed to load scream: {soundFile}");
                }
            }
        }

        private void LoadScrap()
        {

            var scrapRarity = 60;

            #region PeanutButter

            var peanutButter = Assets.LoadAsset<Item>("Assets/PeanutButter.asset");

            // The script is added to the bundle prefab before it is registered as a network
            // prefab, so every spawned copy carries it with these field values.
            var peanutButterScript = peanutButter.spawnPrefab.AddComponent<PeanutButterScript>();

            peanutButterScript.grabbable = true;
            peanutButterScript.isInFactory = true;
            peanutButterScript.isInShipRoom = true;
            peanutButterScript.scrapPersistedThroughRounds = true;
            peanutButterScript.itemProperties = peanutButter;
            peanutButterScript.isHeld = true;

            // Registering the prefab lets networked copies spawn; RegisterScrap adds the item as
            // scrap with rarity 60 on all level types.
            NetworkPrefabs.RegisterNetworkPrefab(peanutButter.spawnPrefab);
            Items.RegisterScrap(peanutButter, scrapRarity, Levels.LevelTypes.All);

            #endregion

            #region Cake

            var cake = Assets.LoadAsset<Item>("Assets/BirthdayCake.asset");

            // Same setup as the peanut butter prop, with BirthdayCakeMusic as the behaviour.
            var cakeScript = cake.spawnPrefab.AddComponent<BirthdayCakeMusic>();

            cakeScript.grabbable = true;
            cakeScript.isInFactory = true;
            cakeScript.isInShipRoom = true;
            cakeScript.scrapPersistedThroughRounds = true;
            cakeScript.itemProperties = cake;

            NetworkPrefabs.RegisterNetworkPrefab(cake.spawnPrefab);
            Items.RegisterScrap(cake, scrapRarity, Levels.LevelTypes.All);

            #endregion
        }

        public void DisplayText(string message)
        {
            // Built on first call; if the canvas lookup fails, textObject stays null and the next
            // call tries again.
            if (textObject == null)
            {
                ConstructGameObject();
            }
            
            textComponent.text = message;

            // The coroutine runs on CoroutineRunner, which survives scene loads, and each call
            // starts its own five-second timer.
            CoroutineRunner.Instance.StartCoroutine(DisplayForDuration());
        }

        /// <summary>
        /// The first loop pass shows the text and waits five seconds; the second pass hides it and
        /// ends the coroutine.
        /// </summary>
        private IEnumerator DisplayForDuration()
        {
            bool hasWaited = false;
            textObject.SetActive(true);
            while (true)
            {
                if (hasWaited)
                {
                    textObject.SetActive(false);
                    yield break;
                }
                hasWaited = true;
                yield return new WaitForSeconds(5);
            }
        }

        public void ConstructGameObject()
        {
            GameObject canvasObject = GameObject.Find("Systems/UI/Canvas");
            if (canvasObject == null)
            {
                Log.LogError("Failed to find Canvas GameObject");
                return;
            }

            // Create the text object and set up the RectTransform
            textObject = new GameObject("JumpScreamText");
            textObject.SetActive(false);
            RectTransform rect = textObject.AddComponent<RectTransform>();
            rect.SetParent(canvasObject.transform);
            // Made the canvas's last child so it renders over the canvas's existing UI.
            rect.SetAsLastSibling();
            textObject.layer = LayerMask.NameToLayer("UI");
            rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            rect.localScale = new Vector3(1f, 1f, 1f);
            // Both anchors sit at the canvas centre with a 500 by 100 box, so the text is centered
            // on screen.
            rect.anchorMin = new Vector2(0.5f, 0.5f);
            rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.sizeDelta = new Vector2(500, 100);

            // Set up the TMP_Text component
            textComponent = textObject.AddComponent<TextMeshProUGUI>();

            // Customize text properties
            var font = Resources.FindObjectsOfTypeAll<TMP_FontAsset>().FirstOrDefault(f => f.name == "b");
            // The font is looked up by the name b among all loaded TMP font assets; without it the
            // remaining styling is skipped.
            if (font == null)
            {
                Log.LogError("Font 'b' not found");
                return;
            }
            textComponent.font = font;

            var fontMaterial = font.material;
            if (fontMaterial == null)
            {
                Log.LogError("FontMaterial not found");
                return;
            }
            textComponent.fontMaterial = fontMaterial;
           
            textComponent.color = new Color(0.6462264f, 0.95584375f, 1f, 0.5529412f);
            textComponent.fontSize = 18;
            textComponent.horizontalAlignment = HorizontalAlignmentOptions.Center;
            textComponent.enableWordWrapping = true;

        }
    }
}
