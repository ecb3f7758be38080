// Stand-in for the Extended WPF Toolkit's DateTimePicker and IntegerUpDown: text boxes whose text
// and Value follow each other.
using System;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class DateTimePicker : TextBox
    {
        private DateTime? _value;

        public DateTime? Value
        {
            get { return _value; }
            set
            {
                Text = value.HasValue ? value.Value.ToString() : "";
                _value = value;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            DateTime parsed;
            _value = DateTime.TryParse(Text, out parsed) ? parsed : (DateTime?)null;
        }
    }

    public class IntegerUpDown : TextBox
    {
        private int? _value;
        private int _minimum = int.MinValue;
        private int _maximum = int.MaxValue;

        public int? Value
        {
            get { return _value; }
            set { Text = value.HasValue ? value.Value.ToString() : ""; }
        }

        /// <summary>
        /// Minimum and Maximum are plain ints in this stub, while the toolkit's IntegerUpDown types
        /// them as nullable ints.
        /// </summary>
        public int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int parsed;
            // A number outside Minimum to Maximum is held at the nearer bound.
            _value = int.TryParse(Text, out parsed) ? Math.Min(Math.Max(parsed, _minimum), _maximum) : (int?)null;
        }
    }
}
