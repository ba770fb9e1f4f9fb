/*
 * Picks one example by the first argument and passes it the remaining arguments; the example's
 * return value becomes the exit code.
 */
using System;
using System.Linq;

namespace Examples
{
    // One short example a part: `mono Examples.exe <part> [arguments]`.
    static class Program
    {
        static int Main(string[] args)
        {
            string part = args.Length > 0 ? args[0] : "";
            // With one argument or none, the example gets an empty array.
            string[] rest = args.Length > 1 ? args.Skip(1).ToArray() : new string[0];
            switch (part)
            {
                case "001": return Example001.Run(rest);
                case "002": return Example002.Run(rest);
                case "005": return Example005.Run(rest);
                case "013": return Example013.Run(rest);
                case "016": return Example016.Run(rest);
                case "020": return Example020.Run(rest);
                case "027": return Example027.Run(rest);
                // A missing or unknown part prints the list of parts and exits with 1.
                default:
                    Console.WriteLine("usage: Examples.exe <part> [arguments]; parts: 001 002 005 013 016 020 027");
                    return 1;
            }
        }
    }
}
