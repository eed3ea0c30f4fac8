using FarseerGames.FarseerPhysics.Interfaces;

namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
}
