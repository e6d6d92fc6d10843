// Stand-in for Unity's WWW, JsonUtility and Android Java bridge. WWW really downloads (file:// and
// http://); the bridge finds the stand-in Java classes of stubs/Android by their Java names.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        readonly HttpClient client = new HttpClient();
        readonly Task<string> download;

        public WWW(string url)
        {
            download = url.StartsWith("file://") ? ReadFile(new Uri(url).LocalPath) : client.GetStringAsync(url);
        }

        /// <summary>Ends the download and frees its connection.</summary>
        public void Dispose() => client.Dispose();

        /// <summary>A local file is read at once, as it takes no time worth a frame.</summary>
        static Task<string> ReadFile(string path)
        {
            try
            {
                return Task.FromResult(System.IO.File.ReadAllText(path));
            }
            catch (Exception e)
            {
                return Task.FromException<string>(e);
            }
        }

        public bool isDone => download.IsCompleted;
        public string text => download.IsCompletedSuccessfully ? download.Result : "";
        public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Properties and dictionaries are filled too, and private [SerializeField] fields are not,
        /// unlike Unity's JsonUtility, which fills only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>A C# object that Java code calls back by method name, as Java does through its interface.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) throw new MissingMethodException(javaInterface, methodName);
            // As on the phone, an exception in a callback is logged and does not reach the caller.
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
            }
            // The callback's result is dropped and null always goes back to the caller, whereas
            // Unity hands the method's return value on to Java.
            return null;
        }
    }

    public class AndroidJavaObject
    {
        protected Type type;
        internal object instance;

        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = JavaClass(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }

        internal static AndroidJavaObject Wrap(object value) => value == null ? null : new AndroidJavaObject { instance = value, type = value.GetType() };

        /// <summary>
        /// A missing class throws a plain Exception here, where Unity throws AndroidJavaException,
        /// so a catch for that type misses it; Run likewise rethrows the callee's own exception
        /// unwrapped.
        /// </summary>
        protected static Type JavaClass(string className) =>
            typeof(AndroidJavaObject).Assembly.GetType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className);

        static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();

        protected object Run(string member, BindingFlags flags, object[] args)
        {
            try
            {
                return type.InvokeMember(member, flags | BindingFlags.Public, null, instance, Unwrap(args));
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        protected static T As<T>(object value) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)Wrap(value) : (T)value;

        public void Call(string methodName, params object[] args) => Run(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args);
        public T Call<T>(string methodName, params object[] args) => As<T>(Run(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args));
        public void CallStatic(string methodName, params object[] args) => Run(methodName, BindingFlags.InvokeMethod | BindingFlags.Static, args);
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Run(methodName, BindingFlags.InvokeMethod | BindingFlags.Static, args));
        public T GetStatic<T>(string fieldName) => As<T>(Run(fieldName, BindingFlags.GetField | BindingFlags.Static, new object[0]));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { type = JavaClass(className); }
    }
}
