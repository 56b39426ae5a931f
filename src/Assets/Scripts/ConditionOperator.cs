/// <summary>
/// Comparisons a condition can apply, such as height GreaterEqual 720.
/// </summary>
public enum ConditionOperator
{
	Smaller,
	SmallerEqual,
	Equal,
	GreaterEqual,
	Greater,
	NotEqual
}
