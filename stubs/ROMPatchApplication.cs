// Stand-in for the receiver maker's ROM patch tool, which isn't here (see README). It does no
// patching: it reads the config file named by its argument, one line
// "UART <port> <baud> <protocol> <new baud> FALSE <patch file>", reports what it was given,
// and exits.
using System;
using System.IO;

class ROMPatchApplication
{
    static int Main(string[] args)
    {
        if (args.Length < 1 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("ROMPatchApplication: no config file");
            return 1;
        }
        string[] words = File.ReadAllText(args[0]).Trim().Split(new char[] { ' ' }, 7);
        if (words.Length < 7 || words[0] != "UART")
        {
            Console.Error.WriteLine("ROMPatchApplication: bad config line");
            return 1;
        }
        Console.WriteLine("ROMPatchApplication stand-in: port {0}, baud rate {1}, protocol {2}, new baud rate {3}, patch file {4}",
            words[1], words[2], words[3], words[4], words[6]);
        return 0;
    }
}
