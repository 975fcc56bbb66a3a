/*
 * Builds the list of template file paths for a simulator kind and reports any failure through the
 * out message instead of throwing. Meter and inverter templates come from scans by
 * MeterResponseDatabase and InverterRegisterDatabase. Breaker templates come from a folder under
 * the roaming application data directory, which is created and seeded with a schema file when
 * needed. Any other kind yields an empty list and an empty message. On failure the list is empty
 * and the message carries the reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Strings;
using MelsaVo.Core.Models;
using MelsaVo.DeviceCenter;

namespace App.Tiers
{
    internal static class TemplateLoader
    {
        /// <summary>
        /// On every success path messageText ends up empty, so a caller can tell a failed scan from
        /// a scan that simply found no files.
        /// </summary>
        internal static List<string> LoadTemplateFiles(DeviceKind deviceKind, out string messageText)
        {
            messageText = string.Empty;

            if (deviceKind == DeviceKind.MeterSimulator)
            {
                List<string> templateFiles;
                TemplateLoadResult loadResult = MeterResponseDatabase.TryScanTemplateFiles(out templateFiles);

                messageText = loadResult.Success
                    ? string.Empty
                    : loadResult.Message;

                return loadResult.Success
                    ? templateFiles
                    : new List<string>();
            }

            if (deviceKind == DeviceKind.BreakerSimulator)
            {
                return LoadBreakerTemplateFiles(out messageText);
            }

            if (deviceKind == DeviceKind.InverterSimulator)
            {
                List<InverterManufacturerTemplate> templates;
                TemplateLoadResult loadResult = InverterRegisterDatabase.TryScanTemplates(out templates);

                messageText = loadResult.Success
                    ? string.Empty
                    : loadResult.Message;

                // Only paths whose file still exists at call time are kept, so a scanned template
                // whose file has since been removed is dropped.
                return loadResult.Success
                    ? templates
                        .Select(template => template.FilePath)
                        .Where(File.Exists)
                        .ToList()
                    : new List<string>();
            }

            return new List<string>();
        }

        private static List<string> LoadBreakerTemplateFiles(out string messageText)
        {
            string breakerFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                StringDecoder.LoadString0(),
                StringDecoder.LoadString1());

            try
            {
                // CreateDirectory does nothing when the folder already exists, so the first run
                // and later runs follow the same steps.
                Directory.CreateDirectory(breakerFolder);

                string schemaFilePath = Path.Combine(breakerFolder, StringDecoder.LoadString2());

                // The schema file is written only when absent, so an existing copy is left as it
                // is.
                if (!File.Exists(schemaFilePath))
                {
                    StringBuilder schemaText = new StringBuilder();
                    schemaText.AppendLine(StringDecoder.LoadString3());
                    schemaText.AppendLine(StringDecoder.LoadString4());
                    schemaText.AppendLine(StringDecoder.LoadString5());
                    schemaText.AppendLine(StringDecoder.LoadString6());
                    schemaText.AppendLine(StringDecoder.LoadString7());

                    // UTF8Encoding(true) makes the new file start with a UTF-8 byte order mark.
                    TemplateLoadResult createResult =
                        TemplateFileAccess.TryCreateTextFile(schemaFilePath, schemaText.ToString(), new UTF8Encoding(true));

                    if (!createResult.Success)
                    {
                        messageText = createResult.Message;
                        return new List<string>();
                    }
                }

                messageText = string.Empty;
                // The result is sorted by full path, so its order does not depend on the order in
                // which the file system returns entries.
                return Directory.GetFiles(breakerFolder, StringDecoder.LoadString8())
                    .OrderBy(path => path)
                    .ToList();
            }
            catch (Exception exception)
            {
                // Exceptions from creating, writing or listing the folder become the message and
                // an empty list instead of reaching the caller.
                messageText = exception.Message;
                return new List<string>();
            }
        }
    }
}
