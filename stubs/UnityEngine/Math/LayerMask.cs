// Stand-in for UnityEngine.LayerMask (engine): a bit mask of layers, and the project's layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layers: the engine's built-in ones, then the game's. Layer 9 (ground) and
        // layer 10 (obstacles) are the ones the game's raycasts name by number.
        private static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Ground", "Obstacle", "Item",
        };

        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // -1 for an unknown name.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
