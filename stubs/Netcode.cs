// A plain stand-in for Unity's Netcode for GameObjects: the members that the plugin calls. There is no
// network; only a server may spawn an object, and spawning only marks it spawned.
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual void OnGainedOwnership() { }
    }

    public class NetworkObject : MonoBehaviour
    {
        public bool IsSpawned { get; private set; }

        public void Spawn(bool destroyWithScene = false)
        {
            if (!FindAnyObjectByType<NetworkManager>().IsServer)
            {
                throw new System.InvalidOperationException("Only server can spawn NetworkObjects");
            }
            IsSpawned = true;
            var position = transform.position;
            System.Console.WriteLine($"{gameObject.name} spawned on the network at ({position.x}, {position.y}, {position.z})");
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public bool IsServer { get; set; }
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour { }
}
