// Stand-in for Photon PUN. There is no server: the host sets the connection flags, and an RPC
// reaches this client, the only one there is.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static bool IsConnected { get; set; }
        public static bool IsMasterClient { get; set; }
    }

    public enum RpcTarget { All }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPCAttribute : Attribute { }

    public class PhotonView : MonoBehaviour
    {
        // Calls each [PunRPC] method of that name on the components of this view's GameObject.
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (!PhotonNetwork.IsConnected)
            {
                Console.WriteLine($"PhotonView.RPC {methodName}: not connected, nothing sent");
                return;
            }
            foreach (var component in gameObject.components.ToArray())
                foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.Name == methodName && method.IsDefined(typeof(PunRPCAttribute)))
                        method.Invoke(component, parameters);
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
