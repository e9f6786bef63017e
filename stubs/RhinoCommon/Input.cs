// A plain stand-in for Rhino's command line, written from the Export OBJ plug-in's calls: not the maker's
// code. The command line is standard input and output: Get() prints the prompt and each option as
// Name=Value and reads a line; an empty line is Nothing, end of input is Cancel, and Name=Value sets an option.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.UI;

namespace Rhino.Input
{
    /// <summary>
    /// This stub has only these three results; Rhino's GetResult has many more, such as Number,
    /// Point and Object.
    /// </summary>
    public enum GetResult
    {
        Cancel,
        Nothing,
        Option
    }
}

namespace Rhino.Input.Custom
{
    public class OptionToggle
    {
        readonly LocalizeStringPair m_off;
        readonly LocalizeStringPair m_on;

        public OptionToggle(bool initialValue, LocalizeStringPair offValue, LocalizeStringPair onValue)
        {
            CurrentValue = initialValue;
            m_off = offValue;
            m_on = onValue;
        }

        public bool CurrentValue { get; set; }

        internal string Text => (CurrentValue ? m_on : m_off).English;

        internal bool TrySet(string text)
        {
            if (!Matches(m_off, text) && !Matches(m_on, text)) return false;
            CurrentValue = Matches(m_on, text);
            return true;
        }

        internal static bool Matches(LocalizeStringPair name, string text) =>
            string.Equals(name.English, text, StringComparison.OrdinalIgnoreCase);
    }

    public class OptionInteger
    {
        readonly int m_lower = int.MinValue;
        readonly int m_upper = int.MaxValue;

        public OptionInteger(int initialValue, int lowerLimit, int upperLimit)
        {
            CurrentValue = initialValue;
            m_lower = lowerLimit;
            m_upper = upperLimit;
        }

        public OptionInteger(int initialValue, bool setLowerLimit, int limit)
        {
            CurrentValue = initialValue;
            if (setLowerLimit) m_lower = limit;
            else m_upper = limit;
        }

        public int CurrentValue { get; set; }

        internal string TrySet(string text)
        {
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                return "Please enter an integer.";
            if (value < m_lower) return "The value must be at least " + m_lower + ".";
            if (value > m_upper) return "The value must be at most " + m_upper + ".";
            CurrentValue = value;
            return null;
        }
    }

    public class CommandLineOption
    {
        internal LocalizeStringPair m_name;
        internal LocalizeStringPair[] m_list;
        internal OptionToggle m_toggle;
        internal OptionInteger m_integer;

        public int Index { get; internal set; }

        public int CurrentListOptionIndex { get; internal set; }

        internal string Value => m_list != null ? m_list[CurrentListOptionIndex].English
            : m_toggle != null ? m_toggle.Text : m_integer.CurrentValue.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Sets the option from the text typed; returns why it is refused, or null.
        /// </summary>
        internal string TrySet(string text)
        {
            if (m_integer != null) return m_integer.TrySet(text);
            if (m_toggle != null) return m_toggle.TrySet(text) ? null : "Unknown value: " + text;
            int index = Array.FindIndex(m_list, value => OptionToggle.Matches(value, text));
            if (index < 0) return "Unknown value: " + text;
            CurrentListOptionIndex = index;
            return null;
        }
    }

    public class GetOption
    {
        readonly List<CommandLineOption> m_options = new List<CommandLineOption>();
        string m_prompt = "";
        bool m_accept_nothing;
        CommandLineOption m_option;

        public void SetCommandPrompt(string prompt) => m_prompt = prompt;

        public void AcceptNothing(bool enable) => m_accept_nothing = enable;

        public void ClearCommandOptions() => m_options.Clear();

        public int AddOptionList(LocalizeStringPair optionName, IEnumerable<LocalizeStringPair> listValues, int listCurrentIndex) =>
            Add(new CommandLineOption { m_name = optionName, m_list = listValues.ToArray(), CurrentListOptionIndex = listCurrentIndex });

        public int AddOptionToggle(LocalizeStringPair optionName, ref OptionToggle toggleValue) =>
            Add(new CommandLineOption { m_name = optionName, m_toggle = toggleValue });

        public int AddOptionInteger(LocalizeStringPair optionName, ref OptionInteger intValue) =>
            Add(new CommandLineOption { m_name = optionName, m_integer = intValue });

        int Add(CommandLineOption option)
        {
            m_options.Add(option);
            return option.Index = m_options.Count;
        }

        /// <summary>
        /// The option that the last Get() set.
        /// </summary>
        public CommandLineOption Option() => m_option;

        public GetResult Get()
        {
            while (true)
            {
                Console.Write("{0} ( {1} ): ", m_prompt, string.Join(" ", m_options.Select(o => o.m_name.English + "=" + o.Value)));
                var line = Console.ReadLine();
                if (line == null) return GetResult.Cancel;
                line = line.Trim();
                if (line.Length == 0)
                {
                    if (m_accept_nothing) return GetResult.Nothing;
                    continue;
                }
                var parts = line.Split(new[] { '=' }, 2);
                var option = m_options.Find(o => OptionToggle.Matches(o.m_name, parts[0].Trim()));
                var why = option == null ? "Unknown option: " + parts[0].Trim()
                    : parts.Length < 2 ? "Type " + option.m_name.English + "=value."
                    : option.TrySet(parts[1].Trim());
                if (why == null)
                {
                    m_option = option;
                    return GetResult.Option;
                }
                Console.WriteLine(why);
            }
        }
    }
}
