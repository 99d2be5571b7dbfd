/// <summary>
/// Starts the game at Disclaimer, or at the scene named as the argument, then reads one command a
/// line from standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        System.Console.OutputEncoding = System.Text.Encoding.UTF8;
        Player.Start(args.Length > 0 ? args[0] : "Disclaimer");
        string line;
        while ((line = System.Console.ReadLine()) != null) Player.Run(line);
    }
}
