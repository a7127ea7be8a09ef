/*
 * Holds a list of doubles that can be written to and read from a study file, and can also be
 * serialized through SerializationInfo. Save writes a version line followed by the values. Load
 * reads the version, rejects any but the current one, and then hands off to the reader that
 * refills the list. Equals compares values in order and GetHashCode folds them in the same order,
 * so equal arrays hash alike.
 */
namespace BRASATEC.ZaldeVia.Classes
{
  using BRASATEC.ZaldeVia.Models;
  using BRASATEC.ZaldeVia.Modules;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  [Serializable]
  public class CDoubleArray : StorableModel<CDoubleArray>
  {
    private const Int32 CurrentVersion = 1;
    private List<Double> m_adValues;

    public CDoubleArray()
    {
      m_adValues = new List<double>();
    }

    public CDoubleArray( SerializationInfo info, StreamingContext context )
    {
      m_adValues = (List<Double>)info.GetValue( "m_adValues", typeof( List<Double> ) );
    }

    public override void Load( StudyFile studyFile )
    {
      Int32 version = studyFile.Stream.ReadLineInt32();

      Action<StudyFile> action;
      Boolean shouldDoAction = true;

      // For the current version shouldDoAction is cleared, so the conversion prompt below is
      // skipped and the values are read directly; any other version throws with the stream's line
      // number.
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
      studyFile.Stream.WriteLine( CurrentVersion );
      studyFile.Stream.WriteLineDoubleArray( m_adValues.ToArray(), m_adValues.Count );
    }

    public override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( "m_adValues", m_adValues );
    }

    private void ReadStudyFileCurrentVersion( StudyFile oStudyFile )
    {
      // The reader's second output is discarded, because the list length comes from the array
      // itself; the list is cleared first so that a reload replaces the values rather than adding
      // to them.
      oStudyFile.Stream.ReadLineDoubleArray( out Double[] adValues, out _ );
      m_adValues.Clear();
      m_adValues.AddRange( adValues );
    }

    public Int32 Count
    {
      get
      {
        return m_adValues.Count;
      }
    }

    public Double this[ Int32 lIndex ]
    {
      get
      {
        return m_adValues[ lIndex ];
      }
      set
      {
        m_adValues[ lIndex ] = value;
      }
    }

    public void Add( Double dValue )
    {
      m_adValues.Add( dValue );
    }

    public void Append( CDoubleArray oArray )
    {
      if ( oArray.Count == 0 )
      {
        return;
      }

      m_adValues.AddRange( oArray.m_adValues );
    }

    public void Append( Double[] oArray )
    {
      if ( oArray.Length == 0 )
      {
        return;
      }

      m_adValues.AddRange( oArray );
    }

    public override CDoubleArray Clone()
    {
      return new CDoubleArray() { m_adValues = m_adValues.ToList() };
    }

    public void Remove( Int32 lIndex )
    {
      m_adValues.RemoveAt( lIndex );
    }

    public void RemoveAll()
    {
      m_adValues.Clear();
    }

    /// <summary>
    /// Pads with zeros or drops items from the end one at a time; for example, a count of 4 sized
    /// to 2 removes the items at index 3 and then index 2.
    /// </summary>
    public void SetSize( Int32 lSize )
    {
      if ( lSize == 0 )
      {
        RemoveAll();
        return;
      }

      while ( m_adValues.Count < lSize ) { m_adValues.Add( 0 ); }
      while ( m_adValues.Count > lSize ) { m_adValues.RemoveAt( m_adValues.Count - 1 ); }
    }

    public void Sort( ESortOrder.Enum enumOrder )
    {
      // Descending order negates the comparison, so [3, 1, 2] sorts to [3, 2, 1] instead of [1, 2,
      // 3].
      Comparison<Double> comp = new Comparison<Double>( ( a, b ) => a.CompareTo( b ) );
      if ( enumOrder == ESortOrder.Enum.DESCENDING )
      {
        comp = new Comparison<Double>( ( a, b ) => -a.CompareTo( b ) );
      }

      m_adValues.Sort( comp );
    }

    public Double[] ToArray()
    {
      return m_adValues.ToArray();
    }

    public override Boolean Equals( Object obj )
    {
      CDoubleArray other = obj as CDoubleArray;
      return other != null && m_adValues.SequenceEqual( other.m_adValues );
    }

    public override int GetHashCode()
    {
      // Starts at 17 and multiplies by 31 before adding each value's hash, so order matters and an
      // empty array hashes to 17; unchecked lets the product wrap instead of throwing.
      int hash = 17;
      foreach ( Double dValue in m_adValues )
      {
        hash = unchecked( hash * 31 + dValue.GetHashCode() );
      }
      return hash;
    }
  }
}
