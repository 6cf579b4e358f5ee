/// <summary>
/// Serializable choice of when a sound plays: Awake, OnEnable or OnDisable.
/// </summary>
[System.Serializable]
public enum SoundPlayType
{
	Awake = 0, 
	OnEnable , 
	OnDisable ,
}
