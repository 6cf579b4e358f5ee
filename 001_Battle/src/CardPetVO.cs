
/// <summary>
/// Carries one drawn pet with its isNew flag for the card display.
/// </summary>
public class CardPetVO {

    public User_pet pet;
    public bool isNew = false;
    public int oldCard;
    public bool isFirst = true;
}
