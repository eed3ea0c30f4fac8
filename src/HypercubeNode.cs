/*
 * Drifts a point by a fixed velocity on each Update, reversing a velocity component whenever the
 * position goes outside fixed X or Y bounds. Nodes holds a list of other nodes that Update does
 * not use.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

class HypercubeNode
{
    public Vector2 _position;
    Vector2 _velocity;
    List<HypercubeNode> _nodes;
    public HypercubeNode(Vector2 position, Vector2 velocity)
    {
        _position = position;
        _velocity = velocity;
        _nodes = new List<HypercubeNode>();

    }

    public List<HypercubeNode> Nodes
    {
        get { return _nodes; }
        set { _nodes = value; }
    }

    public void Update()
    {
        _position += _velocity;
        if (_position.X < -1900 || _position.X > 3800) 
        {
            _velocity.X = -_velocity.X;
        }

        if (_position.Y < -1200 || _position.Y > 2400) 
        {
            _velocity.Y = -_velocity.Y;
        }
    }

    public Vector2 Position
    {
        get { return _position; }
        set { _position = value; }
    }
}
