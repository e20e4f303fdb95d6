/*
 * Collects the SuperMap components found on a scene's root objects; maps nested under another
 * object are skipped, and a scene without any gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public static class SuperMaps
{
    public static List<SuperMap> Get_SuperMaps(Scene scene)
    {
        var superMaps = new List<SuperMap>();
        foreach(GameObject game_Object in scene.GetRootGameObjects()) {
            if(game_Object.TryGetComponent(out SuperMap superMap)) {
                superMaps.Add(superMap);
            }
        }
        return superMaps;
    }
}
