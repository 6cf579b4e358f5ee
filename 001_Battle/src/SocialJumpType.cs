/// <summary>
/// Two enums of social jump targets, for flower screens and friend screens.
/// </summary>
public enum SocialFlowerJumpType
{
    SOCIALNOTICE,
    SOCIALFLOWERONE,
    SOCIALFLOWERTWO
}
public enum SocialJumpType
{
    NOT,
    ADDFRIEND,
    NOTICE,
    FLOWERRECOEDONE,
    FLOWERRECOEDTWO
}
