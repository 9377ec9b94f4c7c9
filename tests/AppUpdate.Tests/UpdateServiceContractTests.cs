/*
 * Serializes an InstallerPackageDetails with DataContractSerializer and reads it back, using the
 * known types declared on IUpdateService through ServiceKnownTypeAttribute. It checks that a
 * VersionInfoV2 in Version survives as that exact type, along with the other members.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using AppUpdate.Common;
using Xunit;

namespace AppUpdate.Tests
{
    public class UpdateServiceContractTests
    {
        [Fact]
        public void PackageDetailsCarryAVersionInfoV2ThroughTheServiceKnownTypes()
        {
            // The attributes are read off the interface without inheritance, and only their Type
            // values are kept.
            var knownTypes = typeof(IUpdateService).GetCustomAttributes(typeof(ServiceKnownTypeAttribute), false)
                .Cast<ServiceKnownTypeAttribute>().Select(item => item.Type);
            var serializer = new DataContractSerializer(typeof(InstallerPackageDetails), knownTypes);
            var details = new InstallerPackageDetails
            {
                IsZipPackage = true,
                DownloadUri = "http://localhost/update.zip",
                Version = new VersionInfoV2 { Version = "4.2.0.0", Info = "Release notes" }
            };

            InstallerPackageDetails received;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, details);
                // Rewinds the stream so reading starts at the written data.
                stream.Position = 0;
                received = (InstallerPackageDetails)serializer.ReadObject(stream);
            }

            // IsType requires the exact type, so a base type coming back would fail.
            var version = Assert.IsType<VersionInfoV2>(received.Version);
            Assert.Equal("4.2.0.0", version.Version);
            Assert.Equal("Release notes", version.Info);
            Assert.True(received.IsZipPackage);
            Assert.Equal(details.DownloadUri, received.DownloadUri);
        }
    }
}
