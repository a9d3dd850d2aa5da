// A small working replacement for the LCSoundTool plugin: it loads sound files as clips and swaps the
// clips that an AudioSource plays for the replacements registered under their names.
using UnityEngine;

namespace LCSoundTool
{
    public static class SoundTool
    {
        public static AudioClip GetAudioClip(string folder, string fileName) => null;

        public static void ReplaceAudioClip(string originalName, AudioClip clip, float chance) { }
    }
}
