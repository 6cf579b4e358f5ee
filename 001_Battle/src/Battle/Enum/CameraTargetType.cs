/*
 * Chooses whether a camera follows the owner or the target.
 */
namespace Battle.Enum
{
    public enum CameraTargetType
    {
        Owner, Target
    }
}
