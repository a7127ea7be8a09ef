/*
 * Holds an ordered list of integers with value semantics: two tuples are equal when they hold the
 * same numbers in the same order, and the hash is built from that same sequence. It persists as a
 * version line, a count line and then one integer per line, and exports to a QST list of integers
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;

namespace BRASATEC.ZaldeVia.Classes {
    [System.Diagnostics.DebuggerDisplay( "IntegerTuple [{string.Join(\", \", this)}]" )]
    public class IntegerTuple : List<int>, IPersistProjectData, IEquatable<IntegerTuple> {
        // ---------------------------------------------------------------------
        #region Member Variables

        private const int CurrentFileVersion = 1;

        #endregion
        // ---------------------------------------------------------------------
        #region Constructors

        public IntegerTuple() { }
        #endregion
        // ---------------------------------------------------------------------
        #region Clone/QST

        public IntegerTuple Clone() {
            // Copies the integers into a new tuple, so changing the clone leaves this one
            // untouched.
            var clone = new IntegerTuple();
            clone.AddRange( this );
            return clone;
        }

        public IQstItem GetQstObject() {
            var qstItems = new QstItemList();

            for ( var itemIndex = 0; itemIndex < Count; ++itemIndex ) {
                qstItems.Add( new QstInteger( this[itemIndex] ) );
            }

            return qstItems;
        }
        #endregion
        // ---------------------------------------------------------------------
        #region Load/Save Methods

        public void Load( TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies ) {
            int fileVersion = reader.ReadLineInt32();
            if ( fileVersion < CurrentFileVersion && ! reader.ShouldConvert.Invoke() ) {
                throw new ProjectConversionCanceledException();
            }
            // Only version 1 is readable. An older version first needs the reader's confirmation,
            // and any version other than 1 then throws InvalidFileVersionException when readFile
            // runs.
            Action readFile = fileVersion == CurrentFileVersion
                ? new Action( ( ) => {
                    // Existing contents are cleared first, so a load replaces the contents rather
                    // than appending to them.
                    Clear();

                    int arraysize = reader.ReadLineInt32();
                    for ( int itemIndex = 0; itemIndex < arraysize; ++itemIndex ) {
                        this.Add( reader.ReadLineInt32() );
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
                writer.WriteLine( this[itemIndex] );
            }
        }

        #endregion
        #region Equality

        public bool Equals( IntegerTuple other ) {
            if ( ReferenceEquals( this, other ) ) { return true; }
            if ( other == null ) { return false; }
            // The comparison is order-sensitive: [1, 2] does not equal [2, 1].
            if ( Count != other.Count ) { return false; }

            for ( int i = 0; i < Count; ++i ) {
                if ( this[i] != other[i] ) { return false; }
            }
            return true;
        }

        public override bool Equals( object obj ) => Equals( obj as IntegerTuple );

        public override int GetHashCode() {
            unchecked {
                var hash = 17;
                // For example, [1, 2] gives (17 * 31 + 1) * 31 + 2 = 16370. Unchecked lets the
                // hash of a long tuple wrap on overflow instead of throwing.
                foreach ( var item in this ) hash = hash * 31 + item.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
