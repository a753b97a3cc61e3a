// Stand-in for the DoctorAudio middleware: plays named sounds through the engine stand-in's AudioSources, logs what it plays, stops them;
// muted sounds don't play.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Branevia.DoctorAudio
{
    public static class DoctorAudio
    {
        /// <summary>Every sound lasts this long here: the stand-in has no sound bank.</summary>
        private const float SOUND_LENGTH = 1f;

        private static GameObject s_player;
        private static readonly HashSet<string> s_muted = new HashSet<string>();

        /// <summary>Mutes or unmutes the sound groups whose names start with the prefix (a part of the mix, such as "sfx_").</summary>
        public static void SetMute(string p_prefix, bool p_muted)
        {
            if (p_muted)
            {
                s_muted.Add(p_prefix);
            }
            else
            {
                s_muted.Remove(p_prefix);
            }
        }

        internal static void Reset()
        {
            s_muted.Clear();
        }

        /// <summary>Plays the sound group, unless muted; with p_restart a copy already playing is stopped first, else copies overlap.</summary>
        public static void Play(string p_group, bool p_restart = true)
        {
            if (s_muted.Any(p_group.StartsWith))
            {
                return;
            }
            if (s_player == null)
            {
                s_player = new GameObject("DoctorAudio");
                Object.DontDestroyOnLoad(s_player);
            }
            List<AudioSource> sources = new List<AudioSource>(s_player.GetComponents<AudioSource>());
            if (p_restart)
            {
                sources.FindAll(s => s.isPlaying && s.clip.name == p_group).ForEach(s => s.Stop());
            }
            AudioSource source = sources.Find(s => !s.isPlaying) ?? s_player.AddComponent<AudioSource>();
            source.clip = new AudioClip(p_group, SOUND_LENGTH);
            source.Play();
            Debug.Log("[DoctorAudio] Play " + p_group);
        }

        public static void StopAllSounds()
        {
            if (s_player != null)
            {
                foreach (AudioSource source in s_player.GetComponents<AudioSource>())
                {
                    source.Stop();
                }
            }
            Debug.Log("[DoctorAudio] Stop all sounds");
        }
    }
}
