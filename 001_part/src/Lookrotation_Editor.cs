#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

#if UNITY_EDITOR
[CustomEditor(typeof(Lookrotation))]
public class Lookrotation_Editor : Editor
{
    public override void OnInspectorGUI()
    {
        EditorGUILayoutExtensions.Inspector(serializedObject);

        serializedObject.ApplyModifiedProperties();
    }
}
#endif // UNITY_EDITOR
