/*
 * Drives the plugin through the example Program under xUnit. A shared fixture writes a settings
 * file and a folder of candidate scream files, then starts the game once. Each test feeds event
 * lines to Program.Handle and checks the plugin's public statics, the stub audio sources and the
 * spawned network objects. Because the game and its statics are shared, a test that changes a
 * setting or the jar's spawn chance sets it again itself rather than relying on test order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using JumpScream;
using LethalLib.Modules;
using Unity.Netcode;
using UnityEngine;
using moose.dev;
using Xunit;

// The plugin starts once per run, its statics and patches being process-wide: every test shares this game.
public class GameFixture
{
    public readonly Program Game;

    public GameFixture()
    {
        Directory.CreateDirectory("BepInEx/config");
        // ScreamTimeout is left out so that Bind writes its default of 30, which the first test
        // reads back; the trigger percent of 100 lets the door test expect a scream on each door
        // sound.
        File.WriteAllText("BepInEx/config/solrerio.jumpscream.cfg", "[Config]\nScreamTriggerPercent = 100\n");
        var screams = Directory.CreateTempSubdirectory().FullName;
        // Only one.wav and two.OGG carry both an audio extension and a header that the stub's
        // GetAudioClip accepts; three.mp3 is plain text, and notes.txt has an Ogg header under a
        // .txt name. The first test expects two screams.
        File.WriteAllBytes(Path.Combine(screams, "one.wav"), Encoding.Latin1.GetBytes("RIFF\n\0\0\0WAVEfmt "));
        File.WriteAllBytes(Path.Combine(screams, "two.OGG"), Encoding.Latin1.GetBytes("OggS\0\u0002"));
        File.WriteAllText(Path.Combine(screams, "three.mp3"), "not audio");
        File.WriteAllText(Path.Combine(screams, "notes.txt"), "OggS");
        Game = Program.Start(screams);
    }
}

public class JumpScreamTests : IClassFixture<GameFixture>
{
    private readonly Program game;

    /// <summary>
    /// xUnit builds one GameFixture for this class and passes that same instance to every test.
    /// </summary>
    public JumpScreamTests(GameFixture fixture) { game = fixture.Game; }

    [Fact]
    public void StartReadsSettingsLoadsScreamsMusicAndRegistersScrap()
    {
        Assert.Equal(100, JumpScreamPlugin.ScreamTriggerPercent.Value);
        Assert.Equal(30.0, JumpScreamPlugin.ScreamTimeoutSeconds.Value);
        Assert.Contains("ScreamTimeout = 30", File.ReadAllText("BepInEx/config/solrerio.jumpscream.cfg"));
        Assert.Equal(new[] { "JumpScream", "JumpScream" }, JumpScreamPlugin.Screams.Select(c => c.name));
        // Nine music clips, Music1.mp3 to Music9.mp3, compared after sorting so that the queue's
        // order does not matter.
        Assert.Equal(Enumerable.Range(1, 9).Select(i => $"Music{i}.mp3"), JumpScreamPlugin.MusicBoxClips.Select(c => c.name).OrderBy(n => n));
        Assert.Equal(new[] { ("PeanutButter", 60, Levels.LevelTypes.All), ("BirthdayCake", 60, Levels.LevelTypes.All) },
            Items.scrapItems.Select(s => (s.item.name, s.rarity, s.levels)));
        // Every scrap prefab must also be registered as a network prefab, in the same order.
        Assert.Equal(Items.scrapItems.Select(s => s.item.spawnPrefab), NetworkPrefabs.prefabs);
    }

    [Fact]
    public void DoorOneShotsPlayScreamsByNameAndTimeout()
    {
        // A timeout of 0 lets the second door sound scream straight after the first.
        JumpScreamPlugin.ScreamTimeoutSeconds.Value = 0;
        var indexes = new[] { "DoorOpen1", "entranceteleportA" }.Select(clip =>
        {
            var before = DateTimeOffset.Now;
            var index = JumpScreamDoors.lastPlayedIndex;
            game.Handle("door " + clip);
            Assert.True(JumpScreamDoors.lastScreamPlayed >= before);
            Assert.NotEqual(index, JumpScreamDoors.lastPlayedIndex);
            return JumpScreamDoors.lastPlayedIndex;
        }).ToList();
        Assert.NotEqual(indexes[0], indexes[1]);

        var played = JumpScreamDoors.lastScreamPlayed;
        // Neither a footstep nor a scream clip itself counts as a door sound, so neither changes
        // the last scream time.
        game.Handle("door Footstep");
        game.Handle("door JumpScream");
        Assert.Equal(played, JumpScreamDoors.lastScreamPlayed);

        // Also puts back the default; with 30 s, a door sound just after a scream is held back.
        JumpScreamPlugin.ScreamTimeoutSeconds.Value = 30;
        game.Handle("door DoorOpen2");
        Assert.Equal(played, JumpScreamDoors.lastScreamPlayed);
    }

    [Fact]
    public void RecordPlayerAndBoomboxPlayTheBundledTracks()
    {
        // An earlier "record" may have swapped the clip, so the original name is restored and the
        // replacement is tried again.
        game.RecordPlayer.clip = new AudioClip { name = "RecordPlayerJazz" };
        game.Handle("record");
        Assert.Matches("^Music[1-9].mp3$", game.RecordPlayer.clip.name);

        Assert.Equal(9, game.Boombox.musicAudios.Length);
        var first = JumpScreamPlugin.MusicBoxClips.Peek();
        // Each start plays the clip at the front of MusicBoxClips; after two starts the playing
        // clip is no longer the first front, so the queue has moved on.
        for (int start = 0; start < 2; start++)
        {
            var front = JumpScreamPlugin.MusicBoxClips.Peek();
            game.Handle("boombox on");
            Assert.Same(front, game.Boombox.boomboxAudio.clip);
            Assert.True(game.Boombox.boomboxAudio.isPlaying && game.Boombox.isPlayingMusic);
        }
        Assert.NotSame(first, game.Boombox.boomboxAudio.clip);
        var timesPlayed = typeof(BoomboxItem).GetField("timesPlayedWithoutTurningOff", BindingFlags.Instance | BindingFlags.NonPublic);
        // The private counter is forced to 3 so that the assert after "off" shows it reset to 0.
        timesPlayed.SetValue(game.Boombox, 3);
        game.Handle("boombox off");
        Assert.False(game.Boombox.boomboxAudio.isPlaying || game.Boombox.isPlayingMusic);
        Assert.Equal(0, timesPlayed.GetValue(game.Boombox));
    }

    [Fact]
    public void CakePlaysItsSongOnlyWhileHeldAndUsed()
    {
        var audio = game.Scrap["BirthdayCake"].gameObject.GetComponent<AudioSource>();
        // The cake is not held yet, so using it must leave the song stopped.
        game.Handle("use BirthdayCake");
        Assert.False(audio.isPlaying);

        game.Handle("grab BirthdayCake");
        game.Handle("use BirthdayCake");
        Assert.True(audio.isPlaying);
        Assert.Equal("birthday", audio.clip.name);
        game.Handle("use BirthdayCake");
        Assert.False(audio.isPlaying);

        // Using it again starts the song, and dropping it must stop it.
        game.Handle("use BirthdayCake");
        game.Handle("drop BirthdayCake");
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void PeanutButterCallsAnEyelessDogAndTellsTheHud()
    {
        var nodes = GameObject.FindGameObjectsWithTag("OutsideAINode").Select(n => n.transform.position).ToList();
        var plugin = JumpScreamPlugin.Instance;
        var jar = (PeanutButterScript)game.Scrap["PeanutButter"];
        var chance = typeof(PeanutButterScript).GetField("spawnChance", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (var message in jar.SpawnMessages.Take(2))
        {
            var dogs = SpawnedDogs().Length;
            // A chance of 1000 forces a spawn on grab; each spawn adds exactly one new dog at one
            // of the three outside nodes, shows the next message, and leaves the chance at 500.
            chance.SetValue(jar, 1000);
            game.Handle("grab PeanutButter");
            Assert.Contains(Assert.Single(SpawnedDogs().Skip(dogs)).transform.position, nodes);
            Assert.True(plugin.textObject.activeSelf);
            Assert.Equal(message, plugin.textComponent.text);
            Assert.Equal(500, chance.GetValue(jar));
        }

        // A client's roll spawns nothing, and the doubling that follows stays capped.
        var network = UnityEngine.Object.FindAnyObjectByType<NetworkManager>();
        network.IsServer = false;
        var clientDogs = SpawnedDogs().Length;
        chance.SetValue(jar, 1000);
        game.Handle("grab PeanutButter");
        network.IsServer = true;
        Assert.Equal(clientDogs, SpawnedDogs().Length);
        Assert.Equal(500, chance.GetValue(jar));
        // This waits longer than the HUD message stays; the stub resumes WaitForSeconds on real
        // time, so a real sleep is needed.
        Thread.Sleep(6000);
        Assert.False(plugin.textObject.activeSelf);
    }

    /// <summary>
    /// Stub clones are named with "(Clone)", and only spawned ones are counted, which leaves out
    /// the prefab.
    /// </summary>
    private static NetworkObject[] SpawnedDogs() =>
        Resources.FindObjectsOfTypeAll<NetworkObject>().Where(n => n.IsSpawned && n.gameObject.name == "MouthDog(Clone)").ToArray();
}
