using System;
using System.Globalization;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Entity.Common.Converters
{
    /// <summary>
    /// Writes and reads a DateTime as UTC in the one format "yyyy-MM-ddTHH:mm:ss.fffZ".
    /// </summary>
    public class JsonCustomDateTimeConverter : JsonConverter<DateTime>
    {
        private const string Format = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToUniversalTime().ToString(Format, CultureInfo.InvariantCulture));
        }

        public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The reader may already have turned the text into a DateTime.
            if (reader.Value is DateTime parsed) return parsed.ToUniversalTime();
            return DateTime.ParseExact((string)reader.Value, Format, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}
