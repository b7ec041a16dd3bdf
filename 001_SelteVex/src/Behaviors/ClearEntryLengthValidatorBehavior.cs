namespace SelteVex.Behaviors
{
    /// <summary>
    /// La misma regla de EntryLengthValidatorBehavior, para los ClearEntry del registro.
    /// </summary>
    public class ClearEntryLengthValidatorBehavior : EntryLengthValidatorBehavior
    {
    }
}
