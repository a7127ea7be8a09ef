using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace LighthouseStudio.Core.Classes.Upload
{
   /// <summary>
   /// These helpers format credentials for upload as a Perl data block.
   /// </summary>
   [ExcludeFromCodeCoverage]
   public static class AdminModuleCredentialsExtensions
   {
      /// <summary>
      /// Returns a serialized version of the perl object user data.
      /// </summary>
      public static string ToSerializedPerlObject(this AdminModuleCredentials[] users)
      {
         // The output is a Perl hash keyed by user name. An empty array gives just "{" and "}" on
         // their own lines.
         var userSb = new StringBuilder();
         userSb.AppendLine("{");

         foreach (var user in users)
         {
            // The user name is escaped because it is placed inside a double-quoted Perl string as
            // a hash key.
            userSb.AppendLine("  \"" + EscapePerlString(user.UserName) + "\" =>");
            userSb.AppendLine("  {");
            userSb.AppendLine("    \"Salt\" => \"" + user.Salt + "\",");
            // Only the salted hash is written out. The plain or encrypted password never is.
            userSb.AppendLine("    \"Password\" => \"" + user.HashedPassword + "\",");
            // Perl has no boolean literal, so the flag is written as 1 or 0.
            userSb.AppendLine("    \"FullAccess\" => " + (user.FullAccess ? 1 : 0) + ",");
            // Perl accepts a trailing comma after the last entry, so every entry can end the same
            // way.
            userSb.AppendLine("  },");
         }

         userSb.AppendLine("}");

         return userSb.ToString();
      }

      /// <summary>
      /// Escapes the characters that are special inside a double-quoted perl string.
      /// </summary>
      private static string EscapePerlString(string value)
      {
         // Null and empty strings are returned unchanged.
         if (string.IsNullOrEmpty(value))
            return value;

         // Backslashes must be replaced first. Otherwise the backslashes added for quote, $ and @
         // would be doubled again. For example, a"b becomes a\"b, and $x becomes \$x so Perl does
         // not interpolate it.
         return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$").Replace("@", "\\@");
      }
   }
}
