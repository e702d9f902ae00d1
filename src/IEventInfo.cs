/// <summary>
/// Marker for the entries EventCenter keeps per event name. EventCenter casts an entry back to the
/// EventInfo or EventIEnumeratorInfo of the arity it was registered with.
/// </summary>
public interface IEventInfo
{
}
