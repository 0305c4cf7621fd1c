namespace BeastBreaker.Data
{
    /// <summary>
    /// An item that fills one of the consumable slots.
    /// </summary>
    public class ConsumableData
    {
    }
}
