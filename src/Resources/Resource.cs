namespace BeastBreaker.Resources
{
    /// <summary>
    /// One whole-number amount, such as a stat or a counter. Starts at 0 unless given a value.
    /// </summary>
    public class Resource
    {
        public int value;

        public Resource(int value = 0)
        {
            this.value = value;
        }
    }
}
