namespace BeastBreaker.Data
{
    /// <summary>
    /// A kind of beast: its base stats and how much each grows per level.
    /// </summary>
    public class BeastIdentity
    {
        public int baseStr;
        public int baseDef;
        public int baseAgg;
        public float strPerLevel;
        public float defPerLevel;
        public float aggPerLevel;
    }
}
