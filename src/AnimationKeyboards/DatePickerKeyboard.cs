/*
 * Shows a calendar above a single OK key. Each ShowKeyboard clears the selection and the blackout
 * dates, copies the toolkit date ranges from the parameters into the WPF calendar, and sets the
 * display mode by matching the toolkit enum's name. Selecting a date writes it as dd.MM.yyyy and
 * hides the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;
using Toolkit = Microsoft.Windows.Controls;

namespace Dispatcher.AnimationKeyboards
{
    public class DatePickerKeyboard : AnimatableKeyboard
    {
        private readonly Calendar calendar = new Calendar();

        public DatePickerKeyboard() : base("OK")
        {
            // The Viewbox scales the calendar to a height of 400.
            Keys.Children.Insert(0, new Viewbox { Child = calendar, Height = 400 });
            // Fires on every change of selection, including the clearing in ShowKeyboard; Pick
            // ignores a null selection.
            calendar.SelectedDatesChanged += (sender, args) => Pick();
            // Otherwise the calendar keeps the mouse and swallows the next touch.
            calendar.PreviewMouseUp += (sender, args) => { if (Mouse.Captured is CalendarItem) Mouse.Capture(null); };
        }

        public override void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null)
        {
            // Clearing raises SelectedDatesChanged, but Pick writes nothing because the selection
            // is null.
            calendar.SelectedDate = null;
            calendar.BlackoutDates.Clear();
            // Each toolkit range is copied by its start and end; a missing list adds no blackout
            // dates.
            foreach (var range in Get<IEnumerable<Toolkit.CalendarDateRange>>(parameters, "BlackOutDates") ?? new Toolkit.CalendarDateRange[0])
                calendar.BlackoutDates.Add(new CalendarDateRange(range.Start, range.End));
            // A missing mode yields the toolkit enum's default, which is then converted by name;
            // Enum.Parse throws ArgumentException if the WPF enum has no member of that name.
            var mode = Get<Toolkit.CalendarMode>(parameters, "CalendarMode");
            calendar.DisplayMode = (CalendarMode)Enum.Parse(typeof(CalendarMode), mode.ToString());
            base.ShowKeyboard(target, parameters, clientService);
        }

        private void Pick()
        {
            if (calendar.SelectedDate is DateTime date)
            {
                // The invariant culture keeps the dotted day.month.year form on any machine
                // culture.
                Text = date.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                HideControl();
            }
        }
    }
}
