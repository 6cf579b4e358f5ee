/*
 * Refreshes the assigned account's content each time this object is enabled.
 */
using UnityEngine;

public class Register2Rrefresh : MonoBehaviour {

	[SerializeField]
	Account account;

    void OnEnable () {
        account.RefreshContent();
    }
	
}
