/*
 * Stands in for Microsoft.Xna.Framework.Storage (the console's save-game storage). The game uses
 * nothing from it; three files only name the namespace in a using line, and a namespace exists
 * only while it holds a type, so it holds this one empty class.
 */
namespace Microsoft.Xna.Framework.Storage
{
    internal static class StorageUnused
    {
    }
}
