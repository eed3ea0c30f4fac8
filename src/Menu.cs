/*
 * Keeps a list of menu entries with exactly one highlighted index. Scrolling moves the highlight
 * and wraps at the ends. An animated position slides between active and inactive x-coordinates.
 * SetHighlighted only queues an index, and Update applies it after a delay, so Update must run
 * every frame for both the slide and any queued highlight.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

class Menu
{
    private List<MenuEntry> _entries;

    private int _currentSelected;

    private bool _isActive; // Used when stacking menus

    // Menu animation
    tVector2 _position;
    float _activeX;    // Active x-coordinate
    float _notActiveX; // Not active x-coordinate
    /// <summary>
    /// Index queued by SetHighlighted, waiting for Update to apply it.
    /// </summary>
    int indexSwitch;
    /// <summary>
    /// GameClock time of the latest SetHighlighted call, from which the delay is measured.
    /// </summary>
    long lastHighlightSet;
    /// <summary>
    /// True while a queued highlight has not yet been applied.
    /// </summary>
    bool shouldSet;

    /// <summary>
    /// The isActive flag is stored without moving the menu, and both x-coordinates stay 0 until
    /// they are set.
    /// </summary>
    public Menu(bool isActive)
    {
        _entries = new List<MenuEntry>();

        _currentSelected = 0;

        _isActive = isActive;

        // Animation
        _position = new tVector2(Vector2.Zero);
        indexSwitch = 0;
        lastHighlightSet = GameClock.Now;
        shouldSet = false;
    }

    public Menu()
    {
        _entries = new List<MenuEntry>();

        _currentSelected = 0;

        _isActive = true;

        // Animation
        _position = new tVector2(Vector2.Zero);
        indexSwitch = 0;
        lastHighlightSet = GameClock.Now;
        shouldSet = false;
    }

    public List<MenuEntry> GetEntries()
    {
        return _entries;
    }

    //*Menu Animation methods*********************
    public tVector2 Position 
    { 
        get { return _position; }
        set { _position = value; }
    }
    //set active positions
    public void SetActiveX(float val) { _activeX = val; }
    //set non active positions
    public void SetNonActiveX(float val) { _notActiveX = val; }
    //Update menu position
    public void Update()
    {
        _position.Update();

        // The queued index is applied only once more than 7500000 GameClock units have passed
        // since the last SetHighlighted, so repeated calls restart the wait and only the last
        // index takes effect.
        if (lastHighlightSet + 7500000 < GameClock.Now &&
            shouldSet)
        {
            ForceHighlighted(indexSwitch);
            shouldSet = false;
        }

        // Update all the entries
        foreach (MenuEntry entry in _entries)
        {
            entry.Update();
        }
    }

    //*Menu entry handling methods*****************
    public void AddMenuEntry(Phrase text)
    {
        MenuEntry menuEntry = new MenuEntry(text);

        // The first entry added becomes highlighted, so a non-empty menu always starts with entry
        // 0 selected.
        if (_entries.Count == 0)
        {
            menuEntry.Highlighted = true;
            _currentSelected = 0;
        }

        _entries.Add(menuEntry);
    }

    public void AddMenuEntry(Phrase text, Vector2 position, float scale)
    {
        MenuEntry menuEntry = new MenuEntry(text, position, scale);

        if (_entries.Count == 0)
        {
            menuEntry.Highlighted = true;
            _currentSelected = 0;
        }

        _entries.Add(menuEntry);
    }

    /// <summary>
    /// Compares each entry's Text with the given string and removes only the first match.
    /// </summary>
    public void DeleteMenuEntry(string text)
    {
        for (int i = 0; i < _entries.Count; ++i)
        {
            if (_entries[i].Text.Equals(text))
            {
                // When the selected entry is also the last one, the highlight moves up before
                // removal to keep the index in range; with three entries and entry 2 selected,
                // entry 1 becomes selected. Any other selected entry hands the highlight to the
                // next one, which takes its index; removing an entry before the selected one
                // lowers the index by one, so it stays on the same entry.
                if (i == _currentSelected &&
                    i == _entries.Count - 1 &&
                    _entries.Count > 1)
                {
                    _entries[--_currentSelected].Highlighted = true;
                }
                else if (i == _currentSelected && _entries.Count > 1)
                    _entries[i + 1].Highlighted = true;
                else if (i < _currentSelected)
                    --_currentSelected;

                _entries.Remove(_entries[i]);
                break;
            }
        }
    }

    public void Scroll(bool scrollUp)
    {
        // A single entry plays no sound and keeps its highlight; the code below needs at least one
        // entry, because it indexes the current selection.
        if (_entries.Count == 1)
            return;

        //Play navigation sound
        Environment.GetAudio().PlaySound(SoundType.MenuNavigate);
        
        _entries[_currentSelected].Highlighted = false;
        _currentSelected += (scrollUp ? -1 : 1);
        // Adding Count before the modulo wraps negatives; with 3 entries, scrolling up from 0
        // gives (-1+3)%3 = 2.
        _currentSelected = (_currentSelected + _entries.Count) % _entries.Count;
        _entries[_currentSelected].Highlighted = true;

    }

    public MenuEntry GetHighlightedMenuEntry()
    {
        return GetHighlightedMenuEntry(0);
    }

    public MenuEntry GetHighlightedMenuEntry(int offset)
    {
        // Count is added once, so offsets down to -Count wrap; with 4 entries, 0 selected and
        // offset -1, the result is entry 3.
        return _entries[((_currentSelected + offset) + _entries.Count) % _entries.Count];
    }

    public int GetHighlightedIndex()
    {
        return _currentSelected;
    }

    public void SetHighlighted(int index)
    {
        shouldSet = true;
        lastHighlightSet = GameClock.Now;
        indexSwitch = index;
    }

    /// <summary>
    /// Applies at once and leaves any queued SetHighlighted in place; index must be a valid entry
    /// index.
    /// </summary>
    public void ForceHighlighted(int index)
    {
        _entries[_currentSelected].Highlighted = false;
        _currentSelected = index;
        _entries[index].Highlighted = true;
    }

    public bool Active 
    {
        get { return _isActive; }
        // Activating plays the select sound and slides to (_activeX, 0) over 0.75 seconds;
        // deactivating slides to _notActiveX on both axes with no sound.
        set {
            if (value)
            {
                Environment.GetAudio().PlaySound(SoundType.MenuSelect);
                _position.GoTo(new Vector2(_activeX, 0.0f), 0.75f);
            }
            else
                _position.GoTo(new Vector2(_notActiveX, _notActiveX), 0.75f);
            _isActive = value;
        }
    }
}
