using HarmonyLib;
using LCSoundTool;
using System;
using System.Linq;
using UnityEngine;

namespace moose.dev
{
    [HarmonyPatch(typeof(BoomboxItem), "Start")] // Adding a hook to this method
    internal class BoomboxItem_Start
    {
        [HarmonyPostfix] // Use this postfix to run code after the original method
        static void Postfix(BoomboxItem __instance)
        {
            // Every boombox plays from the shared queue rather than its built-in tracks.
            __instance.musicAudios = JumpScreamPlugin.MusicBoxClips.ToArray();
        }
    }
    [HarmonyPatch(typeof(BoomboxItem), "StartMusic")] // Adding a hook to this method
    internal class BoomboxItem_StartMusic
    {
        [HarmonyPostfix] // Use this postfix to run code after the original method
        static void Postfix(BoomboxItem __instance, bool startMusic, ref int ___timesPlayedWithoutTurningOff)
        {
            if (startMusic)
            {
                var musicBoxClips = JumpScreamPlugin.MusicBoxClips;
                // Rotating the queue makes boomboxes step through the tracks in order, with each
                // start moving on to the next one.
                AudioClip clip = musicBoxClips.Dequeue();
                musicBoxClips.Enqueue(clip);
                __instance.musicAudios = musicBoxClips.ToArray();

                __instance.boomboxAudio.clip = clip;
                __instance.boomboxAudio.pitch = 1f;
                __instance.boomboxAudio.volume = 1f;
                __instance.boomboxAudio.Play();

            }
            else if (__instance.isPlayingMusic)
            {
                __instance.boomboxAudio.Stop();
                // On stop, a random stop sound plays; Range with ints excludes the upper bound, so
                // every index is valid.
                __instance.boomboxAudio.PlayOneShot(__instance.stopAudios[UnityEngine.Random.Range(0, __instance.stopAudios.Length)]);
                ___timesPlayedWithoutTurningOff = 0;
            }


            // These flags are set on both paths, including a stop while nothing is playing.
            __instance.isBeingUsed = startMusic;
            __instance.isPlayingMusic = startMusic;
        }
    }
}
