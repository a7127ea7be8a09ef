/*
 * Keeps an ordered list of data definitions and lets callers build questionnaire items, upload
 * symbols, export symbols and value labels by delegating to each definition. In a study file the
 * list is written as a version line, then a count, then each definition's type code followed by
 * that definition's own data. Loading reads the same sequence and uses each type code to pick
 * which object to create before that object loads itself. Save and ReadStudyFileCurrentVersion
 * must therefore change together, with the type code always ahead of each definition's data.
 */
namespace BRASATEC.ZaldeVia.Classes
{
  using BRASATEC.Application;
  using BRASATEC.ZaldeVia.Extensions;
  using BRASATEC.ZaldeVia.Interfaces;
  using BRASATEC.ZaldeVia.Models;
  using BRASATEC.ZaldeVia.Modules;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  [Serializable]
  public class DataDefinitionArray : StorableModel<DataDefinitionArray>, IEnumerable<IDataDef>, IDisposable
  {
    private const Int32 CurrentVersion = 1;
    private List<IDataDef> m_aoDataDefs;

    public IQstItem GetQstObject( SymbolTables oSymbolTables )
    {
      // An empty list yields null rather than an empty item list; otherwise each definition adds
      // one item, in list order.
      if ( m_aoDataDefs.Count == 0 )
        return null;

      QstItemList qstItemList = new QstItemList();

      foreach ( IDataDef dataDef in m_aoDataDefs )
      {
        qstItemList.AddItem( dataDef.GetQstObject( oSymbolTables ) );
      }
      return (IQstItem)qstItemList;
    }

    /// <summary>
    /// Add symbols to the specifed upload symbol table.
    /// </summary>
    /// <param name="oSymbolTable">symbol table</param>
    /// <param name="oCallback">report progress callback</param>
    public void LoadUploadSymbols( IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType )
    {
      // The callback must also implement IProgressMeter or this cast throws; a cancel stops before
      // the next definition and keeps the symbols already added to the table.
      IProgressMeter progress = (IProgressMeter)oCallback;
      foreach ( IDataDef dataDef in m_aoDataDefs )
      {
        if ( progress.CheckForCancel() ) { return; }

        oCallback.SendMessage( "Loading upload symbol " + dataDef.Name );
        dataDef.LoadUploadSymbols( oSymbolTable, oCallback, enumType );
      }
    }

    public override void Load( StudyFile studyFile )
    {
      Int32 version = studyFile.Stream.ReadLineInt32();

      Action<StudyFile> action;
      Boolean shouldDoAction = true;

      if ( version == CurrentVersion )
      {
        action = this.ReadStudyFileCurrentVersion;
        shouldDoAction = false;
      }
      else
      {
        throw new Exception( String.Format( "Invalid study file version on line {0}.", studyFile.Stream.Line ) );
      }

      if ( shouldDoAction && !studyFile.ShouldConvert() )
      {
        throw new StudyConversionCancelException( "The study load has been canceled." );
      }

      action( studyFile );
    }

    public override void Save( StudyFile studyFile )
    {
      studyFile.Stream.WriteLine( CurrentVersion.ToString() );
      studyFile.Stream.WriteLine( m_aoDataDefs.Count.ToString() );
      foreach ( IDataDef dataDef in m_aoDataDefs )
      {
        studyFile.Stream.WriteLine( (Int32)dataDef.DataDefType );
        dataDef.Save( studyFile );
      }
    }

    public override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( "m_aoDataDefs", m_aoDataDefs );
    }

    private void ReadStudyFileCurrentVersion( StudyFile oStudyFile )
    {
      Int32 size = oStudyFile.Stream.ReadLineInt32();

      // Filling the list with size null slots lets the loop assign by index; for example, size 2
      // gives two nulls that are replaced in turn.
      m_aoDataDefs = ( size > 0 ) ? new List<IDataDef>( new IDataDef[ size ] ) : new List<IDataDef>();

      for ( Int32 lIndex = 0; lIndex < size; ++lIndex )
      {
        switch ( (EDataDefType.Enum)oStudyFile.Stream.ReadLineInt32() )
        {
          // PASS_IN and MERGED both create a DataDefinition that differs only in the type it
          // records, while PASSWORD creates a PasswordDefinition; an unknown code throws with the
          // line number.
          case EDataDefType.Enum.PASS_IN:
            m_aoDataDefs[ lIndex ] = new DataDefinition() { DataDefType = EDataDefType.Enum.PASS_IN };
            break;
          case EDataDefType.Enum.PASSWORD:
            m_aoDataDefs[ lIndex ] = new PasswordDefinition();
            break;
          case EDataDefType.Enum.MERGED:
            m_aoDataDefs[ lIndex ] = new DataDefinition() { DataDefType = EDataDefType.Enum.MERGED };
            break;
          default:
            throw new Exception( String.Format( "Invalid study data on line {0}.", oStudyFile.Stream.Line ) );
        }
        // Each new definition reads its own data right after its type code, matching the order in
        // which Save writes them.
        m_aoDataDefs[ lIndex ].Load( oStudyFile );
      }
    }

    public Int32 Count
    {
      get
      {
        return m_aoDataDefs.Count;
      }
    }

    public IDataDef this[ Int32 lIndex ]
    {
      get
      {
        return m_aoDataDefs[ lIndex ];
      }
      set
      {
        m_aoDataDefs[ lIndex ] = value;
      }
    }

    public DataDefinitionArray()
    {
      m_aoDataDefs = new List<IDataDef>();
    }

    public DataDefinitionArray( SerializationInfo info, StreamingContext context )
    {
      m_aoDataDefs = (List<IDataDef>)info.GetValue( "m_aoDataDefs", typeof( List<IDataDef> ) );
    }

    public void Add( IDataDef oDataDef )
    {
      m_aoDataDefs.Add( oDataDef );
    }

    /// <summary>
    /// Builds the copy element by element through each definition's Clone, rather than copying the
    /// list of references.
    /// </summary>
    public override DataDefinitionArray Clone()
    {
      var clone = new DataDefinitionArray();
      foreach ( IDataDef dataDef in m_aoDataDefs )
      {
        clone.Add( dataDef.Clone() );
      }
      return clone;
    }

    public List<string> GetNames()
    {
      return m_aoDataDefs.Select( d => d.Name ).ToList();
    }

    public List<int> GetDataTypes()
    {
      return m_aoDataDefs.Select( d => (int)d.DataType ).ToList();
    }

    public void Insert( IDataDef oDataDef, Int32 lIndex )
    {
      m_aoDataDefs.Insert( lIndex, oDataDef );
    }

    public void MoveUp( Int32 lIndex )
    {
      m_aoDataDefs.MoveUp( lIndex );
    }

    public void MoveDown( Int32 lIndex )
    {
      m_aoDataDefs.MoveDown( lIndex );
    }

    public void Remove( Int32 lIndex )
    {
      m_aoDataDefs.RemoveAt( lIndex );
    }

    /// <summary>
    /// Replaces the list rather than clearing it, so an enumerator already taken over the old list
    /// is not affected; Dispose relies on this and does nothing more.
    /// </summary>
    public void RemoveAll()
    {
      m_aoDataDefs = new List<IDataDef>();
    }

    public IEnumerator<IDataDef> GetEnumerator()
    {
      return m_aoDataDefs.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void Dispose()
    {
      this.RemoveAll();
    }

    /// <summary>
    /// Get value labels for the specified data owned name (if any).
    ///  </summary>
    /// <param name="strExportName">name</param>
    /// <returns>value labels or null</returns>
    public List<ExportSymbol.SValueLabel> GetValueLabels( string strExportName )
    {
      // Only the first definition whose name matches exactly, case included, is asked; its result
      // is returned even if null, and no match also gives null.
      return m_aoDataDefs
        .Where( dd => dd.Name.Equals( strExportName ) )
        .Select( dd => dd.GetValueLabels( strExportName ) )
        .FirstOrDefault();
    }

    /// <summary>
    /// Get an export symbol for specified owned data.  If no symbol is owned, return null.
    /// </summary>
    /// <param name="strExportName">name</param>
    /// <param name="oProfile">profile</param>
    /// <param name="oRecodeMap">map</param>
    /// <returns>symbol</returns>
    public ExportSymbol GetExportSymbol( string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap )
    {
      // Follows the same first-match rule as GetValueLabels: later definitions with the same name
      // are never consulted.
      return m_aoDataDefs
        .Where( dd => dd.Name.Equals( strExportName ) )
        .Select( dd => (dd.GetExportSymbol( strExportName, oProfile, oRecodeMap ) ) )
        .FirstOrDefault();
    }
  }
}
