using System;
using System.Linq;

public static partial class Scenes
{
    /// <summary>
    /// storage NAME [VALUE]: stores VALUE under NAME when given, then tells whether NAME exists
    /// and its value, or the default.
    /// </summary>
    public static int Storage(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: storage NAME [VALUE]");
            return 1;
        }
        try
        {
            if (args.Length > 1)
            {
                AndroidSecondaryStorage.SetKey(args[0], string.Join(" ", args.Skip(1)));
            }
            bool exists = AndroidSecondaryStorage.Exists(args[0]);
            Console.WriteLine(args[0] + (exists ? " exists: " : " does not exist, default: ") + AndroidSecondaryStorage.GetKey(args[0], "(none)"));
            return 0;
        }
        catch (FormatException e)
        {
            Console.WriteLine(e.Message);
            return 1;
        }
    }
}
