/*
 * Two settable text properties, on an interface marked obsolete with a message.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes;

[Obsolete("Refactor in v10")]
public interface IFriendlyDisplayable
{
    string DisplayText { get; set; }

    string FriendlyLabel { get; set; }
}
