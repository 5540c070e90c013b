// Does the Eco server's part for the Timed Messages module and no more: starts the module as the
// server does when it loads the mod, then hands each typed line, e.g. "/timer-add News, 5, Hello",
// to the command method it names, as the admin.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Eco.Gameplay.Players;
using Eco.Welbeto.Timed;

new TimedMessagesDirector().Initialize();
var admin = new User("Admin");
Console.WriteLine("Timed Messages started. Type /timer-list, /timer-show, /timer-add, /timer-schedule or /timer-reload.");

string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().TrimStart('/').Split(' ', 2);
    var name = string.Concat(parts[0].Split('-').Select(word => word.Length > 0 ? char.ToUpper(word[0]) + word[1..] : word));
    var method = typeof(TimedMessagesCommands).GetMethod(name, BindingFlags.Public | BindingFlags.Static);
    if (method == null)
    {
        Console.WriteLine($"Unknown command: {parts[0]}");
        continue;
    }

    // The last parameter takes the rest of the line, commas and all.
    var parameters = method.GetParameters().Skip(1).ToArray();
    var typed = parts.Length > 1 ? parts[1].Split(',', Math.Max(parameters.Length, 1)) : Array.Empty<string>();
    try
    {
        if (typed.Length != parameters.Length)
        {
            throw new FormatException();
        }

        var values = parameters.Select((parameter, i) => Convert.ChangeType(typed[i].Trim(), parameter.ParameterType, CultureInfo.InvariantCulture));
        method.Invoke(null, values.Prepend(admin).ToArray());
    }
    catch (Exception e) when (e is FormatException || e is OverflowException)
    {
        Console.WriteLine($"Usage: /{parts[0]} {string.Join(", ", parameters.Select(parameter => parameter.Name))}");
    }
}
