/// <summary>
/// Resource folder prefixes as constants, each ending in a slash so a file name can be appended
/// directly, as in Image.Items plus a name. Image groups the icon and card view folders, while
/// Skill holds the skill card path.
/// </summary>
public static class ResourcesPath
{
    public struct Image
    {
        public const string Career = "Icon/Career/";

        public const string Equips = "Icon/Equips/";

        public const string Items = "Icon/Items/";

        public const string Pets = "Icon/Pets/";

        public const string Skills = "Icon/Skills/";

        public const string oldEquips = "Icon/oldEquips/";
        public const string oldItems = "Icon/oldItems/";
        public const string oldPets = "Icon/oldPet/";
        public const string oldSkills = "Icon/oldSkills/";
        public const string Card = "CardView/";
    }

    public struct Skill
    {

        public const string path = "Icon/SkillCard/";

    }
}
