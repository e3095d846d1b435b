using Android.App;
using Android.Content;
using Android.OS;
using ERP;

namespace ERP
{
/// <summary>
/// Time picker dialog that starts at the given hour and minute.
/// </summary>
public class TimePickerFragment : DialogFragment
{
    readonly Context context;
    int hour;
    int minute;
    readonly TimePickerDialog.IOnTimeSetListener listener;

    // The system recreates the fragment through this constructor, e.g. after a rotation; the
    // dialog then takes the activity as its context and listener.
    public TimePickerFragment() { }

    public TimePickerFragment(Context context, int hour, int minute , TimePickerDialog.IOnTimeSetListener listener)
    {
        this.context = context;
        this.hour = hour;
        this.minute = minute;
        this.listener = listener;
    }

    public override Dialog OnCreateDialog(Bundle savedState)
    {
        // false selects a 12-hour clock; hour is still expected as 0–23.
        return new TimePickerDialog(context ?? Activity, listener ?? Activity as TimePickerDialog.IOnTimeSetListener, hour, minute, false);
    }
}
}
