/*
 * Extends the base download settings with serializable on/off switches and a count; a new instance
 * turns on every switch except ReadVersions.
 */
using System;

namespace TORTEZA.MailExaminerCommon
{
	[Serializable]
	public class SPDownloadParam : DownloadParams
	{
		public bool ReadVersions;

		public bool ReadSubSites;

		public bool ReadDocLib;

		public bool ReadList;

		public bool ReadWebPages;

		public bool ReadAnnoucement;

		/// <summary>
		/// The constructor leaves this unset, so it starts at zero.
		/// </summary>
		public uint VersionNumbers;

		public SPDownloadParam()
		{
			ReadVersions = false;
			ReadSubSites = true;
			ReadDocLib = true;
			ReadList = true;
			ReadWebPages = true;
			ReadAnnoucement = true;
		}
	}
}
