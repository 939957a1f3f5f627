// Stand-in for the Unity engine (the host program), as an Android player: only the members that the SDK calls.
// GameObject.SendMessage calls the named method, private ones too, on each component, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }
    }

    public class Object
    {
        // The stand-in never unloads a scene, so every object already lives on.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class MonoBehaviour
    {
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        private readonly string name;

        public GameObject(string name)
        {
            this.name = name;
            sceneObjects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return sceneObjects.Find(go => go.name == name);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, new[] { value });
            }
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public class AndroidJavaClass
    {
        private readonly Type javaClass;

        public AndroidJavaClass(string className)
        {
            javaClass = Type.GetType(className, true);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)javaClass.GetMethod(methodName).Invoke(null, args);
        }
    }
}
