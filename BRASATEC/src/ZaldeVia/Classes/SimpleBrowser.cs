/*
 * Holds window settings for a separate survey browser window, plus the four transition-page texts
 * shown before it opens. GetQstObject turns the settings into a QstItemDictionary, writing either
 * the window size or the full-screen close text depending on UseFullScreen. StudyVerify checks the
 * script embedded in the same texts. Save writes a version line and then the values in a fixed
 * order that Load_V1 reads back; the FormattedText parts save and load themselves in turn.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
	public class SimpleBrowser : ICloneable<SimpleBrowser>, ICloneable, ZaldeVia.Interfaces.IPersistProjectData
	{
		//
		// Constructor/Finalizer
		//

		// version history
		// 1: initial version
		private const int CurrentFileVersion = 1;

		public SimpleBrowser()
		{
			this.UseSimpleBrowser = false;
			this.UseFullScreen = false;

			// The default window is 512 by 384. These values reach the output only when
			// UseFullScreen is false.
			this.ScreenWidth = 512;
			this.ScreenHeight = 384;

			this.Header1 = new FormattedText() { Text = "Clicking on the 'Next' button below will create a new browser window." };
			this.Header2 = new FormattedText() { Text = "If the new window does not appear, you might have pop-up blocking software installed on your computer.  Try holding down the 'CTRL' key while clicking 'Next'.  You might also try disabling your pop-up blocking software." };
			// Every text part starts non-null, because Load_V1, Save, StudyVerify and GetQstObject
			// call into them without null checks.
			this.Body = new FormattedText();
			this.Footer = new FormattedText();

			this.CloseText = "Close Window";
		}

		//
		// Public Properties
		//

		public FormattedText Body { get; set; }
		public string CloseText { get; set; }
		public FormattedText Footer { get; set; }

		public FormattedText Header1 { get; set; }
		public FormattedText Header2 { get; set; }

		public int ScreenHeight { get; set; }
		public int ScreenWidth { get; set; }

		public bool UseFullScreen { get; set; }
		public bool UseSimpleBrowser { get; set; }

		//
		// Public Methods
		//

		public SimpleBrowser GetPreviewClone()
		{
			// Keeps the size and flags but blanks every text, so a preview gets the same window
			// shape with an empty transition page and close text.
			return new SimpleBrowser()
			{
				Body = new FormattedText(),
				CloseText = string.Empty,
				Footer = new FormattedText(),
				Header1 = new FormattedText(),
				Header2 = new FormattedText(),
				ScreenHeight = ScreenHeight,
				ScreenWidth = ScreenWidth,
				UseFullScreen = UseFullScreen,
				UseSimpleBrowser = UseSimpleBrowser
			};
		}

		public IQstItem GetQstObject(ICalvaVelManager scriptManager)
		{
			var retval = new QstItemDictionary("SimpleBrowser", true);
			
			// Full-screen output carries fullscreen = 1 and the close text, converted from
			// embedded script to embedded Perl. Otherwise only width and height are written, with
			// no close text.
			if (UseFullScreen)
			{
				retval.Add("fullscreen", new QstInteger(1));
				retval.Add("closetext", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(CloseText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
			}
			else
			{
				retval.Add("width", new QstInteger(this.ScreenWidth));
				retval.Add("height", new QstInteger(this.ScreenHeight));
			}

			// The four transition texts go into a nested dictionary under transitional_text, keyed
			// header1, header2, body and footer.
			var transitionalText = new QstItemDictionary("Filler", true);
			transitionalText.Add("header1", Header1.GetQstObjectTextFormat(scriptManager));
			transitionalText.Add("header2", Header2.GetQstObjectTextFormat(scriptManager));
			transitionalText.Add("body", Body.GetQstObjectTextFormat(scriptManager));
			transitionalText.Add("footer", Footer.GetQstObjectTextFormat(scriptManager));
			retval.Add("transitional_text", transitionalText);
		
			return retval;
		}

		public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults)
		{
			// Nothing is checked while UseSimpleBrowser is false. The close text is checked only
			// in full-screen mode, the only case in which GetQstObject emits it.
			if (UseSimpleBrowser)
			{
				Header1.Text.VerifyScriptInText(symbolTable, configuration, oResults, "Study Settings - Browser Settings - Transition Page Header 1 - ");
				Header2.Text.VerifyScriptInText(symbolTable, configuration, oResults, "Study Settings - Browser Settings - Transition Page Header 2 - ");
				Body.Text.VerifyScriptInText(symbolTable, configuration, oResults, "Study Settings - Browser Settings - Transition Page Body - ");
				Footer.Text.VerifyScriptInText(symbolTable, configuration, oResults, "Study Settings - Browser Settings - Transition Page Footer- ");
				if (UseFullScreen)
				{
					ScriptMethods.VerifyScriptInText(CloseText, symbolTable, configuration, oResults, "Study Settings - Browser Settings - Close Text - ");
				}
			}
		}
		/// <summary>
		/// Text parts go through FormattedText.Clone rather than being shared by reference; strings
		/// and numbers are copied directly.
		/// </summary>
		public SimpleBrowser Clone()
		{
			return new SimpleBrowser()
			{	
				Body = this.Body.Clone(),
				CloseText = this.CloseText,
				Footer = this.Footer.Clone(),
				Header1 = this.Header1.Clone(),
				Header2 = this.Header2.Clone(),
				ScreenHeight = this.ScreenHeight,
				ScreenWidth = this.ScreenWidth,
				UseFullScreen = this.UseFullScreen,
				UseSimpleBrowser = this.UseSimpleBrowser
			};
		}

		/// <summary>
		/// The non-generic ICloneable form returns the same typed copy.
		/// </summary>
		object System.ICloneable.Clone()
		{
			return this.Clone();
		}

		#region Save/Load

		public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version = studyFile.Stream.ReadLineInt32();
			// Only version 1 exists. A version of 0 or less first needs conversion accepted and
			// then still fails in the default branch, as does any version above 1.
			if (version < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
				throw new ProjectConversionCanceledException();
			switch (version)
			{
				case 1:
					Load_V1(studyFile, projectConversion, dependencies);
					break;
				default:
					throw new InvalidFileVersionException(studyFile.Stream.Line);
			}
		}

		public void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
		{
			// The line order here must mirror Load_V1: version, two flags, width, height, close
			// text, then the four text parts.
			studyFile.Stream.WriteLine(CurrentFileVersion.ToString());

			studyFile.Stream.WriteLine(this.UseSimpleBrowser);
			studyFile.Stream.WriteLine(this.UseFullScreen);
			studyFile.Stream.WriteLine(this.ScreenWidth.ToString());
			studyFile.Stream.WriteLine(this.ScreenHeight.ToString());
			studyFile.Stream.WriteLine(this.CloseText);
			this.Header1.Save(studyFile, dependencies);
			this.Header2.Save(studyFile, dependencies);
			this.Body.Save(studyFile, dependencies);
			this.Footer.Save(studyFile, dependencies);
		}

		private void Load_V1(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			this.UseSimpleBrowser = studyFile.Stream.ReadLineBoolean();
			this.UseFullScreen = studyFile.Stream.ReadLineBoolean();
			this.ScreenWidth = studyFile.Stream.ReadLineInt32();
			this.ScreenHeight = studyFile.Stream.ReadLineInt32();
			this.CloseText = studyFile.Stream.ReadLine();
			// Loads into the FormattedText instances the constructor created, so this relies on
			// them being non-null.
			this.Header1.Load(studyFile, projectConversion, dependencies);
			this.Header2.Load(studyFile, projectConversion, dependencies);
			this.Body.Load(studyFile, projectConversion, dependencies);
			this.Footer.Load(studyFile, projectConversion, dependencies);
		}

		#endregion
	}
}
