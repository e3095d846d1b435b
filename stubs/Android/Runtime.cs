// Stand-in for Android.Runtime of Mono.Android (Java interop helpers the app names).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { }
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
    }

    public static class ResourceIdManager
    {
        // Ids come from the generated Resource class as constants; nothing to update at run time.
        public static void UpdateIdValues() { }
    }
}
