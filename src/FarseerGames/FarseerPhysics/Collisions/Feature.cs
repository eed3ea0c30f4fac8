/*
 * Describes a collision feature by position, normal and distance, with equality that compares all
 * three fields exactly.
 */
using System;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions {
    public struct Feature {
        public float Distance;
        public Vector2 Normal;
        public Vector2 Position;

        /// <summary>
        /// A position-only feature starts with a zero normal and Distance at float.MaxValue, so any
        /// finite distance is no larger.
        /// </summary>
        public Feature(Vector2 position) {
            Position = position;
            Normal = Vector2.Zero;
            Distance = float.MaxValue;
        }

        public Feature(Vector2 position, Vector2 normal, float distance) {
            Position = position;
            Normal = normal;
            Distance = distance;
        }

        public override int GetHashCode() {
            // Sums the five components and truncates the result to int. Features that are equal
            // share every component and so get the same hash. For example, normal (0,1), position
            // (2.5,3) and distance 4 sum to 10.5, giving 10.
            return (int) (Normal.X + Normal.Y + Position.X + Position.Y + Distance);
        }

        public override bool Equals(object obj) {
            if (!(obj is Feature)) {
                return false;
            }
            return Equals((Feature) obj);
        }

        public bool Equals(Feature other) {
            // Uses exact float comparison with no tolerance, so values that differ only by
            // rounding are unequal.
            return Normal == other.Normal && Position == other.Position && Distance == other.Distance;
        }

        public static bool operator ==(Feature first, Feature second) {
            return first.Equals(second);
        }

        public static bool operator !=(Feature first, Feature second) {
            return !first.Equals(second);
        }
    }
}
