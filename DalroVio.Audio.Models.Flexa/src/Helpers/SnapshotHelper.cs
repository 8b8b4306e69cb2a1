/*
 * Builds an encrypted snapshot of a Flexa's component state and uploads snapshot files to the
 * device. CreateSnapshot writes a text document into a GZip stream over an in-memory buffer. The
 * document holds software-info comments, a header, the snapshot name, a model line, an optional
 * manufacturer line, and a body of lines, each a quoted X8 address followed by a device string.
 * Only after the writer and compressor are closed is the buffer rewound and passed to
 * FlexaCrypto.Encrypt, which writes to the caller's stream. For IHarmonicaForcedModel models, the
 * model line is chosen by matching the device's discovery string against the model's revision
 * list. UploadSnapshot sends an already written file to the device over HTTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Security.Cryptography;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Interfaces;
using DalroVio.Utilities;

using DalroVio.PrivateSecurity;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    public static class SnapshotHelper
    {
        #region SNAPSHOT
        /// <summary>
        /// Creates or overwrites the file before delegating, so the file exists even when the
        /// snapshot fails and false is returned.
        /// </summary>
        public static bool CreateSnapshot(this Flexa flexa, string fileName, string snapshotName, bool includeGroups)
        {
            {
                using (var fs = new FileStream(fileName, FileMode.Create))
                    return CreateSnapshot(flexa, fs, snapshotName, includeGroups);
            }
        }

        /// <summary>
        /// The target stream receives nothing until the whole body is built in memory; any
        /// exception is logged with its message only, and false is returned.
        /// </summary>
        public static bool CreateSnapshot(this Flexa flexa, Stream stream, string snapshotName, bool includeGroups)
        {
            try
            {
                var convertionHelper = new FlexaSnapshotConversionHelper();

                var model = flexa.Model;


                using (var ms = new MemoryStream())
                {
                    // leaveOpen true lets disposal of the GZip stream write its trailer while the
                    // memory stream stays usable for encryption.
                    using (var gsStream = new GZipStream(ms, CompressionMode.Compress, true))
                    {
                        // The nested usings close the writer first, flushing text into the
                        // compressor, and then close the compressor; the reverse order would lose
                        // buffered data.
                        using (StreamWriter sw = new StreamWriter(gsStream))
                        {
                            WriteSoftwareInfoComment(sw);

                            sw.WriteLine("# SNAPSHOT FILE");
                            sw.WriteLine(snapshotName);
                            var snapshotModel = model.SnapshotModel;

                            if (model is IHarmonicaForcedModel)
                            {
                                // Example: "MR1:REV1|MR2:REV2" gives {MR1: REV1, MR2: REV2}. A
                                // part without ':' maps to itself. A repeated key makes
                                // ToDictionary throw, which is caught and yields false.
                                var majorRevs = model.SnapshotModel
                                                     .Split('|')
                                                     .Select(x => x.Split(':'))
                                                     .ToDictionary(x => x.First(), x => x.Last()); //reversed dictionary MR1 -> REVID

                                // With a single entry the full SnapshotModel string, such as
                                // "MR1:REV1", is written unchanged.
                                if (majorRevs.Count > 1) //supporting multiple majors
                                {
                                    // Takes the discovery text before the first U+001C character
                                    // and removes every "@?" sequence, leaving the key to look up.
                                    var devstr = flexa.DiscoveryString?.Split('\u001C').First().Replace("@?", "");

                                    if (!string.IsNullOrEmpty(devstr))
                                    {
                                        if (majorRevs.TryGetValue(devstr, out var newModel))
                                        {
                                            snapshotModel = newModel;
                                            LogManager.WriteTrace($"Snapshot model overridden with {newModel}");
                                        }
                                        else
                                        {
                                            // An unknown device key falls back to the first entry
                                            // and logs an error, but the snapshot still goes
                                            // ahead.
                                            snapshotModel = majorRevs.First().Value;
                                            LogManager.WriteError($"Can't find snapshot model for {devstr} in string '{model.SnapshotModel}'");
                                        }
                                    }
                                    else
                                    {
                                        snapshotModel = majorRevs.First().Value;
                                        LogManager.WriteError($"Can't find original model id in discovery string {flexa.DiscoveryString}");
                                    }
                                }
                            }

                            sw.WriteLine("MODEL:{0}", snapshotModel);
                            // An empty manufacturer id drops this line altogether.
                            if (model.ManufacturerId != "")
                                sw.WriteLine("MANUFACTER:{0}", model.ManufacturerId);
                            sw.WriteLine("# START BODY");

                            // Holds component paths and block paths already handled; only the keys
                            // are read, for de-duplication.
                            Dictionary<string, object> vDoneBlocks = new Dictionary<string, object>();
                            // Only components whose direct container is an IBlock take part.
                            foreach (var c in flexa.FindComponents<IComponent>().Where(c => c.Container is IBlock))
                            {
                                IBlock parentBlock = (IBlock)c.Container;

                                string key = c.GetComponentPath();


                                string val;

                                if (!vDoneBlocks.ContainsKey(key))
                                {
                                    // A null result means the component path has no X8 address of
                                    // its own.
                                    string x8 = ProtocolHelperV1.ToX8(key, out _);

                                    if (x8 == null)
                                    {

                                        // For lock-process blocks the whole block is written once
                                        // under the block path. Later components of the same block
                                        // find that path recorded and are skipped.
                                        if (parentBlock is ISupportLockProcessArea)
                                        {
                                            key = parentBlock.GetBlockPath();

                                            if (!vDoneBlocks.ContainsKey(key))
                                            {
                                                x8 = ProtocolHelperV1.ToX8(key, out _);

                                                // The block is recorded even when it has no X8
                                                // address or fails the snapshot filter, so it is
                                                // never tried again.
                                                vDoneBlocks.Add(key, parentBlock);

                                                if (x8 != null && model.IsValidPathForSnapshot(x8, includeGroups))
                                                {
                                                    sw.WriteLine("\"" + x8 + "\"," + convertionHelper.BlockToDeviceString(parentBlock));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Components without an address outside lock-process
                                            // blocks are recorded only, never written.
                                            vDoneBlocks.Add(key, c);
                                        }
                                    }
                                    else
                                    {
                                        vDoneBlocks.Add(key, c);

                                        // The model decides per address whether it belongs in a
                                        // snapshot, with includeGroups passed through.
                                        if (model.IsValidPathForSnapshot(x8, includeGroups))
                                        {
                                            sw.WriteLine("\"" + x8 + "\"," + convertionHelper.ComponentToDeviceString(c));
                                        }
                                    }
                                }
                            }
                            sw.WriteLine("# END BODY");
                        }
                    }


                    // Writing left the position at the end, so rewinding is needed for Encrypt to
                    // read the compressed bytes.
                    ms.Position = 0;
                    FlexaCrypto.Encrypt(ms, stream);
                }
                return true;
            }
            catch (Exception e)
            {
                LogManager.WriteError("exception:" + Environment.NewLine + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Resolves IApplicationInfo from PIoC, so it must be registered. The UTC time is formatted
        /// with the writer's culture.
        /// </summary>
        public static void WriteSoftwareInfoComment(StreamWriter sw)
        {
            var appInfo = PIoC.Get<IApplicationInfo>();

            sw.WriteLine("## Created on {0} (UTC)", DateTime.UtcNow);
            sw.WriteLine("## By {0} {1} {2} {3}", appInfo.CompanyName, appInfo.Name, appInfo.GlobalVersion, appInfo.VersionSuffix.Trim());
        }


        /// <summary>
        /// Uses the file name from filePath unless a non-blank fileName is given, and returns
        /// HttpHelper's result for the upload to "/snapshot/upload".
        /// </summary>
        public static bool UploadSnapshot(Flexa flexa, string filePath, string fileName = "")
        {
            string fname = string.IsNullOrWhiteSpace(fileName) ? Path.GetFileName(filePath) : fileName;

            return HttpHelper.HttpUploadFileByUrlPath(flexa, "/snapshot/upload", filePath, fname, 100000, "application/octet-stream", null);
        }

        #endregion
    }
}
