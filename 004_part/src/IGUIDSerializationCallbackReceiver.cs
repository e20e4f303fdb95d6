/// <summary>
/// Reference holders that turn stored GUIDs back into components; SerializedMonoBehaviour finds
/// them on fields by reflection.
/// </summary>
public interface IGUIDSerializationCallbackReceiver {
	void Deserialize_GameObject_References();
}
