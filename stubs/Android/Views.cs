// Stand-in for Android.Views of Mono.Android: views as objects holding state, built from layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Hosting;

namespace Android.Views
{
    /// <summary>
    /// Keeps views as in-memory objects: each View holds its id, visibility, tags and click
    /// handlers, each ViewGroup holds a child list that FindViewById searches depth-first, and
    /// LayoutInflater builds that tree from the layout XML Phone.LoadLayout returns. It picks each
    /// element's class by the last dotted segment of its tag, matched case-insensitively against
    /// the public non-abstract View types of this assembly.
    /// </summary>
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags] public enum GravityFlags { NoGravity = 0, Center = 17, Left = 3, Right = 5, Top = 48, Bottom = 80 }
    public interface IViewParent : Android.Runtime.IJavaObject { }
    public interface IViewManager : Android.Runtime.IJavaObject { }

    public class ContextThemeWrapper : ContextWrapper { }

    public class View : Java.Lang.Object
    {
        Dictionary<int, Java.Lang.Object> keyedTags;
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public bool NestedScrollingEnabled { get; set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingTop => 0;
        public int PaddingBottom => 0;
        internal string Background;

        public event EventHandler Click;
        internal bool HasClick => Click != null;
        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public void SetTag(int key, Java.Lang.Object tag) { (keyedTags ??= new Dictionary<int, Java.Lang.Object>())[key] = tag; }
        public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var t) ? t : null;

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => Find(v => v.Id == id);
        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        public void SetBackgroundColor(Color color) { Background = color.ToString(); }
        public void SetBackgroundResource(int resid) { Background = Phone.ResourceName(resid); }
        public bool RequestFocus() => true;
        public void RequestLayout() { }
        public void DestroyDrawingCache() { }
        /// <summary>
        /// Measure ignores both specs and always gives a height of 48, where Android computes the
        /// height from the view's content and the specs.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { MeasuredHeight = 48; }
        public void StartAnimation(Animations.Animation animation) { }
    }

    public abstract class ViewGroup : View, IViewParent, IViewManager
    {
        readonly List<View> children = new List<View>();
        protected ViewGroup(Context context) : base(context) { }
        internal override IEnumerable<View> Children { get { lock (children) return children.ToList(); } }
        internal void AddView(View child)
        {
            child.Parent?.RemoveView(child);
            lock (children) children.Add(child);
            child.Parent = this;
        }
        internal void RemoveView(View child) { lock (children) children.Remove(child); child.Parent = null; }
        internal override View Find(Func<View, bool> match)
        {
            if (match(this)) return this;
            foreach (var c in Children) { var v = c.Find(match); if (v != null) return v; }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> viewTypes;
        internal LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(Phone.LoadLayout(resource).Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Build(XElement e)
        {
            var view = (View)Activator.CreateInstance(TypeFor(e), Context);
            string Attr(string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (a.Name.NamespaceName == AndroidNs || a.Name.NamespaceName == ""))?.Value;
            var id = Attr("id");
            if (id != null) view.Id = Phone.IdOf(id.Substring(id.IndexOf('/') + 1));
            view.Visibility = Attr("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (Attr("enabled") == "false") view.Enabled = false;
            if (view is Android.Widget.TextView tv)
            {
                tv.SetInitialText(Attr("text") ?? "");
                tv.Hint = Attr("hint");
                if (Attr("inputType") is string it) tv.InputType = Android.Text.InputTypesXml.Parse(it);
            }
            if (view is Android.Widget.CompoundButton cb && Attr("checked") == "true") cb.SetInitialChecked(true);
            if (view is Android.Widget.ImageView iv && Attr("src") is string src) iv.Source = src.TrimStart('@');
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) group.AddView(Build(child));
            return view;
        }

        static Type TypeFor(XElement e)
        {
            if (viewTypes == null)
                viewTypes = typeof(View).Assembly.GetTypes()
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic)
                    .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);
            var name = e.Name.LocalName;
            name = name.Substring(name.LastIndexOf('.') + 1);
            if (viewTypes.TryGetValue(name, out var type)) return type;
            // In this stub, a tag naming no known view type becomes a FrameLayout when it has
            // child elements and a plain View otherwise; Android's LayoutInflater throws an
            // InflateException instead.
            return e.HasElements ? typeof(Android.Widget.FrameLayout) : typeof(View);
        }
    }
}

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object { }
    sealed class LoadedAnimation : Animation { }
    public class AnimationUtils : Java.Lang.Object
    {
        public static Animation LoadAnimation(Context context, int id) => new LoadedAnimation();
    }
}
