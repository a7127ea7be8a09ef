/*
 * Event handlers for a MaxDiff exercise settings form. They import a design from CSV into the
 * exercise's binary design file, export that binary design back to CSV, and run a test report on
 * it. They also handle OK and preview, prohibition editing, renaming, changes to the item list,
 * and the context help shown in lblDesignHelp. Import, export and test first check the Cbc product
 * licence; without it they show the demo message and stop. A list change runs in two steps:
 * QueryListChange may cancel the change and sets _listChangeDeletesProhibitions, and ListChange
 * then consumes that flag and resets the design ID and generation type.
 */
#region Using Directives
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.Files.Readers.MaxDiff.Design.Csv;
using BRASATEC.Files.Writers.MaxDiff.Design.Binary;
using BRASATEC.Files.Writers.MaxDiff.Design.Csv;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;  
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
#endregion

// ReSharper disable once CheckNamespace
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
   public partial class MaxDiffExerciseForm : Form, IPreviewableForm
  {
    #region Methods
    private void ImportDesignButton_Click(object sender, EventArgs e)
    {
      // Without the Cbc licence, the handler shows the demo-feature message with the feature name
      // filled in and returns before any file or dialog work.
      if ( !LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed( LicenseManager.ProductCode.Cbc ) )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format( GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import MaxDiff Design" ), @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information );
        return;
      }
      
      // Three checks run in order: the preview checks, a versions value of at least 1.0, and
      // finally the exercise's own AllowInvalidateDesignFile result. A false from any of them
      // stops the import before anything is saved.
      bool VerifyCanImport()
      {
        if ( !VerifyCanPreview() ) { return false; }
        if ( !VersionsControl.VerifyGreaterThanOrEqual( VersionsLabel.Text, 1.0 ) )
        {
          // The advanced design settings are switched on and the tab is refreshed before
          // VersionsControl.Focus(), so the control that failed the check is the one the user is
          // placed on.
          _exercise.DesignParams.ShowAdvanced = true;
          RefreshDesignTab();

          VersionsControl.Focus();
          return false;
        }

        return _exercise.AllowInvalidateDesignFile();
      }

      if ( !VerifyCanImport() ) { return; }
      // Save runs before any file is chosen, so the design parameters read below (items per set,
      // number of versions, name) are those stored on the exercise at that point.
      Save();

      // Read the file
      try
      {
        var fileDialog = new OpenFileDialog
          {
            InitialDirectory = _lighthouseProject.GetProjectFolder( true ),
            Title = @"Import MaxDiff Design",
            Filter = @"Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*"
          };

        // A cancelled or closed dialog yields false or null, and GetValueOrDefault turns null into
        // false. The return is inside the try, so the finally block still resets the cursor.
        if ( !LighthouseApplicationSingleton.Instance.DialogService.Show( fileDialog, true ).GetValueOrDefault() ) { return; }
        Cursor = Cursors.WaitCursor;
        var csvFileName = fileDialog.FileName;
        var designVersions = new List<MaxDiffDesignVersion>();

        // The reader parses with InvariantCulture, so numbers in the file are read the same way
        // whatever the user's regional settings are.
        using ( var designReader = new MaxDiffDesignCsvFileReader( csvFileName, CultureInfo.InvariantCulture ) )
        {
          // Check Design Contents
          int currVersion = 1;

          // The expected task count is the number of project questions named with the exercise
          // name plus an underscore. For example, exercise "MXD" with questions MXD_1 through
          // MXD_12 expects 12 tasks per version.
          int expectedNumTasks = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix( _exercise.Name + "_" );
          int expectedItemsPerTask = _exercise.DesignParams.NumItemsPerSet;

          MaxDiffDesignVersion version;
          // Versions are checked as they are read. The first mismatch throws, the catch below
          // shows the message, and no design file is written.
          while ( designReader.ReadNextVersion( out version ) )
          {
            if ( expectedNumTasks != version.Tasks.Length )
            {
              throw new Exception( String.Format( "Import Error: Version {0} has {1} Tasks when the Design Parameters specify it should have {2}.",
                  currVersion, version.Tasks.Length, expectedNumTasks ) );
            }

            // Only the first task's item count is compared. If a version has no tasks and none are
            // expected, indexing Tasks[0] throws, and the catch reports that exception's message.
            if ( expectedItemsPerTask != version.Tasks[0].Items.Length )
            {
              throw new Exception( String.Format(
                  "Import Error: Version {0} has {1} Items in it's first Task, but the Design expects {2} Items per task.",
                  currVersion, version.Tasks[0].Items.Length, expectedItemsPerTask ) );
            }

            designVersions.Add( version );

            // currVersion is 1-based and exists only to name the failing version in the error
            // text.
            currVersion++;
          }

          // The version count can only be known once the whole file is read. For example, a file
          // with 3 versions when the settings ask for 4 gives "(3) ... (4)".
          var expectedNumVersions = _exercise.DesignParams.NumVersions;
          if ( expectedNumVersions != designVersions.Count )
          {
            throw new Exception( String.Format( "The number of versions in the file ({0}) does not match the number expected in the exercise settings ({1}).", designVersions.Count, expectedNumVersions ) );
          }

          // A new design ID is assigned before the design path is fetched and the file is written,
          // and only after every check has passed.
          _exercise.DesignParams.NewDesignID();
          var designPath = _exercise.GetDesignFilePath( false );
          // The imported design is written with DesignerVersion 0 and with generation settings
          // that carry only the version count. The source CSV file name is passed to the writer as
          // well.
          var design = new MaxDiffDesign { DesignerVersion = 0, Versions = designVersions.ToArray() };
          var info = _exercise.GetDesignFileInfo( _listManager, _lighthouseProject.QuestionManager, _calvaVelManager );
          MaxDiffDesignBinaryFileWriter.WriteDesign( designPath, design, info, new MaxDiffGenerationSettings { VersionCount = expectedNumVersions }, csvFileName );

          LighthouseApplicationSingleton.Instance.DialogService.Present( @"The design was imported successfully.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information );
        }
      }
      catch ( Exception exception )
      {
        // Any exception from the dialog, the reader, the checks or the writer ends here. Only its
        // Message is shown, and the exception is not rethrown.
        LighthouseApplicationSingleton.Instance.DialogService.Present( @"The following error occurred while importing the MaxDiff design: " + exception.Message, @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error );
      }
      finally
      {
        // The cursor is reset on every way out of the try block, including a cancelled dialog and
        // a failed check.
        Cursor = Cursors.Default;
      }
    }

    private void ExportDesignButton_Click(object sender, EventArgs e)
    {
      if ( !LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed( LicenseManager.ProductCode.Cbc ) )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format( GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export MaxDiff Design" ), @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information );
        return;
      }
      
      try
      {
        // Export works from the exercise's existing binary design file. If that file is missing,
        // the user is told and nothing else happens.
        var designPath = _exercise.GetDesignFilePath( false );
        if ( !File.Exists( designPath ) )
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present( @"Export is not available because a design file does not exist.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None );
          return;
        }

        // The dialog's own overwrite prompt is turned off because the handler asks below and also
        // checks the read-only flag.
        var saveDialog = new SaveFileDialog
          {
            FileName = _lighthouseProject.GetProjectLabel() + @"_" + _exercise.Name + @"_Design.csv",
            InitialDirectory = _lighthouseProject.GetProjectFolder( true ),
            Title = @"Export MaxDiff Design",
            Filter = @"Comma-separated values (*.csv)|*.csv",
            OverwritePrompt = false
          };

        if ( !LighthouseApplicationSingleton.Instance.DialogService.Show( saveDialog, true ).GetValueOrDefault() ) { return; }
        // For an existing target: answering No stops the export, a read-only file throws into the
        // catch below, and otherwise the file is deleted before the CSV writer creates it.
        if ( File.Exists( saveDialog.FileName ) )
        {
          if ( LighthouseApplicationSingleton.Instance.DialogService.Present( @"The following file already exists on your computer:" + "\n\n" + saveDialog.FileName + "\n\nWould you like to overwrite this file?", @"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning ) == UserInteractionResult.No ) { return; }

          var fileInfo = new FileInfo( saveDialog.FileName );
          if ( fileInfo.IsReadOnly )
          {
            throw new Exception( "The following file is currently a read-only file:\n\n" + saveDialog.FileName + "\n\nPlease make the file writable, or choose another file." );
          }
          fileInfo.Delete();
        }
        Cursor = Cursors.WaitCursor;

        // The whole binary design is read before the CSV file is opened, so a read failure leaves
        // no partial CSV behind.
        var readResult = new MaxDiffDesignBinaryFileReader().ReadDesignFile( designPath );
        using ( var designWriter = new MaxDiffDesignCsvFileWriter( saveDialog.FileName, CultureInfo.InvariantCulture ) )
        {
          // Column names are generated from the header's items per set. For example, 4 items per
          // set gives Item1, Item2, Item3, Item4. The call passes null as its third argument and
          // cannot be cancelled.
          var itemNames = Enumerable.Range( 0, readResult.HeaderInfo.NumItemsPerSet ).Select( x => $"Item{x + 1}" ).ToArray();
          designWriter.WriteDesign( readResult.Designs, itemNames, null, CancellationToken.None );

          LighthouseApplicationSingleton.Instance.DialogService.Present( @"The design was exported successfully.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information );
        }
      }
      catch ( Exception exception )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present( @"The following error occurred while exporting the design file: " + exception.Message, @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error );
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// RefreshDesignTab runs before Verify so the checks see the refreshed tab. On failure the form
    /// stays open; setting DialogResult to OK closes the modal form after Save.
    /// </summary>
    private void cmdOK_Click(object sender, EventArgs e)
    {
      RefreshDesignTab();
      if ( !Verify() )
      {
        return;
      }

      Save();
      DialogResult = DialogResult.OK;
    }

    private void cmdPreview_Click(object sender, EventArgs e)
    {
      try
      {
        RefreshDesignTab();

        // A sets value of "0" is temporarily replaced with "1" so that verification and the
        // preview run with at least one set. The original "0" is put back after ShowPreview.
        var numSetsText = SetsControl.Text;
        if ( numSetsText == @"0" )
        {
          SetsControl.Text = @"1";
        }

        if ( !Verify() )
        {
          return;
        }

        if ( !VerifyCanPreview() ) { return; }

        Save();

        ShowPreview();

        if ( numSetsText == @"0" )
        {
          SetsControl.Text = @"0";
        }
      }
      catch ( Exception exception )
      {
        // Errors from refresh, verification, saving or the preview are shown as a message and not
        // rethrown.
        LighthouseApplicationSingleton.Instance.DialogService.Present( "The following preview error occurred:\n\n" + exception.Message, @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error );
      }
    }

    private void cmdProhibitions_Click(object sender, EventArgs e)
    {
      // The item list is the control's list when it is a PredefinedList; otherwise it is the
      // parent list looked up by the control's list label.
      var itemsList = _itemsQuestionListUserControl.List as PredefinedList ??
        _listManager.GetParentListByNameOrDefault( _itemsQuestionListUserControl.ListLabel );

      if ( itemsList.Count < 1 )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present( @"This MaxDiff Exercise does not have any items defined.  Please define the items before adding prohibitions.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None );
        return;
      }

      using (var prohibitionForm = new MaxDiffProhibitionsForm(_lighthouseProject))
      {
        // The prohibitions form receives Clone() of the exercise's prohibitions. After an OK, the
        // result replaces them, with a new design ID, only when Equals reports a difference. The
        // prohibitions label is refreshed after any OK.
        prohibitionForm.Prohibitions = _exercise.DesignParams.Prohibitions.Clone();
        prohibitionForm.ItemsList = itemsList;
        prohibitionForm.Exercise = _exercise;
        prohibitionForm.MaxDiffManager = _lighthouseProject.MaxDiffManager;

        if ( LighthouseApplicationSingleton.Instance.DialogService.Show( prohibitionForm, true ).GetValueOrDefault() )
        {
          if ( !_exercise.DesignParams.Prohibitions.Equals( prohibitionForm.Prohibitions ) )
          {
            _exercise.DesignParams.Prohibitions = prohibitionForm.Prohibitions;
            _exercise.DesignParams.NewDesignID();
          }

          RefreshProhibitionsLabel();
        }
      }
    }

    private void RenameButton_Click(object sender, EventArgs e)
    {
      // A temporary MaxDiffQuestion carrying the exercise's name is used to run RenameQuestion
      // against the project. Afterwards the list control's question label and the window title are
      // read again from _exercise.Name.
      new MaxDiffQuestion{ Name=_exercise.Name, QuestionType= QuestionType.MaxDiff}.RenameQuestion(_lighthouseProject);
      _itemsQuestionListUserControl.QuestionLabel = _exercise.Name;
      Text = @"MaxDiff Exercise Settings - " + _exercise.Name;
    }

    private void cmdShowAdvanced_Click(object sender, EventArgs e)
    {
      // Each click flips the advanced flag, and the refresh shows or hides the advanced settings
      // to match.
      _exercise.DesignParams.ShowAdvanced = !_exercise.DesignParams.ShowAdvanced;
      RefreshDesignTab();
    }

    private void cmdTestDesign_Click(object sender, EventArgs e)
    {
      if ( !LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed( LicenseManager.ProductCode.Cbc ) )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format( GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test MaxDiff Design" ), @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information );
        return;
      }
      
      try
      {
        var designPath = _exercise.GetDesignFilePath( false );
        if ( !File.Exists( designPath ) )
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present( @"Test Design is not available because a design file does not exist.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None );
          return;
        }

        var reader = new MaxDiffDesignBinaryFileReader();
        var readResult = reader.ReadDesignFile(designPath);
        // Design files whose header type is Preview are refused, and the user is asked to generate
        // a design first.
        if ( readResult.HeaderInfo.DesignType == DesignGenerationType.Preview )
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present( @"Test Design is not available because the design file is a demo design file." + "\n\nPlease Generate a new design first.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None );
          return;
        }

        Cursor = Cursors.WaitCursor;

        // All items in the file are included, numbered from 0. For example, NumItems 10 gives
        // items 0 to 9, with the set size and set count taken from the same header.
        var exerciseInfo = new MaxDiffExerciseInfo
          {
            IncludedItems = Enumerable.Range(0, readResult.HeaderInfo.NumItems).ToList(),
            ItemsPerSet = readResult.HeaderInfo.NumItemsPerSet,
            SetCount = readResult.HeaderInfo.NumSetsPerResp
          };

        // The report uses the designs read from the file together with the settings returned by
        // GetGenerationSettings.
        ShowDesignReport( false, true, exerciseInfo, GetGenerationSettings(), readResult.Designs );
      }
      catch ( Exception exception )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present( @"The following error occurred during Test Design:" + "\n\n" + exception.Message, @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error );
      }
      finally
      {
        Cursor = Cursors.Default;
      }

    }

    private void ctlItemsList_ListChange(object sender, QuestionListUserControl.ListChangedEventArgs e)
    {
      // When _ignoreEvents is set, the list change is not applied to the exercise at all.
      if ( _ignoreEvents )
      {
        return;
      }

      // Save the new list name
      var oldListName = _exercise.ListName;
      var newListName = e.NewListName;

      var oldParentList = _listManager.GetParentListByNameOrDefault( oldListName );
      var newParentList = _listManager.GetParentListByNameOrDefault( newListName );
      // Two lists count as the same base list only when both parent lists are found and have the
      // same name. If either lookup returns null, the change counts as a different base list.
      var sameBaseList = oldParentList != null && newParentList != null && oldParentList.Name == newParentList.Name;

      // The flag is set by QueryListChange when the user agreed to lose prohibitions. It is
      // cleared here so it applies to one change only. Otherwise a different base list with
      // existing prohibitions only triggers a reminder to review them.
      if ( _listChangeDeletesProhibitions )
      {
        _exercise.DesignParams.Prohibitions.Clear();
        _listChangeDeletesProhibitions = false;
      }
      else if ( !sameBaseList && _exercise.DesignParams.Prohibitions.Count > 0 )
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present( @"You should review the prohibitions in this exercise and make sure they still apply.", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None );
      }
      
      _exercise.ListName = newListName;

      // Every accepted list change gets a new design ID and resets generation to Pregenerated.
      // Only a constructed list with no set-list-length argument switches generation to OnTheFly.
      _exercise.DesignParams.NewDesignID();
      var newList = _listManager.FirstOrDefault(x => x.Name == newListName);
      _setListLengthArgument = _exercise.GetSetListLengthArgument( newList, _calvaVelManager );
      _exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.Pregenerated;
      if ( newList != null && newList.ListType == QListType.Constructed ) // Dynamic AKA constructed list.
      {
        if ( !_setListLengthArgument.HasValue )
        {
          _exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.OnTheFly;
        }
      }

      RefreshDesignTab();
      // _previousIsPredefined is taken from the list now held by the control, not from the newList
      // lookup above.
      _previousIsPredefined = _itemsQuestionListUserControl.List.ListType == QListType.Predefined;
    }

    private void ctlItemsList_QueryListChange(object sender,
                                               QuestionListUserControl.QueryListChangeEventArgs e)
    {
      if ( _ignoreEvents )
      {
        return;
      }

      // If the exercise does not allow its design file to be invalidated, the change is cancelled
      // before anything else is checked.
      if ( !_exercise.AllowInvalidateDesignFile() )
      {
        e.Cancel = true;
        return;
      }

      var prohibitionCount = _exercise.DesignParams.Prohibitions.Count;
      // The flag is reset on every query, so a confirmation from an earlier, cancelled change is
      // not carried over.
      _listChangeDeletesProhibitions = false;
      // Prohibitions are at risk only when some exist and the new list size differs from the
      // current list's count. A change to a list of the same size keeps them without asking.
      if ( prohibitionCount > 0 &&
           _listManager.GetParentListByNameOrDefault( _itemsQuestionListUserControl.ListLabel ).Count !=
           e.NewListSize )
      {
        var prompt = @"Changing the list to a different-sized list will delete the prohibitions for this exercise." + "\n\nAre you sure you want to change the list and delete the prohibitions?";
        if ( LighthouseApplicationSingleton.Instance.DialogService.Present( prompt, @"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning ) == UserInteractionResult.No )
        {
          e.Cancel = true;
          return;
        }
        // After a Yes, the change goes ahead and ListChange will clear the prohibitions because of
        // this flag.
        _listChangeDeletesProhibitions = true;
      }
    }

    private void ctlNumItems_Enter(object sender, EventArgs e)
    {
      ClearHelp();
      var helpText = @"This shows the number of items in the exercise.";
      // The second sentence depends on whether NumberOfItemsControl is enabled: an enabled control
      // must match the constructed list, and a disabled one just mirrors the item list.
      helpText += NumberOfItemsControl.Enabled
                ? @"  It must be equal to the number of items in the constructed list."
                : @"  It is not editable, but is equal to the number of items in the item list.";
      lblDesignHelp.Text = helpText;
    }

    private void ShowDefaultHelp(object sender, EventArgs e)
    {
      // This wraps the parameterless ShowDefaultHelp so it can be attached as an event handler.
      ShowDefaultHelp();
    }
    
    private void lnkDynamicDefaultHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("relevant-items-maxdiff");
    }

    private void ShowDesignGeneratedHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = DesignGeneratedHelpText;
    }

    private void ShowSeedHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = DesignSeedHelpText;
    }

    private void ShowVersionsHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = NumVersionsHelpText;
    }

    private void ShowConnectivityHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = AllowLackingConnectivityHelpText;
    }

    private void ShowItemsPerSetHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = ItemsPerSetHelpText;
    }

    private void ShowIterationsHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = NumIterationsHelpText;
    }

    private void ShowSetsPerRespondentHelp(object sender, EventArgs e)
    {
      ClearHelp();
      var helpText = NumSetsHelpText;
      // The suggested range is added only when both the item count and the items-per-set text are
      // non-empty and not "0". The range runs from RecommendedSets with 3 to RecommendedSets with
      // 5.
      if ( NumberOfItemsControl != null && NumberOfItemsControl.Text != @"" && ItemsPerSetControl.Text != @"" &&
           NumberOfItemsControl.Text != @"0" && ItemsPerSetControl.Text != @"0" )
      {
        var numItems = NumberOfItems;
        var numItemsPerSet = ItemsPerSet;
        helpText = string.Format("{0}\n\nBased on current settings for this exercise, the suggested number of questions is from {1} to {2}.",
                             helpText,
                             RecommendedSets(3, numItems, numItemsPerSet), RecommendedSets(5, numItems, numItemsPerSet));
      }
      lblDesignHelp.Text = helpText;
    }

    private void ShowMaxSetsPerRespondentHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = MaxNumSetsHelpText;
    }

    private void ShowMaxAppearancesHelp(object sender, EventArgs e)
    {
      ClearHelp();
      lblDesignHelp.Text = MaxAppearancesHelpText;
    }

    private void ShowItemOrderHelp(object sender, EventArgs e)
    {
      // Unlike the other help handlers, this one does not call ClearHelp. It shows the item-order
      // link and hides the help label and the dynamic-list help panel itself.
      lnkItemOrderHelp.Show();
      lblDesignHelp.Hide();
      panelDynamicDefaultHelpPanel.Hide();
    }

    private void optAskBestAndWorst_CheckedChanged(object sender, EventArgs e)
    {
      // CheckedChanged also fires on the button being unchecked. Reacting only when this button
      // becomes checked avoids refreshing twice when the selection moves between the two options.
      if ( _askBestAndWorstRadioButton.Checked )
      {
        RefreshQuestionStylePreview();
        RefreshResponseType();
      }
    }

    private void optAskBestOnly_CheckedChanged(object sender, EventArgs e)
    {
      if ( _askBestOnlyRadioButton.Checked )
      {
        RefreshQuestionStylePreview();
        RefreshResponseType();
      }
    }
    #endregion
  }
}
