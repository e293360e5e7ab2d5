/// <summary>
/// The build being made: the free one with ads and the store review link, or the paid one.
/// </summary>
public enum VERSION_TYPE
{
    FREE_VERSION,
    PAID_VERSION
}
