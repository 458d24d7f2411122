// Stand-in for the engine's LayerMask (not the engine): a 32-bit layer mask, with the layer names a project defines.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        // The project's layer names by index (32 slots); built-in ones are set, a scene may name the empty ones.
        public static string[] layerNames = NewLayerNames();

        static string[] NewLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName) || layerNames == null) return -1;
            for (int i = 0; i < layerNames.Length && i < 32; i++)
                if (layerNames[i] == layerName) return i;
            return -1;
        }
    }
}
