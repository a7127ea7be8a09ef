/*
 * Base for requests sent as form-encoded text. ToString walks the public properties by reflection
 * and writes each one as an escaped name=value pair joined by '&'. Names come from
 * WebFormPropertyAttribute, which also decides per property whether nulls are written or skipped.
 * ToHttpContent wraps that text as a request body.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;


namespace BRASATEC.Desktop.LocalServer.Perl.Models {
  [ExcludeFromCodeCoverage]
  public abstract class ApiRequest {
    private const string FormUrlEncodedContentType = "application/x-www-form-urlencoded";


    /// <summary>
    /// Every request sends its Action under the form name hid_api.
    /// </summary>
    [WebFormProperty("hid_api")]
    public abstract string Action { get; }

    /// <summary>
    /// The body is the ToString text as UTF-8 bytes, labelled application/x-www-form-urlencoded.
    /// </summary>
    public virtual HttpContent ToHttpContent() {
      return new ByteArrayContent(Encoding.UTF8.GetBytes(ToString()))
        { Headers = { ContentType = new MediaTypeHeaderValue(FormUrlEncodedContentType) } };
    }

    public override string ToString() {
      var request = new StringBuilder();
      // Pairs follow GetProperties order, which the runtime does not guarantee; Action is included
      // like any other public property.
      foreach (var property in GetType().GetProperties()) {
        var value = property.GetValue(this);
        var nullValueHandling = GetNullValueHandling(property);
        // && binds tighter than ||, so Include always writes the pair and Ignore writes it only
        // when non-null; a null under Include becomes 'Name='.
        if (nullValueHandling == NullValueHandling.Include || nullValueHandling == NullValueHandling.Ignore && value != null) {
          if (request.Length > 0) {
            request.Append("&");
          }

          var webFormName = GetWebFormName(property);
          request.Append(Uri.EscapeDataString(webFormName));
          request.Append("=");
          // Both name and value are escaped, so a value 'a b&c' becomes a%20b%26c.
          request.Append(Uri.EscapeDataString(value?.ToString() ?? ""));
        }
      }

      return request.ToString();
    }

    /// <summary>
    /// The attribute's name wins unless it is empty; otherwise the C# property name is used.
    /// </summary>
    private static string GetWebFormName(PropertyInfo propertyInfo) {
      var customAttribute = propertyInfo.GetCustomAttribute<WebFormPropertyAttribute>();
      if (customAttribute != null && !string.IsNullOrEmpty(customAttribute.PropertyName)) {
        return customAttribute.PropertyName;
      }

      return propertyInfo.Name;
    }

    private static NullValueHandling GetNullValueHandling(PropertyInfo propertyInfo) {
      // Load a WebFormAttribute or use a default.
      var nullValueHandling = NullValueHandling.Include;
      // Only reference types and Nullable<T> read the attribute; other value types are never null
      // and always write.
      if (propertyInfo.PropertyType.IsClass || Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null) {
        var customAttribute = propertyInfo.GetCustomAttribute<WebFormPropertyAttribute>();
        if (customAttribute != null) {
          nullValueHandling = customAttribute.NullValueHandling;
        }
      }

      return nullValueHandling;
    }
  }
}
