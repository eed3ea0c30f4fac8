/*
 * Loads songs by key through LoadSong and every sound effect through loadAllSounds, and plays them
 * on request. Sounds sit in two lists indexed by enum value: _sounds by SoundType and
 * _specialSounds by SpecialSoundType. Each list's Add order must therefore match its enum's member
 * order. Only one song plays at a time, tracked in _currentSong and looped by the MediaPlayer; a
 * fade started by FadeSong is carried out by Update and cancelled by setting MusicVolume. Music
 * and sound volumes run from 0 to 1.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using System.IO;
using Microsoft.Xna.Framework.Content;

public class AudioManager
{
    #region fields
    /// <summary>
    /// The looping song now playing, or null after Stop; SongPlay stops it before switching.
    /// </summary>
    private Song _currentSong;

    /*
     * Songs by key; LoadSong fills it, partly on the loader thread, so it is locked.
     */
    private Dictionary<String, Song> _songs = new Dictionary<String, Song>();

    private float _musicVolume;

    private float _fadeFrom;
    private float _fadeTo;
    private TimeSpan _fadeDuration;
    private TimeSpan _fadeElapsed;
    private bool _fading;

    private List<SoundEffect> _sounds;

    private List<SoundEffect> _specialSounds;

    #endregion
    #region methods

    public AudioManager(Game game)
    {
    }

    /// <summary>
    /// Setting the volume cancels a running fade.
    /// </summary>
    public float MusicVolume
    {
        get { return _musicVolume; }
        set { _fading = false; _musicVolume = value; MediaPlayer.Volume = value; }
    }

    public float SoundVolume { get; set; }

    /// <summary>
    /// The music volume to restore after a pause or a game start has faded it.
    /// </summary>
    public float PauseMusicVolumeBackup { get; set; }

    public void LoadSong(String key, String asset)
    {
        Song song = Environment.GetContent().Load<Song>(asset);
        lock (_songs)
        {
            _songs[key] = song;
        }
    }

    /// <summary>
    /// Needs the content manager, so it runs from LoadContent rather than the constructor.
    /// </summary>
    public void loadAllSounds(AudioManager audioManager)
    {
        // Added in SoundType order, so spawn is the eleventh entry, index 10, matching
        // SoundType.Spawn.
        _sounds = new List<SoundEffect>();
        _sounds.Add(LoadSoundEffect("menuEnter"));
        _sounds.Add(LoadSoundEffect("menuExit"));
        _sounds.Add(LoadSoundEffect("menuNavigate"));
        _sounds.Add(LoadSoundEffect("menuSelect"));
        _sounds.Add(LoadSoundEffect("tileCapture"));
        _sounds.Add(LoadSoundEffect("tileLock"));
        _sounds.Add(LoadSoundEffect("countDownTick"));
        _sounds.Add(LoadSoundEffect("countDownTickLast"));
        _sounds.Add(LoadSoundEffect("ball"));
        _sounds.Add(LoadSoundEffect("elimination"));
        _sounds.Add(LoadSoundEffect("spawn"));

        // Null entries pad the list so each loaded sound sits at its SpecialSoundType index. Slots
        // 0 to 3 are the menu members, 18 and 19 the count-down ticks and 26 Elimination; for
        // example, tileCapture1 lands at index 4, which is TileCapture0.
        _specialSounds = new List<SoundEffect>();
        _specialSounds.Add(null);
        _specialSounds.Add(null);
        _specialSounds.Add(null);
        _specialSounds.Add(null);
        _specialSounds.Add(LoadSoundEffect("tileCapture1"));
        _specialSounds.Add(LoadSoundEffect("tileCapture2"));
        _specialSounds.Add(LoadSoundEffect("tileCapture3"));
        _specialSounds.Add(LoadSoundEffect("tileCapture4"));
        _specialSounds.Add(LoadSoundEffect("tileCapture5"));
        _specialSounds.Add(LoadSoundEffect("tileCapture6"));
        _specialSounds.Add(LoadSoundEffect("tileCapture7"));
        _specialSounds.Add(LoadSoundEffect("tileLock1"));
        _specialSounds.Add(LoadSoundEffect("tileLock2"));
        _specialSounds.Add(LoadSoundEffect("tileLock3"));
        _specialSounds.Add(LoadSoundEffect("tileLock4"));
        _specialSounds.Add(LoadSoundEffect("tileLock5"));
        _specialSounds.Add(LoadSoundEffect("tileLock6"));
        _specialSounds.Add(LoadSoundEffect("tileLock7"));
        _specialSounds.Add(null);
        _specialSounds.Add(null);
        _specialSounds.Add(LoadSoundEffect("ball1"));
        _specialSounds.Add(LoadSoundEffect("ball2"));
        _specialSounds.Add(LoadSoundEffect("ball3"));
        _specialSounds.Add(LoadSoundEffect("ball4"));
        _specialSounds.Add(LoadSoundEffect("ball5"));
        _specialSounds.Add(LoadSoundEffect("ball6"));
        _specialSounds.Add(null);
        _specialSounds.Add(LoadSoundEffect("spawn1"));
        _specialSounds.Add(LoadSoundEffect("spawn2"));
        
    }

    public void FadeSong(float target, TimeSpan duration)
    {
        _fadeFrom = _musicVolume;
        _fadeTo = target;
        _fadeDuration = duration;
        _fadeElapsed = TimeSpan.Zero;
        _fading = true;
    }

    public void Update(GameTime gameTime)
    {
        if (_fading)
        {
            _fadeElapsed += gameTime.ElapsedGameTime;
            float amount = _fadeDuration.Ticks > 0 ? MathHelper.Clamp((float)_fadeElapsed.Ticks / _fadeDuration.Ticks, 0f, 1f) : 1f;
            _musicVolume = MathHelper.Lerp(_fadeFrom, _fadeTo, amount);
            MediaPlayer.Volume = _musicVolume;
            _fading = amount < 1f;
        }
    }

    /// <summary>
    /// Calls the loader again for every asset name but stores no result, so the fields and lists
    /// keep their existing objects.
    /// </summary>
    public void ReLoadSoundEffects()
    {
        LoadSoundEffect("mainMenuSong");
        LoadSoundEffect("gravitationSong");

        LoadSoundEffect("menuEnter");
        LoadSoundEffect("menuExit");
        LoadSoundEffect("menuNavigate");
        LoadSoundEffect("menuSelect");
        LoadSoundEffect("tileCapture");
        LoadSoundEffect("tileLock");
        LoadSoundEffect("countDownTick");
        LoadSoundEffect("countDownTickLast");
        LoadSoundEffect("ball");
        LoadSoundEffect("elimination");
        LoadSoundEffect("spawn");
        LoadSoundEffect("tileCapture1");
        LoadSoundEffect("tileCapture2");
        LoadSoundEffect("tileCapture3");
        LoadSoundEffect("tileCapture4");
        LoadSoundEffect("tileCapture5");
        LoadSoundEffect("tileCapture6");
        LoadSoundEffect("tileCapture7");
        LoadSoundEffect("tileLock1");
        LoadSoundEffect("tileLock2");
        LoadSoundEffect("tileLock3");
        LoadSoundEffect("tileLock4");
        LoadSoundEffect("tileLock5");
        LoadSoundEffect("tileLock6");
        LoadSoundEffect("tileLock7");
        LoadSoundEffect("ball1");
        LoadSoundEffect("ball2");
        LoadSoundEffect("ball3");
        LoadSoundEffect("ball4");
        LoadSoundEffect("ball5");
        LoadSoundEffect("ball6");
        LoadSoundEffect("spawn1");
        LoadSoundEffect("spawn2");
    }

    /// <summary>
    /// Recognizes the keys given to LoadSong. Any other name, or a song still loading, still stops
    /// the current song and then returns without starting one. The new song loops at MusicVolume.
    /// </summary>
    public void SongPlay(String song)
    {
        Stop();
        Song newSong;
        lock (_songs)
        {
            if (!_songs.TryGetValue(song, out newSong))
            {
                return;
            }
        }
        
        _currentSong = newSong;
        MediaPlayer.IsRepeating = true;
        MediaPlayer.Volume = _musicVolume;
        MediaPlayer.Play(_currentSong);
    }

    public void PlaySound(SoundType type)
    {
        PlaySound(type, 1f);
    }

    /// <summary>
    /// Plays the sound once at SoundVolume × 0.75 × volume; a SoundVolume of 1.0 with the spawn
    /// call's 0.25 gives 0.1875.
    /// </summary>
    public void PlaySound(SoundType type, float volume)
    {
        _sounds[(int) type].Play(SoundVolume * 0.75f * volume, 0f, 0f);
    }

    /// <summary>
    /// Works like the SoundType overload without the 0.75 factor. Only members whose slot holds a
    /// loaded sound can be played.
    /// </summary>
    public void PlaySound(SpecialSoundType type, float volume)
    {
        _specialSounds[(int)type].Play(SoundVolume * volume, 0f, 0f);
    }

    public void Stop()
    {
        if (_currentSong != null)
        {
            MediaPlayer.Stop();
            _currentSong = null;
        }
    }

    /// <summary>
    /// Asset names are resolved inside the Cube_Arcade_Sounds content folder via Path.Combine.
    /// </summary>
    private SoundEffect LoadSoundEffect(String fileName)
    {
        return Environment.GetContent().Load<SoundEffect>(Path.Combine("Cube_Arcade_Sounds", fileName));
        
    }
    #endregion
}
