/*
 * Runs the whole game from one object. The constructor and LoadContent build the shared static
 * state: window size, player and game containers, audio, and the packet reader and writer. A
 * background thread then loads the minigame songs and builds the bot-only demo worlds while the
 * title screen is already showing. Each Update drives players, games, the active demo, audio and
 * finally the network loop. Minigames and screens reach the same players, session and packet
 * buffers through the static getters. Exit and session teardown are only flagged when requested
 * and are carried out at a safe point in a later Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

public class Environment:Microsoft.Xna.Framework.Game
{
	private static GraphicsDeviceManager graphics;
	private static SpriteBatch spriteBatch;
	/// <summary>
	/// Human and networked players; the attract-mode bots live apart in demoPlayers, and
	/// GetPlayers(bool) picks between the two sets.
	/// </summary>
	private static PlayerContainer players;
	private static GameContainer games;
	private static AudioManager audioManager;
	private static GameTime gameTime;
	private Background background;
	/// <summary>
	/// Set by ExitGame; Update calls Exit only once no Guide overlay is showing, so a marketplace
	/// prompt opened on exit stays visible until dismissed.
	/// </summary>
	private static bool exitStatus;
	private static ContentManager content;
	private static bool drawBoarder;

	/// <summary>
	/// Demo state is filled by LoadDemos on the loader thread, so these can still be null during
	/// the first frames; Update and ResetCurrentDemo check before use.
	/// </summary>
	public static PlayerContainer demoPlayers;
	public static GameWorld demoAnnex;
	public static GameWorld demoLabyrnith;
	public static GameWorld demoGravitation;
	public static GameWorld demoFalldown;
	public static GameTitle currentDemo;
	private static bool inDemo;

	//networking krap
	private static NetworkSession networkSession;
	// A session the join thread found, handed to the game loop, which alone sets networkSession.
	private static NetworkSession joinedSession;
		
	//packets
	private static PacketWriter packetWriter = new PacketWriter();
	private static PacketReader packetReader = new PacketReader();
	
	/// <summary>
	/// DestroyBrokenSession only sets this flag. ActuallyDestroyBrokenSession clears it at the
	/// start of the next Update, so the session is not disposed in the middle of the code that
	/// failed while using it.
	/// </summary>
	private static bool destroySession = false;
	
	/// <summary>
	/// Becomes true once NetworkLoop sees a signed-in gamer who is not yet in players; after that
	/// the scan is skipped.
	/// </summary>
	private bool initialSignInFlag;
	
	/// <summary>
	/// Four black bands drawn last on every frame, covering anything drawn past the edges of the
	/// back buffer.
	/// </summary>
	private Rectangle[] _blackRectangles;
	
	public static GameTextCollection gameText {get; set;}
	
	public static string CurrentlyPlayingMusic {get; set;}
	
	private static Thread loader;
	
	public Environment()
	  {
		//pwntastic networking components
		Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

		VectorStatic.Init();
	   
	   	CurrentlyPlayingMusic = string.Empty;
	   	
	   	gameText = new GameTextCollection();
	   	
	   	//graphics device manager
		graphics=new GraphicsDeviceManager(this);
		Content.RootDirectory="Content";
		graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
		// Height is 0.625 of the desktop width, a 16:10 shape that ignores the desktop height: a
		// 1920-pixel-wide display gives a 1920x1200 buffer.
		graphics.PreferredBackBufferHeight = (int)(0.625f * GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width); 
		graphics.IsFullScreen = false; 
		
		//new the player container
		players = new PlayerContainer(false, false);			
		 
		games = new GameContainer();
		
		audioManager = new AudioManager(this);
		
		audioManager.MusicVolume = 0.5f;
		audioManager.SoundVolume = 0.6f;
		 
		exitStatus = false;
		
		gameTime = new GameTime();
		
		background = new Background();
		
		initialSignInFlag = false;
		
		drawBoarder = false;
		
		// Starting at zero lets the first CreateSession or JoinSession call pass the 1.8-second
		// spacing check at once.
		lastNetworkTry = 0;
		
		_blackRectangles = new Rectangle[4];
		
		// Each band is 10000 pixels thick and spans the other axis with 10000 to spare on each
		// side. For 1280x800: [0] covers x -10000..0, [1] x 1280..11280, [2] y -10000..0, [3] y
		// 800..10800.
		_blackRectangles[0] = new Rectangle(-10000, -10000, 10000, 20000 + graphics.PreferredBackBufferHeight);
		_blackRectangles[1] = new Rectangle(graphics.PreferredBackBufferWidth, -10000, 10000, 20000 + graphics.PreferredBackBufferHeight);
		_blackRectangles[2] = new Rectangle(-10000, -10000, 20000 + graphics.PreferredBackBufferWidth, 10000);     
		_blackRectangles[3] = new Rectangle(-10000, graphics.PreferredBackBufferHeight, 20000 + graphics.PreferredBackBufferWidth, 10000);
		
	    // Hooked at construction, so an invite accepted before any session exists still creates
	    // one through JoinInvited.
	    NetworkSession.InviteAccepted +=NetworkSession_InviteAccepted;
	}
	
	private void LoadDemos()
	{
		// Falldown is the first demo, which is why the bots are bound to demoFalldown below.
		// Falldown and Labyrinth take the time of day in milliseconds as a seed, so their layouts
		// vary from run to run.
		currentDemo = GameTitle.Falldown;
		
		demoPlayers = new PlayerContainer(true, true);
		
		demoPlayers.AddAllBots();
		
		demoFalldown = new Falldown(true, 3, (int) DateTime.Now.TimeOfDay.TotalMilliseconds);

		demoAnnex = new Annex(true, 1); 
		
		demoGravitation = new Gravitation(true, 3); 
		
		demoLabyrnith = new Labyrinth(true, 0, (int) DateTime.Now.TimeOfDay.TotalMilliseconds);
		
		demoPlayers.SetBotWorlds(demoFalldown);
		
		// The worlds are built but stay idle until something sets InDemo.
		inDemo = false;
	}
	
	public static bool InDemo 
	{
		get
		{
			return Environment.inDemo;
		}
		set
		{
			Environment.inDemo = value;
		}
	}

	public static bool DrawBoarder
	{
		get
		{
			return drawBoarder;
		}
		set
		{
			drawBoarder = value;
		}
	}
	protected override void Initialize()
	  {
		base.Initialize();
	  }

	public static NetworkSession GetNetworkSession() 
	{
		return networkSession;
	}
	  
	public static PacketReader GetPacketReader() {

		return packetReader;		

	}
	
	public static PacketWriter GetPacketWriter() {
		
		return packetWriter;		
	
	}
	
	public static GraphicsDeviceManager GetGraphics() {
		
		return graphics;
		
	}
	
	public static SpriteBatch GetSpriteBatch() {
		
		return spriteBatch;	
	}
	
	public static PlayerContainer GetPlayers(bool demo = false) {
		
		if(demo)
			return demoPlayers;
				
		return players;		
	}
	  
	public static GameContainer GetGames() {
		
		return games;
	}	
	  
	public static AudioManager GetAudio() {
		
		return audioManager;
	}
	
	public static ContentManager GetContent() {
		
		return content;
	}
	
	/// <summary>
	/// Only the title song, sprite batch, textures and sounds load before the first frame. The
	/// other songs and the demo worlds load on the loader thread.
	/// </summary>
	protected override void LoadContent()
	{		
		content = Content;
		
		audioManager.LoadSong("titlescreen", "Music\\titlescreen");
		
		spriteBatch = new SpriteBatch(GraphicsDevice);
		
		Drawer.Initialize(spriteBatch, content, graphics.GraphicsDevice);
		TextureStatic.Load();
		
		audioManager.loadAllSounds(audioManager);
		
		loader = new Thread(LoaderThread);
		loader.Start();		 
		
		// Started after the loader thread, so the title screen runs while the remaining songs are
		// still loading.
		games.Play(GameTitle.TitleScreen, false, 0);
	}
	
	/// <summary>
	/// Runs once on the loader thread; ExitGame aborts and joins it if the game quits before it
	/// finishes.
	/// </summary>
	private void LoaderThread()
	{
		audioManager.LoadSong("annex", "Music\\annex");
		audioManager.LoadSong("falldown", "Music\\falldown");
		audioManager.LoadSong("gravitation", "Music\\gravitation");
		audioManager.LoadSong("labyrinth", "Music\\labyrinth"); 
		
		LoadDemos();
	}
	
	protected override void EndRun()
	{
		// Passing false skips the purchase prompt but still stops the loader and Labyrinth wall
		// threads however the run ends.
		Environment.ExitGame(false, null);
		
		base.EndRun();
	}
	
	public static void ExitGame(bool promptToBuy, Player player)
	{
		try
		{
			if (promptToBuy)
			{
			    // The marketplace opens only in trial mode, for a signed-in gamer who may purchase
			    // content and has a controller, and only when the Guide is closed. Any exception
			    // is swallowed so the exit still goes ahead.
			    if (Guide.IsTrialMode 
			    	&& player != null 
			    	&& player.GetGamer() != null 
			    	&& player.GetGamer() is SignedInGamer 
			    	&& (player.GetGamer() as SignedInGamer).Privileges != null
			    	&& (player.GetGamer() as SignedInGamer).Privileges.AllowPurchaseContent	    		
			    	&& player.GetController() != null
			    	&& ! Guide.IsVisible
			    ) 
			    {
			    	Guide.ShowMarketplace(player.GetController().playerIndex); 
			    }
			}
		}
		catch { }
		
		try 
		{
			if(loader != null)
			{
				try
				{
					loader.Abort();
					// Each thread is joined after Abort so it has stopped before the exit flag is
					// raised.
					loader.Join();
				}
				catch{}
			}
			
			if(Labyrinth.WallLoaderThread != null)
			{
				try
				{
					Labyrinth.WallLoaderThread.Abort();
					Labyrinth.WallLoaderThread.Join();
				}
				catch{}
			}
		}
		catch {}
		
		exitStatus = true;
	}
	  
	protected override void UnloadContent()
	{
	 
	}
	
	private void NetworkLoop() {
		
		NetworkSession joined = Interlocked.Exchange(ref joinedSession, null);
		if(joined != null) {
			KillNetworkSession();
			networkSession = joined;
			HookSessionEvents();
		}
				
		// With no session, only the sign-in prompt runs and nothing is sent or received.
		if (networkSession == null) {
			
			if(!initialSignInFlag) {
				
				try {
					
					foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers) {
						
						if(!players.ContainsPlayer(gamer)) {
							initialSignInFlag = true;
						}
						
					}
				
				}catch {}
				
			}
			
			ForceSignIn();
			
			return;
		}
	
		try {
			UpdateNetworkSession();
		}catch {
			
			// Any failure in the session update just flags the session for teardown at the start
			// of the next frame.
			DestroyBrokenSession(); 
			
		}
		
	}
	  
	protected override void Update(GameTime gameTime)
	  {
		base.Update(gameTime);
				
		ActuallyDestroyBrokenSession();
		
		// When every player is a bot, all games are killed and the title screen is pushed, unless
		// it is already the last game. An empty game list also leads back to the title screen.
		if(players.BotCount() == players.GetPlayers().Count) {
		
			if(games.GetGames().Count == 0 || games.GetGames().Last().gameTitle != GameTitle.TitleScreen) {
			  	
				  games.KillAll();
				  games.GoToTitleScreen();
			  
			}
		  
		}
		
		if(games.GetGames().Count != 0)
		{
			// Only the host or an offline game drives the clock. It is unpaused every frame unless
			// the last game is the party screen; clients never unpause it here.
			if(networkSession == null || networkSession.IsHost)
			{
				if(games.GetGames().Last().gameTitle != GameTitle.PartyScreen)
				{					
					GameClock.Unpause();
				}
			}
		}
		  
		GameClock.Update();
		GaussianSmoothing.Update();
		  
		if (exitStatus && !Guide.IsVisible)
		  {
			Exit();
		  }
		
		// Only the first TitleScreen found checks for joining players each frame.
		foreach(GameWorld game in games.GetGames())
		{
			if(game != null && game.gameTitle == GameTitle.TitleScreen
				&& game is TitleScreen)
			{
				(game as TitleScreen).CheckForJoiningPlayers();
				break;
			}
		}
		  
		players.Update();
		
		if(inDemo) 
		  	demoPlayers.Update();
		  
		games.Update();
		   
		SetGamerPresence();

		if(inDemo)
		  {
			// Only the selected demo world advances. The null checks cover frames before the
			// loader thread has built the worlds.
			switch(currentDemo)
				{
				case GameTitle.Annex:
					if(demoAnnex != null)
						demoAnnex.Update();
					break;
				case GameTitle.Falldown:
					if(demoFalldown != null)
						demoFalldown.Update();
					break;
				case GameTitle.Gravitation:
					if(demoGravitation != null)
						demoGravitation.Update();
					break;
				case GameTitle.Labyrinth:
					if(demoLabyrnith != null)
						demoLabyrnith.Update();
					break;
				
			  }
		  }

		audioManager.Update(gameTime);
		background.Update();

		// Network work comes last, so packets carry the state this frame's updates produced.
		NetworkLoop();
	  }
	
	/// <summary>
	/// Presence follows the last game in the container. On the game over screen the rank-1 player
	/// gets a different mode from everyone else, and with no games the title-screen mode is used.
	/// Players who are not SignedInGamer or have no Presence are skipped.
	/// </summary>
	private void SetGamerPresence() {

		foreach(Player player in players.GetPlayers()) {
		
			if(player.GetGamer() is SignedInGamer && (player.GetGamer() as SignedInGamer).Presence != null) {
				
				if(games.GetGames().Count != 0)
				{
					switch(games.GetGames().Last().gameTitle)
					{
						case GameTitle.TitleScreen:
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)46;
						break;
						case GameTitle.PartyScreen:
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)43;
						break;
						case GameTitle.Annex:
						case GameTitle.Labyrinth:
						case GameTitle.Falldown:
						case GameTitle.Gravitation:
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)6;
						break;
						case GameTitle.GameOverScreen:
						if(player.Rank == 1)
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)50;
						else
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)29;
						break;
						case GameTitle.PauseScreen:
							(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)48;
						break;
						
					}
				}
				else
					(player.GetGamer() as SignedInGamer).Presence.PresenceMode		= (GamerPresenceMode)46;
					
			}
			
		}
		
	}
	  
	protected override void Draw(GameTime gameTime)
	  {
		base.GraphicsDevice.Clear(Color.White);
	   
		// Deferred Begin draws sprites in call order, so the black bands drawn last cover
		// the background, games and smoothing.
		spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
		  
		background.Draw();  
		  
		games.Draw();
			
		GaussianSmoothing.Draw();
		
		foreach(Rectangle r in _blackRectangles)
		{
			spriteBatch.Draw(TextureStatic.Get(ImageType.Blank), r, null, Color.Black, 0, Vector2.Zero, SpriteEffects.None, 1);
		}
		
	   spriteBatch.End();
		
		base.Draw(gameTime);
	  }
	
	/// <summary>
	/// A session holding only local gamers counts as not shared; at least one remote gamer is
	/// needed.
	/// </summary>
	public static bool IsNetworkedShared() {
	
		if(networkSession == null)
			return false;
		
		if(networkSession.RemoteGamers.Count == 0) 
			return false;
		
		return true;
	}
	
	public static GameWorld GetCurrentDemo()
	{
		switch(currentDemo)
			{
			case GameTitle.Annex:
				return demoAnnex;
			case GameTitle.Falldown:
				return  demoFalldown;
			case GameTitle.Gravitation:
				return  demoGravitation;
			// Any title other than Annex, Falldown or Gravitation falls through to the Labyrinth
			// demo.
			default: // Labyrinth
		  		return demoLabyrnith;
		  }
	}
	
	public static void SetCurrentDemo(GameTitle value)
	{
		// Choosing the demo already shown does nothing, so it is not reset mid-run.
		if(value != currentDemo)
		{
			currentDemo = value;
			ResetCurrentDemo(false);
		}
	}
	
	public static void ResetCurrentDemo(bool selfReset)
	{
		GameClock.Reset(); 
		GameClock.Unpause();
		
		// The bots are rebound to the current world before it and they are reset, so they act on
		// the demo now shown.
		demoPlayers.SetBotWorlds(GetCurrentDemo());
		
		demoPlayers.ClearScores();
		
		if(GetCurrentDemo() != null)
			GetCurrentDemo().Reset(selfReset);
		
		foreach(Player player in demoPlayers.GetPlayers()) {
			
		  if(player.IsBot) {
			  (player as BotPlayer).Reset();
		  }
		  
		}
		
		
	}
	
	private void ForceSignIn() {
	  
	  // Called every frame while there is no session, so the sign-in panel for up to four players
	  // reopens until someone signs in. It stays closed while the window is inactive.
	  if(this.IsActive && !Guide.IsVisible && SignedInGamer.SignedInGamers.Count == 0) {		  
		 Guide.ShowSignIn(4, false);
	  }
	  
	}
	
	//networking
	
	private static long lastNetworkTry;

	public static void CreateSession() {

		// 18000000 ticks of 100 ns is 1.8 seconds. Tries closer together than that are ignored,
		// and the time is stamped even when the attempt throws.
		if(lastNetworkTry + 18000000L < DateTime.Now.Ticks) {
			try	{
		
				// Up to four local gamers and four gamers in total.
				networkSession = NetworkSession.Create(
					
					IsSystemLink() ? NetworkSessionType.SystemLink : NetworkSessionType.PlayerMatch, 4, 4
					
				);
		
				networkSession.AllowHostMigration = true;
				networkSession.AllowJoinInProgress = false;
				
				
				// Session gamers and players are paired by position: gamer g gets player g as its
				// Tag. Remote gamers get theirs from GamerJoinedEventHandler.
				for(int g = 0; g < networkSession.AllGamers.Count && g < players.GetPlayers().Count; g++) {
					
					networkSession.AllGamers[g].Tag = players.GetPlayers()[g];
					
				}

				HookSessionEvents();
			}catch {}
		
			lastNetworkTry = DateTime.Now.Ticks;
		}		
	}
	
	public static bool IsSystemLink() {
		
		bool allowsOnlineSession = true;
		
		foreach(SignedInGamer player in SignedInGamer.SignedInGamers) {
			
			if(player != null && !player.Privileges.AllowOnlineSessions) {
				
				allowsOnlineSession = false;
				
				break;
				
			}
			
		}
		
		// Trial mode, or any signed-in gamer without online-session rights, forces system link;
		// otherwise a player match is used.
		return Guide.IsTrialMode || !allowsOnlineSession;
				
		
	}
	
	public static void JoinSession() {
			
		// The current session is dropped even when the time check below blocks the new search.
		KillNetworkSession();
		
		// With four local players no session could take them, so no search starts.
		if(players.GetPlayers().Count >= 4)
			return;		
		
		if(lastNetworkTry + 18000000L < DateTime.Now.Ticks) {
			// The search runs on its own thread so Find does not stall the game loop.
			new Thread(TryJoinSessionThread).Start();			
			lastNetworkTry = DateTime.Now.Ticks;
		}
		
	
	}
	
	private static void TryJoinSessionThread()
	{
		try	
		{		
			using(AvailableNetworkSessionCollection availableSessions = NetworkSession.Find(IsSystemLink() ? NetworkSessionType.SystemLink : NetworkSessionType.PlayerMatch, 4, null)) {
				
				if(availableSessions.Count == 0)
					return;
				
				List<int> indices = new List<int>();
				
				for(int h = 0; h < availableSessions.Count; h++)
				{
					indices.Add(h);
				}
				
				Random rand = new Random();
				
				// Each slot is swapped with a random one, so the found sessions are tried in a
				// random order instead of always the first.
				for(int t = 0; t < indices.Count; t++)
				{
					int rndIndex = rand.Next(indices.Count);
					
					var temp = indices[t];
					indices[t] = indices[rndIndex];
					indices[rndIndex] = temp;
				}
								
				for(int h = 0; h < indices.Count; h++) 
				{	
										
					// Property 0 carries the host's player count and property 1 its trial flag, as
					// UpdateSessionStatus writes them. A session fits when its count is at most 4
					// minus our players and its trial flag matches ours. With 1 local player, a
					// session showing 3 fits but one showing 4 does not.
					if( availableSessions[indices[h]].SessionProperties[0] <= 4 - players.GetPlayers().Count && 
					    availableSessions[indices[h]].SessionProperties[0] != null &&
						availableSessions[indices[h]].SessionProperties[1] == (Guide.IsTrialMode ? 0 : 1) 
					    )
					{					
						// The game loop takes the session over and hooks its events (NetworkLoop),
						// so the handlers see a real session.
						joinedSession = NetworkSession.Join(availableSessions[indices[h]]);
						
						break;
						
					}
					
				}
				
				
				
			} 
			
		}
		catch (Exception exception)
		{			
			// Failures are only written to the console; the session stays null from the earlier
			// KillNetworkSession.
			Console.WriteLine(exception);
		}
		
	}
	
	static void HookSessionEvents() {
		networkSession.GamerJoined += GamerJoinedEventHandler;
		networkSession.SessionEnded += SessionEndedEventHandler;
	}
	
	/// <summary>
	/// Every joining gamer, local or remote, that has a Player gets it as Tag. Unknown remote
	/// gamers are added to players first; a local gamer without one joins by its Start.
	/// </summary>
	static void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e) {
		
		if(players.ContainsPlayer(e.Gamer)) {
			e.Gamer.Tag = players.GetPlayer(e.Gamer); 
		}else if(!e.Gamer.IsLocal) {
			players.AddPlayer(e.Gamer, false);
			
			e.Gamer.Tag = players.GetPlayer(e.Gamer);
		}
	}
	
	static void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e) {
		KillNetworkSession();
	}
	
	public static void DestroyBrokenSession() {
		destroySession = true;
	}
	
	private static void ActuallyDestroyBrokenSession() {
		
		if(destroySession) {
		
			destroySession = false;
			
			try
			{
				KillNetworkSession();
				// All players but the first are removed, walking from the end so removals do not
				// shift indexes still to visit.
				for(int i = GetPlayers(false).GetPlayers().Count - 1; i >= 1; --i)
					GetPlayers(false).RemovePlayer(GetPlayers(false).GetPlayers()[i]);
			}
			catch {}
		}
	}
	
	public static void KillNetworkSession() {
		
		if(networkSession != null) {
			// Dispose then null, so every other check of networkSession sees that the session has
			// ended.
			networkSession.Dispose();
		}
		
		networkSession = null;
	}
	
	void UpdateNetworkSession() {
		
		UpdateSessionStatus();
		
		UpdateLocalGamers();
		
		if(networkSession.IsHost) {
			// Outgoing data is written before networkSession.Update so it goes out in the same
			// frame.
			UpdateServer();					
		}
				
		networkSession.Update();
	
		// networkSession.Update can raise SessionEnded, whose handler nulls the session, so it is
		// checked again before reading.
		if(networkSession != null)
		foreach(LocalNetworkGamer gamer in networkSession.LocalGamers) {
			if(gamer.IsHost) {
				ServerReadInputFromClients(gamer);				
			}else if(gamer.Tag != null && !((Player)gamer.Tag).IsHost()){
				ClientReadGameStateFromServer(gamer);
			}
		}
		
	}
	
	private void NetworkSession_InviteAccepted(object sender, InviteAcceptedEventArgs e)
	{			
		try
		{
			// An invite to the current session only adds the accepting gamer locally. Otherwise
			// the old session is disposed and the invited one joined with up to four local gamers.
			if (e.IsCurrentSession)
			{
				if(networkSession != null) {
					networkSession.AddLocalGamer(e.Gamer);
				}
			}
			else
			{
				if(networkSession != null) {
					networkSession.Dispose();
					networkSession = null;
				}
				
				networkSession = NetworkSession.JoinInvited(4);
				HookSessionEvents();
			}
		}
		catch {}
	}
	
	private void UpdateSessionStatus()
	{
		
		if(networkSession != null) 
		{		
			// Only the host changes session state. With four players the session goes to Playing.
			// Otherwise it is Playing outside the party screen and back in Lobby while the party
			// screen is shown.
			if(networkSession.IsHost) 
			{
				
				if(players.GetPlayers().Count == 4) {
					if(networkSession.SessionState != NetworkSessionState.Playing) {
						networkSession.StartGame();								
					}
				}
				else if(games.GetGames().Count > 0) 
				{
				if(games.GetGames().Last().gameTitle != GameTitle.PartyScreen) {
						if(networkSession.SessionState != NetworkSessionState.Playing) {
							networkSession.StartGame();								
						}
						
					}else {
						if(networkSession.SessionState != NetworkSessionState.Lobby) {
							networkSession.EndGame();
						}
					}
				}
				
				// The player count and trial flag are published only while playing;
				// TryJoinSessionThread filters sessions on these two properties.
				if( players != null && 
					networkSession != null && 
					networkSession.SessionState == NetworkSessionState.Playing &&
					networkSession.SessionProperties != null && networkSession.SessionProperties.Count >= 2 &&
					players.GetPlayers() != null) {

						networkSession.SessionProperties[0] = players.GetPlayers().Count;
						networkSession.SessionProperties[1] = Guide.IsTrialMode ? 0 : 1;
					}
			}
		}
	}
	
	private void UpdateLocalGamers() {
		
		// Clients send a byte counting local human players, then one packet per such player. For
		// two local humans and one bot the byte is 2 and two packets follow.
		if(!networkSession.IsHost) {
		
			byte localLength = 0;
			
			foreach(Player player in players.GetPlayers()) {
				localLength += (byte)((player.isLocal() && !player.IsBot) ? 1 : 0);
			}
			
			packetWriter.Write(localLength);
			
			foreach(Player player in players.GetPlayers()) {
				
				if(player.isLocal() && !player.IsBot) {
					player.GetNetworkPacket().Write(packetWriter);
				}
				
			}
			
			// The combined packet goes once, in order, to the host, from the first local gamer
			// tagged with a local Player.
			foreach(LocalNetworkGamer localGamer in networkSession.LocalGamers) {
				
				if(localGamer != null && localGamer.Tag != null && localGamer.Tag is Player && (localGamer.Tag as Player).isLocal()) {
					localGamer.SendData(packetWriter, SendDataOptions.InOrder, networkSession.Host);
					break;
				}
				
				
			}
			
		}
				
	}
	
	private void UpdateServer() {
	
		// The whole game state is written each frame, and the host gamer sends it to every gamer
		// in order.
		GameStatePacketManager.Write(packetWriter);
					
		LocalNetworkGamer server = (LocalNetworkGamer)networkSession.Host;
		
		if(server != null)
			server.SendData(packetWriter, SendDataOptions.InOrder);			
						
		
	}
	
	private void ServerReadInputFromClients(LocalNetworkGamer gamer) {
		
		while (gamer.IsDataAvailable)
		{
			NetworkGamer sender;
			
			gamer.ReceiveData(packetReader, out sender);
				
			// A packet from a remote sender marks that sender's player as Puppet, then its count
			// byte and player records go to ServerConfigurePlayers; i is the record's slot within
			// this packet. Packets from local senders are not parsed and only clear Puppet.
			if(sender != null && !sender.IsLocal)
			{
				Player player = sender.Tag as Player;
				
				if(player != null && player.GetController() != null) {
					player.GetController().Puppet = true;
				}
				
				List<PlayerStruct> tempPlayers = new List<PlayerStruct>();
				
				byte count = packetReader.ReadByte();
				
				for(byte i = 0; i < count; ++i)
					tempPlayers.Add(PlayerNetworkPacket.Read(packetReader, i));
				
				players.ServerConfigurePlayers(tempPlayers);			
			}else if(sender != null && sender.Tag != null && sender.Tag is Player && (sender.Tag as Player).GetController() != null) {
				(sender.Tag as Player).GetController().Puppet = false;
			}
		
		}
	}
	
	private void ClientReadGameStateFromServer(LocalNetworkGamer gamer) {		
	 	// Every queued packet is applied through GameStatePacketManager.Read in arrival order,
	 	// whoever sent it.
	 	while (gamer.IsDataAvailable)
		 {
		    NetworkGamer sender;
		
		    gamer.ReceiveData(packetReader, out sender);		
			GameStatePacketManager.Read(packetReader);					
			
			
	 	}
	}
}
