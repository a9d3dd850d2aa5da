/*
 * A grabbable prop that toggles a song on its own AudioSource each time the holder presses use,
 * and silences it whenever it is placed, dropped, lands or is pocketed. Start loads the bundled
 * clip only when the prefab's source has none, and ItemActivate resyncs isPlaying from the source
 * before toggling.
 */
using BepInEx.Logging;
using moose.dev;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace JumpScream
{
    // Plays a birthday song when activated while held
    internal class BirthdayCakeMusic : PhysicsProp
    {
        private bool isPlaying = false;
        private AudioSource itemAudio;

        public override void Start()
        {
            base.Start();
            itemAudio = this.gameObject.GetComponent<AudioSource>();
            // A clip already set on the prefab is kept; pitch and volume are reset only along with
            // the loaded clip.
            if (itemAudio.clip == null)
            {
                itemAudio.clip = JumpScreamPlugin.Assets.LoadAsset<AudioClip>("Assets/birthday.mp3");
                itemAudio.pitch = 1.0f;
                itemAudio.volume = 1.0f;
            }
        }

        public override void ItemActivate(bool used, bool buttonDown = true)
        {
            base.ItemActivate(used, buttonDown);

            if (playerHeldBy && itemAudio != null)
            {
                // A song that ended by itself no longer counts as playing.
                isPlaying = itemAudio.isPlaying;
                // Only presses act; a release with buttonDown false changes nothing, so each press
                // flips between play and stop.
                if (buttonDown && !isPlaying)
                {
                    itemAudio.Play();
                    isPlaying = true;
                }
                else if (buttonDown && isPlaying)
                {
                    itemAudio.Stop();
                    isPlaying = false;
                }
            }
        }

        public override void OnPlaceObject()
        {
            base.OnPlaceObject();
            Stop();
        }

        public override void DiscardItem()
        {
            base.DiscardItem();
            Stop();
        }

        public override void OnHitGround()
        {
            base.OnHitGround();
            Stop();
        }

        public override void PocketItem()
        {
            base.PocketItem();
            Stop();
        }

        private void Stop()
        {
            // Does nothing when itemAudio is null or already silent.
            if (itemAudio?.isPlaying == true)
            {
                itemAudio.Stop();
                isPlaying = false;
            }
        }
    }
}
