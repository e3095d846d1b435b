// Stand-in for the phone itself: the Android runtime's UI thread, activity stack, window manager and
// devices, driven by the device console (stubs/Device) and the tests through text commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;

namespace Android.Hosting
{
    // The main looper: one thread, one queue, and a SynchronizationContext so awaits resume on it.
    sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly Action<Exception> crash;
        int busy, pending;
        internal long LastWork = Environment.TickCount64;
        public UiLoop(Action<Exception> crash)
        {
            this.crash = crash;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }
        public bool OnThread => Thread.CurrentThread == thread;
        public bool Idle => queue.Count == 0 && Volatile.Read(ref busy) == 0 && Volatile.Read(ref pending) == 0;
        // async void handlers started on the UI thread report here until they complete.
        public override void OperationStarted() { Interlocked.Increment(ref pending); }
        public override void OperationCompleted() { Interlocked.Decrement(ref pending); LastWork = Environment.TickCount64; }
        public override void Post(SendOrPostCallback d, object state) { Post(() => d(state)); }
        public override void Send(SendOrPostCallback d, object state) { Send(() => d(state)); }
        public override SynchronizationContext CreateCopy() => this;
        public void Post(Action a)
        {
            LastWork = Environment.TickCount64;
            try { queue.Add(a); } catch (InvalidOperationException) { }
        }
        public void Send(Action a)
        {
            if (OnThread) { a(); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(() => { try { a(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
            if (error != null) throw new InvalidOperationException(error.Message, error);
        }
        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var a in queue.GetConsumingEnumerable())
            {
                Volatile.Write(ref busy, 1);
                try { a(); } catch (Exception e) { crash(e); }
                LastWork = Environment.TickCount64;
                Volatile.Write(ref busy, 0);
            }
        }
        public void Stop() { queue.CompleteAdding(); thread.Join(2000); }
    }

    public sealed class Phone
    {
        public static Phone Current { get; private set; }
        readonly Assembly app;
        readonly string dir;
        readonly UiLoop ui;
        readonly List<Activity> stack = new List<Activity>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> events = new List<string>();
        readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        readonly AlarmManager alarms = new AlarmManager();
        string photo;
        internal Application Application;
        internal bool NetworkOn = true, LocationOn = true;
        internal double Latitude = 23.8103, Longitude = 90.4125;
        internal int Battery = 80;

        Phone(Assembly app, string dir)
        {
            this.app = app;
            this.dir = dir;
            ui = new UiLoop(e => Record("crash: " + e.GetType().Name + ": " + e.Message + At(e)));
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var kind in resource?.GetNestedTypes() ?? Type.EmptyTypes)
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var value = (int)f.GetValue(null);
                    names.TryAdd(value, kind.Name.ToLowerInvariant() + "/" + f.Name);
                    if (kind.Name == "Id") ids[f.Name] = value;
                }
        }

        public static Phone Start(Assembly app, string dataDir)
        {
            Current?.Stop();
            var dir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(Path.Combine(dir, "Documents"));
            // .NET resolves SpecialFolder.MyDocuments to $HOME/Documents on Linux.
            System.Environment.SetEnvironmentVariable("HOME", dir);
            Plugin.Geolocator.CrossGeolocator.Reset();
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = null;
            var phone = Current = new Phone(app, dir);
            phone.ui.Send(() =>
            {
                var appType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
                phone.Application = appType == null ? new Application() : (Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
                phone.Application.OnCreate();
                var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (main != null) phone.StartActivity(new Intent(phone.Application, main), null, -1);
            });
            phone.WaitIdle();
            return phone;
        }

        public void Stop()
        {
            ui.Stop();
            if (Current == this) Current = null;
        }

        // ---------- what the stand-in classes call ----------
        internal static void Post(Action action)
        {
            var p = Current;
            if (p == null) return;
            p.ui.Post(action);
        }
        internal static void RunOnUi(Action action)
        {
            var p = Current;
            if (p == null) return;
            if (p.ui.OnThread) action(); else p.ui.Post(action);
        }
        internal static string ResourceName(int id) => Current != null && Current.names.TryGetValue(id, out var n) ? n : id.ToString();
        internal static int IdOf(string name)
        {
            var p = Current;
            lock (p.ids)
            {
                if (!p.ids.TryGetValue(name, out var id)) { id = -1 - p.ids.Count; p.ids[name] = id; p.names[id] = "id/" + name; }
                return id;
            }
        }
        internal static XDocument LoadLayout(int id)
        {
            var name = ResourceName(id);
            var stream = Current.app.GetManifestResourceStream("res/" + name + ".xml")
                ?? throw new InvalidOperationException("layout not found: " + name);
            using (stream) return XDocument.Load(stream);
        }
        internal byte[] Drawable(int id)
        {
            var name = ResourceName(id);
            foreach (var ext in new[] { ".png", ".jpg" })
            {
                using var s = app.GetManifestResourceStream("res/" + name + ext);
                if (s != null) { var m = new MemoryStream(); s.CopyTo(m); return m.ToArray(); }
            }
            return null;
        }

        internal string PackageName => "com." + app.GetName().Name.ToLowerInvariant();
        internal string VersionName => app.GetName().Version?.ToString(2) ?? "1.0";
        internal string Serial => "SN" + ((uint)dir.GetHashCode()).ToString("X8");
        internal string PushToken
        {
            get
            {
                var file = Path.Combine(dir, "push_token");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
        internal Java.IO.File Folder(params string[] parts)
        {
            var path = Path.Combine(new[] { dir }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
        internal void Log(string line) { lock (events) File.AppendAllText(Path.Combine(dir, "log.txt"), line + "\n"); }
        void Record(string line) { lock (events) events.Add(line); }
        internal void AddToast(string text) { Record("toast: " + text); }
        internal void Lifecycle(Action<Application.IActivityLifecycleCallbacks> call)
        {
            foreach (var c in Application?.Callbacks ?? Array.Empty<Application.IActivityLifecycleCallbacks>()) call(c);
        }
        internal void ShowDialog(Dialog d) { lock (dialogs) { dialogs.Remove(d); dialogs.Add(d); } ui.LastWork = System.Environment.TickCount64; }
        internal void CloseDialog(Dialog d) { lock (dialogs) dialogs.Remove(d); ui.LastWork = System.Environment.TickCount64; }
        // A dialog belongs to the window of its activity: only the top activity's dialogs are shown.
        List<Dialog> OpenDialogs { get { var top = Top; lock (dialogs) return dialogs.Where(d => d.Context == top || !(d.Context is Activity)).ToList(); } }
        Dialog TopDialog => OpenDialogs.LastOrDefault();
        Activity Top { get { lock (stack) return stack.LastOrDefault(a => !a.IsFinishing); } }

        internal Java.Lang.Object SystemService(Context context, string name) => name switch
        {
            Context.LayoutInflaterService => new LayoutInflater(context),
            Context.ConnectivityService => new Android.Net.ConnectivityManager(),
            Context.AlarmService => alarms,
            _ => null,
        };

        internal Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (filter?.Action != Intent.ActionBatteryChanged) return null;
            return new Intent(Intent.ActionBatteryChanged).PutExtra(Android.OS.BatteryManager.ExtraLevel, Battery).PutExtra(Android.OS.BatteryManager.ExtraScale, 100);
        }

        internal void StartActivity(Intent intent, Activity from, int requestCode)
        {
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
            {
                ui.Post(() =>
                {
                    var a = (Activity)Activator.CreateInstance(intent.Component);
                    a.Intent = intent; a.ResultTo = from; a.RequestCode = requestCode;
                    lock (stack) stack.Add(a);
                    a.Create();
                    Lifecycle(c => c.OnActivityStarted(a));
                    Lifecycle(c => c.OnActivityResumed(a));
                });
                return;
            }
            if (intent.Action == Intent.ActionChooser && intent.GetParcelableExtra(Intent.ExtraIntent) is Intent target) intent = target;
            Record("intent: " + intent);
            if (from == null || requestCode < 0) return;
            // Camera, gallery and crop answer with the photo the device holds.
            Intent data = null;
            if (photo != null && intent.Action == Android.Provider.MediaStore.ActionImageCapture)
            {
                data = new Intent();
                if (intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(output.Path));
                    File.Copy(photo, output.Path, true);
                }
                else data.PutExtra("data", Bitmap(photo));
            }
            else if (photo != null && intent.Action == Intent.ActionPick)
                data = new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(photo)) };
            else if (intent.Action == "com.android.camera.action.CROP")
            {
                var source = intent.Data != null && File.Exists(intent.Data.Path) ? intent.Data.Path : photo;
                if (source != null) data = new Intent().PutExtra("data", Bitmap(source));
            }
            ui.Post(() => from.DeliverResult(requestCode, data == null ? Result.Canceled : Result.Ok, data));
        }
        static Android.Graphics.Bitmap Bitmap(string path)
        {
            var b = File.ReadAllBytes(path);
            return Android.Graphics.BitmapFactory.DecodeByteArray(b, 0, b.Length);
        }

        internal void Finish(Activity a)
        {
            ui.Post(() =>
            {
                lock (stack) stack.Remove(a);
                lock (dialogs) dialogs.RemoveAll(d => d.Context == a);
                Lifecycle(c => c.OnActivityPaused(a));
                Lifecycle(c => c.OnActivityStopped(a));
                Lifecycle(c => c.OnActivityDestroyed(a));
                if (a.ResultTo != null && a.RequestCode >= 0) a.ResultTo.DeliverResult(a.RequestCode, a.ResultCode, a.ResultData);
            });
        }

        internal string TakePhoto(string name)
        {
            if (photo == null) return null;
            var target = Path.Combine(Folder("files", "Pictures").Path, name);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(photo, target, true);
            Record("intent: camera photo " + target);
            return target;
        }

        // ---------- the device console ----------
        public string Run(string commandLine)
        {
            lock (events) events.RemoveAll(e => !e.StartsWith("alarm"));
            string error = null;
            var line = (commandLine ?? "").Trim();
            if (line == "quit") { Stop(); return "bye"; }
            try { ui.Send(() => error = Execute(line)); }
            catch (Exception e) { e = e.InnerException ?? e; error = e is ArgumentException ? e.Message : e.GetType().Name + ": " + e.Message; }
            WaitIdle();
            return (error == null ? "" : "error: " + error + "\n") + Screen();
        }

        string Execute(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string Rest(int from) => string.Join(" ", line.Split(' ', from + 1, StringSplitOptions.RemoveEmptyEntries).Skip(from));
            string Arg(int i) => i < parts.Length ? parts[i] : throw new ArgumentException("usage: " + parts[0] + " needs more arguments");
            switch (parts[0])
            {
                case "screen": return null;
                case "type":
                    {
                        var v = Visible(Arg(1));
                        if (v is SearchView sv) sv.SetQuery(Rest(2));
                        else if (v is TextView tv) { if (!tv.Enabled) return Arg(1) + " is disabled"; tv.Text = Rest(2); }
                        else return Arg(1) + " is not a text field";
                        return null;
                    }
                case "search":
                    {
                        var v = Visible(Arg(1));
                        if (v is SearchView sv) sv.SetQuery(Rest(2));
                        else if (v is TextView tv) tv.Text = Rest(2);
                        else return Arg(1) + " is not a search view";
                        return null;
                    }
                case "tap":
                    {
                        if (parts.Length >= 3 && int.TryParse(parts[2], out var row)) return TapRow(Arg(1), row, parts.Length > 3 ? parts[3] : null);
                        if (TopDialog is AlertDialog ad && ad.Buttons.FirstOrDefault(b => string.Equals(b.Text, Rest(1), StringComparison.OrdinalIgnoreCase)) is var button && button.Text != null)
                        {
                            ad.Dismiss();
                            button.Handler?.Invoke(ad, new DialogClickEventArgs(button.Which));
                            return null;
                        }
                        var v = Visible(Arg(1));
                        if (!v.Enabled) return Arg(1) + " is disabled";
                        v.PerformClick();
                        return null;
                    }
                case "check":
                    {
                        if (Visible(Arg(1)) is not CompoundButton cb) return Arg(1) + " is not a check box";
                        if (!cb.Enabled) return Arg(1) + " is disabled";
                        cb.PerformClick();
                        return null;
                    }
                case "select":
                    {
                        if (Visible(Arg(1)) is not AbsSpinner sp || sp.Adapter == null) return Arg(1) + " is not a spinner with items";
                        var want = Rest(2);
                        int index = int.TryParse(want, out var n) ? n : -1;
                        if (index < 0)
                            for (int i = 0; i < sp.Adapter.Count && index < 0; i++)
                            {
                                var item = sp.Adapter.GetView(i, null, sp);
                                if (string.Equals(TextsOf(item), want, StringComparison.OrdinalIgnoreCase) || string.Equals((item?.Find(x => x is TextView) as TextView)?.Text, want, StringComparison.OrdinalIgnoreCase)) index = i;
                            }
                        if (index < 0 || index >= sp.Adapter.Count) return "no item " + want + " in " + Arg(1);
                        sp.SetSelection(index);
                        return null;
                    }
                case "date":
                    {
                        if (!(TopDialog is DatePickerDialog dp)) return "no date picker is open";
                        var d = DateTime.ParseExact(Arg(1), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        dp.Dismiss();
                        dp.Listener?.OnDateSet(new DatePicker(dp.Context), d.Year, d.Month - 1, d.Day);
                        return null;
                    }
                case "time":
                    {
                        if (!(TopDialog is TimePickerDialog tp)) return "no time picker is open";
                        var t = TimeSpan.ParseExact(Arg(1), "hh\\:mm", CultureInfo.InvariantCulture);
                        tp.Dismiss();
                        tp.Listener?.OnTimeSet(new TimePicker(tp.Context), t.Hours, t.Minutes);
                        return null;
                    }
                case "back":
                    {
                        var d = TopDialog;
                        if (d != null) { if (d.Cancelable) d.Cancel(); return null; }
                        var top = Top;
                        if (top == null) return "no screen is open";
                        top.OnBackPressed();
                        return null;
                    }
                case "gps":
                    Latitude = double.Parse(Arg(1), CultureInfo.InvariantCulture);
                    Longitude = double.Parse(Arg(2), CultureInfo.InvariantCulture);
                    return null;
                case "location": LocationOn = OnOff(Arg(1)); return null;
                case "network": NetworkOn = OnOff(Arg(1)); return null;
                case "photo":
                    {
                        var path = Path.GetFullPath(Rest(1));
                        if (!File.Exists(path)) return "no such file: " + path;
                        photo = path;
                        return null;
                    }
                case "alarm":
                    {
                        List<(AlarmType, long, long, PendingIntent)> list;
                        lock (alarms.Alarms) list = alarms.Alarms.ToList();
                        if (list.Count == 0) return "no alarm is set";
                        foreach (var (_, _, _, op) in list)
                            if (op.Intent.Component != null && Activator.CreateInstance(op.Intent.Component) is BroadcastReceiver r) r.OnReceive(Application, op.Intent);
                        return null;
                    }
                case "marker":
                    {
                        var title = Rest(1);
                        foreach (var map in Maps())
                        {
                            Android.Gms.Maps.Model.Marker m;
                            lock (map.Markers) m = map.Markers.FirstOrDefault(x => x.Title == title);
                            if (m != null) { map.ClickMarker(m); return null; }
                        }
                        return "no marker " + title;
                    }
                case "start":
                    {
                        var type = app.GetTypes().FirstOrDefault(t => (t.Name == Arg(1) || t.FullName == Arg(1)) && typeof(Activity).IsAssignableFrom(t));
                        if (type == null) return "no activity class " + Arg(1);
                        var intent = new Intent(Application, type);
                        foreach (var kv in parts.Skip(2))
                        {
                            var i = kv.IndexOf('=');
                            if (i <= 0) continue;
                            if (kv.Substring(0, i).EndsWith(":int")) intent.PutExtra(kv.Substring(0, i - 4), int.Parse(kv.Substring(i + 1)));
                            else intent.PutExtra(kv.Substring(0, i), kv.Substring(i + 1));
                        }
                        StartActivity(intent, Top, -1);
                        return null;
                    }
                default: return "unknown command " + parts[0];
            }
        }
        static bool OnOff(string s) => s == "on" ? true : s == "off" ? false : throw new ArgumentException("say on or off");

        View Visible(string idName)
        {
            if (!ids.TryGetValue(idName, out var id)) throw new ArgumentException("no id " + idName);
            var roots = new[] { TopDialog?.ContentView, Top?.Content }.Where(r => r != null);
            var found = roots.Select(r => r.FindViewById(id)).Where(v => v != null).ToList();
            var shown = found.FirstOrDefault(Shown);
            if (shown != null) return shown;
            throw new ArgumentException(idName + (found.Count > 0 ? " is not visible" : " is not on the screen"));
        }
        static bool Shown(View v)
        {
            for (; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        string TapRow(string listId, int row, string childId)
        {
            if (Visible(listId) is not AbsListView list) return listId + " is not a list";
            var rows = list.Rows;
            if (row < 0 || row >= rows.Count) return "no row " + row + " in " + listId;
            if (childId == null) { list.RaiseItemClick(row, rows[row]); return null; }
            if (!ids.TryGetValue(childId, out var id) || rows[row].FindViewById(id) is not View v) return "no " + childId + " in row " + row;
            if (!Shown(v)) return childId + " is not visible";
            v.PerformClick();
            return null;
        }

        IEnumerable<GoogleMap> Maps() => Top?.FragmentManager.Added.Select(a => a.Fragment).OfType<MapFragment>().Select(f => f.Map) ?? Enumerable.Empty<GoogleMap>();

        // ---------- idle ----------
        void WaitIdle()
        {
            var deadline = System.Environment.TickCount64 + 30000;
            int quiet = 0;
            while (System.Environment.TickCount64 < deadline && quiet < 3)
            {
                Thread.Sleep(50);
                bool progress;
                lock (dialogs) progress = dialogs.Any(d => d is ProgressDialog);
                bool idle = ui.Idle && !progress && ThreadPool.PendingWorkItemCount == 0 && System.Environment.TickCount64 - ui.LastWork > 150;
                quiet = idle ? quiet + 1 : 0;
            }
        }

        // ---------- the screen ----------
        public string Screen()
        {
            var sb = new StringBuilder();
            try { ui.Send(() => Render(sb)); }
            catch (Exception e) { sb.AppendLine("crash: while drawing: " + e.Message); }
            return sb.ToString();
        }

        void Render(StringBuilder sb)
        {
            var top = Top;
            if (top == null) sb.AppendLine("screen: (none)");
            else
            {
                sb.AppendLine($"screen: {top.GetType().Name} \"{top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label}\"");
                if (top.Content != null) Tree(top.Content, sb, "  ");
                foreach (var map in Maps())
                {
                    sb.AppendLine("  map: camera " + (map.Camera == null ? "-" : map.Camera.Target + " zoom " + map.Camera.Zoom));
                    lock (map.Markers) foreach (var m in map.Markers) sb.AppendLine($"  map: marker \"{m.Title}\" at {m.Position}");
                }
            }
            List<Dialog> open;
            open = OpenDialogs;
            foreach (var d in open)
            {
                if (d is ProgressDialog pd) { sb.AppendLine($"progress: \"{pd.Message}\""); continue; }
                if (d is DatePickerDialog dp) { sb.AppendLine("date picker: " + dp.Date.ToString("yyyy-MM-dd")); continue; }
                if (d is TimePickerDialog tp) { sb.AppendLine($"time picker: {tp.Hour:00}:{tp.Minute:00}"); continue; }
                sb.AppendLine("dialog:" + (d.Title == null ? "" : $" \"{d.Title}\""));
                if (d is AlertDialog ad && ad.Message != null) sb.AppendLine($"  message \"{ad.Message}\"");
                if (d.ContentView != null) Tree(d.ContentView, sb, "  ");
                if (d is AlertDialog b && b.Buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(" ", b.Buttons.Select(x => "[" + x.Text + "]")));
            }
            lock (alarms.Alarms)
                foreach (var a in alarms.Alarms) sb.AppendLine($"alarm: {a.Type} every {a.Interval} ms -> {a.Operation.Intent.Component?.Name ?? a.Operation.Intent.Action}");
            lock (events) foreach (var e in events) sb.AppendLine(e);
        }

        void Tree(View v, StringBuilder sb, string indent)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var line = Describe(v);
            if (line != null) sb.AppendLine(indent + line);
            if (v is AbsListView list)
            {
                var rows = list.Rows;
                for (int i = 0; i < rows.Count; i++)
                    sb.AppendLine($"{indent}  [{i}] " + string.Join(" | ", Flatten(rows[i]).Select(RowItem).Where(s => s != null)));
                return;
            }
            foreach (var c in v.Children) Tree(c, sb, indent);
        }
        static IEnumerable<View> Flatten(View v) =>
            v == null || v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { v }.Concat(v.Children.SelectMany(Flatten));
        string Name(View v) => v.Id != 0 && names.TryGetValue(v.Id, out var n) ? n.Substring(n.IndexOf('/') + 1) : null;

        string Describe(View v)
        {
            var name = Name(v);
            if (name == null && !(v is TextView t0 && t0.Text != "")) return null;
            var s = new StringBuilder((name ?? "-") + " " + v.GetType().Name);
            switch (v)
            {
                case CompoundButton cb: s.Append($" \"{cb.Text}\" " + (cb.Checked ? "checked" : "unchecked")); break;
                case TextView tv:
                    s.Append($" \"{tv.Text}\"");
                    if (tv.Text == "" && tv.Hint != null) s.Append($" hint=\"{tv.Hint}\"");
                    if (((int)tv.InputType & 0xFF0) == 0x80) s.Append(" password");
                    break;
                case ImageView iv when iv.Source != null: s.Append(" src=" + iv.Source); break;
                case SearchView sv: s.Append($" \"{sv.Query}\"" + (sv.QueryHint == null ? "" : $" hint=\"{sv.QueryHint}\"")); break;
                case AbsSpinner sp:
                    var items = new List<string>();
                    for (int i = 0; sp.Adapter != null && i < sp.Adapter.Count; i++) items.Add(TextsOf(sp.Adapter.GetView(i, null, sp)));
                    var pos = sp.SelectedItemPosition;
                    s.Append($" selected={pos}" + (pos >= 0 && pos < items.Count ? $" \"{items[pos]}\"" : "") + " items: " + string.Join(" | ", items));
                    break;
                case AbsListView lv: s.Append(" rows=" + lv.Rows.Count); break;
            }
            if (!v.Enabled) s.Append(" disabled");
            return s.ToString();
        }
        string RowItem(View v)
        {
            var name = Name(v) ?? "-";
            return v switch
            {
                CompoundButton cb => $"{name} \"{cb.Text}\" " + (cb.Checked ? "checked" : "unchecked"),
                TextView tv when tv.Text != "" || Name(v) != null => $"{name} \"{tv.Text}\"",
                ImageView iv when iv.Source != null && Name(v) != null => $"{name} src={iv.Source}",
                _ => null,
            };
        }
        internal static string TextsOf(View v) => string.Join(" ", Flatten(v).OfType<TextView>().Select(t => t.Text).Where(t => t != ""));

        static string At(Exception e)
        {
            var frame = e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" ERP.") || l.Contains(" BO."));
            return frame == null ? "" : " (" + frame.Trim() + ")";
        }
    }
}
