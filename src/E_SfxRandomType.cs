/// <summary>
/// Names the two randomized eating sound groups by codes 1 and 2.
/// </summary>
public enum E_SfxRandomType
{
    Eat = 1,
    Eat2 = 2,
}
