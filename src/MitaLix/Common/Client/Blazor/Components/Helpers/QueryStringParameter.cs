namespace MitaLix.Common.Client.Blazor.Components.Helpers
{
    /// <summary>
    /// One name and value from a query string.
    /// </summary>
    public class QueryStringParameter
    {
        public QueryStringParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
