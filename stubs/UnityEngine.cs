// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts call, so that they build and run on .NET. No frames, no renderer, no assets.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        private List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        // With no frames to wait for, Awake runs as the component is added and Start right after.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_Components.Add(component);
            Send(component, "Awake");
            Send(component, "Start");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            m_Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return m_Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            m_Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return m_Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return m_Values.ContainsKey(key);
        }

        // The values live in memory only, so there is nothing to write out.
        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            m_Values.Clear();
        }
    }

    public static class Time
    {
        private static Stopwatch m_Clock = Stopwatch.StartNew();

        public static float realtimeSinceStartup
        {
            get { return (float)m_Clock.Elapsed.TotalSeconds; }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        // Set by the host or a test to play a device that is offline.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        English,
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector3 position;
    }

    public class Canvas : Component
    {
        public float scaleFactor = 1.0f;
    }

    public class Camera : Component
    {
        public int pixelWidth;
        public int pixelHeight;

        // Takes a screen-space point in pixels to 0..1 of the camera's pixel size.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        // There are no asset files here: the loaded object carries the path it was asked for.
        public static T Load<T>(string path) where T : Object, new()
        {
            T asset = new T();
            asset.name = path;
            return asset;
        }
    }

    public class AudioSource : Component
    {
        // What the engine has played, in order, for the host and tests to read.
        public static List<string> Played = new List<string>();

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("AudioSource: play " + clip.name);
            Played.Add(clip.name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction m_Calls;

        public void AddListener(UnityAction call)
        {
            m_Calls += call;
        }

        public void Invoke()
        {
            if (m_Calls != null)
            {
                m_Calls();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

// DOTween is not served by a registry; GameData only names its namespace, which a namespace
// holds across assemblies only with a type in it.
namespace DG.Tweening
{
    public class DOTween
    {
    }
}
