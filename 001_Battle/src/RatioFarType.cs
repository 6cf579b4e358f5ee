/// <summary>
/// Serializable enum with explicit values; the FormerlySerializedAs attributes record earlier
/// member names, such as VisionPlane for Front. Unity stores enum fields by their integer value, so
/// these numbers should stay fixed.
/// </summary>
[System.Serializable]
public enum RatioFarType
{
	UseData = 0,
	[UnityEngine.Serialization.FormerlySerializedAs("VisionPlane")]
	Front = 1,
	[UnityEngine.Serialization.FormerlySerializedAs("FrontRange")]
	Ground = 2,
	[UnityEngine.Serialization.FormerlySerializedAs("Far0")]
	Far0 = 3,
	[UnityEngine.Serialization.FormerlySerializedAs("Far1")]
	Far1 = 4,
	[UnityEngine.Serialization.FormerlySerializedAs("Far2")]
	Far2 = 5,
	[UnityEngine.Serialization.FormerlySerializedAs("Far3")]
	Far3 = 6
}
