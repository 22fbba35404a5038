// Stand-in for Photon PUN (classic 1.x API), not the real library: the network identity of an
// object, in-process with one local client. An RPC reaches only this client, and only for the
// targets that include it.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    /// <summary>A MonoBehaviour with a shortcut to its object's PhotonView.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    /// <summary>The owning player's ID, 0 for an object of the room (a scene object).</summary>
    public int ownerId;
    /// <summary>The viewID of the first view of the object PhotonNetwork instantiated.</summary>
    public int instantiationId;

    /// <summary>Owned by the local player, or a scene object while this client is the
    /// master.</summary>
    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    /// <summary>The server grants the request at once: the local player owns the view.</summary>
    public void RequestOwnership()
    {
        if (!PhotonNetwork.InRoom)
        {
            Debug.Log("PhotonView.RequestOwnership: not in a room, view " + viewID + " keeps its owner.");
            return;
        }
        ownerId = PhotonNetwork.player.ID;
    }

    /// <summary>Calls, on every component of this object, the [PunRPC] methods of that name that
    /// take these arguments: every target that the scripts name includes this client.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.InRoom)
        {
            Debug.Log("PhotonView.RPC \"" + methodName + "\": not in a room, not sent.");
            return;
        }
        if (parameters == null)
            parameters = new object[] { null };
        bool found = false;
        foreach (Component component in gameObject.GetComponents<Component>())
            foreach (MethodInfo method in RpcMethods(component.GetType(), methodName, parameters))
            {
                found = true;
                Invoke(component, method, parameters);
            }
        if (!found)
            Debug.Log("PhotonView " + viewID + " has no method \"" + methodName + "\" marked [PunRPC] that takes these " + parameters.Length + " argument(s).");
    }

    /// <summary>Most derived first; an overridden method is listed once.</summary>
    static IEnumerable<MethodInfo> RpcMethods(System.Type type, string name, object[] args)
    {
        HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
        for (System.Type t = type; t != null; t = t.BaseType)
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (method.Name == name && System.Attribute.IsDefined(method, typeof(PunRPC)) && Accepts(method, args) && seen.Add(method.GetBaseDefinition()))
                    yield return method;
    }

    static bool Accepts(MethodInfo method, object[] args)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length != args.Length)
            return false;
        for (int i = 0; i < args.Length; i++)
        {
            System.Type type = parameters[i].ParameterType;
            if (args[i] == null ? type.IsValueType && System.Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))
                return false;
        }
        return true;
    }

    /// <summary>An exception thrown by the RPC is logged and kept, as Engine.Call does.</summary>
    static void Invoke(Component target, MethodInfo method, object[] args)
    {
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Engine.Exceptions.Add(e.InnerException);
            System.Console.Error.WriteLine(target.GetType().Name + "." + method.Name + ": " + e.InnerException);
        }
    }
}
