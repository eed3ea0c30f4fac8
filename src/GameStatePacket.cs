/*
 * A base packet that holds the game world; subclasses override Write and Read, which do nothing
 * here.
 */
using Microsoft.Xna.Framework.Net;

public class GameStatePacket {
    GameWorld _game;

    public GameStatePacket(GameWorld game) {
        _game = game;
    }

    public virtual void Write(PacketWriter toAppend) {
    }

    public virtual void Read(PacketReader toRead, int numberOfPlayers) {
    }

    public GameWorld game {
        get { return _game; }
        set { _game = value; }
    }
}
