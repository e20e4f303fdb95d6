/// <summary>
/// Lets other components hold a serialized reference to a trigger event.
/// </summary>
[System.Serializable]
public class Serialized_Trigger_Event_Reference : SerializedComponentReference<Trigger_Event>
{
}
