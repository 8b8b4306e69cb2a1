/*
 * Appends each batch of queued messages to the file in the binary form written by
 * LogMessage.WriteBinary.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.Diagnostics.Logging.Writers
{
    public class BinaryFileLogWriter : BaseFileLogWriter
    {
        /// <summary>
        /// By default it keeps all messages and writes once the queue passes 2048 bytes or five
        /// seconds have passed.
        /// </summary>
        public BinaryFileLogWriter(string path)
            : this(path, LogMessageFilter.All, 2048, TimeSpan.FromSeconds(5))
        { }

        public BinaryFileLogWriter(string path, LogMessageFilter filter, int minSizeThreshold, TimeSpan maxTimeThreshold)
            : base(path, filter, minSizeThreshold, maxTimeThreshold)
        { }

        protected override int GetByteSize(LogMessage message)
        {
            using (var memStream = new MemoryStream())
            {
                // The writer is disposed first so its bytes are flushed before ToArray measures
                // them.
                using (var writer = new BinaryWriter(memStream))
                    message.WriteBinary(writer);

                return memStream.ToArray().Length;
            }
        }

        protected override void OnDoWrite(IEnumerable<LogMessage> messages)
        {
            // Append mode keeps earlier batches; FileShare.Read lets readers open the file while
            // it is written.
            using (var fileStream = new FileStream(Path, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (var writer = new BinaryWriter(fileStream))
            {
                foreach (var message in messages)
                    message.WriteBinary(writer);
            }
        }
    }
}
