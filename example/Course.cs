namespace Example
{
    /// <summary>The course pieces of the game scene.</summary>
    public static class Course
    {
        public static void Build()
        {
        }
    }
}
