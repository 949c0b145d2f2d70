/*
 * Plain data types: a file record mapped to JSON names, and an immutable holder for the components
 * and text forms of a date interval.
 */
using System;
using Newtonsoft.Json;

namespace SyvaVia.Models
{
    public class Arquivo
    {
        /// <summary>
        /// JsonProperty maps these lowercase JSON names onto the properties; with Json.NET's
        /// default handling, Bytes travels as a base64 string.
        /// </summary>
        [JsonProperty("id")]
        public int ID { get; set; }

        [JsonProperty("path")]
        public string? Path { get; set; }

        [JsonProperty("nome")]
        public string? Nome { get; set; }

        [JsonProperty("bytes")]
        public byte[]? Bytes { get; set; }
    }

    public class DateDiff
    {
        /// <summary>
        /// Only stores the values passed in; nothing here computes them or checks that they agree
        /// with Start and End.
        /// </summary>
        public DateDiff(DateTime start, DateTime end, bool computedLastDay, int years, int months, int days, double hours, double minutes, double seconds, string elapsed, string elapsedYears, string elapsedYearsMonths, string elapsedWithoutTime, int[] leapYears)
        {
            Start = start;
            End = end;
            ComputedLastDay = computedLastDay;
            Years = years;
            Months = months;
            Days = days;
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
            Elapsed = elapsed;
            ElapsedYears = elapsedYears;
            ElapsedYearsMonths = elapsedYearsMonths;
            ElapsedWithoutTime = elapsedWithoutTime;
            LeapYears = leapYears;
        }

        public DateTime Start { get; }

        public DateTime End { get; }

        public bool ComputedLastDay { get; }

        public int Years { get; }

        public int Months { get; }

        public int Days { get; }

        public double Hours { get; }

        public double Minutes { get; }

        public double Seconds { get; }

        public string Elapsed { get; }

        public string ElapsedYears { get; }

        public string ElapsedYearsMonths { get; }

        public string ElapsedWithoutTime { get; }

        /// <summary>
        /// The property has no setter, but the array reference is handed out as is, so its elements
        /// can still be changed.
        /// </summary>
        public int[] LeapYears { get; }
    }
}
