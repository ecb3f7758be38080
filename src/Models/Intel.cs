/*
 * Holds a mission's weather and start time, rolled at random on construction, and writes them as
 * the SQM Intel block. Setting the start weather rerolls the forecast around it. The forecast is
 * stored unclamped but read back limited to 0–1, and ToSQM reads through the getters so the block
 * always gets clamped values.
 */
using System;
using System.Globalization;

namespace AnvilMG.Models
{
	class Intel : BaseMissionModel<Intel>
	{
		private double			_startWeather;
		private double			_forecastWeather;
		private DateTime		_missionStart;
		private Random			_rnd;

		internal Intel()
		{
			_rnd = new Random();
			_startWeather = _rnd.NextDouble();
			// The forecast lands within ±0.25 of the start weather and may leave 0–1: a start of
			// 0.9 with an offset of +0.2 stores 1.1, which ForecastWeather reads as 1.0.
			_forecastWeather = _startWeather + ((_rnd.NextDouble() * 0.5) - 0.25);
			// The upper bounds of Random.Next are exclusive, so month is 1–11, day 1–27, hour 0–22
			// and minute 0–58.
			_missionStart = new DateTime(2009, _rnd.Next(1, 12), _rnd.Next(1, 28), _rnd.Next(0, 23), _rnd.Next(0, 59), 0);
		}

		internal override string ToSQM()
		{
			string sqm = ("	class Intel" + Environment.NewLine);
			sqm += ("	{" + Environment.NewLine);
			// ToString uses the invariant culture, so the decimal separator is a point whatever the
			// machine's settings.
			sqm += ("		startWeather=" + this.StartWeather.ToString(CultureInfo.InvariantCulture) + ";" + Environment.NewLine);
			sqm += ("		forecastWeather=" + this.ForecastWeather.ToString(CultureInfo.InvariantCulture) + ";" + Environment.NewLine);
			sqm += ("		year=" + this.MissionYear + ";" + Environment.NewLine);
			sqm += ("		month=" + this.MissionMonth + ";" + Environment.NewLine);
			sqm += ("		day=" + this.MissionDay + ";" + Environment.NewLine);
			sqm += ("		hour=" + this.MissionHour + ";" + Environment.NewLine);
			sqm += ("		minute=" + this.MissionMinute + ";" + Environment.NewLine);
			sqm += ("	};" + Environment.NewLine);
			return sqm;
		}

		internal double StartWeather
		{
			get { return _startWeather; }
			// Each assignment draws a new forecast offset, so setting ForecastWeather has to come
			// after StartWeather or the forecast is overwritten.
			set
			{
				_startWeather = value;
				_forecastWeather = _startWeather + ((_rnd.NextDouble() * 0.5) - 0.25);
			}
		}

		/// <summary>
		/// Clamps on read only; the stored field keeps the raw value.
		/// </summary>
		internal double ForecastWeather
		{
			get
			{
				if (_forecastWeather < 0.0)
					return 0.0;
				if (_forecastWeather > 1.0)
					return 1.0;
				return _forecastWeather;
			}
			set
			{
				_forecastWeather = value;
			}
		}

		internal DateTime MissionStart
		{
			get { return _missionStart; }
			set { _missionStart = value; }
		}

		/// <summary>
		/// The date parts are plain integer strings that ToSQM inserts directly.
		/// </summary>
		internal string MissionYear
		{
			get { return _missionStart.Year.ToString(); }
		}

		internal string MissionMonth
		{
			get { return _missionStart.Month.ToString(); }
		}

		internal string MissionDay
		{
			get { return _missionStart.Day.ToString(); }
		}

		internal string MissionHour
		{
			get { return _missionStart.Hour.ToString(); }
		}

		internal string MissionMinute
		{
			get { return _missionStart.Minute.ToString(); }
		}

	}//end class Intel
}
