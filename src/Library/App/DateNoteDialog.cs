using System;
using System.Windows.Forms;

namespace App
{
    /// <summary>Asks for the date and time of a meeting.</summary>
    public class DateNoteDialog : DialogForm
    {
        private readonly DateTimePicker picker;

        public DateNoteDialog() : base("Schedule a Meeting")
        {
            picker = AddField("Date and time:", new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Value = DateTime.Now.Date.AddDays(1).AddHours(10) });
        }

        public DateTime SelectedDate
        {
            get { return picker.Value; }
        }
    }
}
