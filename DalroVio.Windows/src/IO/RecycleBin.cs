/*
 * Deletes a file or directory through the platform's recycle mechanism, with TryDelete as the only
 * entry point. TryDelete decides whether the path is a directory, returns early for a missing
 * path, and on Windows hands the item to the Visual Basic FileSystem API with SendToRecycleBin. On
 * Windows a failure is returned as false, with no permanent-delete step after it. Elsewhere
 * tryMoveToTrash works out the trash location. tryMoveToTrashDirectory then picks a name that does
 * not collide, writes a .trashinfo record when an info directory is in use, and moves the item.
 * Only when that chain returns false does tryDeletePermanently run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Windows.IO
{
    /// <summary>
    /// Provides methods to delete files and directories by moving them to the recycle bin on Windows, and to the
    /// trash on Linux and macOS. When moving files to the recycle bin or trash is not possible, the file or directory
    /// is hard-deleted instead.
    /// </summary>
    public static class RecycleBin
    {
        #region Fields

        /// <summary>
        /// On macOS the items are moved straight into this directory under the home directory, with
        /// no files/info split, so it is passed as the files directory and no info directory is
        /// used.
        /// </summary>
        private const string MACOS_TRASH_DIRECTORY_NAME = ".Trash";
        private const string TRASH_DIRECTORY_NAME = "Trash";
        private const string TRASH_FILES_DIRECTORY_NAME = "files";
        /// <summary>
        /// The time separator ':' in a custom format depends on the culture, which is why
        /// getTrashInfoContent formats with InvariantCulture. The value is local time with no
        /// offset.
        /// </summary>
        private const string TRASH_INFO_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        private const string TRASH_INFO_DIRECTORY_NAME = "info";
        private const string TRASH_INFO_EXTENSION = ".trashinfo";
        private const string XDG_DATA_HOME_VARIABLE = "XDG_DATA_HOME";

        #endregion

        #region Methods

        /// <summary>
        /// Escapes each segment of a path using <see cref="Uri.EscapeDataString(string)"/>, leaving the
        /// slashes separating the path segments unescaped.
        /// </summary>
        /// <param name="fullPath"> The path to escape. </param>
        /// <returns>
        /// The escaped path.
        /// </returns>
        private static string escapeTrashInfoPath(string fullPath)
        {
            // Only '/' splits segments. A rooted path gives an empty first segment, which escapes
            // to empty and restores the leading slash on join. For example "/home/a b/x.txt"
            // becomes ["", "home", "a b", "x.txt"] and then "/home/a%20b/x.txt".
            string[] segments = fullPath.Split('/');

            for (int index = 0; index < segments.Length; index++)
            {
                segments[index] = Uri.EscapeDataString(segments[index]);
            }

            return string.Join("/", segments);
        }


        /// <summary>
        /// Returns a name that does not collide with an existing item in the trash, appending a counter to the base
        /// name (and keeping the extension for files) until an unused name is found.
        /// </summary>
        /// <param name="filesDirectory"> The directory containing the files that have been placed in the trash. </param>
        /// <param name="infoDirectory">
        /// The directory containing the <c>.trashinfo</c> description files, if the trash keeps one.
        /// </param>
        /// <param name="path"> The path to the file or directory being deleted. </param>
        /// <param name="isDirectory">
        /// Specifies whether or not <paramref name="path"/> is a directory.
        /// </param>
        /// <returns>
        /// An unused name in the trash.
        /// </returns>
        private static string getAvailableTrashName(string filesDirectory, string? infoDirectory, string path,
            bool isDirectory)
        {
            // For directories the name comes from DirectoryInfo.Name, so a path ending in a
            // separator still yields the last directory name rather than an empty string.
            string originalName = isDirectory ? new DirectoryInfo(path).Name : Path.GetFileName(path);

            // Directory names are kept whole, so a dot in a directory name is never treated as an
            // extension, and the counter goes at the end.
            string baseName = isDirectory ? originalName : Path.GetFileNameWithoutExtension(originalName);
            string extension = isDirectory ? string.Empty : Path.GetExtension(originalName);

            string availableName = originalName;
            int counter = 1;

            // The first candidate is the original name. For example, if "report.txt" is taken the
            // next tries are "report_1.txt" and then "report_2.txt", until both the files entry
            // and the info entry are free.
            while (isTrashNameTaken(filesDirectory, infoDirectory, availableName))
            {
                availableName = $"{baseName}_{counter}{extension}";
                counter++;
            }

            return availableName;
        }


        /// <summary>
        /// Returns the contents of a <c>.trashinfo</c> file describing the deletion of an item to the trash.
        /// </summary>
        /// <param name="fullPath"> The full path of the item being deleted. </param>
        /// <returns>
        /// The <c>.trashinfo</c> file contents.
        /// </returns>
        private static string getTrashInfoContent(string fullPath)
        {
            // The timestamp is taken when the info file is written, which is just before the move.
            string deletionDate = DateTime.Now.ToString(TRASH_INFO_DATE_FORMAT, CultureInfo.InvariantCulture);

            // Lines are separated by '\n'. Path holds the escaped absolute path that
            // tryMoveToTrashDirectory passes in.
            return $"[Trash Info]\nPath={escapeTrashInfoPath(fullPath)}\nDeletionDate={deletionDate}\n";
        }


        /// <summary>
        /// Returns whether or not a name is already taken by an item in the trash, either as an existing item or
        /// an existing <c>.trashinfo</c> description file.
        /// </summary>
        /// <param name="filesDirectory"> The directory containing the files that have been placed in the trash. </param>
        /// <param name="infoDirectory">
        /// The directory containing the <c>.trashinfo</c> description files, if the trash keeps one.
        /// </param>
        /// <param name="name"> The name to check. </param>
        /// <returns>
        /// True if the name is taken; otherwise, false.
        /// </returns>
        private static bool isTrashNameTaken(string filesDirectory, string? infoDirectory, string name)
        {
            // Both a file and a directory are checked, because the existing trash entry can be of
            // either kind whatever is being deleted now.
            if (System.IO.File.Exists(Path.Combine(filesDirectory, name)) || Directory.Exists(Path.Combine(filesDirectory, name)))
            {
                return true;
            }

            // A leftover .trashinfo also reserves its name, so a new entry never overwrites
            // another item's record. On macOS infoDirectory is null and only the files directory
            // counts.
            return infoDirectory is not null &&
                System.IO.File.Exists(Path.Combine(infoDirectory, name + TRASH_INFO_EXTENSION));
        }


        /// <summary>
        /// Permanently deletes the file or directory at a path, without moving it to the trash.
        /// </summary>
        /// <param name="path"> The path to the file or directory to permanently delete. </param>
        /// <param name="isDirectory">
        /// Specifies whether or not <paramref name="path"/> is a directory.
        /// </param>
        /// <returns>
        /// True if the file or directory was successfully deleted; otherwise, false.
        /// </returns>
        private static bool tryDeletePermanently(string path, bool isDirectory) =>
            isDirectory ? DalroVio.IO.Directory.TryDelete(path, true) : DalroVio.IO.File.TryDelete(path);


        /// <summary>
        /// Attempts to move a file or directory to the recycle bin on Windows.
        /// </summary>
        /// <param name="path"> The path to the file or directory to move to the recycle bin. </param>
        /// <param name="isDirectory">
        /// Specifies whether or not <paramref name="path"/> is a directory.
        /// </param>
        /// <returns>
        /// True if the file or directory was successfully moved to the recycle bin; otherwise, false.
        /// </returns>
        [SuppressMessage("Design", "CA1416:Validate platform compatibility", Justification = "Windows only API")]
        [SuppressMessage("Usage", "CA2000:Dispose objects before losing scope",
            Justification = "Object Disposed in called method")]
        private static bool tryDeleteToRecycleBin(string path, bool isDirectory)
        {
            // Any exception from the Visual Basic call is logged as a warning and becomes false.
            // Because OnlyErrorDialogs is used, the shell may still show an error dialog to the
            // user.
            try
            {
                if (isDirectory)
                {
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(path,
                        Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                        Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                }
                else
                {
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path,
                        Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                        Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                }

                // True means the call returned without throwing.
                return true;
            }
            catch (Exception exception)
            {
                LogManager.WriteWarning(
                    exception.GetLogMessage($"Handled exception sending '{path}' to the recycle bin"));

                return false;
            }
        }


        /// <summary>
        /// Attempts to move a file or directory to the recycle bin or trash of the operating system.
        /// </summary>
        /// <param name="path"> The path to the file or directory to move to the trash. </param>
        /// <param name="isDirectory">
        /// Specifies whether or not <paramref name="path"/> is a directory.
        /// </param>
        /// <returns>
        /// True if the file or directory was successfully moved to the trash; otherwise, false.
        /// </returns>
        private static bool tryMoveToTrash(string path, bool isDirectory)
        {
            // GetFolderPath returns an empty string, not null, when the folder cannot be resolved,
            // so the emptiness check below is what guards this case.
            string? homeDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            // No home directory means the user's locally stored trash location can not be determined
            if (string.IsNullOrEmpty(homeDirectory))
            {
                return false;
            }

            // macOS has a per-user trash directory, located at the root of the home directory
            if (OperatingSystem.IsMacOS())
            {
                // Passing a null info directory means no .trashinfo is written and collisions are
                // checked only inside .Trash.
                return tryMoveToTrashDirectory(path, isDirectory, Path.Combine(homeDirectory, MACOS_TRASH_DIRECTORY_NAME),
                    infoDirectory: null);
            }

            // Linux distributions without a desktop environment (no recycle bin) may still have access to the
            // Freedesktop.org trash specification, in which case the trash is located in:
            // the "XDG_DATA_HOME" directory, if set; otherwise, the ".local/share" directory in the home directory
            string? dataHome = Environment.GetEnvironmentVariable(XDG_DATA_HOME_VARIABLE);

            // An empty XDG_DATA_HOME is treated the same as an unset one.
            if (string.IsNullOrEmpty(dataHome))
            {
                // For example, home "/home/u" gives "/home/u/.local/share", so the trash is
                // "/home/u/.local/share/Trash" with "files" and "info" beneath it.
                dataHome = Path.Combine(homeDirectory, ".local", "share");
            }

            string trashDirectory = Path.Combine(dataHome, TRASH_DIRECTORY_NAME);

            return tryMoveToTrashDirectory(path, isDirectory,
                Path.Combine(trashDirectory, TRASH_FILES_DIRECTORY_NAME),
                Path.Combine(trashDirectory, TRASH_INFO_DIRECTORY_NAME));
        }


        /// <summary>
        /// Attempts to move a file or directory into a trash directory that stores its contents in a
        /// <c>files</c> directory and optionally keeps <c>.trashinfo</c> descriptions.
        /// </summary>
        /// <param name="path"> The path to the file or directory to move to the trash. </param>
        /// <param name="isDirectory">
        /// Specifies whether or not <paramref name="path"/> is a directory.
        /// </param>
        /// <param name="filesDirectory"> The directory containing the files that have been placed in the trash. </param>
        /// <param name="infoDirectory">
        /// The directory containing the <c>.trashinfo</c> description files, if the trash keeps one.
        /// </param>
        /// <returns>
        /// True if the file or directory was successfully moved to the trash; otherwise, false.
        /// </returns>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "Failures are logged and reported through the return value")]
        private static bool tryMoveToTrashDirectory(string path, bool isDirectory, string filesDirectory,
            string? infoDirectory)
        {
            // This is declared outside the try so the catch knows whether an info file was already
            // written when a later step fails.
            string? createdInfoPath = null;

            try
            {
                // CreateDirectory creates any missing parent directories and does nothing when the
                // directory already exists.
                Directory.CreateDirectory(filesDirectory);

                // One name serves both entries. For example "a.txt" ends up as files/a.txt with
                // info/a.txt.trashinfo, which is how the two are paired.
                string availableName =
                    getAvailableTrashName(filesDirectory, infoDirectory, path, isDirectory);

                // The optional "info" directory stores a "<name>.trashinfo" file describing where each file was
                // deleted from, allowing desktop environments to restore it later
                if (infoDirectory is not null)
                {
                    Directory.CreateDirectory(infoDirectory);

                    // The path is assigned before WriteAllText, so even a write that fails part
                    // way is removed by the catch.
                    createdInfoPath = Path.Combine(infoDirectory, availableName + TRASH_INFO_EXTENSION);

                    // GetFullPath makes the recorded Path absolute even when the caller passed a
                    // relative path.
                    System.IO.File.WriteAllText(createdInfoPath, getTrashInfoContent(Path.GetFullPath(path)));
                }

                // Despite its name, this is the destination inside the trash.
                string sourcePath = Path.Combine(filesDirectory, availableName);

                if (isDirectory)
                {
                    // Directory.Move throws when source and destination are on different volumes.
                    // That lands in the catch, and TryDelete then falls back to permanent
                    // deletion.
                    Directory.Move(path, sourcePath);
                }
                else
                {
                    System.IO.File.Move(path, sourcePath);
                }

                return true;
            }
            catch (Exception exception)
            {
                LogManager.WriteWarning(
                    exception.GetLogMessage($"Handled exception moving '{path}' to the trash"));

                // Best effort cleanup of a partially created trash info file
                if (createdInfoPath is not null)
                {
                    // The move is the last step, so on failure the only thing that can be left
                    // behind is the info file. Its deletion result is ignored.
                    DalroVio.IO.File.TryDelete(createdInfoPath);
                }

                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deletes a file or directory by moving it to the recycle bin on Windows, and to the trash on Linux
        /// and macOS. When moving it to the recycle bin or trash is not possible, it is hard-deleted instead.
        /// </summary>
        /// <param name="path"> The path to the file or directory to delete. </param>
        /// <returns>
        /// True if the file or directory no longer exists at <paramref name="path"/> after the operation;
        /// otherwise, false.
        /// </returns>
        public static bool TryDelete(string path)
        {
            // A null or empty path counts as failure, not as "nothing to delete".
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // The directory check comes first. The flag it sets picks between the directory and
            // file APIs for the rest of the call.
            bool isDirectory = Directory.Exists(path);

            // A missing path returns true, consistent with the result meaning the item no longer
            // exists at the path.
            if (!isDirectory && !System.IO.File.Exists(path))
            {
                // The path does not exist, so there is nothing to delete
                return true;
            }

            // On Windows there is no fallback. Elsewhere the || below short-circuits, so permanent
            // deletion runs only when the trash move returned false.
            if (OperatingSystem.IsWindows())
            {
                return tryDeleteToRecycleBin(path, isDirectory);
            }

            // Not all Linux distributions are guaranteed to have the same recycle bin concept, so if the trash
            // can not be determined or the file can not be moved to it, the file is hard-deleted instead
            return tryMoveToTrash(path, isDirectory) || tryDeletePermanently(path, isDirectory);
        }

        #endregion
    }
}
