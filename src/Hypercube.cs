/*
 * Builds a wireframe of sixteen nodes joined by 32 links, so that every node is linked to exactly
 * four others. Update steps each node once. Draw then draws one line per stored link in the cube's
 * colour. All nodes start at the same position and differ only in the random vector each is given.
 * Each link is stored one way only, on the lower-indexed node.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class Hypercube {
    private List<HypercubeNode> _nodes;
    private Color _color;

    public Hypercube(Vector2 position, Color color, Random r) {
        _color = color;
        _nodes = new List<HypercubeNode>();
        for (int i = 0; i < 16; i++) {
            // Each component is 5 * (2u - 1) for a random u in [0,1), so it lies in [-5, 5); for
            // example, u = 0.75 gives 2.5.
            _nodes.Add(new HypercubeNode(position, new Vector2((float)(5 * (r.NextDouble() * 2 - 1)), (float)(5 * (r.NextDouble() * 2 - 1)))));
        }
        // Links are added in one direction only, because Draw walks every node's list, and a link
        // stored on both ends would be drawn twice.
        _nodes[0].Nodes.Add(_nodes[1]);
        _nodes[0].Nodes.Add(_nodes[2]);
        _nodes[0].Nodes.Add(_nodes[4]);
        _nodes[0].Nodes.Add(_nodes[10]);

        _nodes[1].Nodes.Add(_nodes[3]);
        _nodes[1].Nodes.Add(_nodes[11]);
        _nodes[1].Nodes.Add(_nodes[5]);

        _nodes[2].Nodes.Add(_nodes[3]);
        _nodes[2].Nodes.Add(_nodes[6]);
        _nodes[2].Nodes.Add(_nodes[8]);

        _nodes[3].Nodes.Add(_nodes[7]);
        _nodes[3].Nodes.Add(_nodes[9]);

        _nodes[4].Nodes.Add(_nodes[5]);
        _nodes[4].Nodes.Add(_nodes[6]);
        _nodes[4].Nodes.Add(_nodes[14]);

        _nodes[5].Nodes.Add(_nodes[7]);
        _nodes[5].Nodes.Add(_nodes[15]);

        _nodes[6].Nodes.Add(_nodes[7]);
        _nodes[6].Nodes.Add(_nodes[12]);

        _nodes[7].Nodes.Add(_nodes[13]);

        _nodes[8].Nodes.Add(_nodes[9]);
        _nodes[8].Nodes.Add(_nodes[10]);
        _nodes[8].Nodes.Add(_nodes[12]);

        _nodes[9].Nodes.Add(_nodes[11]);
        _nodes[9].Nodes.Add(_nodes[13]);

        _nodes[10].Nodes.Add(_nodes[11]);
        _nodes[10].Nodes.Add(_nodes[14]);

        _nodes[11].Nodes.Add(_nodes[15]);

        _nodes[12].Nodes.Add(_nodes[13]);
        _nodes[12].Nodes.Add(_nodes[14]);

        _nodes[13].Nodes.Add(_nodes[15]);

        _nodes[14].Nodes.Add(_nodes[15]);
    }

    public void Update() {
        foreach (var node in _nodes) {
            node.Update();
        }
    }

    /// <summary>
    /// Call this after Update so that each line joins the positions from the current frame.
    /// </summary>
    public void Draw() {
        foreach (var node1 in _nodes) {
            foreach (var node2 in node1.Nodes) {
                // The positions are passed by ref, so the line reads each node's position field
                // directly.
                Drawer.DrawLine(_color, ref node1._position, ref node2._position, 1, 0.001f);
            }
        }
    }
}
