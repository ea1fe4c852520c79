// Stand-in for the maker's framework (Ixlelin.Framework.Util), which can't be had: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    public static class Util
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public string ToString(object value)
        {
            return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>"" for an unset date.</summary>
        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>The posted form value, else the query value, else "".</summary>
        public static string XRequest(string name)
        {
            HttpRequest request = HttpContext.Current.Request;
            return request.Form[name] ?? request.QueryString[name] ?? "";
        }

        public static string DbName()
        {
            return ConfigurationManager.AppSettings["DbName"];
        }
    }

    /// <summary>Splits "name=value" pairs, each pair optionally Base64 encoded.</summary>
    public class Spliter
    {
        private string _Text;
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string piece in _Text.Split(Separator))
            {
                string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
                int at = pair.IndexOf(Separatorb);
                if (at > 0)
                    _Values[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
        }

        public string this[string name]
        {
            get
            {
                string value;
                return _Values.TryGetValue(name, out value) ? value : "";
            }
        }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG)
                Console.Error.WriteLine(file + " DEBUG " + message);
        }

        public static void Error(string file, object error)
        {
            Console.Error.WriteLine(file + " ERROR " + error);
        }
    }
}
