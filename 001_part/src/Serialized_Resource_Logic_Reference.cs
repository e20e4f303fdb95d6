/*
 * Non-generic, Serializable subclass of SerializedComponentReference bound to Resource_Logic.
 */
using System;

[Serializable]
public class Serialized_Resource_Logic_Reference : SerializedComponentReference<Resource_Logic>
{

}
