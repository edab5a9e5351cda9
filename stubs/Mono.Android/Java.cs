// Stand-in for Android (no Android SDK can be had here): the Java base types that bound classes
// derive from. There is no Java VM: a Java object is a plain .NET object.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public virtual void Dispose()
        {
        }
    }
}

namespace Java.Util
{
    /// <summary>Stands for the java.util package; nothing in it is called.</summary>
    public sealed class Locale : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed at build time here, so there is nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TargetApiAttribute : Attribute
    {
        public int Value { get; set; }
    }
}

namespace Android.Accounts
{
    /// <summary>Stands for the android.accounts package; nothing in it is called.</summary>
    public class Account : Java.Lang.Object
    {
    }
}

namespace Android.Nfc
{
    /// <summary>Stands for the android.nfc package; nothing in it is called.</summary>
    public sealed class NfcAdapter : Java.Lang.Object
    {
    }
}

namespace Android.Renderscripts
{
    /// <summary>Stands for the android.renderscript package; nothing in it is called.</summary>
    public class RenderScript : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    /// <summary>Stands for the android.media package; nothing in it is called.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
    }
}
