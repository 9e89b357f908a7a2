// Stand-in for GameSparks' pushed messages (GameSparks.Api.Messages): the game imports the namespace but
// listens for no message, and this server pushes none; GSMessage is only there for the namespace.
namespace GameSparks.Api.Messages
{
    public abstract class GSMessage
    {
        public string JSONString { get; protected set; }
    }
}
