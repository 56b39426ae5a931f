/// <summary>
/// A mutable pair of values. Assigning one copies both fields.
/// </summary>
public struct Pair<T1, T2>
{
	public T1 first;
	public T2 second;

	public Pair(T1 _first, T2 _second)
	{
		first = _first;
		second = _second;
	}
}
