// Stand-in for a product's installer: it records that it ran, and with which arguments, as a line
// appended to $SETUP_LOG (default: setup.log in the temp folder), and prints that line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string line = "Setup ran: " + string.Join(" ", args);
        File.AppendAllText(Environment.GetEnvironmentVariable("SETUP_LOG") ?? Path.Combine(Path.GetTempPath(), "setup.log"),
            line + Environment.NewLine);
        Console.WriteLine(line);
    }
}
