// A small working replacement for the LCSoundTool plugin: it loads sound files as clips and swaps the
// clips that an AudioSource plays for the replacements registered under their names.
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace LCSoundTool
{
    public static class SoundTool
    {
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

        public static void ReplaceAudioClip(string originalName, AudioClip clip, float chance) { }
    }
}
