/*
 * Round-trips TimeSpan values as invariant "c" text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Entity.Common.Converters
{
    /// <summary>
    /// Writes and reads a TimeSpan in the constant format "c" ([-][d.]hh:mm:ss[.fffffff]).
    /// </summary>
    public class JsonTimeSpanConverter : JsonConverter<TimeSpan>
    {
        public override void WriteJson(JsonWriter writer, TimeSpan value, JsonSerializer serializer)
        {
            // For example, 1 day 2 hours 3 minutes 4 seconds is written as '1.02:03:04', and minus
            // five seconds as '-00:00:05'.
            writer.WriteValue(value.ToString("c", CultureInfo.InvariantCulture));
        }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The cast assumes the token is a string, and ParseExact throws on any text not in
            // this format.
            return TimeSpan.ParseExact((string)reader.Value, "c", CultureInfo.InvariantCulture);
        }
    }
}
