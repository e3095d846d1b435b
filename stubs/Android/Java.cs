// Stand-in for the Java.* bindings of Mono.Android (Java.Lang.Object, Java.IO.File, Java.Util) the app calls.
using System;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        internal object Value;
        public Object() { }
        internal Object(object value) { Value = value; }
        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(string value) => value == null ? null : new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static explicit operator int(Object o) => Convert.ToInt32(o.Value);
        public static explicit operator string(Object o) => o?.Value?.ToString();
        public static explicit operator bool(Object o) => (bool)o.Value;
        public override string ToString() => Value != null ? Value.ToString() : base.ToString();
        public void Dispose() { }
    }
    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
    public sealed class Math : Object
    {
        public static double Floor(double a) => System.Math.Floor(a);
    }
}


namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public string Path { get; }
        public File(string path) { Path = path; }
        public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
        internal string AbsolutePath => System.IO.Path.GetFullPath(Path);
        internal bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        /// <summary>
        /// Unlike Java's File.setReadable, which changes the read permission and reports whether
        /// that worked, this stub changes nothing and only returns whether the path exists.
        /// </summary>
        public bool SetReadable(bool readable) => Exists();
        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public abstract class Calendar : Java.Lang.Object
    {
        sealed class Gregorian : Calendar { }
        public static Calendar Instance => new Gregorian { TimeInMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        public long TimeInMillis { get; set; }
    }
    public sealed class Locale : Java.Lang.Object
    {
        Locale() { }
        public static Locale English { get; } = new Locale();
    }
}
