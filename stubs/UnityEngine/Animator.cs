// Stand-in for the Unity engine (not the game's code): the Animator keeps its parameters and the
// state each layer plays; no animation is run, so a host sets a state with Play.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<string> layers = new List<string> { "Base Layer" };
        readonly Dictionary<int, int> states = new Dictionary<int, int>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        /// <summary>Layers are known by name from their first use.</summary>
        public int GetLayerIndex(string layerName)
        {
            if (!layers.Contains(layerName))
                layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        /// <summary>No animation is run, so a layer's weight changes nothing.</summary>
        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        /// <summary>Plays a state by its full path, "Layer.State", on that layer.</summary>
        public void Play(string stateName)
        {
            int dot = stateName.IndexOf('.');
            states[GetLayerIndex(dot < 0 ? "Base Layer" : stateName.Substring(0, dot))] = StringToHash(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int hash;
            states.TryGetValue(layerIndex, out hash);
            return new AnimatorStateInfo { fullPathHash = hash };
        }

        /// <summary>FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
                hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
    }
}
