/// <summary>
/// A single shared instance, created eagerly, that carries an inMoving flag.
/// </summary>
public class TransmissionControl
{
	static TransmissionControl instance = new TransmissionControl();
	public bool inMoving;

	public static TransmissionControl GetInstance()
	{
		return instance;
	}
}
