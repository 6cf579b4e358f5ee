/*
 * Declares an empty class with no fields or methods.
 */
using LitJson;

public class User_skill_equipPet
{
}
