using System.Collections;
using UnityEngine;

namespace Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3
{
    public class EvvavoAudio : MonoBehaviour
    {
        public enum SetLoopedOptions { Looped, NotLooped }

        AudioSource _source;
        bool _isPaused;

        private void Awake() => _source = GetComponent<AudioSource>();

        public SetLoopedOptions SetLoopedOption
        {
            get => _source.loop ? SetLoopedOptions.Looped : SetLoopedOptions.NotLooped;
            set => _source.loop = value == SetLoopedOptions.Looped;
        }

        public float Volume { get => _source.volume; set => _source.volume = value; }

        public float Speed { get => _source.pitch; set => _source.pitch = value; }

        public bool IsMuted { get => _source.mute; set => _source.mute = value; }

        public double CurrentTime => _source.time;

        public bool IsPlaying() => _source.isPlaying;

        /// A source shows a pause as a stop, so the pause is kept here.
        public bool IsPaused() => _isPaused;

        /// Lasts while the sound plays or is paused, so a caller can wait for its end.
        public IEnumerator PlaySound()
        {
            _isPaused = false;
            _source.Play();
            while (_source.isPlaying || _isPaused)
            {
                yield return null;
            }
        }

        public void Pause()
        {
            _isPaused = true;
            _source.Pause();
        }

        public void Stop()
        {
            _isPaused = false;
            _source.Stop();
        }

        public void Seek(float time) => _source.time = time;
    }
}
