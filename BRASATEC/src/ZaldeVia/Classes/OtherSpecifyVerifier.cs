namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is either empty, or that it meets a certain set of criteria that model allowable user input into a Repg input field
    /// </summary>
    public class OtherSpecifyVerifier : TextVerifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OtherSpecifyVerifier(string strFieldType, ListItem item)
        {
            FieldType = strFieldType;
            // Length limits and the multi-line flag come from the list item. The exclusive and
            // required flags are only added to the description text.
            Min = item.RespondentSpecifyMinChars;
            Max = item.RespondentSpecifyMaxChars;
            MultiLine = item.IsRespondentSpecifyMultiLine;
            if (item.IsExclusive)
                FieldType += "\r\nExclusive";
            if (item.IsRespondentSpecifyRequired)
                FieldType += "\r\nRequired";
        }
    }
}
