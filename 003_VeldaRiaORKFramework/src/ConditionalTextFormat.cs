/*
 * Turns a time given in seconds into display text. TimeFormatSettings.Format walks its conditional
 * formats in array order and hands the seconds to the formatText of the first entry whose
 * timeCheck accepts them. When no entry accepts them, it falls back to defaultFormat.
 * TimeFormatText.Format builds a TimeSpan from the seconds and fills each placeholder family it
 * finds, using a separate numeric format string for each unit.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// One entry of the conditional list: a value check on the seconds, paired with the format used
	/// when that check passes.
	/// </summary>
	public class TimeFormatConditionalText : BaseData
	{
		[EditorHelp("Time Check (s)", "This format is used when the displayed time (in seconds) is valid for this check.")]
		public ValueCheck		timeCheck = new ValueCheck(ValueCheckType.IsLess, 60, 0);
		[EditorSeparator()]
		public TimeFormatText	formatText = new TimeFormatText();
		
		public TimeFormatConditionalText()
		{}
		
		/// <summary>
		/// All four unit format strings take defaultFormat, so one value such as "0" governs days,
		/// hours, minutes and seconds alike.
		/// </summary>
		public TimeFormatConditionalText(string format, string defaultFormat, ValueCheckType checkType, float checkValue, float checkValue2)
		{
			this.timeCheck = new ValueCheck(checkType, checkValue, checkValue2);
			this.formatText = new TimeFormatText(format, defaultFormat);
		}
	}
	
	public class TimeFormatSettings : BaseData
	{
		[EditorFoldout("Default Time Format", "The default time format used when no conditional format matched the displayed time.")]
		[EditorEndFoldout()]
		public TimeFormatText			defaultFormat = new TimeFormatText();
		[EditorArray("Add Conditional Format", "Adds a conditional format for time values matching a defined value check.\nChecks in defined order, using first found match.", "", "Remove", "Removes this conditional format.", "", isCopy=true, isMove=true, foldout=true, foldoutText=new string[] {"Conditional Format", "A conditional format defines a separate format to be used for time values matching a defined value check.\nE.g. use separate formats for time values below 60 seconds, below 60 minutes (60*60 seconds), etc.", ""})]
		public TimeFormatConditionalText[]	conditionalFormat = new TimeFormatConditionalText[] {
																	new TimeFormatConditionalText("<days>d", "0", ValueCheckType.IsGreaterEqual, 60*60*24, 0),
																	new TimeFormatConditionalText("<hours>h", "0", ValueCheckType.IsGreaterEqual, 60*60, 0),
																	new TimeFormatConditionalText("<minutes>m", "0", ValueCheckType.IsGreaterEqual, 60, 0),
																};
		
		public TimeFormatSettings()
		{}
		
		public virtual string Format(float seconds)
		{
			for(int n=0; n<this.conditionalFormat.Length; n++)
			{
				if(this.conditionalFormat[n].timeCheck.Check(seconds) == true)
				{
					return(this.conditionalFormat[n].formatText.Format(seconds));
				}
			}
			
			return(this.defaultFormat.Format(seconds));
		}
	}
	
	public class TimeFormatText : BaseData
	{
		[EditorHelp("Format Text", "The text used to display time.", "")]
		[EditorLabel("<seconds> = seconds not part of full minutes (0-59), <secondstotal> = the total time represented as seconds\n<minutes> = minutes not part of full hours (0-59), <minutestotal> = the total time represented as minutes\n<hours> = hours not part of full days (0-23), <hourstotal> = the total time represented as hours\n<days> = full days without any hour, minute or second value, <daystotal> = the total time represented as days")]
		[EditorWidth(true)]
		public string			format = "<secondstotal>";
		
		[EditorHelp("Seconds Format", "Define the format used for the '<seconds>' and <secondstotal> text code displaying the seconds.\nE.g. use 0 to not display 1 digit without decimals, 00 to always display 2 digits (e.g. '05' instead of '5'), 0.0 to display 1 decimal, etc.", "")]
		[EditorSeparator()]
		[EditorWidth(true)]
		public string			secondsFormat = "0";
		
		[EditorHelp("Minutes Format", "Define the format used for the '<minutes>' and <minutestotal> text code displaying the minutes.\nE.g. use 0 to not display 1 digit without decimals, 00 to always display 2 digits (e.g. '05' instead of '5'), 0.0 to display 1 decimal, etc.", "")]
		[EditorWidth(true)]
		public string			minutesFormat = "0";
		
		[EditorHelp("Hours Format", "Define the format used for the '<hours>' and <hourstotal> text code displaying the hours.\nE.g. use 0 to not display 1 digit without decimals, 00 to always display 2 digits (e.g. '05' instead of '5'), 0.0 to display 1 decimal, etc.", "")]
		[EditorWidth(true)]
		public string			hoursFormat = "0";
		
		[EditorHelp("Days Format", "Define the format used for the '<days>' and <daystotal> text code displaying the days.\nE.g. use 0 to not display 1 digit without decimals, 00 to always display 2 digits (e.g. '05' instead of '5'), 0.0 to display 1 decimal, etc.", "")]
		[EditorWidth(true)]
		public string			daysFormat = "0";
		
		public TimeFormatText()
		{}
		
		public TimeFormatText(string format, string defaultFormat)
		{
			this.format = format;
			secondsFormat = defaultFormat;
			minutesFormat = defaultFormat;
			hoursFormat = defaultFormat;
			daysFormat = defaultFormat;
		}
		
		public virtual string Format(float seconds)
		{
			// The float widens to double, and TimeSpan splits it into components and totals: 3725
			// seconds gives Days 0, Hours 1, Minutes 2, Seconds 5 and TotalMinutes about 62.08.
			var	time = System.TimeSpan.FromSeconds(seconds);
			
			string	format = this.format;
			// Contains("<days") covers both <days> and <daystotal>, so these replacements only run
			// when a code of that unit is present; <days> cannot match inside <daystotal> because
			// the closing bracket differs.
			if(format.Contains("<days"))
			{
				// Components are ints and totals are doubles, both formatted with the same unit
				// string; with "0" a TotalDays of 1.6 rounds to "2", so a total needs a format
				// such as "0.0" when the fraction matters.
				format = format.Replace("<days>", time.Days.ToString(this.daysFormat)).Replace("<daystotal>", time.TotalDays.ToString(this.daysFormat));
			}
			if(format.Contains("<hours"))
			{
				format = format.Replace("<hours>", time.Hours.ToString(this.hoursFormat)).Replace("<hourstotal>", time.TotalHours.ToString(this.hoursFormat));
			}
			if(format.Contains("<minutes"))
			{
				format = format.Replace("<minutes>", time.Minutes.ToString(this.minutesFormat)).Replace("<minutestotal>", time.TotalMinutes.ToString(this.minutesFormat));
			}
			if(format.Contains("<seconds"))
			{
				// With the default "<secondstotal>" and "0", 59.6 seconds shows as "60", while
				// <seconds> uses the truncated component and shows "59".
				format = format.Replace("<seconds>", time.Seconds.ToString(this.secondsFormat)).Replace("<secondstotal>", time.TotalSeconds.ToString(this.secondsFormat));
			}
			
			return(format);
		}
	}
}
