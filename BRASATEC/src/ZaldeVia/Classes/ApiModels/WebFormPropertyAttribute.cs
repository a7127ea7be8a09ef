/*
 * Marks a request property with the form key it is posted under and with how a null value is
 * treated. NullValueHandling defaults to Include, so nulls are written as empty values unless a
 * property overrides it.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes.ApiModels
{
    [AttributeUsage(AttributeTargets.Property)]
    public class WebFormPropertyAttribute : Attribute
    {
        public string PropertyName { get; set; }

        public NullValueHandling NullValueHandling { get; set; } = DefaultNullValueHanlding;

        public const NullValueHandling DefaultNullValueHanlding = NullValueHandling.Include;

        public WebFormPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
