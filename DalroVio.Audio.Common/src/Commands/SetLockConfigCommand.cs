using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Commands
{    
    /// <summary>
    /// Command to set up the device programming locking
    /// </summary>
    public class SetLockConfigCommand : Command
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="path">LOCK01/KEY01</param>
        public SetLockConfigCommand(LockingOperation operation, 
                                    String path, 
                                    LockingType? mode = default(LockingType?), 
                                    String pwd = null, 
                                    float? boundaryMin = default(float?), 
                                    float? boundaryMax = default(float?),
                                    Boolean readSingleKeys = false)
        {
            // The path is stored both as DeviceKey and as the first entry of DeviceKeys. Only
            // DeviceKey feeds CommandId, so entries added to the list later do not change the id.
            this.Operation = operation;
            this.Mode = mode;
            this.DeviceKey = path;
            this.Password = pwd;
            this.BoundaryMin = boundaryMin;
            this.BoundaryMax = boundaryMax;
            this.ReadSingleKeys = readSingleKeys;
            // The list starts with a single entry, and it is the same path as DeviceKey. A null
            // path is still added as a null entry.
            this.DeviceKeys = new List<string>();
            this.DeviceKeys.Add(path);
        }

        /// <summary>
        /// Gets the path of the device
        /// </summary>
        public string DeviceKey { get; private set; }
        
        /// <summary>
        /// A list of device keys to retrieve
        /// </summary>
        public List<string> DeviceKeys { get; private set; }

        /// <summary>
        /// Gets the password to assign
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Gets the locking type
        /// </summary>
        public LockingType? Mode { get; private set; }

        /// <summary>
        /// Gets the operation to perform
        /// </summary>
        public LockingOperation Operation { get; private set; }

        /// <summary>
        /// Gets the boundaryMIN to assign
        /// </summary>
        public float? BoundaryMin { get; private set; }

        /// <summary>
        /// Gets the boundaryMAX to assign
        /// </summary>
        public float? BoundaryMax { get; private set; }

        /// <summary>
        /// Indicates if additional access keys (KEY*) should be read
        /// </summary>
        public bool ReadSingleKeys { get; private set; }

        /// <summary>
        /// Unique id of the device whose locks change; null for the device the command is sent to.
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// The locking changes the command carries: one set, each of its keys with its mode
        /// (unlocked when it has none).
        /// </summary>
        public IEnumerable<IEnumerable<LockingChange>> AllChanges
        {
            get
            {
                yield return DeviceKeys.Select(key => new LockingChange(new LockableAttribute(key), Mode ?? LockingType.Unlocked)).ToList();
            }
        }

        /// <inheritdoc />
        public override string CommandId => base.CommandId + this.DeviceKey;
    }
}
