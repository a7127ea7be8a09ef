/*
 * Stores a list of IntegerTuple values with deep cloning, element-wise value equality and two
 * persistence forms. The text form writes a version and a count, then each tuple's own versioned
 * block, so Load and Save hand every element to IntegerTuple. The settings-dictionary form
 * flattens the list into a Count entry plus one entry per tuple, with keys Item1 to ItemN built
 * from the given key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes {
    [System.Diagnostics.DebuggerDisplay( "IntegerTupleList ({Count} tuples)" )]
    public class IntegerTupleList : List<IntegerTuple>, IPersistProjectData, ISerializeSettings, IEquatable<IntegerTupleList> {
        private const int CurrentFileVersion = 1;

        public IntegerTupleList() { }

        public IntegerTupleList Clone() {
            var clone = new IntegerTupleList();
            // Each tuple is cloned too, so the copy shares no inner list with the original.
            clone.AddRange( this.Select( x => x.Clone() ) );
            return clone;
        }

        public IQstItem GetQstObject() {
            var qstItems = new QstItemList();
            for ( var itemIndex = 0; itemIndex < Count; ++itemIndex ) {
                qstItems.Add( this[itemIndex].GetQstObject() );
            }
            return qstItems;
        }

        public void Load( TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies ) {
            int fileVersion = reader.ReadLineInt32();
            // The same rule as in IntegerTuple applies: an older version needs the reader's
            // confirmation, and only version 1 is then read.
            if ( fileVersion < CurrentFileVersion && ! reader.ShouldConvert.Invoke() ) {
                throw new ProjectConversionCanceledException();
            }
            Action readFile = fileVersion == CurrentFileVersion
                ? new Action( ( ) => {
                    Clear();

                    int arraysize = reader.ReadLineInt32();
                    for ( int itemIndex = 0; itemIndex < arraysize; ++itemIndex ) {
                        var item = new IntegerTuple();
                        // Each nested tuple reads its own version line before its values, matching
                        // what Save writes for it.
                        item.Load( reader, projectConversion, dependencies );
                        this.Add( item );
                    }
                } )
                : new Action( ( ) => {
                    throw new InvalidFileVersionException( reader.Line );
                } );
            readFile();
        }

        public void Save( TextStreamWriter writer, IDictionary<string, object> dependencies ) {
            writer.WriteLine( CurrentFileVersion );

            writer.WriteLine( Count );
            for ( var itemIndex = 0; itemIndex < Count; ++itemIndex ) {
                this[itemIndex].Save( writer, dependencies );
            }
        }

        public IDictionary<string, string> ToSettingsDictionary( string key, params object[] a ) {
            var settings = new Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey( key, "Count" ), SerializationSettingHelpers.Serialize( Count ) }
            };

            for ( int i = 0; i < this.Count; ++i ) {
                // Keys are 1-based: three tuples give Count, Item1, Item2 and Item3.
                settings[SerializationSettingHelpers.CreateKey( key, $"Item{i + 1}" )] = SerializationSettingHelpers.Serialize( this[i] );
            }
            return settings;
        }

        public void LoadFromSettingsDictionary( string key, IDictionary<string, string> settings, params object[] a ) {
            // Clearing first means a settings load replaces the previous contents.
            Clear();
            // If GetInt32 yields the int.MinValue fallback, the loop runs zero times and the list
            // stays empty.
            var count = SerializationSettingHelpers.GetInt32( settings, SerializationSettingHelpers.CreateKey( key, "Count" ), int.MinValue );
            for ( int i = 0; i < count; ++i ) {
                var newInteger = new IntegerTuple();
                newInteger.AddRange( SerializationSettingHelpers.GetInt32Collection( settings, SerializationSettingHelpers.CreateKey( key, $"Item{i + 1}" ) ) );
                Add( newInteger );
            }
        }

        #region Equality

        public bool Equals( IntegerTupleList other ) {
            if ( ReferenceEquals( this, other ) ) { return true; }
            if ( other == null ) { return false; }
            if ( Count != other.Count ) { return false; }

            for ( int i = 0; i < Count; ++i ) {
                // Tuples are compared position by position with IntegerTuple.Equals, so both
                // equality and GetHashCode depend on tuple order as well as on the order of values
                // inside each tuple.
                if ( !this[i].Equals( other[i] ) ) { return false; }
            }
            return true;
        }

        public override bool Equals( object obj ) => Equals( obj as IntegerTupleList );

        public override int GetHashCode() {
            unchecked {
                var hash = 17;
                foreach ( var item in this ) hash = hash * 31 + item.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
