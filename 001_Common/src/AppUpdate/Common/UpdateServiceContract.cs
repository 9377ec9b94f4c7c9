/*
 * Defines the WCF contract of an update service: a client passes an application name to
 * GetLatestVersion and gets back package details with a download URI, a zip flag and a version.
 * The known-type attributes let a VersionInfoV2, with its extra Info text, travel where
 * VersionInfo is declared.
 */
using System.Runtime.Serialization;
using System.ServiceModel;


namespace AppUpdate.Common
{
	[DataContractAttribute]
	public class InstallerPackageDetails
	{
		public InstallerPackageDetails()
		{
		}

		[DataMemberAttribute]
		public bool IsZipPackage
		{
			get;
			set;
		}

		[DataMemberAttribute]
		public string DownloadUri
		{
			get;
			set;
		}

		[DataMemberAttribute]
		public VersionInfo Version
		{
			get;
			set;
		}
	}


	[DataContractAttribute]
	public class VersionInfo
	{
		private string version;

		/// <summary>
		/// Chains to the string constructor, so Version starts as null.
		/// </summary>
		public VersionInfo()
			: this(null)
		{
		}

		public VersionInfo(string argVersion)
		{
			this.Version = argVersion;
		}

		[DataMemberAttribute]
		public string Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}
	}


	[DataContractAttribute]
	public class VersionInfoV2 : VersionInfo
	{
		[DataMemberAttribute]
		public string Info
		{
			get;
			set;
		}
	}


	[ServiceContractAttribute()]
	[ServiceKnownType(typeof(InstallerPackageDetails))]
	[ServiceKnownType(typeof(VersionInfoV2))]
	[ServiceKnownType(typeof(VersionInfo))]
	public interface IUpdateService
	{
		/// <summary>
		/// Lets the service return an ArgumentException as a typed fault detail.
		/// </summary>
		[OperationContractAttribute()]
		[FaultContract(typeof(System.ArgumentException))]
		InstallerPackageDetails GetLatestVersion(string argApplicationName);
	}
}
