/*
 * Holds a package id paired with the lowest acceptable version, both set only through the
 * constructor.
 */
using System;

namespace DalroVio.PackageManager.Package
{
    public class PackageDependency
    {
        public string Id { get; private set; }
        public Version MinVersion { get; private set; }

        public PackageDependency(string id, Version minVersion)
        {
            Id = id;
            MinVersion = minVersion;
        }
    }
}
