using UnityEngine;

namespace BJ
{
    /// <summary>
    /// Music and sound effects for Lua (bound by BJSoundManagerWrap, made from Lua with its
    /// constructor). Nothing plays while its switch is off.
    /// </summary>
    public class SoundManager
    {
        public bool MusicOn = true;
        public bool SfxOn = true;
        public float MusicVolume = 1f;
        public float SfxVolume = 1f;

        protected AudioSource _backgroundMusic;

        public AudioSource backgroundMusic
        {
            get { return _backgroundMusic; }
        }

        /// <summary>
        /// Keeps one looping music source: the one playing before is stopped.
        /// </summary>
        public void PlayBackgroundMusic(AudioSource musicAudioSource)
        {
            if (_backgroundMusic != null && _backgroundMusic != musicAudioSource)
                _backgroundMusic.Stop();
            _backgroundMusic = musicAudioSource;
            if (!MusicOn || _backgroundMusic == null)
                return;
            _backgroundMusic.volume = MusicVolume;
            _backgroundMusic.loop = true;
            _backgroundMusic.Play();
        }

        public void StopBackgroundMusic()
        {
            if (_backgroundMusic != null)
                _backgroundMusic.Stop();
        }

        public void OnMusic(bool on)
        {
            MusicOn = on;
            if (on)
                PlayBackgroundMusic(_backgroundMusic);
            else
                StopBackgroundMusic();
        }

        public void OnSound(bool on)
        {
            SfxOn = on;
        }

        /// <summary>
        /// Plays the given source itself at the location, restarting it.
        /// </summary>
        public AudioSource PlaySound2(AudioSource sfx, Vector3 location, float volume = 1f)
        {
            if (!SfxOn || sfx == null)
                return null;
            sfx.transform.position = location;
            sfx.volume = SfxVolume * volume;
            sfx.Stop();
            sfx.Play();
            return sfx;
        }

        /// <summary>
        /// Plays a copy of the source's clip at the location; the copy goes when the clip ends.
        /// </summary>
        public AudioSource PlaySound(AudioSource sfx, Vector3 location, float volume = 1f)
        {
            AudioSource audioSource = PlaySoundNotDestory(sfx, location, volume);
            if (audioSource != null)
                Object.Destroy(audioSource.gameObject, sfx.clip.length);
            return audioSource;
        }

        /// <summary>
        /// Plays a copy of the source's clip at the location and keeps it.
        /// </summary>
        public AudioSource PlaySoundNotDestory(AudioSource sfx, Vector3 location, float volume = 1f)
        {
            if (!SfxOn || sfx == null || sfx.clip == null)
                return null;
            GameObject temporaryAudioHost = new GameObject("TempAudio");
            temporaryAudioHost.transform.position = location;
            AudioSource audioSource = temporaryAudioHost.AddComponent<AudioSource>();
            audioSource.clip = sfx.clip;
            audioSource.volume = SfxVolume * volume;
            audioSource.Play();
            return audioSource;
        }
    }
}
