/*
 * Reads, creates and atomically rewrites template files, returning a TemplateLoadResult instead of
 * throwing. Each public method catches any exception and passes it to Fail, which sorts it into
 * access denied, busy (a sharing or lock violation) or a general I/O error.
 */
using System;
using System.IO;
using System.Text;

namespace MelsaVo.Core.Models
{
    /// <summary>
    /// Template file reads and writes that report failures as a TemplateLoadResult and never throw.
    /// </summary>
    public static class TemplateFileAccess
    {
        /// <summary>
        /// IOException HResults that Fail reports as Busy instead of IoError.
        /// </summary>
        private const int SharingViolation = unchecked((int)0x80070020);
        private const int LockViolation = unchecked((int)0x80070021);

        public static TemplateLoadResult TryReadAllLines(string path, out string[] lines)
        {
            // Set before the attempt, so on failure the caller still gets an empty, non-null
            // array.
            lines = Array.Empty<string>();
            try
            {
                lines = File.ReadAllLines(path, Encoding.UTF8);
                return TemplateLoadResult.Ok(path);
            }
            catch (Exception ex)
            {
                return Fail(path, "The template file could not be read.", ex);
            }
        }

        /// <summary>
        /// Creates the file only when it does not exist yet; an existing file is left as it is.
        /// </summary>
        public static TemplateLoadResult TryCreateTextFile(string path, string content, Encoding encoding)
        {
            try
            {
                // CreateNew throws when the file already exists, which is how an existing template
                // stays untouched; FileShare.None keeps others out during the write.
                using (var stream = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                using (var writer = new StreamWriter(stream, encoding))
                {
                    writer.Write(content);
                }
                return TemplateLoadResult.Ok(path);
            }
            catch (IOException) when (File.Exists(path))
            {
                // The filter makes an IOException count as success whenever the file is present
                // afterwards.
                return TemplateLoadResult.Ok(path);
            }
            catch (Exception ex)
            {
                return Fail(path, "The template file could not be created.", ex);
            }
        }

        /// <summary>
        /// Writes a temporary file beside the target, then moves it into place, so a failed write
        /// never leaves a half-written template.
        /// </summary>
        public static TemplateLoadResult WriteAllTextAtomic(string path, string content, Encoding encoding)
        {
            // The temporary file sits beside the target, so the final Replace or Move stays in one
            // directory.
            string temp = path + ".tmp";
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(temp, content, encoding);
                // File.Replace needs an existing destination, hence the branch; null means no
                // backup copy is kept.
                if (File.Exists(path)) File.Replace(temp, path, null);
                else File.Move(temp, path);
                return TemplateLoadResult.Ok(path);
            }
            catch (Exception ex)
            {
                // Errors from this cleanup are swallowed, so the original exception is the one
                // reported.
                try { File.Delete(temp); } catch { }
                return Fail(path, "The template file could not be written.", ex);
            }
        }

        private static TemplateLoadResult Fail(string path, string message, Exception ex)
        {
            // Anything unmatched, such as an invalid path, stays IoError.
            TemplateFileStatus status = TemplateFileStatus.IoError;
            if (ex is UnauthorizedAccessException)
                status = TemplateFileStatus.AccessDenied;
            else if (ex is IOException && (ex.HResult == SharingViolation || ex.HResult == LockViolation))
                status = TemplateFileStatus.Busy;
            return TemplateLoadResult.Fail(status, path, message + " " + ex.Message, ex);
        }
    }
}
