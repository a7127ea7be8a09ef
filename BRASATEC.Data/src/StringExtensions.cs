namespace BRASATEC.Data
{
    public static class StringExtensions
    {
        /// <summary>
        /// A new string instance with the same text.
        /// </summary>
        public static string Copy(this string str)
        {
            return string.Copy(str);
        }
    }
}
