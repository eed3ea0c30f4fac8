/*
 * Runs the end-of-match results screen as an animation driven by elapsed time. The constructor
 * ranks the players, adds to each one's total score and sets every animated value to its start.
 * Update times each stage from the ticks elapsed since construction: it fades in an overlay, moves
 * the headline up, slides the ranked players into place one by one, and finally brings in a
 * two-line menu for the host or a local game. Menu input sets one of two exit flags, and
 * UpdateMenuSelection then fades out and switches to the lobby or reruns the last game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class GameOverScreen : GameWorld
{
    Menu _selectionMenu;

    /// <summary>
    /// Alpha shared by the overlay and every line of text; it is recomputed on each Update.
    /// </summary>
    float _transparency;
    /// <summary>
    /// Construction time in DateTime ticks (10,000,000 per second); every stage in Update is timed
    /// against it.
    /// </summary>
    long _initialTime;

    /// <summary>
    /// Players sorted by ascending Rank. The entry at index i uses slot i of the position and scale
    /// arrays.
    /// </summary>
    List<Player> _rankedOrder;

    float _xScoreAlignment;
    tVector2 _gameOverTextPosition;
    tfloat _gameOverTextScale;
    /// <summary>
    /// Four slots, so the layout covers at most four ranked players.
    /// </summary>
    tVector2[] _playerScorePositions;
    tfloat[] _playerScoreScales;

    tfloat _menuX;

    /// <summary>
    /// The two exit requests. Once one of them is set, the menu ignores a choice of the other.
    /// </summary>
    bool _goToTitle;
    bool _replay;

    public GameOverScreen()
        : base(false, 0)
    {
        gameTitle = GameTitle.GameOverScreen;
        Environment.GetPlayers(false).SharedScreen = true;

        _selectionMenu = new Menu(true);
        _selectionMenu.AddMenuEntry(Phrase.PlayAgain);
        _selectionMenu.AddMenuEntry(Phrase.BackToLobby);

        _transparency = 0.0f;
        _initialTime = System.DateTime.Now.Ticks;        
        // Ranks have to be assigned before RankPlayers reads them.
        Environment.GetPlayers(false).AssignRanks();
        _rankedOrder = new List<Player>();        
        RankPlayers();


        _xScoreAlignment = 450f;
        // The headline starts centred at scale 0.75; after 0.6 s it moves to y 70 at scale 0.4.
        _gameOverTextPosition = new tVector2(Drawer.GetCenter(Environment.gameText.Text(Phrase.GameOver), 0.75f));
        _gameOverTextScale = new tfloat(0.75f);        

        _playerScorePositions = new tVector2[4];
        _playerScoreScales = new tfloat[4];
        // Every result slot starts at y 1500, with scales 0.75, 0.55, 0.35 and 0.15 from 0.75 −
        // 0.2i.
        for (int i = 0; i < 4; i++)
        {
            _playerScorePositions[i] = new tVector2(_xScoreAlignment, 1500f);
            _playerScoreScales[i] = new tfloat(0.75f-0.2f*i);
        }

        // The menu text starts at x 2000 and is moved to 1370 once the menu stage begins.
        _menuX = new tfloat(2000);

        _goToTitle = false;
        _replay = false;
    }

    /// <summary>
    /// A selection sort: each pass picks the unranked player with the smallest Rank, and the strict
    /// &lt; keeps list order on ties. Passes repeat until the list is full. For example, ranks 2,
    /// 1, 2 give the order second, first, third.
    /// </summary>
    void RankPlayers()
    {
        while (_rankedOrder.Count != Environment.GetPlayers(false).GetPlayers().Count)
        {
            int bestRank = int.MaxValue;
            Player bestPlayer = null;
            foreach (Player player in Environment.GetPlayers(false).GetPlayers())
            {
                if (player.Rank < bestRank && !_rankedOrder.Contains(player))
                {
                    bestRank = player.Rank;
                    bestPlayer = player;
                }
            }

            _rankedOrder.Add(bestPlayer);
        }

        // Each player's total score is incremented once for each call, and the constructor makes
        // one call.
        foreach (Player player in Environment.GetPlayers(false).GetPlayers())
            player.IncrementTotalScore();
    }

    public override void Update()
    {
        base.Update();

        // The clock is paused on every frame while this screen runs; only the two exits in
        // UpdateMenuSelection unpause it.
        GameClock.Pause();
        // A logistic fade-in with t = elapsed ticks / 1,000,000. At t = 0 the alpha is 1/(1.5 +
        // 1.5e^5) ≈ 0.004, at t = 5 (half a second) it is 1/3, and it levels off at 1/1.5 ≈ 0.67.
        _transparency = 1f / (1.5f + 1.5f * (float)System.Math.Exp(-((System.DateTime.Now.Ticks - _initialTime) / 1000000.0f) + 5f));

        // Show headline
        if (_initialTime + 6000000 < System.DateTime.Now.Ticks)
        {
            // After 0.6 s the headline heads toward its final place, centred for the smaller 0.4
            // scale. Its Update runs only inside this block, so before then it stays where it
            // started.
            _gameOverTextPosition.GoTo(new Vector2(Drawer.GetCenter(Environment.gameText.Text(Phrase.GameOver), 0.4f).X, 70 ), 2.0f);
            _gameOverTextScale.GoTo(0.4f, 2.0f);
            _gameOverTextPosition.Update();
            _gameOverTextScale.Update();
        }

        // Put first player in place
        if (_initialTime + 18000000 < System.DateTime.Now.Ticks && _rankedOrder.Count > 0)
        {
            // Player stages start at 1.8 s, 3.0 s, 4.2 s and 5.4 s. A stage whose index is beyond
            // the ranked count never runs.
            _playerScorePositions[0].GoTo(new Vector2(_xScoreAlignment, 340f), 2.0f);
            _playerScoreScales[0].GoTo(0.4f, 2.0f);
            _playerScorePositions[0].Update();
            _playerScoreScales[0].Update();

        }

        // Put second player in place
        if (_initialTime + 30000000 < System.DateTime.Now.Ticks && _rankedOrder.Count > 1)
        {
            _playerScorePositions[1].GoTo(new Vector2(_xScoreAlignment, 550f), 2.0f);
            _playerScoreScales[1].GoTo(0.3f, 2.0f);
            _playerScorePositions[1].Update();
            _playerScoreScales[1].Update();
        }

        // Put third player in place
        if (_initialTime + 42000000 < System.DateTime.Now.Ticks && _rankedOrder.Count > 2)
        {
            _playerScorePositions[2].GoTo(new Vector2(_xScoreAlignment, 760f), 2.0f);
            _playerScoreScales[2].GoTo(0.25f, 2.0f);
            _playerScorePositions[2].Update();
            _playerScoreScales[2].Update();
        }

        // Put fourth player in place
        if (_initialTime + 54000000 < System.DateTime.Now.Ticks && _rankedOrder.Count > 3)
        {
            _playerScorePositions[3].GoTo(new Vector2(_xScoreAlignment, 960f), 2.0f);
            _playerScoreScales[3].GoTo(0.25f, 2.0f);
            _playerScorePositions[3].Update();
            _playerScoreScales[3].Update();
        }


        // Only a local game or the session host gets the menu; other network peers see the results
        // but never reach UpdateMenuSelection.
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            // The menu waits 1.2 s plus 1.2 s per ranked player. For example, with four players
            // that is 6 s, which is after the last result starts moving at 5.4 s.
            if (_initialTime + 12000000 + 12000000 * _rankedOrder.Count < System.DateTime.Now.Ticks)
            {
                _menuX.GoTo(1370.0f);
                _menuX.Update();

                UpdateMenuSelection();
            }
        }

        // Automatically go to title screen whenever time is out
        if (_initialTime + 250000000 < System.DateTime.Now.Ticks)
        {
            // After 25 s the lobby exit is requested. The fade and the screen switch happen only
            // in UpdateMenuSelection, under the host and timing conditions above.
            _goToTitle = true;
        }
    }


    /// <summary>
    /// Every player's controller drives the one shared menu, and a non-NaN value from Contains
    /// counts as the action being present. Selecting needs an active menu and neither left nor
    /// right held. The first player who selects sets a flag and ends the loop.
    /// </summary>
    void UpdateMenuSelection()
    {
        foreach (Player player in Environment.GetPlayers(false).GetPlayers())
        {
            if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionUp)))
                _selectionMenu.Scroll(true);

            if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionDown)))
                _selectionMenu.Scroll(false);

            if (!float.IsNaN(player.GetController().Contains(ActionType.Select)) && _selectionMenu.Active )
            {
                if (_selectionMenu.GetHighlightedIndex() == 0 && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)) && float.IsNaN(player.GetController().Contains(ActionType.SelectionLeft)))
                {
                    // If the lobby exit is already requested, Play again is ignored, and the
                    // reverse holds below, so only one flag can be set.
                    if(_goToTitle)
                        break;
                    _replay = true;
                    break;
                }

                if (_selectionMenu.GetHighlightedIndex() == 1 && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)) && float.IsNaN(player.GetController().Contains(ActionType.SelectionLeft)) )
                {
                    if (_replay)
                        break;

                    _goToTitle = true;
                    break;
                }
            }
        }
        
        // The fade-out is requested on every frame until GaussianSmoothing reports that it is
        // halfway. Only then are all games killed and the next screen started.
        if (_goToTitle)
        {
            GaussianSmoothing.SetFadeOut(2.0f);
            if (GaussianSmoothing.IsHalfway())
            {
                GameClock.Unpause();
                Environment.GetGames().KillAll();
                Environment.GetGames().Play(GameTitle.PartyScreen, false, 0);
                return;
            }
            return;
        }

        if (_replay)
        {
            GaussianSmoothing.SetFadeOut(2.0f);
            if (GaussianSmoothing.IsHalfway())
            {
                // A rerun needs at least two players, so a lone player gets a bot.
                if(Environment.GetPlayers(false).GetPlayers().Count < 2)
                    Environment.GetPlayers(false).AddBot();
                
                GameClock.Unpause();
                Environment.GetGames().KillAll();
                // Replays the most recent game title with that game's options index.
                Environment.GetGames().Play(Environment.GetGames().GetMostRecentGameTitle(), false, Environment.GetGames().GetMostRecentGame().OptionsIndex);                
                return;
            }
            return;
        }
    }


    /// <summary>
    /// Maps ranks 1–4 to their place phrases; any other rank gives an empty prefix, so only the
    /// score is shown.
    /// </summary>
    string FormatRanking(int input)
    {
        switch( input )
        {
            case 1: 
                return Environment.gameText.Text( Phrase.FirstPlace );
            case 2: 
                return Environment.gameText.Text( Phrase.SecondPlace );
            case 3: 
                return Environment.gameText.Text( Phrase.ThirdPlace );
            case 4: 
                return Environment.gameText.Text( Phrase.FourthPlace );
            default:
                return "";
        }
    }

    public override void Draw()
    {
        base.Draw();

        // A full-screen black overlay whose alpha follows the fade-in.
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Blank), WorldWindow.GetFullScreenRectangle(), null, new Color(0f, 0f, 0f, _transparency), 0f, Vector2.Zero, SpriteEffects.None, 1.0f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.GameOver), _gameOverTextPosition.Value, new Color(Color.White, _transparency), 0, Vector2.Zero, Vector2.One * _gameOverTextScale.Value, SpriteEffects.None, 1.0f);
      
        for (int i = 0; i < _rankedOrder.Count; i++)
        {
            // Each ball is drawn as three layers at depths 0.97, 0.98 and 0.99. The layers share a
            // position 200 left of the slot, an origin and a scale, and the text above them is
            // drawn at 1.0.
            Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BallBackground), _playerScorePositions[i].Value - VectorStatic.V_200_0, null, Color.White, 0, VectorStatic.V_256, 0.75f * _playerScoreScales[i].Value, SpriteEffects.None, 0.97f);
            
            // The middle layer is tinted with the player's colour and turns one radian per second
            // of wall-clock time. IsTy players get the star texture on this layer.
            Drawer.Draw(WorldWindow.GetFullScreenWindow(), _rankedOrder[i] != null && _rankedOrder[i].IsTy() ? TextureStatic.Get(ImageType.BallStarground) : TextureStatic.Get(ImageType.BallMidground), _playerScorePositions[i].Value - VectorStatic.V_200_0, null, _rankedOrder[i].GetVoiceColor(), (float)(System.DateTime.Now.TimeOfDay.TotalSeconds % Primitive.TWO_PI), VectorStatic.V_256, 0.75f * _playerScoreScales[i].Value, SpriteEffects.None, 0.98f);

            Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BallForeground), _playerScorePositions[i].Value - VectorStatic.V_200_0, null, new Color(Color.White, 0.5f), 0, VectorStatic.V_256, 0.75f * _playerScoreScales[i].Value, SpriteEffects.None, 0.99f);
            
            // Place and new total score are drawn at a fixed scale of 0.21, 100 left of the slot
            // and 190 × scale above it. For example, that is 76 above at scale 0.4.
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), FormatRanking(_rankedOrder[i].Rank) + _rankedOrder[i].GetNewTotalScore(), _playerScorePositions[i].Value - new Vector2(100f, 190f * _playerScoreScales[i].Value), new Color(Color.White, _transparency), 0, Vector2.Zero, Vector2.One*0.21f, SpriteEffects.None, 1.0f);

            // The winner's name stretches horizontally between 1.0 and 1.2 times its scale, with a
            // period of π seconds, because cos takes twice the time of day in seconds.
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), _rankedOrder[i].GetDisplayName(), _playerScorePositions[i].Value - new Vector2(100f, 0f), new Color(Color.White, _transparency), 0, Vector2.Zero, (i == 0? new Vector2(1.1f + 0.1f * (float)System.Math.Cos(System.DateTime.Now.TimeOfDay.TotalSeconds * 2), 1f) : Vector2.One) * _playerScoreScales[i].Value, SpriteEffects.None, 1.0f);
        }

        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            // Draws the menu entries at offsets −1 and 0, small and grey above large and white.
            // Both follow _menuX, so they slide in together.
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), _selectionMenu.GetHighlightedMenuEntry(-1).Text, new Vector2(_menuX.Value - 20f, 900f), new Color(Color.DarkGray, _transparency), 0f, Vector2.Zero, Vector2.One * 0.175f, SpriteEffects.None, 1.0f);
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), _selectionMenu.GetHighlightedMenuEntry(0).Text, new Vector2(_menuX.Value, 960f), new Color(Color.White, _transparency), 0f, Vector2.Zero, Vector2.One * 0.25f, SpriteEffects.None, 1.0f);
        }
    }
}
