using Eco.Gameplay.Players;
using Eco.Welbeto.Helpers;

namespace Eco.Welbeto.Timed
{
    /// <summary>
    /// Simplifies Welbeto error messages.
    /// Reports errors to: chat, log, and console as needed
    /// </summary>
    public class Errors
    {
        /// <summary>
        /// Error Result: Timed module list is empty.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        /// <param name="moduleName">Module name.</param>
        public static void ErrorModuleListEmpty(User user, string cmd, string moduleName)
        {
            var result = Textual.LocalizeFormat("Module {0} messages list is empty.", moduleName);
            var next = "Try adding messages via the command or file edit. If you edit via the file, use timer-reload, once done.";

            // Only result is given. Corrector and issue are left null, and next tells the admin to
            // run timer-reload after editing the file by hand.
            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: next);
        }

        /// <summary>
        /// Error Result: Cannot add new message, default/stock titles present.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        public static void ErrorMsgAlreadyExists(User user, string cmd)
        {
            // Title clashes are checked in the add path, not here. This only reports the failure
            // to the user.
            var result = Textual.LocalizeStr("This message already exists. Please use different title name.");

            Welbeto.Errors.Error(
                user: user, 
                cmd: cmd, 
                corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Error Result: Wrong timer hour value
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        public static void ErrorHourWrongValue(User user, string cmd)
        {
            // The accepted range 0 to 23 is enforced by the caller. Keep this text in step with
            // that check.
            string result = Textual.LocalizeStr("Wrong hour value, please use values between 0 and 23.");

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Error Result: Wrong timer minute value
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        public static void ErrorMinuteWrongValue(User user, string cmd)
        {
            // The accepted range 0 to 59 is enforced by the caller. Keep this text in step with
            // that check.
            string result = Textual.LocalizeStr("Wrong minutes value, please use values between 0 and 59.");

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Error Result: Cannot give a timer msg, if the user input returns no results
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        public static void ErrorMsgUnableFind(User user, string cmd)
        {
            string result = Textual.LocalizeStr("Could not find message. Check typed message title name.");

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Error Message: Multiple msgs are returned with the users search. 
        /// Requires more precise title name.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        /// <param name="title">Title.</param>
        public static void ErrorMultipleMsgs(User user, string cmd, string title)
        {
            // The title is echoed back so the user can see which search was ambiguous.
            string result = Textual.LocalizeFormat("Message: {0} returns multiple messages. Use more precise name.", title);

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Error Message: Wrong custom timer value.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        /// <param name="wrongValue">Wrong value.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Max value.</param>
        public static void ErrorTimerWrongValue(User user, string cmd, 
            float wrongValue,
            float minValue,
            float maxValue)
        {
            // The floats are formatted with ToString() using the current culture, so the decimal
            // separator can differ between servers.
            var result = Textual.LocalizeFormat("Wrong timer value: {0}, please use values between {1} and {2}.",
                wrongValue.ToString(), minValue.ToString(), maxValue.ToString());

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }

        /// <summary>
        /// Result: No scheduled messages to show
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="cmd">Cmd.</param>
        public static void ErrorNoMsgsToShow(User user, string cmd)
        {
            // Reported through the same error path as the failures above, although it is only an
            // empty result.
            string result = Textual.LocalizeStr("There are currently no messages to show.");

            Welbeto.Errors.Error(user, cmd, corrector: null,
                issue: null,
                result: result,
                next: null);
        }
    }
}
