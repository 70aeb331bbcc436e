// Stand-in for the game's server (see README, "Stand-ins").
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
