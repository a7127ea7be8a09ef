/*
 * Wraps a growable list of booleans behind an indexer, with appending, copying, resizing and array
 * export. Every member reads or changes the one private list, so a clone is the only way to get
 * values that later edits here will not touch.
 */
namespace BRASATEC.ZaldeVia.Classes
{
  using System;
  using System.Collections.Generic;

  public class BooleanArray
  {
    private List<bool> m_abValues = new List<bool>();

    public int Count
    {
      get
      {
        return m_abValues.Count;
      }
    }

    public bool this[int lIndex]
    {
      get
      {
        return m_abValues[ lIndex ];
      }

      set
      {
        m_abValues[ lIndex ] = value;
      }
    }

    public void Add( bool bValue )
    {
      m_abValues.Add( bValue );
    }

    public void Append( BooleanArray oArray )
    {
      if ( oArray.Count == 0 )
      {
        return;
      }

      m_abValues.AddRange( oArray.m_abValues );
    }

    public BooleanArray Clone()
    {
      return new BooleanArray() { m_abValues = new List<bool>( m_abValues ) };
    }

    public bool Exists( bool bValue )
    {
      return m_abValues.Exists( x => x == bValue );
    }

    public void RemoveAll()
    {
      m_abValues.Clear();
    }

    /// <summary>
    /// Pads with false or trims from the end; for example, a count of 2 resized to 5 gains three
    /// false entries, and resized to 1 keeps only index 0.
    /// </summary>
    public void SetSize( int lSize )
    {
      if ( lSize == 0 )
      {
        RemoveAll();
        return;
      }

      if ( lSize > m_abValues.Count )
      {
        m_abValues.AddRange( new Boolean[ lSize - m_abValues.Count ] );
      }

      if ( lSize < m_abValues.Count )
      {
        m_abValues.RemoveRange( lSize, m_abValues.Count - lSize );
      }
    }

    /// <summary>
    /// Gives null, not an empty array, when no values are held.
    /// </summary>
    public Boolean[] ToArray()
    {
      Boolean[] abArray = null;
      if ( m_abValues.Count > 0 )
      {
        abArray = m_abValues.ToArray();
      }
      return abArray;
    }
  }
}
