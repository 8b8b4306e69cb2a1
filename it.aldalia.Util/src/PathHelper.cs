/*
 * Builds a relative path from a directory to a target path by splitting both on the platform
 * separator and comparing segments case-insensitively. When the two paths share no leading segment
 * or have different roots, it returns the target unchanged.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace it.aldalia.Util
{
    public class PathHelper
    {
        public PathHelper()
        {
        }


        public static string RelativePathTo
         (string fromDirectory, string toPath)
        {
            if (fromDirectory == null)
                throw new ArgumentNullException("fromDirectory");

            if (toPath == null)
                throw new ArgumentNullException("toPath");

            // The root check runs only when both paths are rooted. If only one is rooted, the
            // segment comparison below decides.
            bool isRooted = (Path.IsPathRooted(fromDirectory)
                && Path.IsPathRooted(toPath));

            if (isRooted)
            {
                bool isDifferentRoot = (String.Compare(Path.GetPathRoot
                (fromDirectory),
                  Path.GetPathRoot(toPath), true) != 0);

                if (isDifferentRoot)
                    return toPath;
            }

            StringCollection relativePath = new StringCollection();
            string[] fromDirectories = fromDirectory.Split
              (Path.DirectorySeparatorChar);

            string[] toDirectories = toPath.Split
             (Path.DirectorySeparatorChar);

            int length = Math.Min(fromDirectories.Length,
                         toDirectories.Length);

            int lastCommonRoot = -1;
            int index;

            // find common root
            for (index = 0; index < length; index++)
            {
                // With '\' as separator, "C:\a\b" and "C:\a\c\d.txt" split into [C:, a, b] and
                // [C:, a, c, d.txt], so lastCommonRoot ends at 1.
                if (String.Compare(fromDirectories[index],
                               toDirectories[index], true) != 0)
                {
                    break;
                }

                lastCommonRoot = index;
            }

            if (lastCommonRoot == -1)
            {
                return toPath;
            }

            // add relative folders in from path
            for (index = lastCommonRoot + 1;
                         index < fromDirectories.Length;
                         index++)
            {
                // A trailing separator on fromDirectory leaves an empty last segment. Skipping
                // empty segments keeps it from adding an extra "..".
                if (fromDirectories[index].Length > 0)
                    relativePath.Add("..");
            }

            // add to folders to path
            for (index = lastCommonRoot + 1;
                         index < toDirectories.Length;
                         index++)
            {
                // In the example, "b" adds one "..", then "c" and "d.txt" follow, which joins to
                // "..\c\d.txt".
                relativePath.Add(toDirectories[index]);
            }

            // create relative path
            string[] relativeParts = new string[relativePath.Count];
            relativePath.CopyTo(relativeParts, 0);

            string newPath = string.Join(Path.DirectorySeparatorChar.ToString(),
                                                                  relativeParts);

            return newPath;
        }
    }
}
