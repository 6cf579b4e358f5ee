/// <summary>
/// A number drawn once, when it is made, between min and max; a range for timed AI steps and a
/// roll for chained percent checks.
/// </summary>
public class RandomFloat
{
	public float min;
	public float max;
	public float data;

	public RandomFloat(float min, float max)
	{
		this.min = min;
		this.max = max;
		data = UnityEngine.Random.Range(min, max);
	}
}
