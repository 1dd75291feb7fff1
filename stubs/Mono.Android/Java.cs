// Stand-in for Xamarin.Android's Java bindings (Java.Lang, Java.Lang.Reflect, Java.IO): Java objects,
// reflection over members named by [Register], and java.io.File over this machine's file system.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        // A plain .NET value (such as a Java array) carried through a Java reference.
        private readonly object _value;

        public Object() { }

        internal Object(object value) => _value = value;

        public Class Class => new Class(GetType());

        public void Dispose() { }

        public static explicit operator string[](Object value) => (string[])value?._value;
    }

    public sealed class Class : Object
    {
        private readonly Type _type;

        internal Class(Type type) => _type = type;

        /// <summary>
        /// Finds the method registered under the Java name. Non-public members are hidden API:
        /// with the device's HIDDEN_API_POLICY at 3 (blocked) they are not found, as on Android 9+.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var method = _type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>()?.Name == name
                                     && m.GetParameters().Length == parameterTypes.Length);
            var blocked = method != null && !method.IsPublic && System.Environment.GetEnvironmentVariable("HIDDEN_API_POLICY") == "3";
            if (method == null || blocked)
            {
                throw new NoSuchMethodException(name);
            }
            return new Reflect.Method(method);
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message) { }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo _method;

        internal Method(MethodInfo method) => _method = method;

        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            var result = _method.Invoke(obj, args);
            return result as Java.Lang.Object ?? new Java.Lang.Object(result);
        }
    }
}

namespace Java.IO
{
    /// <summary>
    /// java.io.File over the real file system; sizes are those of the volume holding the path, and
    /// 0 when the path does not exist.
    /// </summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path.Length > 1 ? path.TrimEnd('/') : path;
        }

        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }

        public string Path { get; }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Parent => System.IO.Path.GetDirectoryName(Path);

        public bool IsDirectory => Directory.Exists(Path);

        public bool IsFile => System.IO.File.Exists(Path);

        public bool Exists() => IsFile || IsDirectory;

        public bool IsHidden => Name.StartsWith(".");

        public bool IsAbsolute => System.IO.Path.IsPathRooted(Path);

        public long FreeSpace => Space(drive => drive.TotalFreeSpace);

        public long TotalSpace => Space(drive => drive.TotalSize);

        public long UsableSpace => Space(drive => drive.AvailableFreeSpace);

        /// <summary>Milliseconds since 1970, or 0 when the path does not exist.</summary>
        public long LastModified()
        {
            return Exists()
                ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(Path)).ToUnixTimeMilliseconds()
                : 0;
        }

        /// <summary>The entries of a folder, or null when the path is not a folder.</summary>
        public File[] ListFiles()
        {
            return IsDirectory ? Directory.GetFileSystemEntries(Path).Select(entry => new File(entry)).ToArray() : null;
        }

        private long Space(Func<DriveInfo, long> measure)
        {
            return Exists() ? measure(new DriveInfo(Path)) : 0;
        }
    }
}
