// Plain stand-in for the Eco game server (not rebuilt): a chat user and the broadcast to all
// players, both printing to the console. Only the members that the module calls.
using System;

namespace Eco.Gameplay.Players
{
    /// <summary>
    /// A player, as far as chat goes.
    /// </summary>
    public class User
    {
        public User(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Sends this user one chat line.
        /// </summary>
        public void Msg(string text)
        {
            Console.WriteLine($"[chat to {Name}] {text}");
        }
    }

    /// <summary>
    /// The server's chat, as far as announcements go.
    /// </summary>
    public static class Chat
    {
        /// <summary>
        /// Sends one chat line to every player.
        /// </summary>
        public static void BroadcastToAll(string text)
        {
            Console.WriteLine($"[chat to all] {text}");
        }
    }
}
