/*
 * Ignore is 0, which makes it the default value of the enum.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels
{
    public enum NullValueHandling
    {
        Ignore,

        Include
    };
}
