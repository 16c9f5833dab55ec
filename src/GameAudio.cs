/*
 * Plays the game's sound effects and two looping beds, music and crowd. Each sound goes through a
 * static wrapper that looks up a named AudioSetting on first use and keeps it for later calls.
 * One-shot effects play at full volume without looping. The loops start at zero volume if they are
 * not already playing and then fade to a level chosen by a VolumeState, so later calls only change
 * the fade target.
 */
#pragma warning disable 665

using UnityEngine;
using RenvaTra.Audio;
using RenvaTra.ProgrammableResource;

public static class GameAudio
{
    /// <summary>
    /// Pairs one named audio setting with the AudioSource its latest Play returned. Fade and
    /// isPlaying act on that source, so Fade needs a prior Play.
    /// </summary>
    private class AudioWrapper
    {
        protected AudioSetting _setting;
        protected AudioSource _source;
        protected AudioFade _fade;
        public AudioWrapper(string pId)
        {
            // Takes the first AudioSetting whose name matches pId; this lookup runs once, at
            // construction.
            _setting = PRDatabase.GetFirstAttribute<AudioSetting>(p => p.name == pId);
        }
        public void Play(float pDelay = 0, float pVolume = 1, bool pLoop = false)
        {
            // Each call replaces the stored source, so isPlaying and Fade see only the most recent
            // playback.
            _source = _setting.Play(pDelay, pVolume);
            _source.loop = pLoop;
        }
        public void Fade(float pVolume, float pDuration)
        {
            // Adds an AudioFade to the source's object the first time and reuses that component
            // afterwards.
            _source.gameObject.GetOrAddComponent<AudioFade>().FadeTo(pVolume, pDuration);
        }
        public bool isPlaying
        {
            get
            {
                // False before the first Play as well as after playback stops.
                return _source != null && _source.isPlaying;
            }
        }
    }

    public enum VolumeState
    {
        OFF,
        LOW,
        MAX
    }

    static AudioWrapper _audioTackle;
    static AudioWrapper _audioShortPass;

    static AudioWrapper _audioLongPass;
    static AudioWrapper _audioMove;
    static AudioWrapper _audioShoot;
    static AudioWrapper _audioCheering;
    static AudioWrapper _audioMoveWithBall;
    static AudioWrapper _audioMusic;
    static AudioWrapper _audioAudience;
    static AudioWrapper _audioRefereeGoal;
    static AudioWrapper _audioReferee;

    static AudioWrapper _audioSuperShot;
    static AudioWrapper _audioChampions;

    public static void Cheering()
    {
        _audioCheering = CreateOrSelectAudio(_audioCheering, "Cheering");
        _audioCheering.Play(0, 1, false);
    }

    /// <summary>
    /// Creates the wrapper lazily. Callers assign the result back to their field, so the name
    /// lookup happens once per sound.
    /// </summary>
    static AudioWrapper CreateOrSelectAudio(AudioWrapper pAudio, string pName)
    {
        if (pAudio == null)
        {
            pAudio = new AudioWrapper(pName);
        }
        return pAudio;
    }

    /// <summary>
    /// Each state fades the music over two seconds: OFF to 0, LOW to 0.2 and MAX to full volume.
    /// </summary>
    public static void MusicVolume(VolumeState pState)
    {
        switch (pState)
        {
            case VolumeState.OFF:
                Music(0.0f, 2.0f);
                break;
            case VolumeState.LOW:
                Music(0.2f, 2.0f);
                break;
            case VolumeState.MAX:
                Music(1.0f, 2.0f);
                break;
        }	
    }

    static void Music(float pVolume, float pDuration = 2)
    {
        // The loop starts silent and the fade then brings it to the requested level, so
        // switching to OFF still starts the loop but it stays silent.
        if (_audioMusic == null)
        {
            _audioMusic = CreateOrSelectAudio(_audioMusic, "Music Loop");
        }
        if (!_audioMusic.isPlaying)
        {
            _audioMusic.Play(0, 0, true);
        }
        _audioMusic.Fade(pVolume, pDuration);
    }

    /// <summary>
    /// OFF fades the crowd to silence, while LOW and MAX both fade it to 0.3, each over two
    /// seconds.
    /// </summary>
    public static void AudienceState(VolumeState pState)
    {
        switch (pState)
        {
            case VolumeState.OFF:
                Audience(0.0f, 2.0f);
                break;
            case VolumeState.LOW:
                Audience(0.3f, 2.0f);
                break;
            case VolumeState.MAX:
                Audience(0.3f, 2.0f);
                break;
        }
    }

    /// <summary>
    /// Uses the same start-silent-then-fade pattern as the music loop, so the first call starts the
    /// crowd loop even for OFF.
    /// </summary>
    static void Audience(float pVolume, float pDuration = 2)
    {
        _audioAudience = CreateOrSelectAudio(_audioAudience, "Audience");
        if (!_audioAudience.isPlaying)
        {
            _audioAudience.Play(0, 0, true);
        }
        _audioAudience.Fade(pVolume, pDuration);
    }

    public static void Referee(float pDelay = 0)
    {
        _audioReferee = CreateOrSelectAudio(_audioReferee, "Referee");
        _audioReferee.Play(pDelay, 1, false);
    }

    public static void RefereeGoal(float pDelay = 0)
    {
        _audioRefereeGoal = CreateOrSelectAudio(_audioRefereeGoal, "RefereeGoal");
        _audioRefereeGoal.Play(pDelay, 1, false);
    }

    public static void Tackle()
    {
        _audioTackle = CreateOrSelectAudio(_audioTackle, "Tackle");
        _audioTackle.Play(0, 1, false);
    }

    /// <summary>
    /// Receiving a tackle reuses the tackle sound.
    /// </summary>
    public static void RecieveTackle()
    {
        Tackle();
    }

    public static void ShortPass()
    {
        _audioShortPass = CreateOrSelectAudio(_audioShortPass, "ShortPass");
        _audioShortPass.Play(0, 1, false);
    }

    public static void LongPass()
    {
        _audioLongPass = CreateOrSelectAudio(_audioLongPass, "LongPass");
        _audioLongPass.Play(0, 1, false);
    }

    public static void Shoot()
    {
        _audioShoot = CreateOrSelectAudio(_audioShoot, "Shoot");
        _audioShoot.Play(0, 1, false);
    }

    public static void Move()
    {
        _audioMove = CreateOrSelectAudio(_audioMove, "Move");
        _audioMove.Play(0, 1, false);
    }

    public static void MoveWithBall()
    {
        _audioMoveWithBall = CreateOrSelectAudio(_audioMoveWithBall, "MoveWithBall");
        _audioMoveWithBall.Play(0, 1, false);
    }

    /// <summary>
    /// Plays nothing.
    /// </summary>
    public static void Blocked()
    {

    }

    public static void SuperShot()
    {
        _audioSuperShot = CreateOrSelectAudio(_audioSuperShot, "SuperShot");
        _audioSuperShot.Play(0, 1, false);
    }

    public static void Champions()
    {
        _audioChampions = CreateOrSelectAudio(_audioChampions, "Champions");
        _audioChampions.Play(0, 1, false);
    }
}
