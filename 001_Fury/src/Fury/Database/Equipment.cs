namespace Fury.Database
{
    /// <summary>
    /// A token that adds Strength to its holder's attacks while its stack's state 0 is set.
    /// </summary>
    public class Equipment : Token
    {
        public int Strength;
    }
}
