// Stand-in for the game's HTTP servers (placeholder until written).
public static class Program
{
    public static void Main(string[] args) { }
}
