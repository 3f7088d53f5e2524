// Stand-in for Unity Netcode: server and clients in one process; Harmony routes [ClientRpc]s.
using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace Unity.Netcode
{
    public enum NetworkVariableReadPermission { Everyone }

    public enum NetworkVariableWritePermission { Server }

    public class ClientRpcAttribute : Attribute { }

    public class NetworkVariable<T>
    {
        T _value;
        public Action<T, T> OnValueChanged;

        /// <summary>
        /// The permission arguments are ignored, so any side may write here, unlike Netcode, which
        /// checks the write permission.
        /// </summary>
        public NetworkVariable(T value, NetworkVariableReadPermission read, NetworkVariableWritePermission write) => _value = value;

        /// Clients share the server's object, so a write reaches every subscriber.
        public T Value
        {
            get => _value;
            set
            {
                var previous = _value;
                _value = value;
                OnValueChanged?.Invoke(previous, value);
            }
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkBehaviour[] _clients = [];

        public bool IsServer { get; private set; }

        public virtual void OnNetworkSpawn() { }

        public virtual void OnNetworkDespawn() { }

        public void Spawn(params NetworkBehaviour[] clients)
        {
            foreach (var method in AccessTools.GetDeclaredMethods(GetType()))
            {
                if (method.IsDefined(typeof(ClientRpcAttribute)) && Harmony.GetPatchInfo(method) == null)
                {
                    new Harmony("stubs").Patch(method, new HarmonyMethod(SendToClients));
                }
            }

            IsServer = true;
            OnNetworkSpawn();
            foreach (var field in AccessTools.GetDeclaredFields(GetType()))
            {
                if (field.FieldType.Name == typeof(NetworkVariable<>).Name)
                {
                    Array.ForEach(clients, client => field.SetValue(client, field.GetValue(this)));
                }
            }

            _clients = clients;
            Array.ForEach(clients, client => client.OnNetworkSpawn());
        }

        public void Despawn()
        {
            Array.ForEach(_clients, client => client.OnNetworkDespawn());
            OnNetworkDespawn();
            _clients = [];
        }

        static bool SendToClients(NetworkBehaviour __instance, MethodBase __originalMethod, object[] __args)
        {
            Array.ForEach(__instance._clients, client => __originalMethod.Invoke(client, __args));
            return !__instance.IsServer;
        }
    }
}
