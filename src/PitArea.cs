/// <summary>
/// A fill level that MoveStep keeps between 0 and 1. FreshValue sets it without clamping.
/// </summary>
public class PitArea
{
	public float value;

	public void FreshValue(float newValue)
	{
		value = newValue;
	}

	public void MoveStep(float step)
	{
		value = System.Math.Clamp(value + step, 0f, 1f);
	}
}
