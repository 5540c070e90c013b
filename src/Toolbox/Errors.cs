using System.Linq;
using Eco.Gameplay.Players;
using Eco.Welbeto.Helpers;

namespace Eco.Welbeto
{
    /// <summary>
    /// Welbeto toolbox errors.
    /// Reports errors to: chat, log, and console as needed
    /// </summary>
    public class Errors
    {
        /// <summary>
        /// Sends one line, built from the parts that are given, to the user's chat and the log.
        /// </summary>
        /// <param name="user">User who ran the command.</param>
        /// <param name="cmd">Command name.</param>
        /// <param name="corrector">Who or what can correct it.</param>
        /// <param name="issue">What went wrong.</param>
        /// <param name="result">What came of it.</param>
        /// <param name="next">What to do next.</param>
        public static void Error(User user, string cmd, string corrector, string issue, string result, string next)
        {
            var line = $"[{cmd}] " + string.Join(" ", new[] { corrector, issue, result, next }.Where(part => part != null));

            user.Msg(line);
            Log.LogMe($"{user.Name} {line}", Log.LogType.Warning);
        }
    }
}
