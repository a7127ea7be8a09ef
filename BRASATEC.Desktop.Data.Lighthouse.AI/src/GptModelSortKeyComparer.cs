/*
 * Orders parsed GPT model sort keys for display by walking a fixed chain of criteria and returning
 * at the first one that differs: validity, family, major and minor version, qualifier, specialty
 * rank and then specialty text, release suffix, release date, release code, and finally the
 * original id. Three helpers turn qualifier, specialty and release code text into numbers for that
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   internal sealed class GptModelSortKeyComparer : IComparer<GptModelSortKey>
   {
      // Lower rank sorts first within the same generation bucket.
      private static readonly Dictionary<string, int> _specialtyRanks = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
      {
         ["pro"] = 10,
         [""] = 0,
         ["mini"] = 20,
         ["nano"] = 30,

         ["codex"] = 40,
         ["codex-max"] = 41,
         ["codex-mini"] = 42,

         ["chat-latest"] = 50,

         ["search-api"] = 60,
         ["search-preview"] = 61,
         ["mini-search-preview"] = 62,

         ["turbo"] = 70,
         ["turbo-16k"] = 71,
         ["turbo-instruct"] = 72,
         ["instruct"] = 73,
      };

      public int Compare(GptModelSortKey x, GptModelSortKey y)
      {
         // Treat null values as lowest priority
         if (ReferenceEquals(x, y))
         {
            return 0;
         }
         // A null key sorts after every non-null key, and two nulls already tied at the reference
         // check above.
         if (x == null)
         {
            return 1;
         }
         if (y == null)
         {
            return -1;
         }

         // Descending: valid first
         var cmp = y.IsValid.CompareTo(x.IsValid);
         // bool.CompareTo ranks true above false, so swapping the operands puts valid keys first.
         if (cmp != 0)
         {
            return cmp;
         }

         // Then family ascending (gpt before gpt-image, etc.)
         cmp = StringComparer.OrdinalIgnoreCase.Compare(x.Family, y.Family);
         if (cmp != 0)
         {
            return cmp;
         }

         // Then version descending
         cmp = y.Major.CompareTo(x.Major);
         if (cmp != 0)
         {
            return cmp;
         }

         // Minor decides only when the majors match: for 4.1 against 4.0, y.Minor 0 compared to
         // x.Minor 1 gives -1, so 4.1 comes first.
         cmp = y.Minor.CompareTo(x.Minor);
         if (cmp != 0)
         {
            return cmp;
         }

         // Then qualifier rank descending: qualified ("o") before the base
         cmp = GetQualifierRank(y.Qualifier).CompareTo(GetQualifierRank(x.Qualifier));
         if (cmp != 0)
         {
            return cmp;
         }

         // Then specialty precedence
         cmp = GetSpecialtyRank(x.Specialty).CompareTo(GetSpecialtyRank(y.Specialty));
         if (cmp != 0)
         {
            return cmp;
         }

         // Equal ranks fall back to case-insensitive text, so an unlisted "codex-foo" that is
         // mapped to 40 sorts after "codex".
         cmp = StringComparer.OrdinalIgnoreCase.Compare(x.Specialty, y.Specialty);
         if (cmp != 0)
         {
            return cmp;
         }

         // No release suffix before suffixed releases
         cmp = x.HasReleaseSuffix.CompareTo(y.HasReleaseSuffix);
         if (cmp != 0)
         {
            return cmp;
         }

         // Date descending
         var dx = x.ReleaseDate ?? DateTime.MinValue;
         var dy = y.ReleaseDate ?? DateTime.MinValue;
         // A missing date becomes DateTime.MinValue, so undated keys follow dated ones in the same
         // bucket.
         cmp = dy.CompareTo(dx);
         if (cmp != 0)
         {
            return cmp;
         }

         // Release code descending (e.g., 0125, 1106)
         var rx = ParseReleaseCode(x.ReleaseCode);
         var ry = ParseReleaseCode(y.ReleaseCode);
         cmp = ry.CompareTo(rx);
         if (cmp != 0)
         {
            return cmp;
         }

         // Final ordinal tie-breaker for determinism.
         return StringComparer.OrdinalIgnoreCase.Compare(x.OriginalId, y.OriginalId);
      }

      /// <summary>
      /// Maps blank to 0, "o" to 1 and any other qualifier to 2. Compare reads these descending, so
      /// any other qualifier comes before "o", which comes before no qualifier.
      /// </summary>
      private static int GetQualifierRank(string qualifier)
      {
         if (string.IsNullOrWhiteSpace(qualifier))
         {
            return 0;
         }

         if (string.Equals(qualifier, "o", StringComparison.OrdinalIgnoreCase))
         {
            return 1;
         }

         return 2;
      }

      /// <summary>
      /// A blank specialty ranks 0 and so precedes "pro" (10). Listed names use the table, and
      /// other names are placed by prefix or substring into the codex, search or turbo group.
      /// </summary>
      private static int GetSpecialtyRank(string specialty)
      {
         if (string.IsNullOrWhiteSpace(specialty))
         {
            return 0;
         }

         if (_specialtyRanks.TryGetValue(specialty, out var rank))
         {
            return rank;
         }

         // Unknown -> lowest
         if (specialty.StartsWith("codex-", StringComparison.OrdinalIgnoreCase))
         {
            return 40;
         }
         if (specialty.Contains("search"))
         {
            return 60;
         }
         if (specialty.StartsWith("turbo", StringComparison.OrdinalIgnoreCase))
         {
            return 70;
         }

         return 100;
      }

      /// <summary>
      /// NumberStyles.None accepts digits only, so a sign, spaces or letters give 0, the same as a
      /// missing code. Leading zeros drop, so "0125" becomes 125 and sorts after "1106".
      /// </summary>
      private static int ParseReleaseCode(string releaseCode)
      {
         if (string.IsNullOrWhiteSpace(releaseCode))
         {
            return 0;
         }

         if (int.TryParse(releaseCode, NumberStyles.None, CultureInfo.InvariantCulture, out var value))
         {
            return value;
         }

         return 0;
      }
   }
}
