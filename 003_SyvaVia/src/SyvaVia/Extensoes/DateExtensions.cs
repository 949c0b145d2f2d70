/*
 * Computes the calendar difference between two DateTime values as a DateDiff that holds raw
 * totals, the leap years crossed and Portuguese phrases such as "1 ano, 2 meses e 3 dias". The
 * nullable overload forwards to the main one. The main one subtracts field by field, borrowing
 * from larger units, then builds the phrases through NormalizeString, which turns a comma list
 * into "a, b e c".
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SyvaVia.Models;


namespace SyvaVia.Extensoes
{
	public static class DateExtensions
	{
		public const int DAYS_IN_MONTH = 30;
		public const int DAYS_IN_YEAR = 365;
		public const int MONTHS_IN_YEAR = 12;
		public const int HOURS_IN_DAY = 24;
		public const int MINUTES_IN_HOURS = 60;
		public const int SECONDS_IN_MINUTES = 60;

		/// <inheritdoc cref="GetDiffTo(DateTime, DateTime, bool)"/>
		/// <returns>null se a data de inicio não for valida</returns>
		public static DateDiff GetDiffTo(
			this DateTime? startDate,
			DateTime endDate,
			bool computeLastDay = false
		)
		{
			// A missing start date yields null rather than an exception.
			if (!startDate.HasValue)
				return null;
			return startDate.Value.GetDiffTo(endDate, computeLastDay);
		}

		/// <summary>
		/// Calcula a diferença entre duas datas e retorna um objeto <see cref="DateDiff"/>.
		/// </summary>
		/// <param name="startDate">A data de início.</param>
		/// <param name="endDate">A data de fim.</param>
		/// <param name="computeLastDay">
		/// Se <c>true</c>, inclui o último dia na contagem (padrão é <c>false</c>).
		/// </param>
		/// <returns>Um objeto <see cref="DateDiff"/> com a diferença calculada.</returns>
		/// <exception cref="ArgumentException">
		/// Lançado quando <paramref name="endDate"/> é menor que <paramref name="startDate"/>.
		/// </exception>
		public static DateDiff GetDiffTo(
			this DateTime startDate,
			DateTime endDate,
			bool computeLastDay = false
		)
		{
			if (endDate < startDate)
				throw new ArgumentException(
					"Data final não pode ser menor que data inicial"
				);

			var years = 0;
			var months = 0;
			var days = 0;
			var hours = 0;
			var minutes = 0;
			var seconds = 0;

			var result = string.Empty;
			var resultInYears = string.Empty;
			var resultInMonths = string.Empty;
			var resultInDays = string.Empty;

			var endDateToCompute = endDate;

			if (computeLastDay)
			{
				// The extra day counts the end date inclusively, but only the leap-year list and
				// the TimeSpan totals see it, since the field-by-field breakdown below reads
				// endDate.
				endDateToCompute = endDateToCompute.AddDays(1);
			}

			var leapYears = new List<int>();

			// The end year itself is excluded, so 2019-06-01 to 2020-06-01 lists no leap year.
			for (var i = startDate.Year; i < endDateToCompute.Year; i++)
			{
				if (DateTime.IsLeapYear(i))
				{
					leapYears.Add(i);
				}
			}

			var dif = endDateToCompute.Subtract(startDate);

			var totalHours = dif.TotalHours;
			var totalMinutes = dif.TotalMinutes;
			var totalSeconds = dif.TotalSeconds;

			days = dif.Days;
			// Whole days only; any partial day left over is dropped.
			var totalOriginalDays = days;

			years = endDate.Year - startDate.Year;
			months = endDate.Month - startDate.Month;
			if (months < 0)
			{
				months += MONTHS_IN_YEAR;
				years--;
			}

			// A negative day count borrows the length of the start month: 2020-01-31 to 2020-03-01
			// gives months 2, days -30, then 1 month and 1 day, since January has 31 days.
			days = endDate.Day - startDate.Day;
			if (days < 0)
			{
				days += DateTime.DaysInMonth(startDate.Year, startDate.Month);
				months--;
			}

			hours = endDate.Hour - startDate.Hour;
			if (hours < 0)
			{
				hours += HOURS_IN_DAY;
				days--;
			}

			minutes = endDate.Minute - startDate.Minute;
			if (minutes < 0)
			{
				minutes += MINUTES_IN_HOURS;
				hours--;
			}

			seconds = endDate.Second - startDate.Second;
			if (seconds < 0)
			{
				seconds += SECONDS_IN_MINUTES;
				minutes--;
			}

			// Borrowing a second or minute above can push the next unit below zero again, so the
			// chain is checked once more from minutes up to months.
			if (minutes < 0)
			{
				minutes += MINUTES_IN_HOURS;
				hours--;
			}

			if (hours < 0)
			{
				hours += HOURS_IN_DAY;
				days--;
			}

			if (days < 0)
			{
				days += DateTime.DaysInMonth(startDate.Year, startDate.Month);
				months--;
			}

			if (months < 0)
			{
				months += MONTHS_IN_YEAR;
				years--;
			}

			var totalInYears = years;
			var totalInMonths = (years * MONTHS_IN_YEAR) + months;

			if (years > 0)
			{
				result += $"{years} ano{(years > 1 ? "s" : "")}";
				// resultInYears stays empty when years is 0; resultInMonths starts from the years
				// text and is replaced only when months are present.
				resultInYears = result;
				resultInMonths = result;
			}

			if (months > 0)
			{
				result += $", {months} {(months > 1 ? "meses" : "mês")}";
				resultInMonths = NormalizeString(result);
			}

			if (days > 0)
			{
				result += $", {days} dia{(days > 1 ? "s" : "")}";
			}

			// Snapshot taken before hours, minutes and seconds are appended.
			resultInDays = NormalizeString(result);

			if (hours > 0)
			{
				result += $", {hours} hora{(hours > 1 ? "s" : "")}";
			}

			if (minutes > 0)
			{
				result += $", {minutes} minuto{(minutes > 1 ? "s" : "")}";
			}

			if (seconds > 0)
			{
				result += $", {seconds} segundo{(seconds > 1 ? "s" : "")}";
			}

			// Every component being zero leaves result empty.
			if (String.IsNullOrWhiteSpace(result))
			{
				result = "Mesma data";
			}
			else
			{
				result = NormalizeString(result);
			}

			return new DateDiff(
				startDate,
				endDate,
				computeLastDay,
				totalInYears,
				totalInMonths,
				totalOriginalDays,
				totalHours,
				totalMinutes,
				totalSeconds,
				result,
				resultInYears,
				resultInMonths,
				resultInDays,
				leapYears.ToArray()
			);
		}

		private static string NormalizeString(string fullString)
		{
			// Example: ", 1 mês, 1 dia" becomes "1 mês, 1 dia", splits in two, rebuilds as ", 1
			// mês e 1 dia" and trims to "1 mês e 1 dia".
			fullString = fullString.Trim().Trim(',').Trim();
			var v = fullString.Split(',');
			var newPresentation = string.Empty;
			for (var index = 0; index < v.Length; index++)
			{
				if (v.Length == index + 1)
				{
					newPresentation += $" e {v[index].Trim()}";
				}
				else
				{
					newPresentation += $", {v[index].Trim()}";
				}
			}

			// With a single piece the loop yields " e 2 anos"; trimming the leading "e" leaves "2
			// anos".
			return newPresentation.Trim().Trim(',').Trim('e').Trim();
		}
	}

}
