/*
 * Marks a property with the form field name that ApiRequest writes, and with whether a null value
 * is written empty or left out. An empty name falls back to the property name, and nulls default
 * to Include.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.Perl {
  [AttributeUsage(AttributeTargets.Property)]
  [ExcludeFromCodeCoverage]
  public class WebFormPropertyAttribute : Attribute {
    public const NullValueHandling DefaultNullValueHanlding = NullValueHandling.Include;
    public string PropertyName { get; set; }

    public NullValueHandling NullValueHandling { get; set; } = NullValueHandling.Include;

    public WebFormPropertyAttribute(string propertyName) { PropertyName = propertyName; }
  }
}
