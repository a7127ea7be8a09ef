namespace BRASATEC.ZaldeVia.Classes
{
  /// <summary>
  /// The logical type of data stored in the RespondentRepository for a particular column.
  /// </summary>
  public enum RespondentRepositoryDataType
  {
    /// <summary>
    /// Zero is reserved for Invalid so an unset value is never taken as a real type.
    /// </summary>
    Invalid = 0,
    Byte,
    Boolean,
    Int16,
    Int32,
    Int64,
    Single,
    Double,
    Decimal,
    String,
    Blob,
    DateTime,
	}
}
