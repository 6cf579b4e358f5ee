using UnityEngine;

/// <summary>
/// Root component of the "CardDraw" panel (bundle town/ui) that the hero summon screens load into
/// their card-draw tab and show or hide; they use nothing else of it.
/// </summary>
public class CardDrawController : MonoBehaviour
{
}
