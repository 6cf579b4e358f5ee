/// <summary>
/// Input for the appraisal screen: bitem is the item shown for appraisal and is sent as iid in the
/// request.
/// </summary>
public class EquipPetCheckVo
{
    public Base_item bitem;

    public string cost;
}
