// A small working replacement for the LCSoundTool plugin: it loads sound files as clips and swaps the
// clips that an AudioSource plays for the replacements registered under their names.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HarmonyLib;
using UnityEngine;

namespace LCSoundTool
{
    public static class SoundTool
    {
        private static readonly Dictionary<string, List<(AudioClip clip, float chance)>> replacements = new Dictionary<string, List<(AudioClip, float)>>();

        static SoundTool() => new Harmony("LCSoundTool").PatchAll(typeof(SoundTool).Assembly);

        // Throws where the file is missing, or is no WAV, Ogg or MP3 file by its first bytes.
        public static AudioClip GetAudioClip(string folder, string fileName)
        {
            var head = Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(folder, fileName)).Take(12).ToArray());
            if (!Regex.IsMatch(head, "^(?s:RIFF....WAVE|OggS|ID3|\xFF[\xE0-\xFF])"))
            {
                throw new InvalidDataException($"{fileName} is not a WAV, Ogg or MP3 file");
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(fileName) };
        }

        public static void ReplaceAudioClip(string originalName, AudioClip clip, float chance)
        {
            if (!replacements.TryGetValue(originalName, out var clips))
            {
                replacements[originalName] = clips = new List<(AudioClip, float)>();
            }
            clips.Add((clip, chance));
        }

        // Before an AudioSource plays a clip of a registered name, one of its replacements takes its place, each by its chance.
        [HarmonyPatch(typeof(AudioSource), nameof(AudioSource.Play))]
        private static class PlayPatch
        {
            private static void Prefix(AudioSource __instance)
            {
                if (__instance.clip == null || !replacements.TryGetValue(__instance.clip.name, out var clips))
                {
                    return;
                }
                var roll = System.Random.Shared.NextDouble();
                foreach (var (clip, chance) in clips)
                {
                    if ((roll -= chance) < 0)
                    {
                        __instance.clip = clip;
                        return;
                    }
                }
            }
        }
    }
}
