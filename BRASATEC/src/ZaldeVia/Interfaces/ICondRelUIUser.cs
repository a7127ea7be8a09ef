/*
 * Settings that a conditional-relationship UI reads; AttributeLabelEnabled is an int, not a bool.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ICondRelUIUser
    {
        string HelpId { get; }

        int AttributeLabelEnabled { get; }

        bool WarnCondRelInvalidateData();
    }
}
