/*
 * Base class for the form-posted requests. ToString reflects over every public property of the
 * concrete request, including Action, and joins them as escaped key=value pairs. ToHttpContent
 * wraps that text as a UTF-8 form body. WebFormPropertyAttribute supplies each key and, for
 * reference and nullable properties, decides whether the property is written.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public abstract class ApiRequest
    {
        private const string formUrlEncodedContentType = "application/x-www-form-urlencoded";

        [WebFormProperty("hid_api")]
        public abstract string Action { get; }
        
        //does not output results= (unlike CRM HttpApiRequest)
        public virtual HttpContent ToHttpContent()
        {
            return new ByteArrayContent(Encoding.UTF8.GetBytes(ToString())) {Headers = {ContentType = new MediaTypeHeaderValue(formUrlEncodedContentType)}};
        }

        //does not output results= (unlike CRM HttpApiRequest)
        public override string ToString()
        {
            var sb = new StringBuilder();
            // GetProperties returns properties in no guaranteed order, so the server must not
            // depend on the order of the pairs.
            var properties = GetType().GetProperties();
            foreach (var propertyInfo in properties)
            {
                var value = propertyInfo.GetValue(this);
                var nullValueHandling = GetNullValueHandling(propertyInfo);
                // Value-type properties always get Include, so ints and bools are written even
                // when they are zero or false.
                if (nullValueHandling == NullValueHandling.Include || (int)nullValueHandling == 0 && value != null)
                {
                    if (sb.Length > 0) { sb.Append("&"); }
                    var keyName = GetWebFormName(propertyInfo);
                    sb.Append(Uri.EscapeDataString(keyName));
                    sb.Append("=");
                    // A null value is written with an empty value, and both key and value are
                    // percent-escaped: a StudyName of "a b&c" becomes studyname=a%20b%26c.
                    sb.Append(Uri.EscapeDataString(value?.ToString() ?? ""));
                }
            }
            return sb.ToString();
        }

        private static string GetWebFormName(PropertyInfo propertyInfo)
        {
            string name;
            var attr = propertyInfo.GetCustomAttribute<WebFormPropertyAttribute>();
            // An attribute with a null or empty name falls back to the property's own name.
            if (attr != null && !string.IsNullOrEmpty(attr.PropertyName))
            {
                name = attr.PropertyName;
            }
            else
            {
                name = propertyInfo.Name;
            }
            return name;
        }

        private static NullValueHandling GetNullValueHandling(PropertyInfo propertyInfo)
        {
            var nullValueHandling = NullValueHandling.Include;
            if (propertyInfo.PropertyType.IsClass || Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null)
            {
                var attr = propertyInfo.GetCustomAttribute<WebFormPropertyAttribute>();
                if (attr != null)
                {
                    nullValueHandling = attr.NullValueHandling;
                }
            }

            return nullValueHandling;
        }
    }
}
