// Stand-in for the Unity engine, the host: GameObjects hold components; nothing is played.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        readonly List<MonoBehaviour> _components = new();

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A name no component has is skipped silently here, unlike Unity, whose default options
        /// log an error for a message without a receiver.
        /// </summary>
        public void SendMessage(string methodName) => _components.ForEach(component => component.Call(methodName));
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// Runs to the first yield only: no frames follow here.
        public void StartCoroutine(IEnumerator routine) => routine.MoveNext();
    }

    public class AudioSource : MonoBehaviour
    {
        public bool loop, mute;
        public float volume = 1f, pitch = 1f, time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        public void Stop() => (isPlaying, time) = (false, 0f);
    }

    public static class Mathf
    {
        public static float Abs(float value) => System.Math.Abs(value);
    }
}
