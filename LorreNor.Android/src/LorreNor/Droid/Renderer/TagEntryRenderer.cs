/*
 * Registers TagEntryRenderer as the Android renderer for TagEntry. It adds no behavior over
 * EntryRenderer, only constructors.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using DLToolkit.Forms.Controls;
using Java.Lang;
using Java.Util;
using LorreNor.Droid.Renderer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

//在项目根目录下创建：LorreNor.Droid/Renderer/TagEntryRenderer.cs文件
//使用我们自定义的这个Renderer，覆盖原来的EntryRenderer。
[assembly: ExportRenderer(typeof(TagEntry), typeof(TagEntryRenderer))]
namespace LorreNor.Droid.Renderer
{
	public class TagEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// Only constructs an instance and discards it.
        /// </summary>
        public static void Init()
        {
            new TagEntryRenderer();
        }

        public TagEntryRenderer() : base() { }

        public TagEntryRenderer(Context context) : base(context) { }

        /// <summary>
        /// The attrs and defStyle arguments in this constructor and the next are ignored. Only the
        /// context is passed to the base class.
        /// </summary>
        public TagEntryRenderer(Context context, IAttributeSet attrs) : base(context) { }

        public TagEntryRenderer(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

        public TagEntryRenderer(IntPtr javaReference, JniHandleOwnership transfer) { }
    }
}
