/// <summary>
/// Pairs a plain time position with a regulated one.
/// </summary>
public class TimePosData {
	public float timePosNormal;
	public float timePosRegulated;
}
