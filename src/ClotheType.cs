/// <summary>
/// Garment slots; underlying values follow declaration order, HEAD 0 to BODY 4.
/// </summary>
public enum ClotheType
{
    HEAD,
    FOOT,
    BODY_FULL,
    NECK,
    BODY
}
