/*
 * Reads and writes a nullable color as one line of hex text in a project text stream.
 */
using System;
using System.Windows.Media;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
  internal static class TextStreamExtensions
  {
    public static Color? ReadColor(this TextStreamReader reader)
    {
      var readColor = reader.ReadLine();
      if (readColor.TryHexToNullableColor(out var color))
      {
        return color;
      }

      // Any line the parser rejects ends the read with a FormatException naming the reader's
      // current line.
      throw new FormatException($"Invalid color on line {reader.Line}");
    }

    public static void WriteColor(this TextStreamWriter writer, Color? color)
    {
      writer.WriteLine(color.NullableColorToHex(string.Empty));
    }
  }
}
