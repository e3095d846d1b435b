// Stand-in for Android.Widget of Mono.Android: widgets with state and the events the app handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hosting;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Widgets keep their state in fields and raise their C# events directly from setters: setting
    /// TextView.Text raises TextChanged, and changing CompoundButton.Checked raises CheckedChange,
    /// while the internal SetInitial methods used during inflation set state silently. An adapter
    /// reaches an AdapterView through RawAdapter, which subscribes to BaseAdapter.DataChanged, so
    /// NotifyDataSetChanged drops a list's cached rows or resets a spinner to its first item, and
    /// Phone.Post reports that selection later.
    /// </summary>
    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public string Text
        {
            get => text;
            set
            {
                var before = text.Length;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length));
            }
        }
        internal void SetInitialText(string value) { text = value; }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public float TextSize { get; set; } = 14;
        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
    }
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public void SetSelection(int index) { }
    }
    public class Button : TextView { public Button(Context context) : base(context) { } }

    public abstract class CompoundButton : Button
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        internal void SetInitialChecked(bool value) { isChecked = value; }
        /// <summary>
        /// This stub returns true even when no Click handler ran, while Android's
        /// CompoundButton.performClick returns whether a click listener handled the click.
        /// </summary>
        public override bool PerformClick() { Checked = !Checked; base.PerformClick(); return true; }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        internal string Source;
        public Drawable Drawable { get; private set; }
        public void SetImageBitmap(Bitmap bm) { SetImageDrawable(bm == null ? null : new BitmapDrawable(bm)); }
        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            Source = drawable is BitmapDrawable b && b.Bitmap != null ? "bitmap " + b.Bitmap.Describe() : drawable?.GetType().Name;
        }
        public void SetImageResource(int resId) { Drawable = new BitmapDrawable(BitmapFactory.DecodeResource(null, resId)); Source = Phone.ResourceName(resId); }
        public void SetImageURI(Android.Net.Uri uri)
        {
            var bytes = uri == null ? null : System.IO.File.ReadAllBytes(uri.Path);
            SetImageBitmap(bytes == null ? null : BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
            if (uri != null) Source = uri.ToString();
        }
    }

    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }
    public class DatePicker : FrameLayout { public DatePicker(Context context) : base(context) { } }
    public class TimePicker : FrameLayout { public TimePicker(Context context) : base(context) { } }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public string Query { get; private set; } = "";
        public string QueryHint { get; private set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public void SetQueryHint(string hint) { QueryHint = hint; }
        internal void SetQuery(string query)
        {
            Query = query ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(Query));
        }
        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) { NewText = newText; }
            public string NewText { get; }
            public bool Handled { get; set; }
        }
    }

    // ---- adapters ----
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }
    public interface IFilterable : Android.Runtime.IJavaObject { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action DataChanged;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() { DataChanged?.Invoke(); }
    }

    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        readonly Context context;
        readonly int resource;
        readonly IList objects;
        public ArrayAdapter(Context context, int resource, IList objects) { this.context = context; this.resource = resource; this.objects = objects; }
        public override int Count => objects.Count;
        public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object(objects[position]);
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(context).Inflate(resource, parent, false);
            // This stub fills the first TextView found anywhere in the row. Android's
            // ArrayAdapter, given no field id, requires the inflated resource itself to be a
            // TextView and throws otherwise.
            if (view.Find(v => v is TextView) is TextView tv) tv.Text = objects[position]?.ToString();
            return view;
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        IAdapter adapter;
        protected AdapterView(Context context) : base(context) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public virtual int SelectedItemPosition { get; protected set; } = -1;
        internal IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.DataChanged -= OnDataChanged;
                adapter = value;
                if (adapter is BaseAdapter b) b.DataChanged += OnDataChanged;
                OnDataChanged();
            }
        }
        internal virtual void OnDataChanged() { }
        internal bool RaiseItemClick(int position, View view)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, position));
            return true;
        }
        internal void RaiseItemSelected(int position) { ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position)); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        public virtual T Adapter { get => (T)RawAdapter; set => RawAdapter = value; }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        List<View> rows;
        protected AbsListView(Context context) : base(context) { }
        /// <summary>
        /// Nothing in this stub raises Scroll, so its handlers never run; Android raises it as the
        /// list scrolls.
        /// </summary>
        public event EventHandler<ScrollEventArgs> Scroll;
        public bool FastScrollEnabled { get; set; }
        public bool TextFilterEnabled { get; set; }
        public void InvalidateViews() { rows = null; }
        internal override void OnDataChanged() { rows = null; }
        // Rows as the adapter renders them; kept until the data changes, so clicks reach the same views.
        internal IReadOnlyList<View> Rows
        {
            get
            {
                if (rows != null || Adapter == null) return rows ?? new List<View>();
                var list = new List<View>();
                for (int i = 0; i < Adapter.Count; i++)
                {
                    // In this stub, every row is built at once with a null convertView, so
                    // adapters never get a view to reuse. Android's ListView builds only the
                    // visible rows and recycles them.
                    var row = Adapter.GetView(i, null, this);
                    if (row != null) row.Parent = this;
                    list.Add(row);
                }
                return rows = list;
            }
        }
        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
    }
    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public int DividerHeight { get; set; }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        int reported = -1;
        bool pending;
        protected AbsSpinner(Context context) : base(context) { }
        internal override void OnDataChanged()
        {
            SelectedItemPosition = Adapter != null && Adapter.Count > 0 ? 0 : -1;
            reported = -1;
            ReportLater();
        }
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            ReportLater();
        }
        // As on Android, the selection is reported on the next layout pass, once per change.
        void ReportLater()
        {
            if (pending) return;
            pending = true;
            Phone.Post(() =>
            {
                pending = false;
                if (Adapter == null || Adapter.Count == 0 || SelectedItemPosition == reported || SelectedItemPosition < 0) return;
                reported = SelectedItemPosition;
                RaiseItemSelected(reported);
            });
        }
    }
    public class Spinner : AbsSpinner { public Spinner(Context context) : base(context) { } }

    public enum ToastLength { Short = 0, Long = 1 }
    public class Toast : Java.Lang.Object
    {
        string text;
        public Toast(Context context) { }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        /// <summary>
        /// Show only records the text with the running Phone and draws nothing; a toast given a
        /// View instead records the texts Phone.TextsOf finds in that view.
        /// </summary>
        public void Show() { Phone.Current?.AddToast(text ?? (View == null ? "" : Phone.TextsOf(View))); }
    }

    public class PopupMenu : Java.Lang.Object { }
}
