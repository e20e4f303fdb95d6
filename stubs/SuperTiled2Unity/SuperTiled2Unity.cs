// Stand-in for the SuperTiled2Unity package (not available here): the components its importer puts
// on a Tiled map's objects (the map, its layers and their custom properties). They only hold what
// the importer would have set; the host's scene builders set it. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperTiled2Unity
{
    [Serializable]
    public class CustomProperty
    {
        public string m_Name;
        public string m_Value;
    }

    public class SuperCustomProperties : MonoBehaviour
    {
        public List<CustomProperty> m_Properties = new List<CustomProperty>();

        public bool TryGetCustomProperty(string name, out CustomProperty property)
        {
            property = m_Properties.Find(p => p.m_Name == name);
            return property != null;
        }
    }

    public class SuperMap : MonoBehaviour {}

    public class SuperLayer : MonoBehaviour {}

    public class SuperTileLayer : SuperLayer {}
    public class SuperObjectLayer : SuperLayer {}
    public class SuperGroupLayer : SuperLayer {}
}
