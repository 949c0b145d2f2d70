/*
 * Assembles a URI from path segments joined by slashes plus an escaped query string. Segments are
 * kept in call order, starting with the constructor's base, and Build or ToString renders the
 * result.
 */
using System.Collections.Generic;
using System.Text;

namespace SyvaVia.Backend
{
    public class BackendUriBuilder
    {
        private readonly IList<string> _paths;
        private readonly IDictionary<string, string> _query;

        public BackendUriBuilder(string path)
        {
            _paths = new List<string>();
            _query = new Dictionary<string, string>();
            AddPathInternal(path);
        }

        public BackendUriBuilder AddQuery(string name, object value)
        {
            // Repeating a name overwrites its value, and null becomes an empty string.
            _query[name] = value?.ToString() ?? string.Empty;
            return this;
        }

        private void AddPathInternal(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            // Empty segments are skipped and surrounding slashes trimmed, so joining never doubles
            // a slash.
            path = path.TrimStart('/').TrimEnd('/');
            _paths.Add(path);
        }

        public BackendUriBuilder AddPath(string path)
        {
            AddPathInternal(path);
            return this;
        }

        public BackendUriBuilder AddPathEscaped(string path)
        {
            // Escaping turns characters such as '/' into %2F, so the value stays a single segment.
            path = System.Uri.EscapeDataString(path);
            AddPathInternal(path);
            return this;
        }

        public BackendUriBuilder AddPathEscaped(object path)
        {
            string pathStr = path.ToString();
            pathStr = System.Uri.EscapeDataString(pathStr);
            AddPathInternal(pathStr);
            return this;
        }

        public System.Uri Build()
        {
            // Uri(string) rejects relative text, so the base segment must be absolute.
            return new System.Uri(ToString());
        }

        public override string ToString()
        {
            var query = new StringBuilder();
            if (_query.Count != 0)
            {
                foreach (var queryParam in _query)
                {
                    var name = System.Uri.EscapeDataString(queryParam.Key);
                    var value = System.Uri.EscapeDataString(queryParam.Value);
                    query.Append('&').Append(name).Append('=').Append(value);
                }
                // Only the first separator becomes '?': segments X and y with id=5 and q=a give
                // X/y?id=5&q=a.
                query.Replace('&', '?', 0, 1);
            }
            return query.Insert(0, string.Join("/", _paths)).ToString();
        }
    }
}
