public static class EnumConverter
{
    /// <summary>
    /// The difficulty number of a mix event (0 easy to 3 expert) as a chart difficulty.
    /// </summary>
    public static Chart.Difficulty2 Convert(int difficulty)
    {
        return (Chart.Difficulty2)(3 - difficulty);
    }

    public static Difficulty ToDifficulty(Chart.Difficulty2 difficulty)
    {
        return (Difficulty)difficulty;
    }
}
