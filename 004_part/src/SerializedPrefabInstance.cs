/*
 * Root marker for spawnable prefabs, adding a stored asset path.
 */
using UnityEngine;

public class SerializedPrefabInstance : SerializedGameObject {
	[SerializeField, ReadOnly] protected string m_Asset_Path;

	public virtual string Get_Asset_Path() {
		return m_Asset_Path;
	}
}
