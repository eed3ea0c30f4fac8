/*
 * Shows one AnnexScore marker per current player, sets each player's Score to the number of tiles
 * they own, and lays the markers out along the bottom bound. Each Update first calls
 * OrganizeScores, which adds or drops markers and re-targets their positions only when the player
 * count has changed. It then advances every marker and recounts tile ownership from scratch. Last,
 * it hands any marker whose player is null or no longer present to a player that has no marker
 * yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

class AnnexScoreDisplay
{
	/// <summary>
	/// List order sets placement: OrganizeScores puts index 0 leftmost and later indices further
	/// right.
	/// </summary>
	private List<AnnexScore> _scores;
	private Vector2 _leftBound, _rightBound;

	private int _previousPlayerCount;

	private bool _isDemo;

	/// <summary>
	/// Every initial marker starts at the horizontal midpoint at rightBound.Y, and the first layout
	/// pass gives each one its real target.
	/// </summary>
	public AnnexScoreDisplay(Vector2 leftBound, Vector2 rightBound, bool demo)
	{
		_scores = new List<AnnexScore>();
		_leftBound = leftBound;
		_rightBound = rightBound;
		_isDemo = demo;

		foreach (Player player in Environment.GetPlayers(demo).GetPlayers())
		{
			_scores.Add(new AnnexScore(player, new Vector2((_leftBound.X + _rightBound.X) / 2, rightBound.Y)));
		}

		// -1 never equals a player count, so the first Update always runs the layout. Its add
		// branch then finds that every player already has a marker and adds none.
		_previousPlayerCount = -1;
	}

	public void Update(TileContainer tiles)
	{
		//If the number of players changes
		OrganizeScores();

		foreach (AnnexScore score in _scores)
		{
			score.Update();
		}

		//Update Points
		Environment.GetPlayers(_isDemo).ClearScores();
		// Scores are rebuilt each frame, not adjusted: after ClearScores, each owned tile adds 1
		// to its owner, so a player owning 5 tiles ends at 5. Tiles whose owner is not in the
		// current player set are skipped.
		foreach (Tile tile in tiles.GetTiles())
		{
			if (tile.player != null && Environment.GetPlayers(_isDemo).GetPlayer(tile.player) != null)
			{
				Environment.GetPlayers(_isDemo).GetPlayer(tile.player).Score += 1;
			}
		}

		foreach (AnnexScore score in _scores)
		{
			if (score.GetPlayer() == null || Environment.GetPlayers(_isDemo).GetPlayer(score.GetPlayer()) == null)
			{
				TryAssignPlayer(score);
			}
		}
	}

	/// <summary>
	/// Gives nullScore the first player, in player-list order, that no other marker already shows.
	/// If every player already has a marker, nullScore is left unchanged.
	/// </summary>
	private void TryAssignPlayer(AnnexScore nullScore)
	{
		foreach (Player player in Environment.GetPlayers(_isDemo).GetPlayers())
		{
			bool exists = false;
			foreach (AnnexScore score in _scores)
			{
				if (score.Equals(nullScore)) continue;
				if (score.GetPlayer().IsPlayer(player))
				{
					exists = true;
					break;
				}
			}
			if (!exists)
			{
				nullScore.SetPlayer(player);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first marker whose player matches p by IsPlayer, or null when none does.
	/// </summary>
	public AnnexScore GetScore(Player p)
	{
		foreach (AnnexScore score in _scores)
		{
			if (score.GetPlayer().IsPlayer(p))
			{
				return score;
			}
		}
		return null;
	}

	private void OrganizeScores()
	{
		if (_previousPlayerCount != Environment.GetPlayers(_isDemo).GetPlayers().Count)
		{
			//Add new scores for players not represented
			if (_previousPlayerCount < Environment.GetPlayers(_isDemo).GetPlayers().Count)
			{
				foreach (Player p in Environment.GetPlayers(_isDemo).GetPlayers())
				{
					if (GetScore(p) == null)
					{
						// New markers start at (-1, -1); the layout step below gives them a target
						// in the same call.
						_scores.Add(new AnnexScore(p, new Vector2(-1)));
					}
				}
			}
			//Delete scores for players without a presence
			else if (_previousPlayerCount > Environment.GetPlayers(_isDemo).GetPlayers().Count)
			{
				bool found;
				// Removing from _scores inside foreach would invalidate the enumerator. So each
				// pass removes at most one marker whose player is gone, breaks out, and rescans
				// until a pass finds none.
				do
				{
					found = false;
					foreach (AnnexScore sc in _scores)
					{
						if (Environment.GetPlayers(_isDemo).GetPlayer(sc.GetPlayer()) == null)
						{
							_scores.Remove(sc);
							found = true;
							break;
						}
					}
				} while (found);
			}

			//Organize Score Positions;
			if (Environment.GetPlayers(_isDemo).GetPlayers().Count == 1)
			{
				// All targets share rightBound.Y. One player goes to the midpoint, two take both
				// ends, three add the midpoint, and four are spaced by thirds: bounds at X 0 and
				// 900 give 0, 300, 600, 900. A count above four sets no targets.
				if (_scores != null && _scores.Count > 0)
				{
					_scores[0].SetTarget(new Vector2((_leftBound.X + _rightBound.X) / 2, _rightBound.Y));
				}
			}
			else if (Environment.GetPlayers(_isDemo).GetPlayers().Count == 2)
			{
				if (_scores != null && _scores.Count > 0)
				{
					_scores[0].SetTarget(new Vector2(_leftBound.X, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 1)
				{
					_scores[1].SetTarget(new Vector2(_rightBound.X, _rightBound.Y));
				}
			}
			else if (Environment.GetPlayers(_isDemo).GetPlayers().Count == 3)
			{
				if (_scores != null && _scores.Count > 0)
				{
					_scores[0].SetTarget(new Vector2(_leftBound.X, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 1)
				{
					_scores[1].SetTarget(new Vector2((_leftBound.X + _rightBound.X) / 2, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 2)
				{
					_scores[2].SetTarget(new Vector2(_rightBound.X, _rightBound.Y));
				}
			}
			else if (Environment.GetPlayers(_isDemo).GetPlayers().Count == 4)
			{
				if (_scores != null && _scores.Count > 0)
				{
					_scores[0].SetTarget(new Vector2(_leftBound.X, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 1)
				{
					_scores[1].SetTarget(new Vector2(_leftBound.X + (_rightBound.X - _leftBound.X) / 3, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 2)
				{
					_scores[2].SetTarget(new Vector2(_leftBound.X + (_rightBound.X - _leftBound.X) / 3 * 2, _rightBound.Y));
				}
				if (_scores != null && _scores.Count > 3)
				{
					_scores[3].SetTarget(new Vector2(_rightBound.X, _rightBound.Y));
				}
			}

			// Storing the count means layout is redone only on the next change. A swap of players
			// that keeps the count is handled by TryAssignPlayer instead.
			_previousPlayerCount = Environment.GetPlayers(_isDemo).GetPlayers().Count;
		}

	}

	public void Draw(WorldWindow window)
	{
		foreach (AnnexScore score in _scores)
		{
			score.Draw(window);
		}
	}
}
