/// <summary>
/// Lists three bounce kinds, valued 0, 1 and 2 in declared order.
/// </summary>
public enum BounceType
{
	balloon,
	plane,
	rocket
}
