using System;
using Android.App;
using Android.Content;
using Android.OS;
using ERP;

namespace ERP
{
/// <summary>
/// Date picker dialog that starts on the given date and reports the choice to the listener.
/// </summary>
public class DatePickerFragment : DialogFragment
{
    readonly Context context;
    DateTime date;
    readonly DatePickerDialog.IOnDateSetListener listener;

    // The system recreates the fragment through this constructor, e.g. after a rotation; the
    // dialog then starts on today and takes the activity as its context and listener.
    public DatePickerFragment() { date = DateTime.Today; }

    public DatePickerFragment(Context context, DateTime date, DatePickerDialog.IOnDateSetListener listener)
    {
        this.context = context;
        this.date = date;
        this.listener = listener;
    }

    public override Dialog OnCreateDialog(Bundle savedState)
    {
        // The dialog takes months starting at 0 while DateTime starts at 1, so March (3) is passed
        // as 2.
        return new DatePickerDialog(context ?? Activity, listener ?? Activity as DatePickerDialog.IOnDateSetListener, date.Year, date.Month - 1, date.Day);
    }
}
}
