using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Ball
{
	internal Body _body;
	internal Geom _geom;
	internal tfloat _radius;

	internal Player _player;
	internal bool _isAlive;
	public bool OutOfPlay{get;set;}

	internal Vector2 _previousVelocity;
	internal Vector2 _previousPosition;
	internal Vector2[] positions;
	internal Color[] transparencies;
	internal float _previousRotation;
	internal float[] rotations;
	internal float _previousRadius;

	public Ball()
	{
	}

	public Ball(PhysicsSimulator physicsSimulator, Vector2 position, float radius, Player player)
	{
		_body = BodyFactory.Instance.CreateCircleBody(physicsSimulator, radius, 50f);
		_body.Position = position;
		// two best parameters for bounce... stops well if you let go with great precision
		_body.LinearDragCoefficient = 1.4f;
		_body.RotationalDragCoefficient = 1400;

		_geom = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _body, radius, (int)Math.Max(radius, 15));
		
		_radius = new tfloat(radius);
		_previousRadius = radius;
		_player = player;
		_isAlive = true;
		_previousVelocity = Vector2.Zero;
		_previousPosition = position;
		_previousRotation = 0;
		positions = new Vector2[8]{position, position, position, position, position, position, position, position};
		Color transparentWhite = new Color(1f, 1f, 1f, 0.05f);
		transparencies = new Color[8]{transparentWhite, transparentWhite, transparentWhite, transparentWhite, transparentWhite, transparentWhite, transparentWhite, transparentWhite};
		rotations = new float[8];
	}

	public void Kill()
	{
		_isAlive = false;
		_radius.GoTo(0, .5f);

		//At this point you know the ball is dead for even the host
		if(_player != null)
			_player.GetController().Rumble(true);

		// You should always sound this, because you will either hit something and die or run out of bounds, both of which
		//	are lethal.
		Environment.GetAudio().PlaySound(SoundType.Elimination);
	}

	public void Respawn(PhysicsSimulator physicsSimulator)
	{
		if(!physicsSimulator.bodyList.Contains(_body))
			physicsSimulator.Add(_body);

		if(!physicsSimulator.geomList.Contains(_geom))
			physicsSimulator.Add(_geom);
		
		_isAlive = true;
		_radius.GoTo(_previousRadius, 1f);
	}

	public bool Alive
	{
		get {return _isAlive;}
		set	{_isAlive = value;}
	}

	public Body body
	{
		get {return _body;}
		set {_body = value;} 
	}

	public Geom geom
	{
		get {return _geom;}
		set {_geom = value;}
	}

	public float Radius
	{
		get {return _radius.Value;}
		set {_radius.GoTo(value, 0f);}
	}

	public Player player
	{
		get {return _player;}
		set {_player = value;}
	}

	public void Update(PhysicsSimulator physicsSimulator)
	{
		_radius.Update();

		// Removing the ball from the game in the case that it is eliminated and has finished its shrinking phase
		if(!_isAlive && _radius.Value == 0)
		{
			if(physicsSimulator.bodyList.Contains(_body))
				physicsSimulator.Remove(_body);
			
			if(physicsSimulator.geomList.Contains(_geom))
				physicsSimulator.Remove(_geom);
		}
		
		// Re-adding the ball into the game if it has been respawned from the death block at the start of the game
		if(_isAlive)
		{
			if(!physicsSimulator.bodyList.Contains(_body))
				physicsSimulator.Add(_body);
			
			if(!physicsSimulator.geomList.Contains(_geom))
				physicsSimulator.Add(_geom);
		}

		//Rumbling/Impact sound logic
		// This makes no sense to process on the client... the client system of broadcast and check_rumble means that he will miss quite a few
		//	changes in velocity, because the client will receive data undergoing physics thats not represented in his physics game.
		// If this is processed on the client, you end up with many rumbles and sounds that don't make logical sense. On the host, you will end
		//	up with substantially less impact sounds and rumbles because the host physics game is using his local physics to determine change in velocity.
		// All in all, we opted for no rumbles because the synchronization is hard as hell. We could use latency but it wouldn't really work especially because
		//	of different sound situations (ie. the game is paused, you don't want to fire a delayed command that goes off X frames later when the game is pausing
		//	and not updating.
		if(Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
		{
			float deltaVelocity = Math.Abs(body.LinearVelocity.Length() - _previousVelocity.Length());
			if(deltaVelocity > 65f)
			{
				//If you have high deltaVelocity, you want a high sound and high rumble
				Environment.GetAudio().PlaySound(SoundType.Ball, .2f+MathHelper.Clamp((deltaVelocity-65f)/30f, 0f, .8f));
				
				if(_player != null)
					_player.GetController().Rumble(false);
			}
			_previousVelocity = body.LinearVelocity;
		}

		//TRAIL calculation logic
		positions[0] = positions[4];	// 0 gets 4
		positions[4] = _previousPosition;
		_previousPosition = body.Position;

		if(Vector2.DistanceSquared(positions[0], positions[4]) < 50000f && Vector2.DistanceSquared(positions[4], body.position) < 50000f)
		{
			//**` 1,5 is 0.25 from 0 to 4, 2,6 is 0.5, 3,7 is 0.75
			Vector2.Lerp(ref positions[0], ref positions[4], 0.25f, out positions[1]);
			Vector2.Lerp(ref positions[0], ref positions[4], 0.50f, out positions[2]);
			Vector2.Lerp(ref positions[0], ref positions[4], 0.75f, out positions[3]);

			Vector2.Lerp(ref positions[4], ref body.position, 0.25f, out positions[5]);
			Vector2.Lerp(ref positions[4], ref body.position, 0.5f, out positions[6]);
			Vector2.Lerp(ref positions[4], ref body.position, 0.75f, out positions[7]);
		}

		rotations[0] = rotations[4];
		rotations[4] = _previousRotation;
		_previousRotation = body.Rotation;
		rotations[1] = MathHelper.Lerp(rotations[0], rotations[4], .25f);
		rotations[2] = MathHelper.Lerp(rotations[0], rotations[4], .5f);
		rotations[3] = MathHelper.Lerp(rotations[0], rotations[4], .75f);

		rotations[5] = MathHelper.Lerp(rotations[4], body.Rotation, .25f);
		rotations[6] = MathHelper.Lerp(rotations[4], body.Rotation, .5f);
		rotations[7] = MathHelper.Lerp(rotations[4], body.Rotation, .75f);
	}

	public virtual void Draw(WorldWindow worldWindow)
	{
		Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), _body.position, null, Color.White, 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .97f);

		Drawer.Draw(worldWindow, player != null && player.IsTy()? TextureStatic.Get(ImageType.BallStarground): TextureStatic.Get(ImageType.BallMidground), _body.position, null, 
			_player.GetVoiceColor(), _body.Rotation, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .98f);
		
		Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), _body.position, null, 
			new Color(Color.White, 0.5f * VectorStatic.DistanceSquared(_body.position, VectorStatic.BottomLeft) / 5126400f + .4f), 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .99f);
	}

	public virtual void Draw(WorldWindow worldWindow, float yOffset)
	{
		Vector2 yOffsetVector = new Vector2(0, yOffset);
		if(_radius.Value != 0)
		{
			for(int i = 0; i < positions.Length; i++)
			{
				Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), positions[i]-yOffsetVector, null, transparencies[i], 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .97f);

				Drawer.Draw(worldWindow, player != null && player.IsTy()? TextureStatic.Get(ImageType.BallStarground): TextureStatic.Get(ImageType.BallMidground), positions[i]-yOffsetVector, null, 
					new Color(_player.GetVoiceColor(), transparencies[i].A), rotations[i], VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .98f);
				
				Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), positions[i]-yOffsetVector, null, transparencies[i], 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .99f);
			}
			Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), _body.position-yOffsetVector, null, Color.White, 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .97f);

			Drawer.Draw(worldWindow, player != null && player.IsTy()? TextureStatic.Get(ImageType.BallStarground): TextureStatic.Get(ImageType.BallMidground), _body.position-yOffsetVector, null, 
				_player.GetVoiceColor(), _body.Rotation, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .98f);
			
			Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), _body.position-yOffsetVector, null, 
				new Color(Color.White, 0.5f * VectorStatic.DistanceSquared(_body.position-yOffsetVector, VectorStatic.BottomLeft) / 5126400f + .4f), 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .99f);
		}
	}

	/// <summary>
	/// for single player pausing
	/// </summary>
	internal void Draw(WorldWindow worldWindow, Vector2 offset, float trans)
	{
		Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), _body.position-offset, null, new Color(Color.White, trans), 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .97f);

		Drawer.Draw(worldWindow, player != null && player.IsTy()? TextureStatic.Get(ImageType.BallStarground): TextureStatic.Get(ImageType.BallMidground), _body.position-offset, null, 
			new Color(_player.GetVoiceColor(), trans), _body.Rotation, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .98f);
		
		Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), _body.position-offset, null,
			new Color(Color.White, (0.5f * VectorStatic.DistanceSquared(_body.position-offset, VectorStatic.BottomLeft) / 5126400f + .4f)*trans), 0f, VectorStatic.V_256, _radius.Value / 256f, SpriteEffects.None, .99f);
	}
}
