/*
 * Loads every song and sound effect through the content manager in the constructor and plays them
 * on request. Sounds sit in two lists indexed by enum value: _sounds by SoundType and
 * _specialSounds by SpecialSoundType. Each list's Add order must therefore match its enum's member
 * order. Only one song plays at a time, tracked in _currentSong, and music and sound volumes are
 * scaled by the game options.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using System.IO;
using Microsoft.Xna.Framework.Content;

class Audio
{
    #region fields
    /// <summary>
    /// The looping song now playing, or null after Stop; SongPlay stops it before switching.
    /// </summary>
    private SoundEffectInstance _currentSong;

    /*
     * Songs.
     */
    private SoundEffectInstance _mainMenuSong;

    private SoundEffectInstance _gravitationSong;

    private List<SoundEffect> _sounds;

    private List<SoundEffect> _specialSounds;

    #endregion
    #region methods

    public Audio()
    {
        _mainMenuSong = LoadSoundEffect("mainMenuSong");
        _gravitationSong = LoadSoundEffect("gravitationSong");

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

    public void Update()
    {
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
    /// Recognizes only "gravitation" and "general". Any other name still stops the current song and
    /// then returns without starting one. The new song loops at the music option scaled by 0.3.
    /// </summary>
    public void SongPlay(String song)
    {
        if (_currentSong != null)
        {
            _currentSong.Stop();
        }
        SoundEffectInstance newSong;
        if(song.Equals("gravitation"))
        {
            newSong = _gravitationSong;
        }
        else if(song.Equals("general"))
        {
            newSong = _mainMenuSong;
        } 
        else
        {
                return;
        }
        
        _currentSong = newSong;
        _currentSong.IsLooped = true;
        _currentSong.Volume = Environment.GetOptions().GetMusicVolume() * 0.3f;
        _currentSong.Play();
    }

    /// <summary>
    /// Makes a new instance on each call and passes it to SoundPlayer at sound option × 0.75 ×
    /// volume; an option of 1.0 with the spawn call's 0.25 gives 0.1875.
    /// </summary>
    public void PlaySound(SoundType type, float volume)
    {
        new SoundPlayer(_sounds[(int) type].CreateInstance(), Environment.GetOptions().GetSoundVolume() * 0.75f * volume);
    }

    /// <summary>
    /// Works like the SoundType overload without the 0.75 factor. Only members whose slot holds a
    /// loaded sound can be played.
    /// </summary>
    public void PlaySound(SpecialSoundType type, float volume)
    {
        new SoundPlayer(_specialSounds[(int)type].CreateInstance(), Environment.GetOptions().GetSoundVolume() * volume);
    }

    public void Stop()
    {
        if (_currentSong != null)
        {
            _currentSong.Stop();
            _currentSong = null;
        }
    }

    /// <summary>
    /// Maps a level from 0 to volumeLevels-1 onto 0 to 0.3, so the top level matches SongPlay's
    /// cap. The float cast avoids integer division, and nothing happens when no song is current.
    /// </summary>
    public void MusicVolume(int volume)
    {
        if (_currentSong != null)
        {
            _currentSong.Volume = (float)volume / (Options.volumeLevels-1) * 0.3f;
        }
    }

    /// <summary>
    /// Asset names are resolved inside the Cube_Arcade_Sounds content folder via Path.Combine.
    /// </summary>
    private SoundEffect LoadSoundEffect(String fileName)
    {
        return(SoundEffect)(Environment.GetContentManager().Load<SoundEffect>(Path.Combine("Cube_Arcade_Sounds", fileName)));
        
    }
    #endregion
}
