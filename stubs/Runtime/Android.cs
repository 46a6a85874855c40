// Stand-in for the Android ad/platform bridge, written for this project: AndroidJavaObject and AndroidJavaClass.
// The ad and platform service is not rebuilt: UnityPlayer's "currentActivity" is a plain activity object, and every
// call on it prints "android: NAME" for the player to see. It shows no ad, grants nothing and pays nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
            => Debug.Log("android: " + methodName + (args.Length > 0 ? "(" + string.Join(", ", args) + ")" : ""));

        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(ReturnType) == typeof(AndroidJavaObject))
                return (ReturnType)(object)new AndroidJavaObject("android.app.Activity");
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
