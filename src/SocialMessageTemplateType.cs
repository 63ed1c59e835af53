/// <summary>
/// Names social message templates by codes zero through two.
/// </summary>
public enum SocialMessageTemplateType
{
    Default     = 0,
    Standard_A  = 1,
    Standard_B = 2
}
