/*
 * Writes connection profiles to an XML file for transfer and reads such a file back, turning any
 * exception into a failed OperationResult instead of throwing. Export clones each profile and
 * blanks its FTP and database passwords before serializing it under a versioned root element.
 * Import rebuilds a profile from every remoteaccount element in the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
	public static class SelfHostedProfileTransfer
	{
		public const string FileFilter = "Lighthouse connection profiles (*.xml)|*.xml|All files (*.*)|*.*";
		public const string FileExtension = "xml";
		private const string RootElementName = "lighthouseconnectionprofiles";
		private const string CurrentVersion = "1";

		public static OperationResult Export(IEnumerable<SelfHostedSurveyConnectionInfo> profiles, string filePath)
		{
			try
			{
				var root = new XElement(RootElementName, new XAttribute("version", CurrentVersion));

				// A null sequence is treated as empty, which produces a file holding only the root
				// element.
				foreach (var profile in profiles ?? Enumerable.Empty<SelfHostedSurveyConnectionInfo>())
				{
					// Never transfer secrets off the machine.
					var redacted = profile.Clone();
					redacted.FtpConnectionInfo.Password = string.Empty;
					redacted.DatabaseConnectionInfo.Password = string.Empty;

					root.Add(redacted.GetElement());
				}

				new XDocument(root).Save(filePath);
				return new OperationResult();
			}
			catch (Exception ex)
			{
				return new OperationResult(OperationResultStatus.Failure, "The profiles could not be exported: " + ex.Message);
			}
		}

		public static OperationResult<List<SelfHostedSurveyConnectionInfo>> Import(string filePath)
		{
			try
			{
				XDocument document;
				// DTD content is ignored and no resolver is set, so the reader fetches no external
				// entities or documents.
				using (var reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true }))
				{
					document = XDocument.Load(reader);
				}
				if (document.Root == null)
				{
					return Failure("The file is empty.");
				}

				// The root's name and version are not checked. DescendantsAndSelf finds
				// remoteaccount elements at any depth, and it also accepts a file whose root is
				// itself a single remoteaccount element.
				var profiles = document.Root.DescendantsAndSelf("remoteaccount")
					.Select(element => new SelfHostedSurveyConnectionInfo(element))
					.ToList();

				return new OperationResult<List<SelfHostedSurveyConnectionInfo>>(OperationResultStatus.Success, null, profiles);
			}
			catch (Exception ex)
			{
				return Failure("The file could not be read as connection profiles: " + ex.Message);
			}
		}

		private static OperationResult<List<SelfHostedSurveyConnectionInfo>> Failure(string message)
		{
			return new OperationResult<List<SelfHostedSurveyConnectionInfo>>(OperationResultStatus.Failure, message, null);
		}
	}
}
