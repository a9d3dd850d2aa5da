/*
 * Harmony postfix on both PlayOneShot overloads of every AudioSource: when the played clip's name
 * contains a door or entrance sound name, it may play a random scream through the HUD's UI audio.
 * A cooldown and a percent roll gate each scream, and the previous clip is not repeated while more
 * than one is loaded.
 */
using HarmonyLib;
using System;
using System.Linq;
using UnityEngine;

namespace moose.dev
{
    [HarmonyPatch(typeof(AudioSource))]
    internal class JumpScreamDoors
    {
        public static DateTimeOffset lastScreamPlayed;
        private static string[] doors = { "DoorOpen", "EntranceTeleport" };
        public static object screamLock = new object();
        public static int lastPlayedIndex = -1;

        [HarmonyPatch("PlayOneShot", new Type[] { typeof(AudioClip) })]
        [HarmonyPatch("PlayOneShot", new Type[] { typeof(AudioClip), typeof(float) })]
        [HarmonyPostfix]
        public static void RandomAudioTrigger(AudioSource __instance, AudioClip clip)

        {
            string clipName = clip?.name ?? "";

            DateTimeOffset now = DateTimeOffset.Now;

            // Screams are renamed to modName when loaded, so the scream played below re-enters
            // this postfix and stops here. With ScreamTriggerPercent 5, Next(100) yields 0 to 99
            // and only 0 to 4 pass, a 5 percent chance.
            if (clip?.name?.Equals(JumpScreamPlugin.modName, StringComparison.OrdinalIgnoreCase) != true && // JumpScream won't retrigger itself
                now >= lastScreamPlayed.AddSeconds(JumpScreamPlugin.ScreamTimeoutSeconds.Value) &&
                doors.Any(door => clipName.Contains(door, StringComparison.OrdinalIgnoreCase)) &&
                new System.Random().Next(100) < JumpScreamPlugin.ScreamTriggerPercent.Value &&
                JumpScreamPlugin.Screams.Count > 0)
            {
                int nextIndex = -1;
                do
                {
                    nextIndex = new System.Random().Next(JumpScreamPlugin.Screams.Count);
                }
                while (nextIndex == lastPlayedIndex && JumpScreamPlugin.Screams.Count > 1); // Ensure the same clip does not play consecutively


                AudioClip scream = JumpScreamPlugin.Screams[nextIndex];

                try
                {
                    lock (screamLock)
                    {
                        HUDManager.Instance.UIAudio.PlayOneShot(scream);
                    }
                    // Set only after the play succeeds; if it throws, the cooldown and index stay
                    // unchanged.
                    lastScreamPlayed = now;
                    lastPlayedIndex = nextIndex;
                }
                catch { }
            }
        }
    }
}
