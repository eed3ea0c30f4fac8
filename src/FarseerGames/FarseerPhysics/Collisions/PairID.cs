/*
 * Packs two 32-bit ints into one 64-bit key by laying them over the same eight bytes. lowID takes
 * the first four bytes of ID and highID the next four, so writing the ints and reading ID, or the
 * reverse, converts between the forms with no arithmetic. GetId sorts the pair first, so (5, 3)
 * and (3, 5) give the same key. GetHash keeps the given order, and GetIds splits a key back into
 * its halves.
 */
#region Using Statements
using System.Linq;
using System.Runtime.InteropServices;
#endregion

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// A utility class for creating a unique long id from two integers.
    /// This long id is used by the broadphase to hash our ProxyPairs.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PairID
    {
        [FieldOffset(0)]
        private long ID;

        [FieldOffset(0)]
        private int lowID;
        [FieldOffset(4)]
        private int highID;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <param name="id1">The id1.</param>
        /// <param name="id2">The id2.</param>
        /// <returns></returns>
        public static long GetId(int id1, int id2)
        {
            PairID pairID= new PairID();
            pairID.ID = 0;
            if (id1 > id2)
            {
                pairID.lowID=id2;
                pairID.highID=id1;
            }
            else
            {
                pairID.lowID=id1;
                pairID.highID=id2;
            }
            return pairID.ID;
        }

        public static long GetHash(int value1, int value2)
        {
            PairID pairID = new PairID();
            pairID.ID = 0;
            pairID.lowID = value1;
            pairID.highID = value2;
            return pairID.ID;
        }

        /// <summary>
        /// Gets the IDs.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="id1">The id1.</param>
        /// <param name="id2">The id2.</param>
        public static void GetIds(long id, out int id1, out int id2)
        {
            PairID pairID = new PairID();
            pairID.lowID = 0;
            pairID.highID = 0;
            // Writing ID last overwrites both halves at once.
            pairID.ID = id;
            id1 = pairID.lowID;
            id2 = pairID.highID;
        }
    }
}
