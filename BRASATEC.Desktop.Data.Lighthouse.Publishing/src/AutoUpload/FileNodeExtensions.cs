/*
 * Depth-first searches of a FileNode tree by full path, by exact name, or by name suffix or
 * prefix. All comparisons ignore case in ordinal order. The single-result searches return the
 * first match in child-list order, and the multi-result ones are lazy iterators.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    public static class FileNodeExtensions
    {
        /// <summary>
        /// Ordinal and case-insensitive, so "Admin.PL" matches "admin.pl".
        /// </summary>
        private static StringComparison DefaultWindowsComparison => StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Returns current if its path matches, and null when current is null or nothing matches.
        /// </summary>
        public static FileNode? GetNodeByPath(this FileNode? current, string path)
        {
            if (current?.Path.Equals(path, DefaultWindowsComparison) == true)
            {
                return current;
            }

            if (current?.Children != null)
            {
                foreach (var child in current.Children)
                {
                    if (child.Path.Equals(path, DefaultWindowsComparison))
                    {
                        return child;
                    }

                    // Goes down only into directories whose path is a text prefix of the target.
                    // "/s/ad/x" also starts with "/s/a", so "/s/a" is searched first. If that
                    // finds nothing, the loop moves on to the next child.
                    if (path.StartsWith(child.Path, DefaultWindowsComparison) && child.IsDirectory)
                    {
                        var furtherFind = GetNodeByPath(child, path);
                        if (furtherFind != null)
                        {
                            return furtherFind;
                        }
                    }
                }
            }

            return default;
        }

        /// <summary>
        /// Searches the whole tree depth-first, checking each child before going into it. When
        /// names repeat, the first match in child order wins and later ones are never reached.
        /// </summary>
        public static FileNode? GetNodeByName(this FileNode? current, string name)
        {
            if (current?.Name.Equals(name, DefaultWindowsComparison) == true)
            {
                return current;
            }

            if (current?.Children != null)
            {
                foreach (var child in current.Children)
                {
                    if (child.Name.Equals(name, DefaultWindowsComparison))
                    {
                        return child;
                    }

                    if (child.IsDirectory)
                    {
                        var furtherFind = GetNodeByName(child, name);
                        if (furtherFind != null)
                        {
                            return furtherFind;
                        }
                    }
                }
            }

            return default;
        }

        /// <summary>
        /// As an iterator, it does nothing until enumerated and never returns null: a null current
        /// gives an empty sequence. A matching node is yielded without looking inside it, so a
        /// directory named "x.pl" hides any matches below it.
        /// </summary>
        public static IEnumerable<FileNode>? GetNodesByNameEndingWith(this FileNode? current, string endsWith)
        {
            if (current?.Name.EndsWith(endsWith, DefaultWindowsComparison) == true)
            {
                yield return current;
            }
            else if (current?.Children != null)
            {
                foreach (var child in current.Children)
                {
                    // Only directories are searched further, so a non-matching link or file ends
                    // that branch.
                    if (child.Name.EndsWith(endsWith, DefaultWindowsComparison))
                    {
                        yield return child;
                    }
                    else if (child.IsDirectory)
                    {
                        foreach (var furtherChild in GetNodesByNameEndingWith(child, endsWith))
                        {
                            yield return furtherChild;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like the suffix search but matches the start of the name. "adminx" and "admin.pl"
        /// both match "admin", and a matching directory's contents are skipped.
        /// </summary>
        public static IEnumerable<FileNode>? GetNodesByNameStartingWith(this FileNode? current, string startsWith)
        {
            if (current?.Name.StartsWith(startsWith, DefaultWindowsComparison) == true)
            {
                yield return current;
            }
            else if (current?.Children != null)
            {
                foreach (var child in current.Children)
                {
                    if (child.Name.StartsWith(startsWith, DefaultWindowsComparison))
                    {
                        yield return child;
                    }
                    else if (child.IsDirectory)
                    {
                        foreach (var furtherChild in GetNodesByNameStartingWith(child, startsWith))
                        {
                            yield return furtherChild;
                        }
                    }
                }
            }
        }
    }
}
