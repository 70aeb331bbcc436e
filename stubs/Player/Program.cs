// The start: stands in for the Unity player, the game's host (see README, "Start").
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
