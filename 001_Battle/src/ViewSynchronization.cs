/// <summary>
/// Options for synchronization of an Owner's PhotonView state via the server.
/// </summary>
/// <remarks>
/// Used by PhotonView.synchronization to configure if and how a view's data is synchronized by the server.<br/>
/// 
/// If the Owner's PhotonView.synchronization is set to something else than "Off", the updated state of a view
/// is sent whenever the prefab uses PhotonNetwork.Instantiate and that owner updates the view.<br/>
/// 
/// Unreliable synchronization is faster than reliable ones but it can lead to lost messages.<br/>
/// Reliable Deltas are the most efficient way to send reliable updates.<br/>
/// 
/// UnreliableOnChange behaves exactly like unreliable updates, except they will stop sending when the object
/// stops changing, but start again as soon as it does.
/// </remarks>
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
